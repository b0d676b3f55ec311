/*
 * Loads pet store goods from local data into items keyed by goods ID. A sale goes through only
 * when RewardHelper.IsCostAvailable accepts the PetCoin price; delivery is then left to the item's
 * own SoldThisItem.
 */
using System;
using System.Collections.Generic;
using IxdeZo.Data;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// Pet Store Information Data
    /// </summary>
    [System.Serializable]
    public class PetStoreData
    {
        public int ID;                  //commodity ID
        public string RewardType;       //Category of Commodity Rewards
        public int RewardID;            //Commodity Reward ID
        public int Value;               //Commodity Reward Value
        public int Price;               //Price of goods
    }

    /// <summary>
    /// Pet shop manager
    /// </summary>
    [LuaCallCSharp(GenFlag.No), Hotfix(HotfixFlag.Stateless)]
    public class PetStoreManager : Singleton<PetStoreManager>
    {
        /// <summary>
        /// Keyed by PetStoreData.ID; Dictionary.Add throws if two entries share an ID.
        /// </summary>
        public Dictionary<int, PetStoreItemInfo> PetStoreItemList = new Dictionary<int, PetStoreItemInfo>();

        public PetStoreManager()
        {
          
        }

        /// <summary>
        /// Builds one PetStoreItemInfo for each local store entry, which resolves its reward object
        /// as it is built.
        /// </summary>
        public override void InitLocalData()
        {
            MonoSingleton<LocalData>.Instance.PetStoreDataList.ForEach((t) =>
            {
                PetStoreItemList.Add(t.ID, new PetStoreItemInfo(t));
            });
        }

        /// <summary>
        /// The sell-pet-item event is raised only after the item has delivered its reward.
        /// </summary>
        public void SellItem(StoreItemInfo item)
        {
           if(RewardHelper.IsCostAvailable(UsedItemType.PetCoin, item.Price, "purchase"))
            {
                item.SoldThisItem();
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, UserDataEv.SellPetItem);
            }
        }

    }
}
