/*
 * Runs the guild shop. InitLocalData turns each GuildStoreData config row into a
 * GuildStoreItemInfo keyed by ID. A purchase goes ahead only while the slot is not sold out and
 * the guild-gold cost is available. Refresh signals or a paid refresh reset every purchase count
 * to zero. Counts are saved locally and to the server. Load and LoadFromServer update only IDs
 * already in AllGuildStoreInfo, so InitLocalData must run first.
 */
using IxdeZo.UI;
using LitJson;
using FensaVel;
using FensaVel.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// 公会商店数据类
    /// </summary>
    [System.Serializable]
    public class GuildStoreData
    {
        public int ID;
        /// <summary>
        /// Must be a CommonRewardType name; GuildStoreItemInfo parses it with Enum.Parse.
        /// </summary>
        public string RewardType;
        public int RewardID;
        public int Value;
        public int Price;
        public int MaxPurchaseTimes;
    }

    public class GuildStoreSaveData
    {
        /// <summary>
        /// Matches a slot by ID. IDs not present in config are ignored on load.
        /// </summary>
        public int ID;
        /// <summary>
        /// 当前已经购买的数量
        /// </summary>
        public int CurrentPurchaseTimes;        
    }

    [LuaCallCSharp, Hotfix]
    public class GuildStoreManager : Singleton<GuildStoreManager>
    {
        public int GuildRefreshPrice
        {
            get
            {
                // The price is looked up from a tiered table by today's refresh count, so it can
                // rise with each refresh.
                return Singleton<CommonData>.Instance.GetTimesDiamondPrice(Singleton<CommonData>.Instance.GuildStoreRefreshPriceDic, (int)Singleton<DailyDataManager>.Instance.GuildStoreRefreshTime);
            }
        }

        /// <summary>
        /// 所有物品信息
        /// </summary>
        public Dictionary<int, GuildStoreItemInfo> AllGuildStoreInfo = new Dictionary<int, GuildStoreItemInfo>();

        public void PurchaseItem(GuildStoreItemInfo item)
        {
            if (item.IsSoldOut)
            {
                return;
            }

            // The item is granted only when the guild-gold cost is available. Save runs even if it
            // is not, though no count changes then.
            if (RewardHelper.IsCostAvailable(UsedItemType.GuildGold, item.Price, "purchase"))
            {
                item.SoldThisItem();
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, item, "SoldGuildStoreItem");
            }
            Save();
        }

        public override void InitLocalData()
        {
            AllGuildStoreInfo.Clear();
            MonoSingleton<LocalData>.Instance.GuildStoreDataList.ForEach(t =>
            {
                // Dictionary.Add throws on a duplicate ID. Clearing first lets the method be run
                // again.
                AllGuildStoreInfo.Add(t.ID, new GuildStoreItemInfo(t));
            });
        }

        public override void InitEventListener()
        {
            Singleton<AccountManager>.Instance.TimeRelateEvent += HandlerRefreshStore;
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += HandleOnServerMessageEvent;
        }

        private void HandleOnServerMessageEvent(string eventName, JsonData data)
        {
            if (eventName == "needRefreshCommonData")
                ResetGuildStore();
        }

        public void HandlerRefreshStore(JsonData json)
        {
            if (((IDictionary)json).Contains("needRefreshCommonData"))
            {
                var value = (bool)json["needRefreshCommonData"];
                if (value)
                {
                    this.ResetGuildStore();
                }
            }
        }

        /// <summary>
        /// Sets every slot's count to 0, making all slots purchasable up to their limits again,
        /// then saves.
        /// </summary>
        private void ResetGuildStore()
        {
            foreach (var item in AllGuildStoreInfo)
            {
                item.Value.PurchaseTimes = 0;
            }

            Save();
        }


        public void RefreshStore()
        {
            // The reset and the event happen only when DailyDataManager allows a refresh;
            // otherwise nothing changes.
            if (Singleton<DailyDataManager>.Instance.IsRefreshTimeAvailable(PurchaseTimesType.GuildStore))
            {
                ResetGuildStore();
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "RefreshGuildStore");
            }
        }

        public void Save()
        {
            List<GuildStoreSaveData> saveData = new List<GuildStoreSaveData>();

            foreach (var storeData in AllGuildStoreInfo)
            {
                // Stores one ID and count pair per slot.
                saveData.Add(storeData.Value.GetSaveData());
            }

            LocalSaveDataManager.Instance.SaveHeroData("GuildStoreData", saveData);
            Singleton<ServerDataManager>.Instance.SaveGuildStoreData(saveData);
        }

        public void Load()
        {
            List<GuildStoreSaveData> saveData = LocalSaveDataManager.Instance.LoadHeroDataList<GuildStoreSaveData>("GuildStoreData");

            // A missing local save leaves every count as built from config, which is 0.
            if (saveData != null)
            {
                foreach (GuildStoreSaveData d in saveData)
                {
                    if (AllGuildStoreInfo.ContainsKey(d.ID))
                    {
                        AllGuildStoreInfo[d.ID].RefreshData(d);
                    }
                }
            }
        }

        public void LoadFromServer(JsonData data)
        {
            JsonData guildStoreData = data["guildStoreData"];
            // The server list is stored as a JSON string under guildStoreData.GuildStoreData and
            // is parsed again here.
            if (guildStoreData != null && guildStoreData["GuildStoreData"] != null)
            {
                List<GuildStoreSaveData> json = JsonHelper.JsonToClasses<GuildStoreSaveData>(guildStoreData["GuildStoreData"].ToString());
                foreach (GuildStoreSaveData d in json)
                {
                    if (AllGuildStoreInfo.ContainsKey(d.ID))
                    {
                        AllGuildStoreInfo[d.ID].RefreshData(d);
                    }
                }
            }
            
        }
    }
}
