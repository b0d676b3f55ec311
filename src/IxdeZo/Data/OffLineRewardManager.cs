/*
 * Runs the timed offline reward: one tier may be claimed per hour, and the nth claim since the
 * last refresh grants tier n. InitLocalData builds the tiers from table rows grouped by Id. The
 * only state is LastGetTime and TodayGetTimes. A refresh signalled by the server resets the count
 * and restarts the timer. Save writes that state both locally and to the server, and Load or
 * LoadFromServer restore it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using FensaVel;
using System;
using System.Collections;
using System.Collections.Generic;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// One reward line. Rows sharing an Id form one tier, and RewardType must name a
    /// CommonRewardType member.
    /// </summary>
    [Serializable]
    public class OfflineRewarData
    {
        public int Id;
        public string RewardType;
        public int RewardID;
        public int RewardNum;
    }

    /// <summary>
    /// Saved form of the manager's state. The time is stored as a DateTime.ToString string and read
    /// back with DateTime.Parse.
    /// </summary>
    public class OffLineRewardSaveData
    {
        public string LastGetTime;
        public int TodayGetTimes;
    }

    [LuaCallCSharp]
    [Hotfix]
    public class OffLineRewardManager : Singleton<OffLineRewardManager>
    {
        public int TodayGetTimes;
        public DateTime LastGetTime;

        /// <summary>
        /// Maps tier Id to its reward list. Claim n reads key n, and IsOfflineOpen compares claims
        /// with the tier count, so Ids are expected to run from 1 to Count.
        /// </summary>
        public Dictionary<int, List<CommonRewardData>> OffLineRewardDic = new Dictionary<int, List<CommonRewardData>>();

        /// <summary>
        /// A claim opens one hour after the last claim or reset.
        /// </summary>
        public DateTime NextRefreshTime
        {
            get
            {
                return LastGetTime.AddHours(1);
            }
        }

        public bool IsOfflineOpen
        {
            get
            {
                return TodayGetTimes < OffLineRewardDic.Count;
            }
        }

        public bool IsRewardAvailable
        {
            get
            {
                return ServerManager.Instance.CurrentServerTime >= NextRefreshTime;
            }
        }

        /// <summary>
        /// Both sources of a refresh lead to the same reset and save.
        /// </summary>
        public override void InitEventListener()
        {
            ServerManager.Instance.OnServerMessageEvent += OnServerMessage;

            AccountManager.Instance.TimeRelateEvent += HandleLoginOrRefreshEvent;

        }

        public override void InitLocalData()
        {
            // Clearing first means a second run rebuilds the tiers instead of duplicating rewards.
            OffLineRewardDic.Clear();

            foreach (var item in LocalData.Instance.OffLineRewardData)
            {
                CommonRewardType type = (CommonRewardType)Enum.Parse(typeof(CommonRewardType), item.RewardType);

                int id = item.RewardID;

                int num = item.RewardNum;

                CommonRewardData data = new CommonRewardData(type, id, num);

                if (OffLineRewardDic.ContainsKey(item.Id))
                {
                    OffLineRewardDic[item.Id].Add(data);
                }
                else
                {
                    List<CommonRewardData> dataList = new List<CommonRewardData>();
                    dataList.Add(data);
                    OffLineRewardDic.Add(item.Id, dataList);
                }
            }
        }

        public void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "needRefreshCommonData")
            {
                // The reset also sets LastGetTime to now, so the first claim after a refresh waits
                // a full hour.
                LastGetTime = ServerManager.Instance.CurrentServerTime;
                TodayGetTimes = 0;

                Save();
            }
        }

        public void HandleLoginOrRefreshEvent(JsonData json)
        {
            // The flag is read only when its key is present; a flag that is present but false
            // changes nothing.
            if (((IDictionary)json).Contains("needRefreshCommonData"))
            {
                bool needRefresh = (bool)json["needRefreshCommonData"];

                if (needRefresh)
                {
                    LastGetTime = ServerManager.Instance.CurrentServerTime;
                    TodayGetTimes = 0;

                    Save();
                }
            }
        }


        /// <summary>
        /// A new hero starts with no claims, and its first claim opens an hour after creation.
        /// </summary>
        public override void InitNewHeroData()
        {
            TodayGetTimes = 0;
            LastGetTime = ServerManager.Instance.CurrentServerTime;
        }

        public void Save()
        {
            OffLineRewardSaveData saveData = new OffLineRewardSaveData();

            saveData.LastGetTime = LastGetTime.ToString();
            saveData.TodayGetTimes = TodayGetTimes;

            LocalSaveDataManager.Instance.SaveHeroData("_OffLineRewardSaveData", saveData);
            ServerDataManager.Instance.SaveOfflineRewardData(saveData);
        }

        public void Load()
        {
            // With no local save, the current values are kept.
            OffLineRewardSaveData saveData = LocalSaveDataManager.Instance.LoadHeroData<OffLineRewardSaveData>("_OffLineRewardSaveData");

            if (saveData != null)
            {
                LastGetTime = DateTime.Parse(saveData.LastGetTime);
                TodayGetTimes = saveData.TodayGetTimes;
            }
        }

        public void LoadFromServer(JsonData data)
        {
            // Expects the saved object as a JSON string at offlineRewardData.OfflineRewardData.
            var offlineRewardData = data["offlineRewardData"];

            OffLineRewardSaveData saveData =
                JsonHelper.Deserialize<OffLineRewardSaveData>(offlineRewardData["OfflineRewardData"].ToString());

            LastGetTime = DateTime.Parse(saveData.LastGetTime);

            TodayGetTimes = saveData.TodayGetTimes;
        }

        public void TimeCountGetReward()
        {

        }

        /// <summary>
        /// IsOfflineOpen is not checked here. Past the last tier, the count and time still advance
        /// and are saved, but nothing is granted.
        /// </summary>
        public void GetOfflineReward()
        {
            if (!IsRewardAvailable)
            {
                MessageHelper.ShowShortMessage("可以领取神秘好礼哦！");
                return;
            }

            TodayGetTimes++;

            UnityEngine.Debug.Log(TodayGetTimes);

            LastGetTime = ServerManager.Instance.CurrentServerTime;

            if (OffLineRewardDic.ContainsKey(TodayGetTimes))
            {
                // Copied so the equip added on the last tier does not end up in the table's list.
                List<CommonRewardData> list = new List<CommonRewardData>(OffLineRewardDic[TodayGetTimes]);
                if (TodayGetTimes == OffLineRewardDic.Count)
                {
                    // The last tier also adds a purple equip at the hero level rounded down to a
                    // multiple of 5, with a floor of 1: level 23 gives 20, and level 4 gives 0,
                    // which becomes 1.
                    int level = (int)User.Me.CurHero.CurLevel / 5 * 5;
                    if (level == 0)
                    {
                        level = 1;
                    }
                    EquipInfo equip = EquipManager.Instance.CreateEquipMatchCurHero(level, EquipColor.Purple);
                    CommonRewardData data = new CommonRewardData(CommonRewardType.Equip, equip);
                    list.Add(data);

                }
                RewardHelper.GetReward(list);
                RewardHelper.RewardFigureOut("离线奖励", list);
                RewardHelper.ShowCommonRewardPopup(list);
            }

            // The event fires and the state is saved on every call that passes the time check,
            // whether or not a tier matched.
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "GetOfflineReward");
            Save();
        }
    }
}
