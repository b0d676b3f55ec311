/*
 * Keeps every item definition from LocalData, keyed by ID, and routes count lookups, additions and
 * uses to the current hero. InitLocalData must run before any lookup, and each lookup indexes
 * AllItemDic directly, so an unknown id throws KeyNotFoundException.
 */
using System.Collections.Generic;
using FensaVel;
using XLua;
using UnityEngine;

namespace IxdeZo.Data {
/// <summary>
/// 道具管理
/// </summary>
[Hotfix]
[LuaCallCSharp]
public class ItemManager : Singleton<ItemManager> {

    public Dictionary<int, ItemInfo> AllItemDic = new Dictionary<int, ItemInfo>();

    /// <summary>
    /// Dictionary.Add throws on a duplicate ID, so a second call would fail on the first item it
    /// reached again.
    /// </summary>
    public override void InitLocalData () {
        MonoSingleton<LocalData>.Instance.ItemDataList.ForEach(itemData => {
            AllItemDic.Add(itemData.ID , new ItemInfo(itemData));
        });
    }

    public ItemInfo GetItemInfoByID(int id){
        return AllItemDic[id];
    }

    public int GetItemNumById (int id) {
        // The hero's inventory is keyed by the ItemInfo object, so the count is looked up through
        // the shared instance from AllItemDic rather than by id.
        return User.Me.CurHero.ItemInfoList[AllItemDic[id]];
    }

    public void AddItemByID (int id , int num) {
        User.Me.CurHero.AddNewItem(AllItemDic[id] , num);
    }

    /// <summary>
    /// Every branch removes num items; ids 17 and 18 also reset attributes or skills first and then
    /// show a message; the jewel boxes 26 and 27 pay and show what each box rolled.
    /// </summary>
    public void UseItem (ItemInfo item,int num = 1 ) {
        if (item.ID == 17) {
            User.Me.CurHero.ResetUserAttri();
            User.Me.CurHero.RemoveItem(item,num);
            MessageHelper.ShowShortMessage(new []{"重置成功！"});
        }else if (item.ID == 18) { // 技能重置道具
            User.Me.CurHero.ResetAllSkill();
            User.Me.CurHero.RemoveItem(item,num);
            MessageHelper.ShowShortMessage(new []{"重置成功！"});
        }else if (item.ID == 26 || item.ID == 27) { // 宝石箱
            User.Me.CurHero.RemoveItem(item,num);
            List<CommonRewardData> rewardList = new List<CommonRewardData>();
            // Each box is opened separately. For example, num 3 makes three UseJewelBox calls
            // whose rewards are merged, granted once and shown in one popup.
            for (int i = 0; i < num; i++) {
                rewardList.AddRange(Singleton<JewelDropManager>.Instance.UseJewelBox(item.ID));
            }
            RewardHelper.GetReward(rewardList);
            RewardHelper.ShowCommonRewardPopup(rewardList);
        }else {
            User.Me.CurHero.RemoveItem(item,num);
        }
    }

    public void UseItem (int id, int num) {
        UseItem(AllItemDic[id],num);
    }
 }
}
