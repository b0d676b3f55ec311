/*
 * Tracks the hero's progress through alternating upgrade and reborn steps, counted by one integer,
 * currentLevel, and loaded from local or server save data. InitLocalData builds the task and label
 * tables once from LocalData: it groups task rows by level and then calls InitLabelDic. GoUpgrade
 * checks that every task for the next level is received. It then either applies an upgrade at
 * once, or asks for confirmation before a reborn; the confirmation's yes action applies the reborn
 * and sends the hero's full state to the server. A finished reborn leaves OnReborn set in the
 * save, so the next Load or LoadFromServer queues the genius reward popup once.
 */
using LitJson;

using Org.BouncyCastle.Utilities.Collections;

using System;
using System.Collections.Generic;

using UnityEngine;



using IxdeZo.UI;



namespace IxdeZo.Data
{
    [XLua.Hotfix]
    [XLua.LuaCallCSharp]
    public class UpgradeManager : Singleton<UpgradeManager>
    {
        /// <summary>
        /// Set by WhenRebornSuccess and persisted by Save; while it is true, Save also stores
        /// RebornGenius so that a later load can rebuild and show it.
        /// </summary>
        public bool OnReborn = false;
        public CommonRewardData RebornGenius;
        /// <summary>
        /// Counts completed steps of both kinds; an odd value means the last step was an upgrade,
        /// and an even value (including 0) means a reborn or no step yet.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt currentLevel = 0;
        public Dictionary<int, UpgradeRewardLabelData> UpgradeRewardLabelDic = new Dictionary<int, UpgradeRewardLabelData>();
        /// <summary>
        /// Each hero type maps to its labels for all levels; lookups pick the entry whose Level
        /// matches.
        /// </summary>
        public Dictionary<HeroType, List<HeroTypeRewadLabel>> HeroTypeRewardLabelDic = new Dictionary<HeroType, List<HeroTypeRewadLabel>>();
        /// <summary>
        /// Task lists keyed by the level they lead to, from 1 upward as built by InitLocalData.
        /// </summary>
        public Dictionary<int, List<UpgradeTaskInfo>> AllUpgradeTaskDic = new Dictionary<int, List<UpgradeTaskInfo>>();
        /// <summary>
        /// Every data key used by any upgrade task, collected once so that duplicates collapse.
        /// </summary>
        public HashSet UpgradeTaskKeys = new HashSet();

        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt TargetLevel
        {
            // The next step to be earned; tasks and labels are looked up by this value.
            get { return currentLevel + 1; }
        }

        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt UpgradeLevel
        {
            // Number of upgrades done, which is half of currentLevel rounded up: currentLevel 3
            // gives 1 + 1 = 2.
            get { return currentLevel / 2 + currentLevel % 2; }
        }

        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt ReBornLevel
        {
            // Number of reborns done, which is half of currentLevel rounded down: currentLevel 3
            // gives 1.
            get { return currentLevel / 2; }
        }

        public int MaxLevel
        {
            get
            {
                // Largest key in the task table; it stays 0 when the table is empty.
                int max = 0;
                foreach (var pair in AllUpgradeTaskDic)
                {
                    if (pair.Key > max)
                    {
                        max = pair.Key;
                    }
                }

                return max;
            }
        }

        public bool IsMax
        {
            // True once every level in the task table has been reached; for example, currentLevel
            // 6 with tasks up to level 6 gives a target of 7, and 7 > 6.
            get { return TargetLevel > MaxLevel; }
        }

        public bool IsUpgradeAvailable
        {
            get
            {
                // An empty task list passes, since no task is left unreceived.
                foreach (var task in CurrentUpgradeTaskList)
                {
                    if(!task.IsReceived)
                        return false;
                }

                return true;
            }
        }

        public UpgradeType TargetType
        {
            get
            {

                // Steps alternate, starting with an upgrade: from an even currentLevel (0, 2, ...)
                // the next step is an upgrade, and from an odd one it is a reborn.
                if (currentLevel % 2 == 0)
                    return UpgradeType.Upgrade;
                else
                    return UpgradeType.Reborn;
            }
        }

        public UpgradeType CurrentType
        {
            get
            {

                // Describes the step last taken, using the parity opposite to TargetType; at 0 it
                // reports Reborn although no step has been done.
                if (currentLevel % 2 == 1)
                    return UpgradeType.Upgrade;
                else
                    return UpgradeType.Reborn;
            }
        }

