/*
 * Models one shop slot. RewardType chooses which single reward field (Equip, Item, Genius, Dress
 * or Pet) applies, alongside the currency, price, discount and sold-out state. Constructors cover
 * each reward kind, plus one that rebuilds a slot from NormalStoreItemSaveData. GetItemPrice
 * multiplies the reward's unit price by Value and then applies the discount. SoldThisItem wraps
 * the reward in TheItemReward, grants it and marks the slot sold. GetStoreItemData serializes the
 * slot back. GuildStoreItemInfo overrides IsSoldOut and SoldThisItem with purchase counting.
 */
using LitJson;
using FensaVel;
using FensaVel.UI;
using System;
using UnityEngine;

namespace IxdeZo.Data
{
    public class StoreItemInfo
    {
        public int ID;

        public EquipInfo Equip;

        public ItemInfo Item;

        public GeniusInfo Genius;
        public FashionInfo Dress;
        public PetInfo Pet;

        //装备、道具和符文都要用
        public int Value;

        /// <summary>
        /// 所有的所有道具，其实就是钻石购买的东西获得的东西，可用道具购买的东西去CellData之类去找
        /// </summary>
        public CommonRewardData TheItemReward;

        /// <summary>
        /// Leaves every field at its default. GuildStoreItemInfo's constructor chains to it.
        /// </summary>
        public StoreItemInfo()
        {

        }

        /// <summary>
        /// 装备商店道具
        /// </summary>
        /// <param name="type"></param>
        /// <param name="equip"></param>
        /// <param name="usedType"></param>
        /// <param name="price"></param>
        public StoreItemInfo(CommonRewardType type, EquipInfo equip, UsedItemType usedType, int price)
        {
            // The equipment constructor is the only one that takes a price; GetItemPrice leaves
            // Equip prices as they are.
            RewardType = type;
            Equip = equip;
            Value = 1;
            ThisUsedItemType = usedType;
            Price = price;
        }

        /// <summary>
        /// 道具商店道具
        /// </summary>
        /// <param name="type"></param>
        /// <param name="item"></param>
        /// <param name="value"></param>
        /// <param name="usedType"></param>
        public StoreItemInfo(CommonRewardType type, ItemInfo item, int value, UsedItemType usedType)
        {
            RewardType = type;
            Item = item;
            // Price stays 0 until GetItemPrice is called.
            Value = value;
            ThisUsedItemType = usedType;
        }

        /// <summary>
        /// 天赋商店道具
        /// </summary>
        /// <param name="type"></param>
        /// <param name="genius"></param>
        /// <param name="value"></param>
        /// <param name="usedType"></param>
        public StoreItemInfo(CommonRewardType type, GeniusInfo genius, int value, UsedItemType usedType)
        {
            RewardType = type;
            Genius = genius;
            Value = value;
            ThisUsedItemType = usedType;
        }
        /// <summary>
        /// 时装商店道具（返回时装礼包用）
        /// </summary>
        /// <param name="type"></param>
        /// <param name="fashion"></param>
        public StoreItemInfo(CommonRewardType type, FashionInfo fashion)
        {
            RewardType = type;
            Dress = fashion;
            Value = 1;
            // Fashion always uses the Fashion currency, and GetItemPrice takes the price from
            // Dress.Price.
            ThisUsedItemType = UsedItemType.Fashion;
        }
        /// <summary>
        /// 序列化构造函数
        /// </summary>
        /// <param name="sData"></param>
        public StoreItemInfo(NormalStoreItemSaveData sData)
        {
            ID = sData.ID;
            Value = sData.Num;
            Price = sData.Price;
            // The names written by ToString in GetStoreItemData are parsed back here; a name that
            // is not a member throws.
            ThisUsedItemType = (UsedItemType)Enum.Parse(typeof(UsedItemType), sData.ThisUsedItemType);
            RewardType = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), sData.TheItemRewardType);
            IsSoldOut = sData.IsSoldOut;
            Discount = sData.DiscountNum;
            DiscountLable = sData.DiscountLabel;

