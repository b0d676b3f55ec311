/*
 * Runs a six-slot shop whose stock is drawn from weighted table rows, with up to three slots
 * picked for a discount. GetNewStoreItem rebuilds the stock when a new hero starts, when the
 * player refreshes by hand, and when the server sends needRefreshStore through either the server
 * message event or the account's time event. Refreshes and purchases save the whole stock locally
 * under _StoreList and to the server. Loading restores it from the local save or from server JSON.
 * Automatic refreshes fall at 9:00, 12:00 and 18:00 server time, and the manual refresh price
 * depends on how many refreshes were made today.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
using FensaVel.UI;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp]
    [Hotfix]
    public class StoreManager : Singleton<StoreManager>
    {
        /// <summary>
        /// 所有Store实例
        /// </summary>
        public Dictionary<int, StoreItemInfo> AllStoreItemInfo = new Dictionary<int, StoreItemInfo>();

        //<-----------下次刷新时间-------------------------------------------------------------------->

        public DateTime NextRefreshTime
        {
            get
            {
                // Worked out again on every read from the current server time.
                return GetNextRefreshTime(MonoSingleton<ServerManager>.Instance.CurrentServerTime);
            }
        }

        public TimeSpan refreshTimeSpan
        {
            get
            {
                // At 10:30 server time this is 1 hour 30 minutes, until 12:00.
                return NextRefreshTime - MonoSingleton<ServerManager>.Instance.CurrentServerTime;
            }
        }

        public int CurrentRefreshPrice
        {
            get
            {
                // The price table is keyed by today's refresh count. For a table {0: 20, 1: 40, 2:
                // 80}, count 1 costs 40. Any count not in the table, such as 5, costs the highest
                // price, 80. An empty table gives 0.
                if (Singleton<CommonData>.Instance.BlackStoreTimesPriceDic.ContainsKey(Singleton<DailyDataManager>.Instance.BlackStoreTimes_Num))
                {
                    return Singleton<CommonData>.Instance.BlackStoreTimesPriceDic[Singleton<DailyDataManager>.Instance.BlackStoreTimes_Num];
                }
                else
                {
                    int max = 0;
                    foreach (var value in Singleton<CommonData>.Instance.BlackStoreTimesPriceDic.Values)
                    {
                        if (value > max)
                        {
                            max = value;
                        }
                    }
                    return max;
                }
            }
        }

        /// <summary>
        /// 刷新商店
        /// </summary>
        public void RefreshStoreItemInfo()
        {
            // The count goes up before the new stock is drawn, so CurrentRefreshPrice already
            // shows the price of the next refresh.
            Singleton<DailyDataManager>.Instance.BlackStoreTimes_Num++;

            GetNewStoreItem();

            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, UserDataEventManager.EventName.RefreshStoreItem);

            SaveCommonStoreData();

            MessageHelper.ShowShortMessage(new string[] { "刷新成功！" });
        }

        // <<---------监听事件--------->

        public override void InitEventListener()
        {
            // Both subscriptions lead to AutoRefresh, one from a server message and one from the
            // account's time event.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;

            Singleton<AccountManager>.Instance.TimeRelateEvent += RefreshonTime;
        }

        // <<---------处理事件--------->

        private void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "needRefreshStore")
            {
                AutoRefresh();
            }
        }

        public void RefreshonTime(JsonData json)
        {
            // The key is checked before reading, so time events without the flag are ignored. When
            // present, the value must be a JSON boolean for the cast.
            if (((System.Collections.IDictionary)json).Contains("needRefreshStore"))
            {
                bool needRefreshStore = (bool)json["needRefreshStore"];

                if (needRefreshStore == true)
                {
                    AutoRefresh();
                }
            }

        }

        /// <summary>
        /// 获取所有新的商店物品
        /// </summary>
        public void GetNewStoreItem()
        {
            // The steps run in this order: six slots are drawn, then up to three of them are
            // marked for discount, then GetItemPrice runs on every slot after the discount
            // marking.
            if (AllStoreItemInfo == null)
            {
                AllStoreItemInfo = new Dictionary<int, StoreItemInfo>();
            }
            AllStoreItemInfo.Clear();

            // Each slot is drawn on its own, so the same table row can fill more than one slot.
            for (int i = 0; i < 6; i++)
            {
                //获取随机的商店物品信息
                StoreItemInfo thisNewStoreItem = GetRandomStoreItem();

                //该物品ID对应它在List里的位置
                thisNewStoreItem.ID = i + 1;

                //添加进Dic
                AllStoreItemInfo.Add(thisNewStoreItem.ID, thisNewStoreItem);
            }

            //打折ID
            List<int> thisDisCountIDList = GetDisCountID();

            for (int i = 0; i < thisDisCountIDList.Count; i++)
            {
                AllStoreItemInfo[thisDisCountIDList[i]].GetDiscountID();
            }

            //获取每个物品的价格
            foreach (var storeInfo in AllStoreItemInfo.Values)
            {
                storeInfo.GetItemPrice();
            }
        }

        /// <summary>
        /// 返回一个随机的StoreItemInfo
        /// </summary>
        /// <returns></returns>
        public StoreItemInfo GetRandomStoreItem()
        {
            // Only rows with non-zero weight take part in the draw.
            List<RandomObject> allObjects = new List<RandomObject>();

            //Store中可选商品列表数据遍历
            foreach (var storeData in MonoSingleton<LocalData>.Instance.AllStoreRandomDataList)
            {
                if (storeData.Weight != 0)
                {
                    RandomObject obj = new RandomObject();
                    obj.Id = storeData.ID;
                    obj.Weight = storeData.Weight;

                    allObjects.Add(obj);
                }
            }

            int randomID = RandomHelper.GetRandomList<RandomObject>(allObjects, 1)[0].Id;

            // Reads the row at index randomID - 1, which relies on each row's ID being its
            // position plus one. For example, row ID 4 is read from index 3.
            StoreItemData thisStoreData = MonoSingleton<LocalData>.Instance.AllStoreRandomDataList[randomID - 1];

            // Types other than Equip, Item and GeniusFrag return a default StoreItemInfo.
            switch ((CommonRewardType)Enum.Parse(typeof(CommonRewardType), thisStoreData.RewardType))
            {
                case CommonRewardType.Equip:
                    {
                        UsedItemType thisUsedType = (UsedItemType)Enum.Parse(typeof(UsedItemType), thisStoreData.ThisUsedItemType);

                        MakeEquipInfo info = Singleton<EquipManager>.Instance.CreateEquipToStore();

                        // The equipment's price is the DiamondPrice from CreateEquipToStore, not
                        // the row's Value.
                        return new StoreItemInfo(CommonRewardType.Equip, info.EquipToMake, thisUsedType, info.DiamondPrice);
                    }
                case CommonRewardType.Item:
                    {
                        return new StoreItemInfo(CommonRewardType.Item, EDRandomHelper.GetrandomItem(RandomType.Store), thisStoreData.Value, (UsedItemType)Enum.Parse(typeof(UsedItemType), thisStoreData.ThisUsedItemType));
                    }
                case CommonRewardType.GeniusFrag:
                    {
                        return new StoreItemInfo(CommonRewardType.GeniusFrag, EDRandomHelper.GetRandomGeniusFrag(RandomType.Store), thisStoreData.Value, (UsedItemType)Enum.Parse(typeof(UsedItemType), thisStoreData.ThisUsedItemType));
                    }
                default:
                    {
                        return new StoreItemInfo();
                    }
            }
        }

        /// <summary>
        /// 购买Item
        /// </summary>
        /// <param name="item"></param>
        public void PurchaseItem(StoreItemInfo item)
        {
            // The item is marked sold before the SoldStoreItem event, so listeners see its new
            // state, and before the save.
            item.SoldThisItem();

            //分发事件
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, item, UserDataEventManager.EventName.SoldStoreItem);

            SaveCommonStoreData();
        }

        //<----------------保存及加载在公用储存字段中-------------------->

        public override void InitNewHeroData()
        {
            // A new hero gets fresh stock in memory; it is not saved here.
            GetNewStoreItem();
        }

        /// <summary>
        /// 将该属性数据保存到本地，并通过out参数返回保存的列表。
        /// </summary>
        public void SaveCommonStoreData(out List<NormalStoreItemSaveData> outSaveList)
        {
            // Saves locally only and hands the list back to the caller. The overload below also
            // sends the list to the server.
            List<NormalStoreItemSaveData> saveList = new List<NormalStoreItemSaveData>();
            foreach (StoreItemInfo item in AllStoreItemInfo.Values)
            {
                saveList.Add(item.GetStoreItemData());
            }

            FensaVel.SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_StoreList", saveList);
            outSaveList = saveList;
        }

        public void SaveCommonStoreData()
        {
            List<NormalStoreItemSaveData> saveList = new List<NormalStoreItemSaveData>();
            foreach (StoreItemInfo item in AllStoreItemInfo.Values)
            {
                saveList.Add(item.GetStoreItemData());
            }

            // The same list goes to local storage and to the server, so both hold identical stock.
            FensaVel.SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_StoreList", saveList);

            //保存至服务端
            Singleton<ServerDataManager>.Instance.SaveCommonStoreData(saveList);
        }

        public void LoadCommonSotreData()
        {
            //先获取所有物品，以免下面代码for循环过程出现IndexOutOfRange
            GetNewStoreItem();

            // Without a local save, the freshly drawn stock from the call above stays in place
            // unsaved. With one, the saved stock replaces it completely.
            List<NormalStoreItemSaveData> saveList = FensaVel.SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<NormalStoreItemSaveData>("_StoreList");
            if (saveList != null)
            {
                AllStoreItemInfo.Clear();
                foreach (NormalStoreItemSaveData saveData in saveList)
                {
                    StoreItemInfo item = new StoreItemInfo(saveData);
                    // Add throws if two saved entries share an ID.
                    AllStoreItemInfo.Add(item.ID, item);
                }
            }
        }

        /// <summary>
        /// 从服务端获取
        /// </summary>
        /// <param name="data"></param>
        public void LoadStoreServerData(JsonData data)
        {
            JsonData json = data["commonStoreData"];

            // Expects data["commonStoreData"]["StoreItemData"] to hold the saved list as JSON
            // text. It replaces the current stock completely.
            var thisData = JsonHelper.JsonToClasses<NormalStoreItemSaveData>(json["StoreItemData"].ToString());
            AllStoreItemInfo.Clear();
            foreach (NormalStoreItemSaveData saveData in thisData)
            {
                StoreItemInfo item = new StoreItemInfo(saveData);
                AllStoreItemInfo.Add(item.ID, item);
            }
        }

        //<------------------物品刷新相关--------------->

        /// <summary>
        /// 获取有折扣的物品ID
        /// </summary>
        /// <returns></returns>
        public List<int> GetDisCountID()
        {
            // Each of the six slots is tried once, in random order, with a 30% chance. Picking
            // stops after three discounts, so the result holds 0 to 3 IDs.
            List<int> refIDList = new List<int>() { 1, 2, 3, 4, 5, 6 };

            List<int> outDiscountIDList = new List<int>();

            while (refIDList.Count > 0 && outDiscountIDList.Count < 3)
            {
                int randomIndex = UnityEngine.Random.Range(0, refIDList.Count);
                // The integer range excludes 100, so values 0 to 29 out of 0 to 99 give exactly
                // 30%.
                int randomNum = UnityEngine.Random.Range(0, 100);

                int missionID = refIDList[randomIndex];

                if (randomNum < 30)
                {
                    outDiscountIDList.Add(missionID);
                }
                // The slot is removed whether or not it was picked, so no slot is tried twice and
                // the loop ends after six tries at most.
                refIDList.Remove(missionID);
            }

            return outDiscountIDList;
        }

        //自动刷新后
        public void AutoRefresh()
        {
            GetNewStoreItem();

            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, UserDataEventManager.EventName.RefreshStoreItem);

            SaveCommonStoreData();
        }

        /// <summary>
        /// Minutes and seconds are ignored: 8:59 gives 9:00 the same day, 12:00 gives 18:00, and
        /// both 18:00 and 23:30 give 9:00 the next day. AddDays handles month and year rollover.
        /// </summary>
        public DateTime GetNextRefreshTime(DateTime time)
        {
            DateTime outTime = new DateTime();

            if (time.Hour < 9)
            {
                outTime = new DateTime(time.Year, time.Month, time.Day, 9, 0, 0);
            }
            else if (time.Hour >= 9 && time.Hour < 12)
            {
                outTime = new DateTime(time.Year, time.Month, time.Day, 12, 0, 0);
            }
            else if (time.Hour >= 12 && time.Hour < 18)
            {
                outTime = new DateTime(time.Year, time.Month, time.Day, 18, 0, 0);
            }
            else
            {
                //为第二天
                DateTime newDay = time.AddDays(1);
                outTime = new DateTime(newDay.Year, newDay.Month, newDay.Day, 9, 0, 0);
            }

            return outTime;
        }
    }
}