        public string CurrentHeroRewardLabel
        {
            get
            {
                // Expects the current hero type to have a label entry for TargetLevel; the two
                // properties below use the same lookup to read other fields.
                return HeroTypeRewardLabelDic[User.Me.CurHero.HeroType].Find(t => t.Level == TargetLevel).Label1;
            }
        }

        public string CurrentHeroNickName
        {
            get
            {
                return HeroTypeRewardLabelDic[User.Me.CurHero.HeroType].Find(t => t.Level == TargetLevel).NickName;
            }
        }

        public SkillInfo CurrentRewardSkill
        {
            get
            {
                return HeroTypeRewardLabelDic[User.Me.CurHero.HeroType].Find(t => t.Level == TargetLevel).RewardSkill;
            }
        }

        public string GetHeroNickName(HeroType type, int upgradeLevel)
        {
            // A level of 0 or below means no upgrade yet, so the plain hero type description is
            // used instead of a nickname.
            if (upgradeLevel <= 0)
            {
                return HeroUIUtil.GetHeroTypeDes(type);
            }

            return HeroTypeRewardLabelDic[type].Find(t => t.Level == upgradeLevel).NickName;
        }

        public List<string> RewardLabelList
        {
            get
            {
                var resultList = new List<string>();

                // With no label row for the target level the result is empty; otherwise, unused
                // slots among the five labels are dropped by the filter below.
                if (UpgradeRewardLabelDic.ContainsKey(TargetLevel))
                {
                    resultList.Add(UpgradeRewardLabelDic[TargetLevel].Label1);
                    resultList.Add(UpgradeRewardLabelDic[TargetLevel].Label2);
                    resultList.Add(UpgradeRewardLabelDic[TargetLevel].Label3);
                    resultList.Add(UpgradeRewardLabelDic[TargetLevel].Label4);
                    resultList.Add(UpgradeRewardLabelDic[TargetLevel].Label5);
                }

                return resultList.FindAll(t => !string.IsNullOrEmpty(t));
            }
        }

        public void RefreshData()
        {
            // Recomputes the progress of the tasks for the current target, so it must run after
            // currentLevel changes for the new level's list to be refreshed.
            foreach (var task in CurrentUpgradeTaskList)
            {
                task.GetData();
            }
        }

        public void InitLabelDic()
        {
            foreach (var info in MonoSingleton<LocalData>.Instance.UpgradeReawrdLabelDataList)
            {
                // Dictionary.Add throws on a repeated level, so this must run only once per
                // manager and needs unique levels in the data.
                UpgradeRewardLabelDic.Add(info.level, info);
            }

            foreach (var info in MonoSingleton<LocalData>.Instance.UpgradeHeroTypeDataList)
            {
                var heroType = new HeroTypeRewadLabel(info);
                // Groups rows by hero type, keeping the order they have in the data.
                if (HeroTypeRewardLabelDic.ContainsKey(heroType.TheHeroType))
                {
                    HeroTypeRewardLabelDic[heroType.TheHeroType].Add(heroType);
                }
                else
                {
                    var list = new List<HeroTypeRewadLabel>();
                    list.Add(heroType);
                    HeroTypeRewardLabelDic.Add(heroType.TheHeroType,list);
                }
            }
        }

        public List<UpgradeTaskInfo> CurrentUpgradeTaskList
        {
            get
            {
                // Past the last level, the last level's list is returned instead; this needs at
                // least one level in the table.
                if (AllUpgradeTaskDic.ContainsKey(TargetLevel))
                    return AllUpgradeTaskDic[TargetLevel];
                else
                    return AllUpgradeTaskDic[MaxLevel];
            }
        }

