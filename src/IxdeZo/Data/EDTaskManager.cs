/*
 * Keeps task templates built from config (the All lists) and the player's working copies (the
 * Current lists), and routes data-change events to them. InitLocalData builds the templates,
 * merges rows that share an ID into one task with several rewards, and collects the keys that
 * daily and achievement tasks listen to. InitNewHeroData, Load or LoadServerSaveData then fill the
 * Current lists; the save-based constructors look up templates, so the templates must exist first.
 * Each change event reaches the tasks listening to its key, here and in the seven-day and upgrade
 * managers; any match triggers one SetTaskValue event and a Save. Daily liveness feeds chest
 * progress through the TotalLiveness setter.
 */
using System;
using System.Collections.Generic;
using LitJson;
using FensaVel;
using Org.BouncyCastle.Utilities.Collections;
using XLua;
using HashSet = Org.BouncyCastle.Utilities.Collections.HashSet;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// 日常任务管理器
    /// </summary>
    [LuaCallCSharp, Hotfix]
    public class EDTaskManager : Singleton<EDTaskManager>, IValueChangeEventListener
    {
        #region 变量

        /// <summary>
        /// 任务值发生变化时候将执行检查任务完成情况的标识置为true
        /// </summary>
        public bool NewFinishTask = false;

        /// <summary>
        /// 日常任务用key都添到这个集合
        /// </summary>
        public HashSet DailyTaskKeys = new HashSet();

        /// <summary>
        /// 成就任务用的key都添到这个集合
        /// </summary>
        public HashSet AchievementKeys = new HashSet();

        /// <summary>
        /// 策划的所有日常任务
        /// </summary>
        public List<DailyTaskInfo> AllDailyTaskInfo = new List<DailyTaskInfo>();

        /// <summary>
        /// 策划的所有成就任务
        /// </summary>
        public List<AchievementTaskInfo> AllAchieveMentTaskInfo = new List<AchievementTaskInfo>();

        /// <summary>
        /// 策划的所有宝箱任务
        /// </summary>
        public List<ChestTaskInfo> AllChestTaskInfo = new List<ChestTaskInfo>();

        /// <summary>
        /// 角色的所有日常任务
        /// </summary>
        public List<DailyTaskInfo> CurrentDailyTaskList = new List<DailyTaskInfo>();

        /// <summary>
        /// 角色的所有成就任务
        /// </summary>
        public List<AchievementTaskInfo> CurrentAchivementTaskInfo = new List<AchievementTaskInfo>();

        /// <summary>
        /// 角色的所有宝箱任务
        /// </summary>
        public List<ChestTaskInfo> CurrentChestTaskList = new List<ChestTaskInfo>();

        /// <summary>
        /// The load methods zero this field directly, skipping the setter, and then rebuild the
        /// total through the property so that each step reaches the chests.
        /// </summary>
        private int totalLiveness;

        #endregion

        #region 事件
        /// <summary>
        /// Subscribing the same source twice would run the handler twice per event, so Register and
        /// UnRegister need to be paired.
        /// </summary>
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // This method raises "SetTaskValue" itself after a match; ignoring that key keeps the
            // handler from reacting to its own notice.
            if (key == "SetTaskValue")
            {
                return;
            }

            // Daily tasks get every event for a known key without filtering, because GetData
            // checks dataKeyArray itself; the other groups filter before calling.
            if (DailyTaskKeys.Contains(key))
            {
                for (int i = 0; i < CurrentDailyTaskList.Count; i++)
                {
                    CurrentDailyTaskList[i].GetData(newValue, key);
                }
            }

            if (AchievementKeys.Contains(key))
            {
                for (int i = 0; i < CurrentAchivementTaskInfo.Count; i++)
                {
                    if (CurrentAchivementTaskInfo[i].dataKeyArray.Contains(key))
                    {
                        CurrentAchivementTaskInfo[i].GetData(newValue, key);
                    }
                }
            }

            // Seven-day entries are taken from the full AllHappySevenActivityInfo list, and
            // upgrade tasks may have a null dataKeyArray, which is checked before Contains.
            if (Singleton<HappySevenDayManager>.Instance.HappySevenKeys.Contains(key))
            {
                List<HappySevenActivityInfo> sevenAllList = Singleton<HappySevenDayManager>.Instance.AllHappySevenActivityInfo;
                for (int i = 0; i < sevenAllList.Count; i++)
                {
                    if (sevenAllList[i].dataKeyArray.Contains(key))
                    {
                        sevenAllList[i].GetData(newValue, key);
                    }
                }
            }

            if (Singleton<UpgradeManager>.Instance.UpgradeTaskKeys.Contains(key))
            {
                List<UpgradeTaskInfo> upgradeList = Singleton<UpgradeManager>.Instance.CurrentUpgradeTaskList;
                for (int i = 0; i < upgradeList.Count; i++)
                {
                    if (upgradeList[i].dataKeyArray != null && upgradeList[i].dataKeyArray.Contains(key))
                    {
                        upgradeList[i].GetData(newValue, key);
                    }
                }
            }

            // Any number of matching tasks only raise the same flag, so one event produces at most
            // one notification and one Save.
            if (NewFinishTask)
            {
                NewFinishTask = false;
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "SetTaskValue");
                Save();
            }
        }

        #endregion

        #region 公开方法与属性

        /// <summary>
        /// 角色可领取奖励任务数量
        /// </summary>
        public int DailyAvailableNum
        {
            // Counts chests together with daily tasks: for example, two finished unclaimed daily
            // tasks and one reachable chest give 3.
            get
            {
                int num = 0;
                List<DailyTaskInfo> dailyTaskList = CurrentDailyTaskList.FindAll(t => t.IsCompleted && !t.IsReceived);
                num += dailyTaskList.Count;

                List<ChestTaskInfo> chestTaskList = CurrentChestTaskList.FindAll(t => t.IsCompleted && !t.IsReceived);
                num += chestTaskList.Count;

                return num;
            }
        }

        /// <summary>
        /// 成就任务可完成数量
        /// </summary>
        public int AchievementAvailableNum
        {
            get
            {
                int num = 0;
                List<AchievementTaskInfo> achieveList = CurrentAchivementTaskInfo.FindAll(t => t.IsCompleted && !t.IsReceived);
                num += achieveList.Count;

                return num;
            }
        }

        /// <summary>
        /// 角色当期活跃度
        /// </summary>
        public int TotalLiveness
        {
            get
            {
                return totalLiveness;
            }

            // Every write is pushed to every current chest, so chest progress always equals the
            // total. Example: setting 60 makes a chest with TargetValue 60 complete and leaves one
            // with TargetValue 100 at 60 of 100.
            set
            {
                totalLiveness = value;

                foreach (ChestTaskInfo chest in CurrentChestTaskList)
                {
                    chest.RefreshData(totalLiveness);
                }
            }
        }

        /// <summary>
        /// 刷新任务数据
        /// </summary>
        public void RefreshData()
        {
            // Passes a null value and an empty key; BaseTaskInfo.GetData returns at once on an
            // empty key, so any effect here comes from AchievementTaskInfo's own GetData.
            foreach (AchievementTaskInfo task in CurrentAchivementTaskInfo)
            {
                task.GetData(null, string.Empty);
            }
        }

        /// <summary>
        /// 领取任务
        /// </summary>
        /// <param name="task"></param>
        public void ReceiveTask(BaseTaskInfo task)
        {
            // Order matters: rewards are granted first, then achievement state is re-read, then
            // listeners get "ReceiveTask", and the result is saved last.
            task.FinishTask();

            RefreshData();
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "ReceiveTask");

            Save();
        }

        #endregion

        #region 保存与加载

        /// <summary>
        /// Copies are shallow, so each working task shares its reward list with its template.
        /// </summary>
        public override void InitNewHeroData()
        {
            CurrentAchivementTaskInfo.Clear();
            CurrentChestTaskList.Clear();
            CurrentDailyTaskList.Clear();

            foreach (AchievementTaskInfo task in AllAchieveMentTaskInfo)
            {
                CurrentAchivementTaskInfo.Add(task.GetCopy());
            }

            foreach (ChestTaskInfo task in AllChestTaskInfo)
            {
                CurrentChestTaskList.Add(task.GetCopy());
            }

            foreach (DailyTaskInfo task in AllDailyTaskInfo)
            {
                CurrentDailyTaskList.Add(task.GetCopy());
            }
        }

        /// <summary>
        /// Rows with the same ID merge: two daily rows with ID 5 give one DailyTaskInfo holding
        /// both rewards, and the second row's other fields are ignored.
        /// </summary>
        public override void InitLocalData()
        {
            //日常任务
            foreach (DailyTaskData data in LocalData.Instance.DailyTaskDataList)
            {
                DailyTaskInfo task = AllDailyTaskInfo.Find(t => t.ID == data.ID);
                if (task == null)
                {
                    AllDailyTaskInfo.Add(new DailyTaskInfo(data));
                }
                else
                {
                    task.RewardList.Add(RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), (data.RewardID), data.RewardNum));
                }
            }

            //宝箱任务
            foreach (ChestTaskData data in LocalData.Instance.ChestTaskDataList)
            {
                ChestTaskInfo task = AllChestTaskInfo.Find(t => t.ID == data.ID);
                if (task == null)
                {
                    AllChestTaskInfo.Add(new ChestTaskInfo(data));
                }
                else
                {
                    task.RewardList.Add(RewardHelper.GetCommonReward((CommonRewardType)Enum.Parse(typeof(CommonRewardType), data.RewardType), (data.RewardID), data.RewardNum));
                }
            }

            //成就任务
            foreach (AchievementTaskData data in LocalData.Instance.AchievementTaskDataList)
            {
                // Achievements are indexed by position, so rows must be ordered by ID starting at
                // 1 with no gaps. Example: IDs 1, 1, 2 give a new task (0 < 1), then a merge into
                // index 0 (1 is not < 1), then a new task (1 < 2).
                if (AllAchieveMentTaskInfo.Count < data.ID)
                {
                    AllAchieveMentTaskInfo.Add(new AchievementTaskInfo(data));
                }
                else
                {
                    AllAchieveMentTaskInfo[data.ID - 1].AddAchievementTaskInfo(data);
                }
            }

            //成就任务相关
            CurrentAchivementTaskInfo.Clear();
            // Current achievements are filled here, which lets Load and LoadServerSaveData find
            // them by ID; the daily and chest working lists are filled elsewhere.
            foreach (AchievementTaskInfo task in AllAchieveMentTaskInfo)
            {
                CurrentAchivementTaskInfo.Add(task.GetCopy());
            }

            // The key sets come from templates and drop duplicates; UIResponceOnValueChange checks
            // them before walking any list.
            foreach (DailyTaskInfo task in AllDailyTaskInfo)
            {
                for (int i = 0; i < task.dataKeyArray.Count; i++)
                {
                    DailyTaskKeys.Add(task.dataKeyArray[i]);
                }
            }

            foreach (AchievementTaskInfo task in AllAchieveMentTaskInfo)
            {
                for (int i = 0; i < task.dataKeyArray.Count; i++)
                {
                    AchievementKeys.Add(task.dataKeyArray[i]);
                }
            }
        }

        public override void InitEventListener()
        {
            Register(Singleton<UserDataEventManager>.Instance);
            Register(Singleton<StageDataEventManager>.Instance);

            // Both the time-related event and the server message can reset daily and chest tasks,
            // through RefreshDailyTask and OnServerMessage.
            Singleton<AccountManager>.Instance.TimeRelateEvent += RefreshDailyTask;
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += OnServerMessage;
        }

        private void OnServerMessage(string eventName, JsonData data)
        {
            if (eventName == "needRefreshCommonData")
            {
                // Achievements are kept; daily and chest tasks restart from fresh template copies.
                // Setting TotalLiveness after rebuilding the chests pushes 0 into the new chests,
                // and nothing is saved here.
                CurrentChestTaskList.Clear();
                CurrentDailyTaskList.Clear();
                AllChestTaskInfo.ForEach(task => CurrentChestTaskList.Add(task.GetCopy()));
                AllDailyTaskInfo.ForEach(task => CurrentDailyTaskList.Add(task.GetCopy()));
                TotalLiveness = 0;
            }
        }

        public void RefreshDailyTask(JsonData json)
        {
            // Resets only when the key is present and true; the cast requires the JSON value to be
            // a boolean.
            if (((System.Collections.IDictionary)json).Contains("needRefreshCommonData"))
            {
                bool isRefresh = (bool)json["needRefreshCommonData"];
                if (isRefresh)
                {
                    CurrentChestTaskList.Clear();
                    CurrentDailyTaskList.Clear();
                    AllChestTaskInfo.ForEach(task => CurrentChestTaskList.Add(task.GetCopy()));
                    AllDailyTaskInfo.ForEach(task => CurrentDailyTaskList.Add(task.GetCopy()));
                    TotalLiveness = 0;
                }
            }
        }

        /// <summary>
        /// Achievements, daily and chest records go to local storage under three keys, and the same
        /// three lists go to the server in one call.
        /// </summary>
        public void Save()
        {
            List<AchievementTaskSaveData> achieveSaveList = new List<AchievementTaskSaveData>();
            CurrentAchivementTaskInfo.ForEach(task => achieveSaveList.Add(task.GetSaveData()));

            List<DailyTaskSaveData> dailySaveList = new List<DailyTaskSaveData>();
            foreach (DailyTaskInfo data in CurrentDailyTaskList)
            {
                dailySaveList.Add(data.GetDailyTaskSaveData());
            }

            List<ChestTaskSaveData> chestSaveList = new List<ChestTaskSaveData>();
            foreach (ChestTaskInfo data in CurrentChestTaskList)
            {
                chestSaveList.Add(data.GetChestSaveData());
            }

            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("Task_Achievement", achieveSaveList);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("Task_Daily", dailySaveList);
            SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("Task_Chest", chestSaveList);

            Singleton<ServerDataManager>.Instance.SaveTaskData(achieveSaveList, dailySaveList, chestSaveList);
        }

        /// <summary>
        /// Expects taskData to hold the arrays Chest, Achievement and Daily. Chest and daily tasks
        /// are rebuilt from templates; achievements are updated in place and must already be in
        /// CurrentAchivementTaskInfo.
        /// </summary>
        public void LoadServerSaveData(JsonData data)
        {
            JsonData taskData = data["taskData"];
            List<ChestTaskSaveData> chestSaveList = JsonHelper.JsonToClasses<ChestTaskSaveData>(taskData["Chest"].ToString());
            CurrentChestTaskList.Clear();
            chestSaveList.ForEach(ctData => CurrentChestTaskList.Add(new ChestTaskInfo(ctData)));

            List<AchievementTaskSaveData> achieveSaveList = JsonHelper.JsonToClasses<AchievementTaskSaveData>(taskData["Achievement"].ToString());
            achieveSaveList.ForEach(atData => CurrentAchivementTaskInfo.Find(t => t.ID == atData.ID).LoadSaveData(atData));

            List<DailyTaskSaveData> dailySaveList = JsonHelper.JsonToClasses<DailyTaskSaveData>(taskData["Daily"].ToString());
            CurrentDailyTaskList.Clear();
            dailySaveList.ForEach(dtData => CurrentDailyTaskList.Add(new DailyTaskInfo(dtData)));

            // Liveness is recounted from claimed daily tasks after the chests are rebuilt. For
            // example, claimed tasks worth 10 and 20 give 30, and each += goes through the setter
            // so the chests end at 30.
            totalLiveness = 0;
            foreach (DailyTaskInfo task in CurrentDailyTaskList)
            {
                if (task.IsReceived)
                {
                    TotalLiveness += task.LivenessNum;
                }
            }
        }

        /// <summary>
        /// Same rebuild as LoadServerSaveData, but from local storage, with achievements applied
        /// before the daily and chest lists.
        /// </summary>
        public void Load()
        {
            List<AchievementTaskSaveData> achieveSaveList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<AchievementTaskSaveData>("Task_Achievement");
            List<DailyTaskSaveData> dailySaveList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<DailyTaskSaveData>("Task_Daily");
            List<ChestTaskSaveData> chestSaveList = SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroDataList<ChestTaskSaveData>("Task_Chest");

            achieveSaveList.ForEach(atData => CurrentAchivementTaskInfo.Find(t => t.ID == atData.ID).LoadSaveData(atData));

            CurrentDailyTaskList.Clear();
            foreach (DailyTaskSaveData data in dailySaveList)
            {
                DailyTaskInfo task = new DailyTaskInfo(data);
                CurrentDailyTaskList.Add(task);
            }

            CurrentChestTaskList.Clear();
            foreach (ChestTaskSaveData data in chestSaveList)
            {
                CurrentChestTaskList.Add(new ChestTaskInfo(data));
            }

            totalLiveness = 0;
            foreach (DailyTaskInfo task in CurrentDailyTaskList)
            {
                if (task.IsReceived)
                {
                    TotalLiveness += task.LivenessNum;
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Orders tasks by the declared order of TaskCompleteType values, with ties broken by ascending
    /// ID.
    /// </summary>
    public class TaskStateComparator<T> : IComparer<T> where T : BaseTaskInfo
    {
        public int Compare(T a, T b)
        {
            if (a.ThisTaskCompleteType == b.ThisTaskCompleteType)
            {
                return a.ID.CompareTo(b.ID);
            }
            return a.ThisTaskCompleteType.CompareTo(b.ThisTaskCompleteType);
        }
    }

    /// <summary>
    /// Same rule for activities: state order first, then ascending ID.
    /// </summary>
    public class ActivityComparator<T> : IComparer<T> where T : BaseActivityInfo
    {
        public int Compare(T a, T b)
        {
            if (a.ThisTaskCompleteType == b.ThisTaskCompleteType)
            {
                return a.ID.CompareTo(b.ID);
            }
            return a.ThisTaskCompleteType.CompareTo(b.ThisTaskCompleteType);
        }
    }
}
