/*
 * Opens jewel boxes using local configuration. InitLocalData turns every box-drop row into a
 * JewelDropInfo, so it must run before any box is opened. UseJewelBox first picks the box row that
 * fits the current hero type, upgrade level and hero level. It then draws one drop per jewel the
 * box holds from the box's drop group. GetRandomDropInGroup turns each drawn entry into a
 * CommonRewardData, with gold and diamonds computed here rather than taken from the entry.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Data
{
    //宝箱摇奖结果
    [XLua.LuaCallCSharp(XLua.GenFlag.No),XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class JewelDropManager : Singleton<JewelDropManager>
    {
        /// <summary>
        /// Filled by InitLocalData and searched only by GroupId when a box is opened.
        /// </summary>
        public List<JewelDropInfo> DropInfoList = new List<JewelDropInfo>();

        public override void InitLocalData()
        {
            // Cleared first so that running the initialisation again does not duplicate every
            // entry.
            DropInfoList.Clear();
            foreach (var jewelDropData in MonoSingleton<LocalData>.Instance.JewelBoxDropData)
            {
                DropInfoList.Add(new JewelDropInfo(jewelDropData));
            }
        }

        public CommonRewardData GetRandomDropInGroup(int groupId)
        {
            // The pool holds every entry whose GroupId matches. One element is taken from the
            // single-item list that RandomHelper returns.
            var dropPool = DropInfoList.FindAll(dropData => dropData.GroupId == groupId);
            JewelDropInfo dropData = RandomHelper.GetRandomList(dropPool, 1)[0];
            CommonRewardData rewardData = null;
            switch (dropData.DropType)
            {
                case CommonRewardType.Genius:
                    rewardData = new CommonRewardData(CommonRewardType.Genius, GeniusManager.Instance.GetGeniusInfoById(dropData.Id).GetCopy(), dropData.RewardNum);
                    break;
                case CommonRewardType.GeniusFrag:
                    rewardData = new CommonRewardData(CommonRewardType.GeniusFrag, GeniusManager.Instance.GetGeniusInfoById(dropData.Id).GetCopy(), dropData.RewardNum);
                    break;
                case CommonRewardType.Item:
                    rewardData = new CommonRewardData(CommonRewardType.Item, ItemManager.Instance.GetItemInfoByID(dropData.Id), dropData.RewardNum);
                    break;
                case CommonRewardType.Gold:
                    int Lv = (int)User.Me.CurHero.CurLevel;
                    // The gold amount grows with hero level and ignores the entry's RewardNum. For
                    // example, level 1 gives 5 + 700 + 1500 = 2205, and level 10 gives 500 + 7000
                    // + 1500 = 9000.
                    int gold = 5 * Lv * Lv + 700 * Lv + 1500;
                    rewardData = new CommonRewardData(CommonRewardType.Gold, gold);
                    break;
                case CommonRewardType.Diamond:
                    // Unity's integer Random.Range excludes its upper bound, so the amount is 5 to
                    // 10 inclusive.
                    rewardData = new CommonRewardData(CommonRewardType.Diamond, Random.Range(5, 11));
                    break;
                case CommonRewardType.PetFrag:
                    // Pet fragments carry only a count; the entry's Id is not passed on.
                    rewardData = new CommonRewardData(CommonRewardType.PetFrag, dropData.RewardNum);
                    break;
                case CommonRewardType.Pet:
                    rewardData = RewardHelper.GetCommonReward(CommonRewardType.Pet, dropData.Id, dropData.RewardNum);
                    break;
                case CommonRewardType.Jewel:
                    rewardData = RewardHelper.GetCommonReward(CommonRewardType.Jewel, dropData.Id, dropData.RewardNum);
                    break;
                default:
                    // Every drop type without its own case, like Pet and Jewel above, is built by
                    // RewardHelper from the type, id and count.
                    rewardData = RewardHelper.GetCommonReward(dropData.DropType, dropData.Id, dropData.RewardNum);
                    break;
            }
            return rewardData;
        }

        public List<CommonRewardData> UseJewelBox(int id)
        {
            List<CommonRewardData> ret = new List<CommonRewardData>();
            // An id of 26 selects the Silver box table. Every other id is treated as a Gold box.
            JewelType type = id == 26 ? JewelType.Silver : JewelType.Gold;
            JewelBoxData jewelBoxData = GetCurrentJewelBoxId(type);

            // Each draw runs on the unchanged group pool, so one box can yield the same entry more
            // than once.
            for (int i = 0; i < jewelBoxData.JewelNum; i++)
            {
                ret.Add(GetRandomDropInGroup(jewelBoxData.JewelGroupId));
            }

            return ret;
        }

        /// <summary>
        /// Returns the box row itself, not an id. It first keeps rows with the exact upgrade level,
        /// hero type and box type. Among those, the loop does not break, so the last row in list
        /// order whose HeroLevel does not exceed the hero's level wins. For example, rows at 1, 10
        /// and 20 with a level-15 hero resolve to 10.
        /// </summary>
        private JewelBoxData GetCurrentJewelBoxId(JewelType type) 
        {
            string heroType = User.Me.CurHero.HeroType.ToString();
            int UpgradeLevel = (int)UpgradeManager.Instance.UpgradeLevel;
            int heroLevel = (int)User.Me.CurHero.CurLevel;
            var list = MonoSingleton<LocalData>.Instance.JewelBoxDataList.FindAll(t => t.UpgradeLevel == UpgradeLevel && t.HeroType == heroType && t.BoxType == type.ToString());
            bool bFind = false;
            foreach(var data in list) {
                if((int)User.Me.CurHero.CurLevel >= data.HeroLevel) {
                    heroLevel = data.HeroLevel;
                    bFind = true;
                }
            }
            // When no row fits and the hero has upgraded, the last row in list order with a lower
            // upgrade level for this hero and box type is used, and its upgrade and hero levels
            // replace both keys. At upgrade level 0, the first row for the hero and box type is
            // returned whatever its level.
            if(!bFind) {
                if(UpgradeLevel > 0) {
                    var data = MonoSingleton<LocalData>.Instance.JewelBoxDataList.FindLast(t => t.UpgradeLevel < UpgradeLevel && t.HeroType == heroType && t.BoxType == type.ToString());
                    UpgradeLevel = data.UpgradeLevel;
                    heroLevel = data.HeroLevel;
                }
                else
                    return MonoSingleton<LocalData>.Instance.JewelBoxDataList.Find(t => t.HeroType == heroType && t.BoxType == type.ToString());
            }

            // The final lookup fetches the row for the resolved hero level and upgrade level pair.
            var jewelData = MonoSingleton<LocalData>.Instance.JewelBoxDataList.Find(t => t.HeroLevel == heroLevel && t.HeroType == heroType
                                                            && t.UpgradeLevel == UpgradeLevel && t.BoxType == type.ToString());
            return jewelData;
        }
    }
}