        public override void InitLocalData()
        {
            foreach (var data in MonoSingleton<LocalData>.Instance.UpgradeTaskDataList)
            {
                var upgradeTaskInfo = new UpgradeTaskInfo(data);

                // The grouping assumes rows are sorted by level, with levels running without gaps
                // from 1. The number of keys so far then equals the highest level seen, so a row
                // with a higher level opens a new list. For rows at levels 1, 1, 2: the first
                // opens key 1 (0 < 1), the second joins it (1 < 1 is false), and the third opens
                // key 2 (1 < 2).
                if (AllUpgradeTaskDic.Keys.Count < upgradeTaskInfo.Level)
                {
                    var list = new List<UpgradeTaskInfo>();
                    list.Add(upgradeTaskInfo);
                    AllUpgradeTaskDic.Add(upgradeTaskInfo.Level, list);
                }
                else
                {
                    var level = upgradeTaskInfo.Level;
                    // A row at a lower level that has no list yet is skipped.
                    if (AllUpgradeTaskDic.ContainsKey(level))
                        AllUpgradeTaskDic[level].Add(upgradeTaskInfo);
                }
            }

            // Keys are collected after grouping, so only rows kept in the table contribute.
            foreach (var list in AllUpgradeTaskDic.Values)
            {
                foreach (var upgradeTaskInfo in list)
                {
                    foreach (var key in upgradeTaskInfo.dataKeyArray)
                    {
                        UpgradeTaskKeys.Add(key);
                    }
                }
            }

            InitLabelDic();
        }

        public override void InitEventListener()
        {
            // Listens for the server reply to SendRevivalRequest.
            MonoSingleton<ServerManager>.Instance.OnServerMessageEvent += HandlerServerEvent;
        }

        public void AddQueue()
        {
            // Queues the popup rather than opening it, passing the stored genius reward under the
            // key Reward.
            FensaVel.UI.MMUIManager.Instance.EnqueueNewPopup("RebornPopup",
                FensaVel.UI.MMUIHelper.Hash("Reward", RebornGenius));
        }

        public void HandlerServerEvent(string eventName, JsonData data)
        {
            if (eventName == "revivalHero")
            {
                // The reply to the reborn request logs the character out, as the confirmation text
                // warns.
                MMSDKBrige.LogoutCharacter();
            }
        }

        public override void InitNewHeroData()
        {
            // A new hero starts before any step, so the next step is an upgrade at target level 1.
            currentLevel = 0;
        }

        public override void InitClassData()
        {
            base.InitClassData();
        }

        public void GoUpgrade()
        {
            // At the last level a short message is shown and nothing changes.
            if (IsMax)
            {
                var contentList = new List<string>();
                contentList.Add(Localization.Get("reachMaxLevel"));
                FensaVel.UI.MMUIManager.Instance.OpenWindow("ShortPopUpWindow", FensaVel.UI.MMUIHelper.Hash("MessageList",  contentList));
                return;
            }

            if (IsUpgradeAvailable)
            {
                // An upgrade applies at once, while a reborn only opens a confirmation whose yes
                // action does the work.
                if (TargetType == UpgradeType.Upgrade)
                {
                    WhenUpgradeSuccess();
                }
                else
                {
                    ShowRevivalPopup();
                }

                // Persists right away; on the reborn path this saves the unchanged level, and
                // WhenRebornSuccess saves again once the player confirms.
                Save();
            }
            else
            {
                var contentList = new List<string>();
                contentList.Add(Localization.Get("unfinishTask"));
                FensaVel.UI.MMUIManager.Instance.OpenWindow("ShortPopUpWindow", FensaVel.UI.MMUIHelper.Hash("MessageList",  contentList));
            }
        }

        public void WhenUpgradeSuccess()
        {
            // Incremented first, so the event, the UpgradeLevel shown in the popup and the
            // refreshed task list all reflect the new level.
            currentLevel++;
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, currentLevel, "Upgrade_hero");
            MonoSingleton<ServerManager>.Instance.UserBehavior("人物进阶", "进阶到" + User.Me.CurHero.UpgradeLevel);
            Singleton<GameStatisticsData>.Instance.ResetWhenUpgradeOrRevive();
            // TargetLevel has moved on, so this refreshes the next level's tasks.
            RefreshData();
            FensaVel.UI.MMUIManager.Instance.OpenWindow("UpgradePopup", FensaVel.UI.MMUIHelper.Hash("UpgradeLevel", UpgradeLevel));
            Singleton<FashionManager>.Instance.RefreshMyselfRoleFashion();
        }

