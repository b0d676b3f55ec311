/*
 * Builds a PetCoin-priced pet store item from table data, resolving its reward object in advance.
 * The item turns that object into a CommonRewardData when sold, grants it, logs it and usually
 * shows a popup.
 */
using IxdeZo;
using IxdeZo.Data;
using System;
using System.Collections.Generic;


public class PetStoreItemInfo : StoreItemInfo
{
    public PetStoreItemInfo(PetStoreData data)
     {
        ID = data.ID;
        Price = data.Price;
        ThisUsedItemType = UsedItemType.PetCoin;
        // Enum.Parse throws if the table's RewardType string does not name a CommonRewardType.
        RewardType = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType);
        Value = data.Value;
        switch (RewardType)
        {
            case CommonRewardType.Equip:
                break;
            case CommonRewardType.GeniusFrag:
                // The genius list is indexed from zero, so RewardID 1 maps to index 0.
                Genius = GeniusManager.Instance.AllGeniusList[data.RewardID - 1];
                break;
            case CommonRewardType.Item:
                Item = ItemManager.Instance.AllItemDic[data.RewardID];
                break;
            case CommonRewardType.Fashion:
                // Copies are stored so each store item holds its own fashion or pet instance.
                Dress = FashionManager.Instance.GetFashionById(data.RewardID).GetCopy();
                break;
            case CommonRewardType.Pet:
                // Pet and PetFrag both resolve a pet object; only the reward type and amount
                // differ when the item is sold.
                Pet = PetManager.Instance.AllPetList[data.RewardID].GetCopy();
                break;
            case CommonRewardType.PetFrag:
                Pet = PetManager.Instance.AllPetList[data.RewardID].GetCopy();
                break;
        }
    }

    /// <summary>
    /// Wraps the stored reward object into TheItemReward according to RewardType. Pet always grants
    /// 1, while the other fragment and item types grant Value.
    /// </summary>
    public override void SoldThisItem()
    {
       List<CommonRewardData> passData = new List<CommonRewardData>();
        switch (RewardType)
        {
            case CommonRewardType.Equip:
                TheItemReward = new CommonRewardData(CommonRewardType.Equip, Equip);
                break;
            case CommonRewardType.GeniusFrag:
                TheItemReward = new CommonRewardData(   CommonRewardType.GeniusFrag, Genius, Value);
                break;
            case CommonRewardType.Item:
                TheItemReward = new CommonRewardData(   CommonRewardType.Item, Item, Value);
                break;
            case CommonRewardType.Fashion:
                TheItemReward = new CommonRewardData(   CommonRewardType.Fashion, Dress);
                break;
            case CommonRewardType.Pet:
                TheItemReward = new CommonRewardData(CommonRewardType.Pet, Pet, 1);
                break;
            case CommonRewardType.PetFrag:
                TheItemReward = new CommonRewardData(CommonRewardType.PetFrag, Pet, Value);
                break;
        }
        // The reward is granted and logged before the popup checks below, so an early return still
        // leaves the reward delivered.
        RewardHelper.GetReward(TheItemReward);
		MonoSingleton<ServerManager>.Instance.UserBehavior("宠物商店购买", "购买了" + TheItemReward.ToString());
        passData.Add(TheItemReward);

        // A new equip or new fashion skips the common reward popup; every other case shows it with
        // the single reward.
        if (RewardType == CommonRewardType.Equip && Equip .IsNew)
        {
            return;
        }
        if (RewardType == CommonRewardType.Fashion && Dress.IsNew)
        {
            return;
        }
        else
        {
            RewardHelper.ShowCommonRewardPopup(passData);
        }
        

    }
   
}
