/*
 * Keeps a weekly fashion shop of six slots keyed 1 to 6, with one randomly chosen fashion for each
 * FashionPos value, and persists it. RefreshDressItem rolls every slot and stamps LastRefreshTime
 * with server time. The account's time-related event restores that stamp and rerolls once seven
 * days have passed. Save writes all slots both locally and to the server, and the two load methods
 * roll fallback slots first and then replace them with any saved records.
 */
using System;
using System.Collections.Generic;

namespace IxdeZo.Data
{
    using FensaVel;
    using XLua;
    [LuaCallCSharp, Hotfix]
    public class DressStoreManager : Singleton<DressStoreManager>
    {
        /// <summary>
        /// Slot ID to shop item; ID i holds the fashion for the FashionPos whose numeric value is
        /// i.
        /// </summary>
        public Dictionary<int, StoreItemInfo> AllDressItemDic = new Dictionary<int, StoreItemInfo>();
        public DateTime LastRefreshTime { get; private set; }
        public TimeSpan RefreshTimeSpan
        {
            get
            {
                return this.NextFreshTime - MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            }
        }
        /// <summary>
        /// A refresh falls due exactly seven days after the last one, so a refresh at noon on a
        /// Monday is next due at noon the following Monday.
        /// </summary>
        public DateTime NextFreshTime
        {
            get
            {
                return LastRefreshTime.AddDays(7d);
            }
        }

        public override void InitNewHeroData()
        {
            LastRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            RefreshDressItem();
        }

        public override void InitEventListener()
        {
            Singleton<AccountManager>.Instance.TimeRelateEvent += new AccountManager.TimeRelateEventHandler(HandleTimeRelateEvent);
        }

        /// <summary>
        /// Expects the payload to hold a DressLastRefreshTime key. An empty value keeps the current
        /// timestamp, and the due check runs either way.
        /// </summary>
        void HandleTimeRelateEvent(LitJson.JsonData data)
        {
            var tempString = data["DressLastRefreshTime"].ToString();
            
            if (!string.IsNullOrEmpty(tempString))
            {
                // DateTime.Parse throws FormatException on text it cannot read. The stored text is
                // written by Save through LastRefreshTime.ToString().
                LastRefreshTime = DateTime.Parse(tempString);
            }
            // Rerolls only once server time has reached LastRefreshTime plus seven days.
            if (NextFreshTime <= MonoSingleton<ServerManager>.Instance.CurrentServerTime)
            {
                RefreshDressItem();
            }
        }

        /// <summary>
        /// Marks the item sold only when RewardHelper accepts the cost. The change event and the
        /// save run whether or not it was accepted.
        /// </summary>
        public void BuyFashion(StoreItemInfo item)
        {
            if(RewardHelper.IsCostAvailable(UsedItemType.Fashion,item.Price, "purchase"))
            {
                item.SoldThisItem();
            }
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "BuyFashion");
            this.Save();
        }

        public void RefreshDressItem()
        {
            LastRefreshTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            for (int i = 1; i < 7; i++)
			{
                AllDressItemDic[i] = new StoreItemInfo();			 
			}
            for (int i = 1; i < 7; i++)
             {

                 // The loop index serves as both the FashionPos and the item ID, so slot i always
                 // offers a fashion for position i. The price is set after the ID.
                 FashionInfo fashion = Singleton<FashionManager>.Instance.GetRandomFashionInfo((FashionPos)i);
                 AllDressItemDic[i] = new StoreItemInfo(CommonRewardType.Fashion, fashion.GetCopy());
                 AllDressItemDic[i].ID = i;
                 AllDressItemDic[i].GetItemPrice();
             }
             Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "RefreshFashion");
             this.Save();
        }

        /// <summary>
        /// Collects one save record per slot and writes the same list locally under
        /// _FashionStoreList and to the server, along with the refresh timestamp as text.
        /// </summary>
        public void Save()
        {
            List<NormalStoreItemSaveData> dressStoreData = new List<NormalStoreItemSaveData>();
            foreach (StoreItemInfo store in AllDressItemDic.Values)
            {
                dressStoreData.Add(store.GetStoreItemData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("_FashionStoreList", dressStoreData);
            Singleton<ServerDataManager>.Instance.SaveDressStoreData(dressStoreData, LastRefreshTime.ToString());
        }

        /// <summary>
        /// Rolls six fallback slots so the shop is filled even without a save. A non-empty saved
        /// list then replaces them wholesale.
        /// </summary>
        public void LoadDressStoreData()
        {
            for (int i = 1; i < 7; i++)
            {

                FashionInfo fashion = Singleton<FashionManager>.Instance.GetRandomFashionInfo((FashionPos)i);
                AllDressItemDic[i] = new StoreItemInfo(CommonRewardType.Fashion, fashion.GetCopy());
                AllDressItemDic[i].ID = i;
                AllDressItemDic[i].GetItemPrice();
            }
            var dressDataList = LocalSaveDataManager.Instance.LoadHeroDataList<NormalStoreItemSaveData>("_FashionStoreList");
            if (dressDataList != null && dressDataList.Count > 0)
            {
                
                // Cleared before adding because Dictionary.Add throws on a key already present.
                AllDressItemDic.Clear();
                    foreach (var data in dressDataList)
                    {
                        var store = new StoreItemInfo(data);
                        AllDressItemDic.Add(store.ID, store);
                    }
            }
        }
        public void LoadDressStoreDataFromServer(LitJson.JsonData data)
        {
            for (int i = 1; i < 7; i++)
            {
                FashionInfo fashion = Singleton<FashionManager>.Instance.GetRandomFashionInfo((FashionPos)i);
                AllDressItemDic[i] = new StoreItemInfo(CommonRewardType.Fashion, fashion.GetCopy());
                AllDressItemDic[i].ID = i;
                AllDressItemDic[i].GetItemPrice();
            }
            LitJson.JsonData dressStoreJson = data["dressStoreData"];
            // Same fallback-then-replace order as LoadDressStoreData, but the records come from
            // JSON text under dressStoreData, then DressStoreData.
            var dressDataList =  JsonHelper.JsonToClasses<NormalStoreItemSaveData>(dressStoreJson["DressStoreData"].ToString());
            if (dressDataList != null && dressDataList.Count > 0)
            {

                AllDressItemDic.Clear();
                foreach (var value in dressDataList)
                {
                    var store = new StoreItemInfo(value);
                    AllDressItemDic.Add(store.ID, store);
                }
            }
        }
    }
}