        public void WhenRebornSuccess()
        {
            // Incremented first, so ReBornLevel in the log and the value in the event are the new
            // ones.
            currentLevel++;
            CommonRewardData data;

            GeniusInfo geniusInfo;
            // Warriors and archers get a random physical genius; every other hero type gets a
            // magic one.
            if (User.Me.CurHero.HeroType == HeroType.Warrior || User.Me.CurHero.HeroType == HeroType.Archer)
            {
                geniusInfo = Singleton<GeniusManager>.Instance.GetRandomGenius(3, GeniusOccupationType.Physical);
            }
            else
            {
                geniusInfo = Singleton<GeniusManager>.Instance.GetRandomGenius(3, GeniusOccupationType.Magic);
            }

            data = new CommonRewardData(CommonRewardType.Genius, geniusInfo, 1);
            // Kept so that Save can store it while OnReborn is set, and so the reward can be shown
            // after the next load.
            RebornGenius = data;

            OnReborn = true;
            RewardHelper.GetReward(data);
            User.Me.CurHero.RebornHero();

            Singleton<GameStatisticsData>.Instance.ResetWhenUpgradeOrRevive();

            Singleton<PetManager>.Instance.RebornPet();

            Singleton<StoreManager>.Instance.GetNewStoreItem();
            Singleton<StoreManager>.Instance.SaveCommonStoreData();
            RefreshData();
            MonoSingleton<ServerManager>.Instance.UserBehavior("人物转生", "转生到" + ReBornLevel + "阶段");
            Singleton<UserDataEventManager>.Instance.OnValueChange(null, currentLevel, "Reborn_hero");
            // Saves with OnReborn true, so the next load queues the reward popup.
            Save();
        }

        public void ShowRevivalPopup()
        {
            // The reborn is applied locally first, so the request built next carries the hero's
            // state after the reset.
            System.Action action = () =>
            {
                WhenRebornSuccess();
                SendRevivalRequest();
            };
            // Bracketed color tags mark parts of the text, which warns that the game logs out
            // afterwards.
            string content =
                "转生将：重置人物等级、闯关进度等，保留[00FF00FF]天赋数据[-](详见转生说明)并[FF0000FF]登出游戏[-]，是否转生？";
            FensaVel.UI.MMUIManager.Instance.OpenWindow("NormalMessagePopup", FensaVel.UI.MMUIHelper.Hash("content", content, "action_yes", action));
        }

        public void SendRevivalRequest()
        {
            // Gathers one snapshot of the hero, equipment, skills, items, statistics, pets, store
            // and jewels into a single message; lists are serialized to JSON strings and stored as
            // string fields.
            JsonData wwwForm = new JsonData();
            wwwForm["HeroUUID"] = User.Me.CurHero.HeroUUID;
            var commonSaveData = User.Me.CurHero.SaveCommonData();
            wwwForm["BagCapacity"] = commonSaveData.BagCapacity;
            wwwForm["CurMaxStage"] = commonSaveData.CurMaxStage;
            wwwForm["LeftAttribute"] = commonSaveData.LeftAttribute;
            wwwForm["CurLevel"] = commonSaveData.CurLevel;
            // These values are stored in the message as doubles.
            wwwForm["CurExp"] = (double)commonSaveData.CurExp;
            wwwForm["Gold"] = (double)commonSaveData.Gold;
            wwwForm["MeltValue"] = commonSaveData.MeltValue;
            wwwForm["CurrentHonour"] = commonSaveData.CurrentHonour;
            wwwForm["TotalHonour"] = commonSaveData.TotalHonour;
            wwwForm["FriendCoin"] = commonSaveData.FriendCoin;
            wwwForm["Diamond"] = commonSaveData.Diamond;
            wwwForm["CurrentPower"] = User.Me.CurHero.TotalPower;
            wwwForm["StageChestData"] = FensaVel.Helper.DBHelper.GetStringFromIntList(commonSaveData.StageChestGetData);


            UserAttriSaveData saveData;
            User.Me.CurHero.SaveAttriData(out saveData);
            wwwForm["Strength"] = (double)saveData.Strength;
            wwwForm["Spirit"] = (double)saveData.Spirit;
            wwwForm["Intelligence"] = (double)saveData.Intelligence;
            wwwForm["Agility"] = (double)saveData.Agility;
            wwwForm["Stamina"] = (double)saveData.Stamina;
            wwwForm["Luck"] = (double)saveData.Luck;

            List<EquipSaveData> bagData;
            List<EquipSaveData> wearData;
            List<EquipSaveData> forgeData;
            string forgeCostData;

            User.Me.CurHero.SaveEquipData(out bagData, out wearData, out forgeData, out forgeCostData);
            wwwForm["BagEquipData"] = JsonHelper.Serialize(bagData);
            wwwForm["WearEquipData"] = JsonHelper.Serialize(wearData);
            wwwForm["ForgeEquipData"] = JsonHelper.Serialize(forgeData);
            wwwForm["ForgeCostData"] = forgeCostData;

            List<SkillSaveData> skillDataList;
            List<SkillSlotSaveData> skillSlotDataList;
            User.Me.CurHero.SaveSkillData(out skillDataList, out skillSlotDataList);
            wwwForm["SkillData"] = JsonHelper.Serialize(skillDataList);
            wwwForm["SkillSlotData"] = JsonHelper.Serialize(skillSlotDataList);

            string itemData;
            User.Me.CurHero.SaveItemData(out itemData);
            wwwForm["ItemData"] = itemData;
            
            var gameStatisticSaveData = Singleton<GameStatisticsData>.Instance.Save();
            wwwForm["GameStatisticData"] = JsonHelper.Serialize(gameStatisticSaveData);

            List<PetSaveData> petSaveDataList;
            List<PetSaveData> petSlotSaveDataList;
            Singleton<PetManager>.Instance.SavePetData(out petSaveDataList);
            wwwForm["PetData"] = JsonHelper.Serialize(petSaveDataList);

            Singleton<PetManager>.Instance.SavePetSlotData(out petSlotSaveDataList);
            wwwForm["PetSlotData"] = JsonHelper.Serialize(petSlotSaveDataList);

            List<NormalStoreItemSaveData> normalDataList;
            Singleton<StoreManager>.Instance.SaveCommonStoreData(out normalDataList);
            wwwForm["StoreItemData"] = JsonHelper.Serialize(normalDataList);

            List<EquipJewelSaveData> equipedJewelDataList;
            Singleton<JewelManager>.Instance.SaveEquipedList(out equipedJewelDataList);
            wwwForm["EquipedJewelData"] = JsonHelper.Serialize(equipedJewelDataList);
            wwwForm["BagJewelData"] = JsonHelper.Serialize(Singleton<JewelManager>.Instance.JewelsBag);
            // The reply arrives at HandlerServerEvent under the same event name.
            MonoSingleton<ServerManager>.Instance.Send("revivalHero", wwwForm, "revivalHero");
        }

