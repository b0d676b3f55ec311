/*
 * Keeps the player's daily guild tasks: three current slots keyed 1 to 3, a list of tasks finished
 * today, and counters for monster kills, guild boss challenges, genius gifts by quality, fast
 * fights and melting. Value-change events reach UIResponceOnValueChange, which bumps the matching
 * counter and, for keys used by any task, makes every current task pull its progress back through
 * GetTaskData. New tasks come from a weighted draw that skips tasks already current or finished.
 * Slots and the finished list are stored as IDs by SaveTaskList and rebuilt from the task table on
 * load. InitLocalData must run before anything that draws or loads tasks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using Org.BouncyCastle.Utilities.Collections;

namespace IxdeZo.Data
{
    [XLua.LuaCallCSharp(XLua.GenFlag.No), XLua.Hotfix(XLua.HotfixFlag.Stateless)]
    public class GuildTaskManager : Singleton<GuildTaskManager>
    {
        //--存有改变事件所需的key，包括所有的data键
            //--小怪击杀数
        int monsterKillNum;
        /// <summary>
        /// Each counter setter stores the value and then calls Save, so every increment persists
        /// all seven counters locally and to the server. ResetGuildTask and the load methods write
        /// the backing fields directly to avoid that.
        /// </summary>
        public int MonsterKillNum
        {
            set
            {
                monsterKillNum = value;
                Save();
            }
            get
            {
                return monsterKillNum;
            }
        }
            //--公会BOSS挑战次数
        int guildBossChallengeTimes;
        public int GuildBossChallengeTimes
        {
            set
            {
                guildBossChallengeTimes = value;
                Save();
            }
            get
            {
                return guildBossChallengeTimes;
            }
        }
            //--蓝色天赋赠送次数
        int blueGeniusTimes;
        public int BlueGeniusTimes
        {
            set
            {
                blueGeniusTimes = value;
                Save();
            }
            get
            {
                return blueGeniusTimes;
            }
        }
            //--紫色天赋赠送次数
        int purpleGeniusTimes;
        public int PurpleGeniusTimes
        {
            set
            {
                purpleGeniusTimes = value;
                Save();
            }
            get
            {
                return purpleGeniusTimes;
            }
        }
            //--金色天赋赠送次数
        int goldGeniusTimes;
        public int GoldGeniusTimes
        {
            set
            {
                goldGeniusTimes = value;
                Save();
            }
            get
            {
                return goldGeniusTimes;
            }
        }
            //--捐赠金币次数
        public int GoldDonateTimes
        {
            get
            {
                // The three donate properties are derived, not stored: each returns 1 only when
                // today's donate level equals its tier (1, 2 or 3), else 0. They are not part of
                // the saved counters.
                if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday == 1)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
            //--捐赠钻石次数
        public int DiamondDonateTimes
        {
            get
            {
                if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday == 2)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
            //--捐赠至坚次数
        public int UltraDonateTimes
        {
            get
            {
                if (Singleton<GuildDataManager>.Instance.MyCurrentGuildStatus.DonateInfo.MyDonateLevelToday == 3)
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
        }
            //--快速战斗次数
        int fastFightTimes;
        public int FastFightTimes
        {
            set
            {
                fastFightTimes = value;
                Save();
            }
            get
            {
                return fastFightTimes;
            }
        }
            //--熔炼次数
        int meltenTimes;
        public int MeltenTimes
        {
            set
            {
                meltenTimes = value;
                Save();
            }
            get
            {
                return meltenTimes;
            }
        }

        /// <summary>
        /// Filled by InitLocalData with the data keys of every task in the table; an event
        /// refreshes the current tasks only if its key is in this set.
        /// </summary>
        public HashSet GuildTaskKeys = new HashSet();

        /// <summary>
        /// Template tasks built once from the local table; the slots and the finished list are
        /// filled with copies made by GetCopy.
        /// </summary>
        private List<IxdeZo.Data.GuildTaskInfo> AllGuildTaskList = new List<IxdeZo.Data.GuildTaskInfo>();

        //--当前公会任务
        public Dictionary<int, GuildTaskInfo> CurrentGuildTaskDic= new Dictionary<int, GuildTaskInfo>();
        //--已完成的公会任务
        public List<IxdeZo.Data.GuildTaskInfo> FinishedGuildTaskList = new List<IxdeZo.Data.GuildTaskInfo>();

        public void Register(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            // A new delegate built from the same instance method compares equal, so UnRegister's
            // -= removes the handler added here.
            valueChangeEvent.ValueChangeEvent += new FensaVel.ValueChangeDelete(UIResponceOnValueChange);
        }

        public void UnRegister(FensaVel.IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= new FensaVel.ValueChangeDelete(UIResponceOnValueChange);
        }

        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // "SetTaskValue" events are dropped before any counter or task is touched.
            if (key=="SetTaskValue")
            {
                return;
            }
            else
            {
                if (key=="NormalMonsterKill")
                {
                    ++MonsterKillNum;
                }
                if (key=="FastFight")
                {
                    ++FastFightTimes;
                }
                if (key=="Melt_EquipNum")
                {
                    // newValue is unboxed as int here and for "successfulGuildGift", so those
                    // events must carry a boxed int; any other type throws InvalidCastException.
                    MeltenTimes +=(Int32)newValue;
                }
                if (key=="successfulGuildGift")
                {
                    int geniusId = (int)newValue;
                    // Quality levels 1, 2 and 3 count as blue, purple and gold gifts; any other
                    // level is not counted.
                    GeniusInfo geniusInfo = Singleton<GeniusManager>.Instance.AllGeniusList.Find(t => t.Id == geniusId);
                    if (geniusInfo.QualityLevel == 1)
                    {
                        ++BlueGeniusTimes;
                    }
                    else if (geniusInfo.QualityLevel == 2)
                    {
                        ++PurpleGeniusTimes;
                    }
                    else if (geniusInfo.QualityLevel == 3)
                    {
                        ++GoldGeniusTimes;
                    }
                }
                // The counters are updated above before this point, so when a task pulls its value
                // in GetTaskData it already sees the increment. Every current task is asked, not
                // just those whose keys match.
                if (GuildTaskKeys.Contains(key))
                {
                    //--遍历找到对应的任务
                    foreach (var item in CurrentGuildTaskDic)
                    {
                        item.Value.GetData(newValue, key);
                    }
                }
            }
        }

        private void HandleOnServerMessageEvent(string eventName, JsonData data)
        {
            // A server push with this name resets the day's tasks without checking any flag.
            // HandlerRefreshTask resets only when the flag in the account data is true.
            if (eventName == "needRefreshCommonData")
            {
                ResetGuildTask();
            }
        }

        //--被动获取服务器个人信息后判断今日还叫任务是否需要重置
        public void HandlerRefreshTask(JsonData json)
        {
            // The flag is read only when the key exists; the bool cast expects a JSON boolean
            // there.
            if (((System.Collections.IDictionary)json).Contains("needRefreshCommonData"))
            {
                bool isOutDate = (bool)json["needRefreshCommonData"];
                if (isOutDate)
                {
                    ResetGuildTask();
                }
            }
        }

        /// <summary>
        /// The counters are zeroed through their fields so that Save runs once at the end instead
        /// of once per counter. The finished list is cleared before drawing, so tasks finished
        /// earlier can be drawn again. Each draw excludes the slots already filled in this loop, so
        /// the three tasks differ.
        /// </summary>
        public void ResetGuildTask ()
        {
            //--重置任务
            monsterKillNum = 0;
            guildBossChallengeTimes = 0;
            blueGeniusTimes = 0;
            purpleGeniusTimes = 0;
            goldGeniusTimes = 0;
            fastFightTimes = 0;
            meltenTimes = 0;
            CurrentGuildTaskDic.Clear();
            FinishedGuildTaskList.Clear();
            for (int i = 1; i <= 3; i++)
            {
                CurrentGuildTaskDic.Add(i, GetRandomTask());
            }
            Save();
            SaveTaskList();
        }

        /// <summary>
        /// Pushes the counter that matches the task type into task.RefreshData. For Donate and
        /// GeniusSend, Para2 picks the tier: 1 and 2 pick the first two tiers, and any other value
        /// picks the third. A task type not listed here leaves the task untouched.
        /// </summary>
        public void GetTaskData (GuildTaskInfo task)
        {
            switch (task.TheTaskType)
            {
            case GuildTaskType.ChallengeGuildBoss:
                task.RefreshData(GuildBossChallengeTimes);
                break;
            case GuildTaskType.Donate:
                if (task.Para2 == 1)
                {
                    task.RefreshData(GoldDonateTimes);
                }
                else if (task.Para2 == 2)
                {
                    task.RefreshData(DiamondDonateTimes);
                }
                else
                {
                    task.RefreshData(UltraDonateTimes);
                }
                break;
            case GuildTaskType.GeniusSend:
                if (task.Para2 == 1)
                {
                    task.RefreshData(BlueGeniusTimes);
                }
                else if (task.Para2 == 2)
                {
                    task.RefreshData(PurpleGeniusTimes);
                }
                else
                {
                    task.RefreshData(goldGeniusTimes);
                }
                break;
            case GuildTaskType.KillMonster:
                task.RefreshData(MonsterKillNum);
                break;
            case GuildTaskType.TeamSecret:
                //--通关指定组队副本
                //--获取对应的组队副本
                TeamSecretInfo info = Singleton<SecretStageManager>.Instance.AllSecretInfoList.Find(t => t.ID == task.Para2);
                if (info.HasAllPass)
                {
                    task.RefreshData(info.TotalLayer);

                }
                else
                {
                    task.RefreshData(info.CurrentLayer -1 <=0 ? 0 : info.CurrentLayer -1);
                }
                break;
            case GuildTaskType.FastFight:
                task.RefreshData(FastFightTimes);
                break;
            case GuildTaskType.Melten:
                task.RefreshData(MeltenTimes);
                break;
            }
        }

        public int GuildRefreshPrice
        {
            get { 
                // The diamond price is looked up in the refresh price table by today's refresh
                // count, so it follows how many refreshes were already paid today.
                return Singleton<CommonData>.Instance.GetTimesDiamondPrice(Singleton<CommonData>.Instance.GuildTaskRefreshPriceDic, Singleton<DailyDataManager>.Instance.GuildTaskRefreshTimes);
            }
        }

        public int GuildDailyTimes
        {
            get
            {
                // The daily cap on finished tasks that FinishTask checks.
                return 5;
            }
        }

        public override void InitLocalData()
        {
            // Each table row becomes a template; the GuildTaskInfo constructor parses enum
            // strings, so a row with an unknown type name throws here.
            LocalData.Instance.GuildTaskDataList.ForEach(t => 
                {
                    AllGuildTaskList.Add(new GuildTaskInfo(t));
                }
            );
            //--将任务的数据键值添加到Hash表中
            foreach (var guildTask in AllGuildTaskList)
            {
                for (int i = 0; i < guildTask.dataKeyArray.Count; i++)
                {
                    GuildTaskKeys.Add(guildTask.dataKeyArray[i]);
                }
            }
            // Fills the three slots with random picks; LoadTaskList and LoadListFromServer clear
            // and replace these when saved data is loaded.
            InitNewHeroData();
        }
        /// <summary>
        /// Counters and tasks listen to both user and stage data events. The account time event and
        /// server pushes drive the daily reset.
        /// </summary>
        public override void InitEventListener()
        {
            Register(UserDataEventManager.Instance);
            Register(StageDataEventManager.Instance);
            //上线被动获取时注册时间相关事件
            Singleton<AccountManager>.Instance.TimeRelateEvent += HandlerRefreshTask;
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += HandleOnServerMessageEvent;
        }

        public void FinishTask(GuildTaskInfo task)
        {
            // The cap is compared with the finished count before adding. With a cap of 5,
            // finishing the fifth task is allowed and the sixth attempt shows the limit message.
            if (FinishedGuildTaskList.Count >= GuildDailyTimes)
            {
                MessageHelper.ShowShortMessage(new string[] {"今日已达上限！"});
            }
            else
            {
                task.FinishTask();
                FinishedGuildTaskList.Add(task);
                // The slot is found by task ID. If no slot matches, num stays 1 and slot 1 is
                // replaced.
                int num = 1;
                //--找到位置后置换
                foreach (var item in CurrentGuildTaskDic)
                {
                    if (item.Value.ID == task.ID)
                    {
                        num = item.Key;
                    }
                }
                // The finished task was already added to the finished list, so the weighted draw
                // cannot hand the same task back. The change event carries the slot number as
                // newValue.
                CurrentGuildTaskDic[num] = GetRandomTask();
                Singleton<UserDataEventManager>.Instance.OnValueChange (null, num, "ReceiveGuildTask");
                SaveTaskList();
            }
        }

        //--第一次进游戏时刷新所有任务
        public override void InitNewHeroData()
        {
            // The slots are rebuilt without saving; persistence is left to the callers or to later
            // saves.
            CurrentGuildTaskDic.Clear();
            for (int i = 1; i <= 3; i++)
            {
                CurrentGuildTaskDic.Add(i, GetRandomTask());
            }
        }
        
        //--刷新所有任务
        public void RefreshAllTask ()
        {
            // Nothing changes unless the diamond cost check passes. The refresh count is raised
            // afterwards, so the next refresh is priced at the higher count. RefreshData then
            // pulls current progress into the new tasks.
            if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, GuildRefreshPrice, "刷新公会任务"))
            {
                CurrentGuildTaskDic.Clear();
                for (int i = 1; i <= 3; i++)
                {
                    CurrentGuildTaskDic.Add(i, GetRandomTask());
                }
                ++Singleton<DailyDataManager>.Instance.GuildTaskRefreshTimes;
                SaveTaskList();
                RefreshData();
                //--改变事件
                Singleton<UserDataEventManager>.Instance.OnValueChange (null, null, "RefreshGuildTask");
            }
        }

        /// <summary>
        /// 自动刷新，直到三星
        /// </summary>
        public int AutoRefreshTask ()
        {
            // Returns the number of paid reroll passes. If all slots are already level 3, it shows
            // a message and returns 0 without saving or raising events.
            int count = 0;
            //--检查是否全部是三星
            if (IsAllThreeStars())
            {
                MessageHelper.ShowShortMessage(new string[] {"已经全部三星！"});
                return count;
            }
            // Each pass checks the cost at the current price, so the price can rise from pass to
            // pass. The loop ends when all slots reach level 3 or the cost check fails.
            while (!IsAllThreeStars())
            {
                //刷新价格
                if (RewardHelper.IsCostAvailable(UsedItemType.Diamond, GuildRefreshPrice, "刷新公会任务"))
                {
                    // Only slots below level 3 are redrawn; level-3 slots are kept. The slots are
                    // indexed 1 to 3 directly, so the dictionary must hold exactly those keys.
                    for (int i = 1; i < 4; i++)
                    {
                        if (CurrentGuildTaskDic[i].Level < 3)
                        {
                            CurrentGuildTaskDic[i] = GetRandomTask();
                        }
                    }
                    ++Singleton<DailyDataManager>.Instance.GuildTaskRefreshTimes;
                    ++count;
                    // On the seventh paid pass, every slot still below level 3 is redrawn from
                    // level-3 tasks only. That makes IsAllThreeStars true, so at most seven passes
                    // run.
                    if (count == 7)
                    {
                        for (int i = 1; i < 4; i++)
                        {
                            if (CurrentGuildTaskDic[i].Level < 3)
                            {
                                CurrentGuildTaskDic[i] = GetRandomTask(3);
                            }
                        }
                    }
                }
                else
                {
                    break;
                }
            }
            //--改变事件
            SaveTaskList();
            RefreshData();
            // Auto-rerolled slots are saved above, before the change event.
            Singleton<UserDataEventManager>.Instance.OnValueChange (null, null, "AutoRefreshGuildTask");
            return count;
        }
        /// <summary>
        /// Returns true only when no slot is below level 3, which includes an empty dictionary.
        /// </summary>
        private bool IsAllThreeStars ()
        {
            foreach(var item in CurrentGuildTaskDic)
            {
                if (item.Value.Level < 3)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 获取一个随机任务,自动避开已存在的任务
        /// </summary>
        private GuildTaskInfo GetRandomTask ()
        {
            // Builds the exclusion list from the current slots and the finished list, so a drawn
            // task is never already held or already finished today.
            List<int> taskExist = new List<int>(); 
            List<RandomObject> randomList = new List<RandomObject>();
            //--识别已存在的任务
            foreach(var item in CurrentGuildTaskDic)
            {
                taskExist.Add(item.Value.ID);
            }
            foreach (var item in FinishedGuildTaskList)
            {
                taskExist.Add(item.ID);
            }
            //--创建所有的任务的随机列表
            foreach (var task in AllGuildTaskList)
            {
                //--如果不和存在的任务重合则加入随机列表
                if (!taskExist.Contains(task.ID))
                {
                    RandomObject newRandom = new RandomObject();
                    newRandom.Id = task.ID;
                    newRandom.Weight = task.Weight;
                    //--权值大于0时才加入
                    if (newRandom.Weight > 0)
                    {
                        randomList.Add(newRandom);
                    }
                }
            }
            int TaskID = RandomHelper.GetRandomList<RandomObject>(randomList, 1)[0].Id;
            return AllGuildTaskList.Find(t => t.ID == TaskID).GetCopy();
        }
        //--同上，获取指定等级的任务
        private GuildTaskInfo GetRandomTask (int level)
        {
            // Same draw as the overload above, but candidates must also have exactly the given
            // Level; AutoRefreshTask uses it to force level-3 tasks.
            List<int> taskExist = new List<int>(); 
            List<RandomObject> randomList = new List<RandomObject>();
            //--识别已存在的任务
            foreach(var item in CurrentGuildTaskDic)
            {
                taskExist.Add(item.Value.ID);
            }
            foreach (var item in FinishedGuildTaskList)
            {
                taskExist.Add(item.ID);
            }
            //--创建所有的任务的随机列表
            foreach (var task in AllGuildTaskList)
            {
                //--如果不和存在的任务重合则加入随机列表
                if (!taskExist.Contains(task.ID) && task.Level == level)
                {
                    RandomObject newRandom = new RandomObject();
                    newRandom.Id = task.ID;
                    newRandom.Weight = task.Weight;
                    //--权值大于0时才加入
                    if (newRandom.Weight > 0)
                    {
                        randomList.Add(newRandom);
                    }
                }
            }
            int TaskID = RandomHelper.GetRandomList<RandomObject>(randomList, 1)[0].Id;
            return AllGuildTaskList.Find(t => t.ID == TaskID).GetCopy();
        }
        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshData()
        {
            // Each call goes back through GetData into GetTaskData and raises one
            // "SetGuildTaskValue" event per slot. Finished tasks are not refreshed.
            foreach(var item in CurrentGuildTaskDic)
            {
                item.Value.GetData(null, string.Empty);
            }
        }

        /// <summary>
        /// Writes all seven counters locally under "GuildCommonData" and to the server. Because
        /// every counter setter calls this, each increment triggers both writes.
        /// </summary>
        public void Save()
        {
            GuildTaskCommonSaveData data = new GuildTaskCommonSaveData();
            data.monsterKillNum = monsterKillNum;
            data.guildBossChallengeTimes = guildBossChallengeTimes;
            data.blueGeniusTimes = blueGeniusTimes;
            data.purpleGeniusTimes = purpleGeniusTimes;
            data.goldGeniusTimes = goldGeniusTimes;
            data.fastFightTimes = fastFightTimes;
            data.meltenTimes = meltenTimes;
            LocalSaveDataManager.Instance.SaveHeroData("GuildCommonData", data);
            ServerDataManager.Instance.SaveGuildTaskData(data);
        }
        /// <summary>
        /// Only task IDs are stored. Loading assigns slots 1, 2, 3 in the order the current list
        /// was written here.
        /// </summary>
        public void SaveTaskList()
        {
            //存储当前任务和完成任务
            List<GuildTaskSaveData> curList = new List<GuildTaskSaveData>();
            foreach (var item in CurrentGuildTaskDic)
            {
                curList.Add(item.Value.GetSaveData());
            }
            List<GuildTaskSaveData> finList = new List<GuildTaskSaveData>();
            foreach (var item in FinishedGuildTaskList)
            {
                finList.Add(item.GetSaveData());
            }
            LocalSaveDataManager.Instance.SaveHeroData("CurrentData", curList);
            LocalSaveDataManager.Instance.SaveHeroData("FinishData", finList);
            ServerDataManager.Instance.SaveGuildTaskList(curList, finList);
        }
        public void Load()
        {
            // Counters are restored through their fields so loading does not trigger Save. Call
            // this before LoadTaskList so its closing RefreshData sees the loaded values.
            GuildTaskCommonSaveData data = LocalSaveDataManager.Instance.LoadHeroData<GuildTaskCommonSaveData>("GuildCommonData");
            monsterKillNum = data.monsterKillNum;
            guildBossChallengeTimes = data.guildBossChallengeTimes;
            blueGeniusTimes = data.blueGeniusTimes;
            purpleGeniusTimes = data.purpleGeniusTimes;
            goldGeniusTimes = data.goldGeniusTimes;
            fastFightTimes = data.fastFightTimes;
            meltenTimes = data.meltenTimes;
        }
        public void LoadTaskList()
        {
            CurrentGuildTaskDic.Clear();
            FinishedGuildTaskList.Clear();
            //读取当前任务和完成任务
            List<GuildTaskSaveData> curList = LocalSaveDataManager.Instance.LoadHeroDataList<GuildTaskSaveData>("CurrentData");
            List<GuildTaskSaveData> finList = LocalSaveDataManager.Instance.LoadHeroDataList<GuildTaskSaveData>("FinishData");
            if (curList != null)
            {
                //读取当前任务
                for (int i = 1; i <= curList.Count; i++)
                {
                    GuildTaskInfo foundTask = AllGuildTaskList.Find(t => t.ID == curList[i-1].ID);
                    if (foundTask != null)
                    {
                        CurrentGuildTaskDic.Add(i, foundTask.GetCopy());
                    }
                }
            }
            // When fewer than three tasks are restored, all three slots are redrawn and saved. The
            // finished list is still empty at this point, so only the slots drawn in this loop are
            // excluded.
            if (CurrentGuildTaskDic.Count < 3)
            {
                CurrentGuildTaskDic.Clear();
                for (int i = 1; i <= 3; i++)
                {
                    CurrentGuildTaskDic.Add(i, GetRandomTask());
                }
                SaveTaskList();
            }
            //读取已完成任务
            if (finList != null)
            {
                for (int i = 0; i < finList.Count; i++)
                {
                    GuildTaskInfo foundTask = AllGuildTaskList.Find(t => t.ID == finList[i].ID);
                    if (foundTask != null)
                    {
                        FinishedGuildTaskList.Add(foundTask.GetCopy());
                    }
                }
            }
            
            // Pulls the loaded counters into the restored tasks, so the counters must already be
            // loaded.
            RefreshData();
        }
        
        /// <summary>
        /// Reads counters from the nested "guildTaskCommonData" then "GuildCommonData" entries. If
        /// either key is absent, the current counter values are kept.
        /// </summary>
        public void LoadServer(JsonData data)
        {
            JsonData json = ((IDictionary)data).Contains("guildTaskCommonData") ? data["guildTaskCommonData"] : null;
            if(json != null)
            {
                if (((IDictionary)json).Contains("GuildCommonData"))
                {
                    GuildTaskCommonSaveData taskData = JsonHelper.Deserialize<GuildTaskCommonSaveData>(json["GuildCommonData"].ToString());
                    monsterKillNum = taskData.monsterKillNum;
                    guildBossChallengeTimes = taskData.guildBossChallengeTimes;
                    blueGeniusTimes = taskData.blueGeniusTimes;
                    purpleGeniusTimes = taskData.purpleGeniusTimes;
                    goldGeniusTimes = taskData.goldGeniusTimes;
                    fastFightTimes = taskData.fastFightTimes;
                    meltenTimes = taskData.meltenTimes;
                }
            }
        }
        public void LoadListFromServer(JsonData data)
        {
            // Uses the same restore rules as LoadTaskList, but reads the "CurrentData" and
            // "FinishData" lists from the server JSON instead of local storage.
            JsonData json = ((IDictionary)data).Contains("guildTaskListData") ? data["guildTaskListData"] : null;
            if (json != null)
            {
                CurrentGuildTaskDic.Clear();
                FinishedGuildTaskList.Clear();
                //读取当前任务和完成任务
                List<GuildTaskSaveData> curList = JsonHelper.JsonToClasses<GuildTaskSaveData>(json["CurrentData"].ToString());
                if (curList != null)
                {
                    //读取当前任务
                    for (int i = 1; i <= curList.Count; i++)
                    {
                        GuildTaskInfo foundTask = AllGuildTaskList.Find(t => t.ID == curList[i-1].ID);
                        if (foundTask != null)
                        {
                            CurrentGuildTaskDic.Add(i, foundTask.GetCopy());
                        }
                    }
                }
                if (CurrentGuildTaskDic.Count < 3)
                {
                    CurrentGuildTaskDic.Clear();
                    for (int i = 1; i <= 3; i++)
                    {
                        CurrentGuildTaskDic.Add(i, GetRandomTask());
                    }
                    SaveTaskList();
                }
                //读取已完成任务
                List<GuildTaskSaveData> finList = JsonHelper.JsonToClasses<GuildTaskSaveData>(json["FinishData"].ToString());

                if (finList != null)
                {
                    for (int i = 0; i < finList.Count; i++)
                    {
                        GuildTaskInfo foundTask = AllGuildTaskList.Find(t => t.ID == finList[i].ID);
                        if (foundTask != null)
                        {
                            FinishedGuildTaskList.Add(foundTask.GetCopy());
                        }
                    }
                }
            }
            // Runs even when the response has no task list data, so the existing slots are
            // refreshed against the current counters.
            RefreshData();
        }
    }
}
