/*
 * Keeps the central activity registry. AllActivityDic maps button names to activity objects, and
 * ActivityKeyList holds the names that were in time at the last server key update; the discount
 * and double-reward queries read from both. Seven-day login entries come from LocalData, and their
 * progress equals ActivityDay. A server refresh message, or a login event flagged for refresh,
 * advances the day up to 8, resets PurchaseActivityManager's daily data and saves. Save, Load and
 * LoadServerData persist the day, the first-buy flag, purchase-activity values and per-entry
 * received flags, locally and on the server. The class also sends exchange-code requests and shows
 * their results.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using FensaVel;
using FensaVel.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.Data;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp]
    [Hotfix]
    public class EDActivityManager : Singleton<EDActivityManager>, IValueChangeEventListener
    {
        /// <summary>
        /// This value is only copied through Save, Load and LoadServerData here.
        /// </summary>
        public int activityKey;

        private ObscuredInt activityDay;

        public ObscuredInt ActivityDay
        {
            get { return activityDay; }
            // Every assignment, including those from Load and LoadServerData, pushes the day into
            // all seven-day entries and rebuilds first-buy data through SetActivityValue.
            set
            {
                activityDay = value;
                SetActivityValue(activityDay);
            }
        }

        public bool HasNewActivity
        {
            get
            {
                // The result is true when any seven-day entry is completed but not yet received.
                foreach (var value in SevenDayLogInActivityDic.Values)
                {
                    if (value.IsCompleted && !value.IsReceived)
                        return true;
                }

                return false;
            }
        }

        public List<string> ActivityKeyList = new List<string>();

        public Dictionary<string, ActivityInfo> AllActivityDic = new Dictionary<string, ActivityInfo>();

        // 七日登录活动
        public Dictionary<int, EDActivityInfo> SevenDayLogInActivityDic = new Dictionary<int, EDActivityInfo>();

        public FirstBuyActivityInfo FirstBuyActivity;

        public List<CommonRewardData> FirstBuyRewardList = new List<CommonRewardData>();

        public bool IsInGeniusActivity
        {
            get { return ActivityKeyList.Contains("btn_geniusTence"); }
        }

        public float GeniusDiscount
        {
            get
            {
                // The key must already be in AllActivityDic, otherwise the indexer throws. A
                // discount of 0 means unset and becomes 0.5, while a value such as 0.8 is returned
                // as is.
                var discount = AllActivityDic["btn_geniusTence"].DiscountValue;
                return discount == 0 ? 0.5f : discount;
            }
        }

        public bool IsInPetActivity
        {
            get { return ActivityKeyList.Contains("btn_petTence"); }
        }

        public float PetDiscount
        {
            get
            {
                var discount = AllActivityDic["btn_petTence"].DiscountValue;
                return discount == 0 ? 0.5f : discount;
            }
        }

        public bool IsMakeEquipActivity
        {
            get { return ActivityKeyList.Contains("btn_melten"); }
        }

        public float MakeDiscount
        {
            get
            {
                // The same pattern as the other discounts, but an unset value of 0 falls back to
                // 0.7.
                var discount = AllActivityDic["btn_melten"].DiscountValue;
                return discount == 0 ? 0.7f : discount;
            }
        }

        public bool IsDungeonRewardDouble
        {
            get
            {
                // The double-reward flags depend only on the name being in ActivityKeyList, which
                // means it was in time at the last GetKeyFromServer call.
                return ActivityKeyList.Contains("btn_dungeonDouble");
            }
        }

        public bool IsPvpRewardDouble
        {
            get
            {
                return ActivityKeyList.Contains("btn_pvpDouble");
            }
        }

        public bool IsSecretRewardDouble
        {
            get
            {
                return ActivityKeyList.Contains("btn_secretDouble");
            }
        }

        public bool IsFirstBuyGet { get; private set; }



        /// <summary>
        /// The seven-day entry's ResetDataCallBack is wired to ResetSevenDayLogin, so a higher
        /// server version in GetKeyFromServer restarts seven-day login progress.
        /// </summary>
        public EDActivityManager()
        {
            var tempActivity = new FirstBuyInfo();
            tempActivity.ButtonName = "btn_firstBuy";
            AllActivityDic.Add(tempActivity.ButtonName, tempActivity);

            var tempActivity2 = new SevenDayLoginInfo();
            tempActivity2.ButtonName = "btn_sevenDay";
            tempActivity2.ResetDataCallBack = ResetSevenDayLogin;
            AllActivityDic.Add(tempActivity2.ButtonName, tempActivity2);
        }

        public void ResetSevenDayLogin()
        {
            // Clears and rebuilds the entries, then sets ActivityDay to 0 through the property,
            // which also resets progress and first-buy data. It saves this manager and
            // TimeLimitedGiftManager, which holds the seven-day version.
            SevenDayLogInActivityDic.Clear();
            MonoSingleton<LocalData>.Instance.SevenDayLoginList.ForEach(data =>
            {
                AddDataToDic(data);
            });

            ActivityDay = 0;
            Save();
            Singleton<TimeLimitedGiftManager>.Instance.Save();
        }

        #region 监听事件

        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// The handler body is empty, so registering with UserDataEventManager has no effect here.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
        }

        #endregion

        #region override

        public override void InitLocalData()
        {
            // Unlike InitNewHeroData, this does not clear the dictionary first. Rows whose IDs are
            // already present append their rewards to the existing entries.
            MonoSingleton<LocalData>.Instance.SevenDayLoginList.ForEach(data =>
            {
                AddDataToDic(data);
            });
        }

        public override void InitNewHeroData()
        {
            SevenDayLogInActivityDic.Clear();
            MonoSingleton<LocalData>.Instance.SevenDayLoginList.ForEach(data =>
            {
                AddDataToDic(data);
            });
            IsFirstBuyGet = false;
            // Writes the backing field and skips the setter, so entries' CurrentValue and
            // FirstBuyActivity stay as they were until the property is next set.
            activityDay = 0;
        }

        public override void InitEventListener()
        {
            // Server messages drive the daily refresh and exchange-code replies, and
            // TimeRelateEvent drives the login refresh.
            Register(Singleton<UserDataEventManager>.Instance);

            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
            Singleton<AccountManager>.Instance.TimeRelateEvent += HandleLoginOrRefreshEvent;
        }

        #endregion

        #region 兑换码相关

        public void SendChangeCode(string code)
        {
            // The reply comes back through OnServerMessage under the same "exchangeGift" event
            // name.
            var data = new JsonData();
            data["HeroUUID"] = User.Me.CurHero.HeroUUID;
            data["giftId"] = code;
            MonoSingleton<ServerManager>.Instance.Send("exchangeGift", data, "exchangeGift");
        }

        public void HandleChangeCode(JsonData data)
        {
            // On success the server message is shown and an "exchangeGift" change is raised. On
            // failure only the error text is shown.
            var success = bool.Parse(data["isSuccess"].ToString());
            if (success)
            {
                var message = data["message"].ToString();
                MessageHelper.ShowShortMessage(message);
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "exchangeGift");
            }
            else
            {
                var error = data["error"].ToString();
                MessageHelper.ShowShortMessage(error);
            }
        }
        #endregion

        #region 通信协议

        private void OnServerMessage(string eventName, JsonData data)
        {
            // A refresh rebuilds the active key list, advances the day, resets daily purchase
            // data, saves, and closes EDActivityPopup if it is open.
            if (eventName == "needRefreshCommonData")
            {
                GetKeyFromServer(data);

                // The day is capped at 8: day 7 becomes 8, and day 8 stays 8. Each increment goes
                // through the property setter.
                if (ActivityDay < 8) ActivityDay++;

                Singleton<PurchaseActivityManager>.Instance.ResetDailyData();
                Save();

                if (Singleton<MMUIManager>.Instance.IsWindowOpen("EDActivityPopup"))
                {
                    Singleton<MMUIManager>.Instance.CloseWindow("EDActivityPopup");
                }
            }

            if (eventName == "exchangeGift")
                HandleChangeCode(data);
        }

        private void HandleLoginOrRefreshEvent(JsonData data)
        {
            // Keys are refreshed on every call. The day advance and daily reset happen only when
            // "needRefreshSignUp" is true, and the (bool) cast throws if that field is missing or
            // not a boolean.
            GetKeyFromServer(data);

            var needRefresh = (bool)data["needRefreshSignUp"];
            if (needRefresh)
            {
                if (ActivityDay < 8) ActivityDay++;

                Singleton<PurchaseActivityManager>.Instance.ResetDailyData();

                Save();
            }
        }


        #endregion

        #region 主功能方法

        public void GetReward(BaseActivityInfo activity)
        {
            // The activity object performs the claim. A change event is then raised and three
            // managers save, because the seven-day flow touches purchase and time-limited gift
            // data as well.
            activity.GetReward();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "GetActivityReward");
            Save();

            // 保存七日任务其他Save
            Singleton<PurchaseActivityManager>.Instance.Save();
            Singleton<TimeLimitedGiftManager>.Instance.Save();
        }

        public void SetActivityValue(int value)
        {
            // Seven-day progress is simply the day count.
            foreach (var info in SevenDayLogInActivityDic.Values)
            {
                info.CurrentValue = value;
            }

            // FirstBuyDataList must be non-empty, because its first row defines the activity. Each
            // row then adds one reward, and FirstBuyActivity.RewardList is assigned the same list
            // object as FirstBuyRewardList.
            FirstBuyActivity = new FirstBuyActivityInfo(MonoSingleton<LocalData>.Instance.FirstBuyDataList[0]);
            FirstBuyRewardList.Clear();
            MonoSingleton<LocalData>.Instance.FirstBuyDataList.ForEach(data =>
            {
                AddDataToDic(data, FirstBuyRewardList);
            });
            FirstBuyActivity.RewardList = FirstBuyRewardList;
        }

        public void GetFristBuyReward()
        {
            // Grants every reward and shows them in one popup, then marks the first-buy claim and
            // saves. This method does not check IsFirstBuyGet itself.
            FirstBuyRewardList.ForEach(reawrd =>
            {
                RewardHelper.GetReward(reawrd);
            });
            RewardHelper.ShowCommonRewardPopup(FirstBuyRewardList);

            IsFirstBuyGet = true;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "GetFirstBuyReward");
            Save();
        }

        #region 监听活动KEY

        /// <summary>
        /// 从服务器获取活动KEY
        /// </summary>
        /// <param name="data"></param>
        public void GetKeyFromServer(JsonData data)
        {
            // The list is cleared first, so after the loop it holds only names from this payload
            // whose window contains the server time. The payload is nested as "activityKey" inside
            // "activityKey".
            ActivityKeyList.Clear();
            var _activitydata = data["activityKey"];
            var result = _activitydata["activityKey"];
            var singleActivityList = JsonHelper.JsonToClasses<SingleActivity>(result.ToString());
            for (var i = 0; i < singleActivityList.Count; i++)
            {
                var tempActivity = new ActivityInfo(singleActivityList[i]);

                // Unknown names are stored as plain ActivityInfo objects. Known entries keep their
                // own subtype and callback, and only their dates, names and discount are
                // overwritten; the version is handled below.
                if (!AllActivityDic.ContainsKey(tempActivity.ButtonName))
                {
                    AllActivityDic.Add(tempActivity.ButtonName, tempActivity);
                }
                else
                {
                    var activityInfo = AllActivityDic[tempActivity.ButtonName];
                    activityInfo.BeginDate = tempActivity.BeginDate;
                    activityInfo.EndDate = tempActivity.EndDate;
                    activityInfo.ActivityName = tempActivity.ActivityName;
                    activityInfo.ButtonName = tempActivity.ButtonName;
                    activityInfo.DiscountValue = tempActivity.DiscountValue;
                }

                // A higher server version is adopted and triggers ResetData. For example, stored 2
                // and incoming 3 gives version 3 plus a reset, while incoming 2 or 1 changes
                // nothing. A newly added entry already has the incoming version, so it is never
                // reset.
                if (AllActivityDic[tempActivity.ButtonName].ActivityVersion < tempActivity.ActivityVersion)
                {
                    AllActivityDic[tempActivity.ButtonName].ActivityVersion = tempActivity.ActivityVersion;
                    AllActivityDic[tempActivity.ButtonName].ResetData();
                }

                // The check uses the freshly converted server dates, with the 05:00 alignment.
                if (tempActivity.IsInTime)
                {
                    ActivityKeyList.Add(singleActivityList[i].ButtonName);
                }
            }
        }
        #endregion

        #region 保存与读取

        public void Save()
        {
            // The common blob also carries PurchaseActivityManager's plate time, daily diamond
            // flag and summed value, so those are saved and restored together with the seven-day
            // state.
            var commonSave = new EDActivityCommonSaveData();
            commonSave.ActivityDay = ActivityDay;
            commonSave.IsFirstBuyGet = IsFirstBuyGet;
            commonSave.activityKey = activityKey;
            commonSave.CurrentPlateTime = Singleton<PurchaseActivityManager>.Instance.CurrentPlateTime;
            commonSave.DailyDiamondIsCompleted = Singleton<PurchaseActivityManager>.Instance.DailyDiamondIsCompleted;
            commonSave.SumDiamondTotalValue = Singleton<PurchaseActivityManager>.Instance.PurchaseActivitySumValue;

            // Writes the local keys "SevenDayActivity" and "SevenDayActivityInfo", then sends the
            // same objects to ServerDataManager.
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("SevenDayActivity", commonSave);

            var dataList = new List<EDActivitySaveData>();
            foreach (var keyValue in SevenDayLogInActivityDic)
            {
                dataList.Add(keyValue.Value.GetSaveData());
            }
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("SevenDayActivityInfo", dataList);

            Singleton<ServerDataManager>.Instance.SaveEDActivityData(commonSave, dataList);
        }

        public void Load()
        {
            var commonSave =
                SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<EDActivityCommonSaveData>(
                    "SevenDayActivity");

            // Nothing is restored without the common save, and that includes the per-entry list.
            // ActivityDay goes through its setter, so entries are updated before the received
            // flags are applied.
            if (commonSave != null)
            {
                ActivityDay = commonSave.ActivityDay;
                IsFirstBuyGet = commonSave.IsFirstBuyGet;
                activityKey = commonSave.activityKey;
                Singleton<PurchaseActivityManager>.Instance.CurrentPlateTime = commonSave.CurrentPlateTime;
                Singleton<PurchaseActivityManager>.Instance.DailyDiamondIsCompleted = commonSave.DailyDiamondIsCompleted;
                Singleton<PurchaseActivityManager>.Instance.PurchaseActivitySumValue = commonSave.SumDiamondTotalValue;

                var saveDataList =
                    SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<EDActivitySaveData>(
                        "SevenDayActivityInfo");

                // The list is used without a null check, and each saved ID must already exist in
                // SevenDayLogInActivityDic.
                saveDataList.ForEach(t =>
                {
                    SevenDayLogInActivityDic[t.ID].RefreshActivity(t);
                });
            }
        }

        public void LoadServerData(JsonData data)
        {
            // Without an "activityData" key nothing changes. When it is present, both sub-keys
            // must exist, and the deserialized common save is used without a null check.
            var activityData = ((IDictionary)data).Contains("activityData") ? data["activityData"] : null;
            if (activityData != null)
            {
                var commonSave = JsonHelper.Deserialize<EDActivityCommonSaveData>(activityData["SevenDayActivity"].ToString());
                ActivityDay = commonSave.ActivityDay;
                IsFirstBuyGet = commonSave.IsFirstBuyGet;
                activityKey = commonSave.activityKey;
                Singleton<PurchaseActivityManager>.Instance.CurrentPlateTime = commonSave.CurrentPlateTime;
                Singleton<PurchaseActivityManager>.Instance.DailyDiamondIsCompleted = commonSave.DailyDiamondIsCompleted;
                Singleton<PurchaseActivityManager>.Instance.PurchaseActivitySumValue = commonSave.SumDiamondTotalValue;

                var saveDataList = JsonHelper.JsonToClasses<EDActivitySaveData>(activityData["SevenDayActivityInfo"].ToString());
                saveDataList.ForEach(t =>
                {
                    SevenDayLogInActivityDic[t.ID].RefreshActivity(t);
                });
            }
        }

        #endregion

        #region 添加数据方法

        private void AddDataToDic(EDActivityData data)
        {
            // The first row for an ID creates the EDActivityInfo, and each later row with that ID
            // appends only its reward.
            if (SevenDayLogInActivityDic.ContainsKey(data.ID))
            {
                SevenDayLogInActivityDic[data.ID].RewardList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
            }
            else
            {
                SevenDayLogInActivityDic.Add(data.ID, new EDActivityInfo(data));
            }
        }

        private void AddDataToDic(EDActivityData data, List<CommonRewardData> theList)
        {
            // Each row adds exactly one reward, and its ID is ignored.
            theList.Add(new CommonRewardData((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), data.RewardID, data.RewardNum));
        }

        #endregion 

        #endregion
    }
}
