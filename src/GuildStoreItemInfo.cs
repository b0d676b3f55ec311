/*
 * Builds a guild-shop slot from a GuildStoreData config row and tracks how many times it has been
 * bought. The constructor parses the reward type, resolves the reward object from the matching
 * manager, and always sets the currency to guild gold. Selling grants the reward, counts the
 * purchase and may show a popup. GetSaveData and RefreshData carry only the ID and the purchase
 * count, so every other field comes from config on each start.
 */
using System;
using System.Collections.Generic;
using IxdeZo.Data;

public class GuildStoreItemInfo : StoreItemInfo
{
    public GuildStoreItemInfo(GuildStoreData data)
    {
        ID = data.ID;           
        Price = data.Price;
        // The currency type is fixed here, matching the one GuildStoreManager checks the cost against:
        // UsedItemType.GuildGold.
        ThisUsedItemType = UsedItemType.GuildGold;
        // Enum.Parse needs the config string to match a CommonRewardType name exactly
        // (case-sensitive), or it throws ArgumentException.
        RewardType = ((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType));
        Value = data.Value;
        MaxPurchaseTimes = data.MaxPurchaseTimes;      

        switch (RewardType)
        {
            // No reward object is resolved for Equip here, so Equip keeps its default value.
            case CommonRewardType.Equip:
                break;
            case CommonRewardType.GeniusFrag:
                // Genius rewards index the list with RewardID - 1. For example, RewardID 3 reads
                // AllGeniusList[2]. Items use RewardID as a dictionary key, and pets use it
                // directly as a list index.
                Genius = Singleton<GeniusManager>.Instance.AllGeniusList[data.RewardID - 1];
                break;
            case CommonRewardType.Item:
                Item = Singleton<ItemManager>.Instance.AllItemDic[data.RewardID];
                break;
            case CommonRewardType.Fashion:
                // GetCopy gives the slot its own instance, so it does not hold the manager's
                // shared fashion object.
                Dress = Singleton<FashionManager>.Instance.GetFashionById(data.RewardID).GetCopy();
                break;
            case CommonRewardType.PetFrag:
            case CommonRewardType.Pet:
                Pet = Singleton<PetManager>.Instance.AllPetList[data.RewardID].GetCopy();
                break;
        }
    }

    /// <summary>
    /// 最大可购买次数类型
    /// </summary>
    public int MaxPurchaseTimes { get; private set; }

    /// <summary>
    /// 当前的购买次数
    /// </summary>
    public int PurchaseTimes;

    /// <summary>
    /// 是否已购买
    /// </summary>
    public override bool IsSoldOut { get { return PurchaseTimes >= MaxPurchaseTimes; } }

    /// <summary>
    /// 卖出道具
    /// </summary>
    public override void SoldThisItem()
    {
        // A one-element list, because ShowCommonRewardPopup takes a list of rewards.
        List<CommonRewardData> tempData = new List<CommonRewardData>();

        switch (RewardType)
        {
            case CommonRewardType.Equip:
                TheItemReward = new CommonRewardData(CommonRewardType.Equip, Equip);
                break;
            case CommonRewardType.GeniusFrag:
                TheItemReward = new CommonRewardData(CommonRewardType.GeniusFrag, Genius, Value);
                break;
            case CommonRewardType.Item:
                TheItemReward = new CommonRewardData(CommonRewardType.Item, Item, Value);
                break;
            case CommonRewardType.Fashion:
                TheItemReward = new CommonRewardData(CommonRewardType.Fashion, Dress);
                break;
            case CommonRewardType.Pet:
                TheItemReward = new CommonRewardData(CommonRewardType.Pet, Pet, 1);
                break;
            case CommonRewardType.PetFrag:
                TheItemReward = new CommonRewardData(CommonRewardType.PetFrag, Pet, Value);
                break;
        }

        // This method does not check IsSoldOut; GuildStoreManager.PurchaseItem does that first.
        // With MaxPurchaseTimes 3, the third purchase raises PurchaseTimes to 3, and the slot then
        // reports sold out.
        RewardHelper.GetReward(TheItemReward);
        PurchaseTimes++;
        tempData.Add(TheItemReward);

        if ((RewardType == CommonRewardType.Equip && Equip.IsNew) || (RewardType == CommonRewardType.Fashion && Dress.IsNew))
        {
            //因为有专门弹板告诉玩家新获得装备，就不再滚动显示
        }
        else
        {
            RewardHelper.ShowCommonRewardPopup(tempData);
        }
    }

    /// <summary>
    /// Only the ID and the count are saved, because price, reward and limit are rebuilt from config
    /// by the constructor.
    /// </summary>
    public GuildStoreSaveData GetSaveData()
    {
        return new GuildStoreSaveData()
        {
            ID = ID,
            CurrentPurchaseTimes = PurchaseTimes
        };
    }

    /// <summary>
    /// Restores only the purchase count, onto a slot already built from config.
    /// </summary>
    public void RefreshData(GuildStoreSaveData data)
    {
        PurchaseTimes = data.CurrentPurchaseTimes;
    }
  
}