            switch (RewardType)
            {
                case CommonRewardType.Equip:
                    // Equipment is rebuilt from its own save data for the current hero.
                    Equip = new EquipInfo(sData.eSaveData, User.Me.CurHero);
                    break;
                case CommonRewardType.GeniusFrag:
                    // GetStoreItemData saves Genius.Id and this reads index Id - 1. For example,
                    // Id 5 reads AllGeniusList[4].
                    Genius = Singleton<GeniusManager>.Instance.AllGeniusList[sData.storeItemId - 1];
                    break;
                case CommonRewardType.Item:
                    Item = Singleton<ItemManager>.Instance.AllItemDic[sData.storeItemId];
                    break;
                case CommonRewardType.Fashion:
                    Dress = Singleton<FashionManager>.Instance.GetFashionById(sData.storeItemId).GetCopy();
                    break;
                case CommonRewardType.PetFrag:
                case CommonRewardType.Pet:
                    Pet = Singleton<PetManager>.Instance.AllPetList[sData.storeItemId].GetCopy();
                    break;
            }
        }

        /// <summary>
        /// 奖励类型
        /// </summary>
        public CommonRewardType RewardType { get; set; }

        /// <summary>
        /// 是否已售出
        /// </summary>
        public virtual bool IsSoldOut { get; set; }

        /// <summary>
        /// A Discount of 0 means no discount.
        /// </summary>
        public bool IsDiscount { get { return Discount > 0; } }

        /// <summary>
        /// 当前折扣
        /// </summary>
        public float Discount { get; set; }

        /// <summary>
        /// 折扣标签
        /// </summary>
        public string DiscountLable { get; set; }

        /// <summary>
        /// 获取折扣
        /// </summary>
        public void GetDiscountID()
        {
            var dList = MonoSingleton<LocalData>.Instance.StoreDiscountDataList;
            // Picks one random discount entry and copies its multiplier and label.
            var disCountItem = RandomHelper.GetRandomList(dList, 1)[0];
            Discount = disCountItem.DiscountNum;
            DiscountLable = disCountItem.DiscountLabel;
        }


        /// <summary>
        /// 决定道具是哪种货币购买
        /// </summary>
        public UsedItemType ThisUsedItemType { get; set; }

        /// <summary>
        /// 价格
        /// </summary>
        public int Price { get; set; }

        /// <summary>
        /// 获得具体道具
        /// </summary>
        public void GetTheItem()
        {
            // Grants whatever TheItemReward was last built by SoldThisItem.
            RewardHelper.GetReward(TheItemReward);
        }

        /// <summary>
        /// 获得道具的价格
        /// </summary>
        public void GetItemPrice()
        {
            switch (RewardType)
            {
                case CommonRewardType.Equip:
                    //这种会在装备产生的时候计算价格
                    break;
                case CommonRewardType.GeniusFrag:
                    // Only Diamond and Gold are handled; any other currency keeps its current
                    // Price. For example, a DiamondPrice of 20 with Value 5 gives 100.
                    if (ThisUsedItemType == UsedItemType.Diamond)
                    {
                        Price = Genius.DiamondPrice * Value;
                    }
                    else if (ThisUsedItemType == UsedItemType.Gold)
                    {
                        Price = Genius.GoldPrice * Value;
                    }
                    break;
                case CommonRewardType.Item:
                    if (ThisUsedItemType == UsedItemType.Diamond)
                    {
                        Price = Item.DiamondPrice * Value;
                    }
                    else if (ThisUsedItemType == UsedItemType.Gold)
                    {
                        Price = Item.GoldPrice * Value;
                    }
                    break;
                case CommonRewardType.Fashion:
                    // Fashion price is not multiplied by Value.
                    Price = Dress.Price;
                    break;
            }

            if (Discount > 0)
            {
                // The multiplier is applied and truncated: Price 100 with Discount 0.75 gives 75,
                // and 0.333 gives 33.
                Price = (int)(Price * Discount);
            }
        }

        /// <summary>
        /// 卖出道具
        /// </summary>
        public virtual void SoldThisItem()
        {
            // A slot already sold does nothing on a second call.
            if (!IsSoldOut)
            {
                var tempData = new System.Collections.Generic.List<CommonRewardData>();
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
                        // Pet always grants one, while PetFrag grants Value fragments.
                        TheItemReward = new CommonRewardData(CommonRewardType.Pet, Pet, 1);
                        break;
                    case CommonRewardType.PetFrag:
                        TheItemReward = new CommonRewardData(CommonRewardType.PetFrag, Pet, Value);
                        break;
                }
                RewardHelper.GetReward(TheItemReward);
                // The slot is marked sold only after the reward is granted.
                IsSoldOut = true;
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
        }

        /// <summary>
        /// 获取保存数据的时候调用
        /// </summary>
        /// <returns></returns>
        public NormalStoreItemSaveData GetStoreItemData()
        {
            NormalStoreItemSaveData normalStorageData = new NormalStoreItemSaveData();
            normalStorageData.ID = ID;
            normalStorageData.Num = Value;
            normalStorageData.Price = Price;
            normalStorageData.ThisUsedItemType = this.ThisUsedItemType.ToString();
            normalStorageData.TheItemRewardType = this.RewardType.ToString();
            normalStorageData.IsSoldOut = IsSoldOut;
            normalStorageData.DiscountNum = Discount;
            normalStorageData.DiscountLabel = DiscountLable;
            switch(RewardType)
            {
                case CommonRewardType.Equip:
                    // -1 marks equipment, whose full state goes into eSaveData. Other kinds save
                    // their reward ID with an empty EquipSaveData.
                    normalStorageData.storeItemId = -1;
                    normalStorageData.eSaveData = Equip.GetSaveData();
                    break;
                case CommonRewardType.GeniusFrag:
                    normalStorageData.storeItemId = Genius.Id;
                    normalStorageData.eSaveData = new EquipSaveData();
                    break;
                case CommonRewardType.Item:
                    normalStorageData.storeItemId = Item.ID;
                    normalStorageData.eSaveData = new EquipSaveData();
                    break;
                case CommonRewardType.Fashion:
                    normalStorageData.storeItemId = Dress.FasionId;
                    normalStorageData.eSaveData  = new EquipSaveData();
                    break;
                case CommonRewardType.PetFrag:
                case CommonRewardType.Pet:
                    normalStorageData.storeItemId = Pet.PetID;
                    normalStorageData.eSaveData = new EquipSaveData();
                    break;
            }
            return normalStorageData;
        }

    }

}