        public void Save()
        {
            UpgradeSaveData data = new UpgradeSaveData();
            data.currentLevel = currentLevel;
            data.OnReborn = OnReborn;
            // The genius is stored only while the reward is pending; otherwise an empty reward
            // record is written.
            if (OnReborn)
            {
                data.cSData = RebornGenius.GetSaveData();
            }
            else
            {
                data.cSData = new CommonRewardSaveData();
            }

            // The same record goes to local storage under the _Upgrade key and to the server data
            // manager.
            FensaVel.SerializeSingleton<LocalSaveDataManager>.Instance.SaveHeroData("_Upgrade", data);

            Singleton<ServerDataManager>.Instance.SaveUpgradeData(data);
        }

        public void Load()
        {
            var data = FensaVel.SerializeSingleton<LocalSaveDataManager>.Instance.LoadHeroData<UpgradeSaveData>("_Upgrade");
            currentLevel = data.currentLevel;
            OnReborn = data.OnReborn;
            // A pending reborn reward is rebuilt and queued, and ShowRebornReward clears the flag
            // and saves, so the reward appears once.
            if (OnReborn)
            {
                RebornGenius = new CommonRewardData(data.cSData);
                ShowRebornReward();
            }
        }

        public void LoadFromServer(JsonData data)
        {
            // Expects the save as a JSON string under upgradeData.UpgradeData, parsed into the
            // same record that Load reads.
            var node = data["upgradeData"];
            var saveData = JsonHelper.Deserialize<UpgradeSaveData>(node["UpgradeData"].ToString());
            currentLevel = saveData.currentLevel;
            OnReborn = saveData.OnReborn;
            if (OnReborn)
            {
                RebornGenius = new CommonRewardData(saveData.cSData);
                // Handles a pending reward the same way as Load.
                ShowRebornReward();
            }
        }

        /// <summary>
        /// The load after the rebirth's relog queues the reward's popup (it opens when
        /// LoadingPopup closes) and clears OnReborn, so it is shown once.
        /// </summary>
        void ShowRebornReward()
        {
            AddQueue();
            OnReborn = false;
            Save();
        }
    }
}
