/*
 * Tracks a "happy seven days" activity for the current hero, measured in game days that roll over
 * at 05:00 from the account's registration time. An account time event sets RegisterTime, then
 * RefreshHappySeven computes OpenDay and the two close flags. After day 9 the tasks close and the
 * final reward may be claimed with GetAllReward. After day 11 any unclaimed final reward is
 * requested from the server automatically. Per-activity progress and the shared flags are written
 * by Save to local storage and the server, and are restored by Load or LoadFromServer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using FensaVel;
using FensaVel.UI;
using Org.BouncyCastle.Utilities.Collections;

namespace IxdeZo.Data
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No), XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class HappySevenDayManager: Singleton<HappySevenDayManager>
    {
        /// <summary>
        /// One-based game day since registration; for example, day 1 runs from the registration
        /// game day's 05:00 to the next 05:00.
        /// </summary>
        public int OpenDay;

        /// <summary>
        /// Set once OpenDay passes 9; GetAllReward requires it.
        /// </summary>
        public bool IsActivityClose;

        /// <summary>
        /// Set once the final reward has been claimed or sent, or once the receive window has
        /// ended; it blocks any further claim.
        /// </summary>
        public bool IsSevenDayClose;

        /// <summary>
        /// Used both as the reward ID in the server request and as the GeniusFrag ID granted
        /// locally.
        /// </summary>
        public int HappySevenRewardID = 6;

        public HashSet HappySevenKeys = new HashSet();

        public List<HappySevenActivityInfo> AllHappySevenActivityInfo = new List<HappySevenActivityInfo>();

        public DateTime RegisterTime { get; set; }

        /// <summary>
        /// Start of the final-reward window: 05:00 seven days after a pre-05:00 registration, or
        /// eight days after a later one. Example: registered at 03:00 on day D gives D+7 05:00;
        /// registered at 10:00 on day D gives D+8 05:00.
        /// </summary>
        public DateTime ReceiveTime
        {
            get
            {
                var SplitCreateDatetime = new DateTime(RegisterTime.Year, RegisterTime.Month, RegisterTime.Day, 5, 0, 0);
                var CreateDatetime = new DateTime();
                if(RegisterTime < SplitCreateDatetime)
                {
                    CreateDatetime = RegisterTime.AddDays(7);
                }
                else
                {
                    CreateDatetime = RegisterTime.AddDays(8);
                }

                var OpenTimeSplitTime = new DateTime(CreateDatetime.Year, CreateDatetime.Month, CreateDatetime.Day, 5, 0, 0);

                return OpenTimeSplitTime;
            }
        }

        public DateTime EndReceiveTime
        {
            get { return ReceiveTime.AddDays(2); }
        }

        /// <summary>
        /// Number of activities already received; it doubles as the quantity of the final reward.
        /// </summary>
        public int TaskReceiveNum
        {
            get
            {
                return AllHappySevenActivityInfo.FindAll(delegate(HappySevenActivityInfo t)
                {
                    return t.IsReceived;
                }).Count;
            }
        }

        public override void InitEventListener()
        {
            AccountManager.Instance.TimeRelateEvent += HandleTimeRelateEvent;
        }

        /// <summary>
        /// Takes createdTime from the payload when it is present, otherwise keeps the current
        /// RegisterTime, and closes the seven-day reward if server time is past EndReceiveTime
        /// before refreshing.
        /// </summary>
        void HandleTimeRelateEvent(JsonData data)
        {
            if (((IDictionary)data).Contains("createdTime"))
            {
                var RegisterTime = DateTime.Parse(data["createdTime"].ToString());
                this.RegisterTime = RegisterTime;
            }

            if (ServerManager.Instance.CurrentServerTime > EndReceiveTime)
            {
                IsSevenDayClose = true;
            }

            RefreshHappySeven();
        }

        /// <summary>
        /// A registration before 05:00 counts toward the previous game day, so the baseline becomes
        /// 04:59:59 of the day before. Example: registered at 10:00 on D, with the server at D+1
        /// 06:00, gives a baseline of D 04:59:59, 1 whole day passed and OpenDay 2.
        /// </summary>
        public void RefreshHappySeven()
        {
            var SplitCreateDatetime = new DateTime(RegisterTime.Year, RegisterTime.Month, RegisterTime.Day, 5, 0, 0);
            DateTime InitNowTime;

            if (RegisterTime < SplitCreateDatetime)
            {
                InitNowTime = RegisterTime.AddDays(-1);
                InitNowTime = new DateTime(InitNowTime.Year, InitNowTime.Month, InitNowTime.Day, 4, 59, 59);
            }
            else
            {
                InitNowTime = new DateTime(RegisterTime.Year, RegisterTime.Month, RegisterTime.Day, 4, 59, 59);
            }

            var PassedTime = MonoSingleton<ServerManager>.Instance.CurrentServerTime - InitNowTime;
            OpenDay = PassedTime.Days + 1;

            if (OpenDay > 9)
            {
                IsActivityClose = true;
            }
            // Past day 11 an unclaimed reward is requested through the server instead of
            // GetAllReward; the flag is set even when there is nothing to send.
            if (OpenDay > 11 && !IsSevenDayClose)
            {
                if (TaskReceiveNum > 0)
                {
                    var data = new JsonData();
                    data["Id"] = HappySevenRewardID;
                    data["Num"]  = TaskReceiveNum;
                    data["HeroUUID"] = User.Me.CurHero.HeroUUID;
                    MonoSingleton<ServerManager>.Instance.Send("HappySevenReward", data);
                }
                IsSevenDayClose = true;
            }

            Save();
        }

        /// <summary>
        /// Resets the hero to a blank state: the flags are cleared and activities are rebuilt fresh
        /// from config, with no saved progress applied.
        /// </summary>
        public override void InitNewHeroData()
        {
            RegisterTime = DateTime.MinValue;
            IsActivityClose = false;
            IsSevenDayClose = false;
            AllHappySevenActivityInfo.Clear();
            foreach (var item in MonoSingleton<LocalData>.Instance.HappySevenData)
            {
                AllHappySevenActivityInfo.Add(new HappySevenActivityInfo(item));
            }
        }

        /// <summary>
        /// Rebuilds activities from config and gathers every data key they list into
        /// HappySevenKeys; being a set, it holds a key shared by several activities only once.
        /// </summary>
        public override void InitLocalData()
        {
            AllHappySevenActivityInfo.Clear();
            foreach (var item in MonoSingleton<LocalData>.Instance.HappySevenData)
            {
                AllHappySevenActivityInfo.Add(new HappySevenActivityInfo(item));
            }

            foreach (var happySevenActivityInfo in AllHappySevenActivityInfo)
            {
                for (var i = 0; i < happySevenActivityInfo.dataKeyArray.Count; i++)
                {
                    HappySevenKeys.Add(happySevenActivityInfo.dataKeyArray[i]);
                }
            }
        }

        /// <summary>
        /// Asks each activity to re-read its progress, with no specific key or source.
        /// </summary>
        public void RefreshData()
        {
            foreach (var happySevenActivityInfo in this.AllHappySevenActivityInfo)
            {
                happySevenActivityInfo.GetData(null, string.Empty);
            }
        }

        /// <summary>
        /// Saves right after finishing the task so the received state is persisted, then raises
        /// ReceiveSevenDay for listeners.
        /// </summary>
        public void ReceiveTask(BaseTaskInfo task)
        {
            task.FinishTask();
            Save();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ReceiveSevenDay");
        }

        /// <summary>
        /// Claimable only in the gap after tasks close and before the reward closes. The reward is
        /// closed even when nothing was received, so a zero count ends the activity too.
        /// </summary>
        public void GetAllReward()
        {
            if (!IsSevenDayClose && IsActivityClose)
            {
                if (TaskReceiveNum > 0)
                {
                    var cr = new CommonRewardData(CommonRewardType.GeniusFrag, HappySevenRewardID, TaskReceiveNum);
                    RewardHelper.GetReward(cr);
                    RewardHelper.RewardFigureOut("七天乐大奖",cr);
                    RewardHelper.ShowCommonRewardPopup(cr);
                } else
                {
                    MessageHelper.ShowShortMessage("没有可以领取的奖励哦！");
                }
                IsSevenDayClose = true;
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ReceiveSevenDay");
                Save();
            } else
            {
                MessageHelper.ShowShortMessage("还未能领取！");
            }
        }

        /// <summary>
        /// Writes the shared flags and per-activity entries under two local keys and sends the same
        /// pair to the server; Load and LoadFromServer read the same shapes.
        /// </summary>
        public void Save()
        {
            var HappySaveDataList = new List<HappySevenSaveData>();
            AllHappySevenActivityInfo.ForEach(delegate(HappySevenActivityInfo task)
            {
                HappySaveDataList.Add(task.GetSaveData());
            });

            var CommonSevenSaveData = new HappySevenDaySaveData();
            CommonSevenSaveData.OpenDay = OpenDay;
            CommonSevenSaveData.IsActivityClose = IsActivityClose;
            CommonSevenSaveData.IsSevenDayClose = IsSevenDayClose;
            
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_CommonHappyData", CommonSevenSaveData);
            
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_HappySevenData", HappySaveDataList);
          
            ServerDataManager.Instance.SaveHappySevenDayData(CommonSevenSaveData, HappySaveDataList);
        }

        /// <summary>
        /// Each save entry is matched to a config activity by ID. Find returns null for an ID no
        /// longer in config, so such an entry is skipped.
        /// </summary>
        public void Load()
        {
            // Entries are applied onto activities that already exist, so InitLocalData or
            // InitNewHeroData must have filled the list first.
            var HappySaveDataList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<HappySevenSaveData>("_HappySevenData");
            if (HappySaveDataList != null)
            {
                foreach (var item in HappySaveDataList)
                {
                    var info = AllHappySevenActivityInfo.Find(delegate(HappySevenActivityInfo t)
                    {
                        return t.ID == item.Id;
                    });
                    if (info != null)
                    {
                        info.RefreshData(item);
                    }
                }
            }
            
            // When no common entry is saved, the current OpenDay and flags are kept.
            var CommonSevenSaveData =  SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<HappySevenDaySaveData>("_CommonHappyData");
            if (CommonSevenSaveData != null)
            {
                OpenDay = CommonSevenSaveData.OpenDay;
                IsActivityClose = CommonSevenSaveData.IsActivityClose;
                IsSevenDayClose = CommonSevenSaveData.IsSevenDayClose;
            }
        }

        /// <summary>
        /// 从服务器读取数据
        /// </summary>
        /// <param name="data"></param>
        public void LoadFromServer(JsonData data)
        {
            // Expects happySevenData to carry both CommonHappyData and HappySevenData as JSON
            // strings; each is deserialized separately.
            var DaySevenData = data["happySevenData"];
            var CommonSevenSaveData = JsonHelper.Deserialize<HappySevenDaySaveData>(DaySevenData["CommonHappyData"].ToString());
            OpenDay = CommonSevenSaveData.OpenDay;
            IsActivityClose = CommonSevenSaveData.IsActivityClose;
            IsSevenDayClose = CommonSevenSaveData.IsSevenDayClose;
            var HappySaveDataList = JsonHelper.JsonToClasses<HappySevenSaveData>(DaySevenData["HappySevenData"].ToString());

            // Like Load, this matches saved entries by ID and skips IDs that no current activity
            // has.
            foreach (var item in HappySaveDataList)
            {
                var info = AllHappySevenActivityInfo.Find(delegate(HappySevenActivityInfo t)
                {
                    return t.ID == item.Id;
                });
                if (info != null)
                {
                    info.RefreshData(item);
                }
            }
        }
    }
}
