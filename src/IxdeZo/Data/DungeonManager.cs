/*
 * Loads dungeon table rows into per-dungeon level lists, tracks how far the current hero has got
 * in each dungeon, and pays out clear rewards. InitLocalData groups DungeonData rows by DungeonId
 * into DungeonInfo objects, and each DungeonInfo parses its drop string into an item-to-chance
 * map. A caller sets CurSelect, then calls OnDungeonStageClear for a played run or OnDungeonRush
 * for a sweep. Both go through GetDungeonClearReward, which reads CurSelect's drops, exp and gold.
 * Progress lives in the hero's DungeonPassList, keyed by dungeon id and holding the next level to
 * play.
 */
using UnityEngine;
using XLua;
using System.Collections.Generic;

namespace IxdeZo.Data {
    [System.Serializable]
    public class DungeonData {

        public int DungeonId; //地牢ID
        public int LevelId; //关卡序列ID,共5关，只有一关有Boss
        public string Name;
        public string SceneName;
        public int BossId;
        public int BossLevel;
        public int UnlockStageId;
        public string DropData;
        public string ModelName;
        public float ClearGold;
        public float ClearExp;
    }

    [System.Serializable]
    public class DungeonSaveData {

        public int DungeonId; //当前通过地牢ID
        public int PassStageId; //当前通过地牢关卡ID
    }

    public class DungeonInfo {

        public int DungeonId { get; private set; } //地牢ID
        public int LevelId { get; private set; } //关卡序列ID,共5关，只有一关有Boss
        public string Name { get; private set; }
        public string SceneName { get; private set; }
        public int BossId { get; private set; }
        public int BossLevel { get; private set; }
        public int UnlockStageId { get; private set; }
        public string ModelName { get; private set; }
        public float ClearGold { get; private set; }
        public float ClearExp { get; private set; }
        /// <summary>
        /// Filled once by the constructor; keys are ItemInfo objects taken from
        /// ItemManager.AllItemDic, and values are chances on the 0..1 scale read by the roll in
        /// GetDungeonClearReward.
        /// </summary>
        public Dictionary<ItemInfo, float> ItemDropChanceDic = new Dictionary<ItemInfo, float>();
        public DungeonInfo(DungeonData duData) {
            DungeonId = duData.DungeonId;
            LevelId = duData.LevelId;
            Name = duData.Name;
            SceneName = duData.SceneName;
            BossId = duData.BossId;
            BossLevel = duData.BossLevel;
            UnlockStageId = duData.UnlockStageId;
            ModelName = duData.ModelName;
            ClearGold = duData.ClearGold;
            ClearExp = duData.ClearExp;
            // Example: "1001#0.25,1002#1" gives item 1001 at 0.25 and item 1002 at 1. Each id must
            // already be in ItemManager.AllItemDic, and a repeated id makes Dictionary.Add throw.
            string[] strArr = duData.DropData.Split(',');
            for (int i = 0; i < strArr.Length; i++) {
                string[] split = strArr[i].Split('#');
                int itemid = int.Parse(split[0]);
                // Invariant culture keeps '.' as the decimal separator whatever the device locale.
                float chance = float.Parse(split[1], System.Globalization.CultureInfo.InvariantCulture);
                ItemInfo item = Singleton<ItemManager>.Instance.AllItemDic[itemid];
                ItemDropChanceDic.Add(item, chance);
            }
        }

        public MonsterInfo GetDungeonBoss() {
            // BossId must match a MonsterList entry; the level is set on the object returned by
            // GetCopy, not on the list entry itself.
            MonsterInfo boss = Singleton<MonsterManager>.Instance.MonsterList.Find((MonsterInfo m) => { return m.ID == BossId; }).GetCopy();
            boss.SetLevel(BossLevel);
            return boss;
        }
    }

    [LuaCallCSharp][Hotfix]
    public class DungeonManager : Singleton<DungeonManager> {

        /// <summary>
        /// Key is a dungeon id counting up from 1; value is that dungeon's levels in table order.
        /// </summary>
        public Dictionary<int, List<DungeonInfo>> AllDungeonList = new Dictionary<int, List<DungeonInfo>>();

        public DungeonManager() {
        }

        /// <summary>
        /// Must point at the level being played before OnDungeonStageClear, OnDungeonRush or
        /// GetDungeonClearReward runs.
        /// </summary>
        public DungeonInfo CurSelect { get; set; }

        public override void InitLocalData() {
            int lastindex = MonoSingleton<LocalData>.Instance.DungeonDataList.Count - 1;
            // The upper bound comes from the last row's DungeonId, so the table must end with its
            // highest dungeon. Any id in range that has no rows gets an empty list.
            for (int i = 1; i <= MonoSingleton<LocalData>.Instance.DungeonDataList[lastindex].DungeonId; i++) {
                List<DungeonData> ddList = MonoSingleton<LocalData>.Instance.DungeonDataList.FindAll((DungeonData d) => { return d.DungeonId == i; });
                List<DungeonInfo> duInfoList = new List<DungeonInfo>();
                ddList.ForEach((DungeonData duData) => { duInfoList.Add(new DungeonInfo(duData)); });
                AllDungeonList.Add(i, duInfoList);
            }
        }

        public bool IsDungeonUnlocked(int duId) {
            List<DungeonInfo> duList = AllDungeonList[duId];
            DungeonInfo info = duList[0];
            // Strictly greater: with UnlockStageId 10, a value of 10 stays locked and 11 unlocks.
            // Only the first level's UnlockStageId is checked.
            return User.Me.CurHero.CurMaxStage > info.UnlockStageId;
        }


        public void OnDungeonStageClear() { //只会处理通关第一次的情况
            // The record holds the next level to play, so this is true only for a first clear.
            // Example: with a record of 3, clearing level 3 sets it to 4, while replaying level 2
            // leaves it at 3.
            if (User.Me.CurHero.DungeonPassList[CurSelect.DungeonId] <= CurSelect.LevelId) {
                // Only a first clear of level 1, while the record still reads 1, unlocks this
                // dungeon's artifact.
                if (CurSelect.LevelId == 1 && User.Me.CurHero.DungeonPassList[CurSelect.DungeonId] == 1) {
                    User.Me.CurHero.UnlockArtifact(CurSelect.DungeonId);
                }
                User.Me.CurHero.DungeonPassList[CurSelect.DungeonId] = CurSelect.LevelId + 1;
            }
            // Clearing level 5 raises CheckArtifact on every clear, first or repeat.
            if (CurSelect.LevelId == 5) {
                Singleton<UserDataEventManager>.Instance.OnValueChange(null, null, "CheckArtifact");
            }

            // Rewards are paid on every clear, whether or not the record moved.
            GetDungeonClearReward();

            string dungeonPageStr = string.Format("{0}.{1}", CurSelect.DungeonId.ToString(), CurSelect.LevelId.ToString());

            DataAnalysisManager.SharedInstance.OnDungeonCompleted(dungeonPageStr);

            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "DungeonStageClear");
            // Saved last, after the record, the rewards and the event.
            User.Me.CurHero.SaveDungeonData();
        }

        public void OnDungeonRush() { //会处理重复通关时的情况
            // Spends one daily sweep; unlike a played clear, the pass record is neither changed
            // nor saved here.
            Singleton<DailyDataManager>.Instance.LeftDungeonStageRushTime--;
            List<CommonRewardData> rewardList = new List<CommonRewardData>();
            GetDungeonClearReward();
            Singleton<StageDataEventManager>.Instance.OnValueChange(null, null, "DungeonStageRush");
            MonoSingleton<ServerManager>.Instance.UserBehavior("扫荡地牢", "地牢ID:" + CurSelect.DungeonId.ToString() + " 等级ID:" + CurSelect.LevelId.ToString());
        }

        /// <summary>
        /// Each drop is rolled on its own, so one clear can yield several items or none.
        /// </summary>
        private void GetDungeonClearReward() {
            List<CommonRewardData> rewardList = new List<CommonRewardData>();

            foreach (KeyValuePair<ItemInfo, float> kvp in CurSelect.ItemDropChanceDic) {
                ItemInfo item = kvp.Key;
                float ratio = kvp.Value;
                int random = UnityEngine.Random.Range(1, 101);
                // A 1..100 roll is compared with chance*100: a 0.25 chance hits on rolls 1..25,
                // and a chance of 1 or more always hits.
                if (random <= (ratio * 100)) {
                    User.Me.CurHero.AddNewItem(item, 1);
                    rewardList.Add(new CommonRewardData(CommonRewardType.Item, item, 1));
                }
            }
            // Example: ClearExp 100 with an ExtraExp bonus of 0.2 adds 120 exp; gold is scaled the
            // same way with ExtraGold.
            User.Me.CurHero.AddExp(CurSelect.ClearExp * (1 + BonusManager.BonusDic[BonusEnum.ExtraExp]));
            float ClearGoldPlus = CurSelect.ClearGold * (1 + BonusManager.BonusDic[BonusEnum.ExtraGold]);
            User.Me.CurHero.Gold += ClearGoldPlus;
            // Gold is added as a float but shown truncated to an int; exp is not listed in the
            // popup.
            rewardList.Add(new CommonRewardData(CommonRewardType.Gold, (int)ClearGoldPlus));
            RewardHelper.ShowCommonRewardPopup(rewardList, 0, 0);
        }

        public string GetFarthestDungeonName() {
            Dictionary<int, int> dungeonDic = User.Me.CurHero.DungeonPassList;
            // Stays empty when no dungeon in the record is unlocked.
            string farDuName = string.Empty;
            foreach (var item in dungeonDic) {
                if (IsDungeonUnlocked(item.Key)) {
                    List<DungeonInfo> duList = AllDungeonList[item.Key];
                    //查找是否有对应该地牢关卡记录,如果没找到,说明如记录那关为空则找最后一关
                    var info = duList.Find((dungeon) => { return dungeon.LevelId == item.Value; });
                    // After level 5 is cleared the record reads 6, which matches no level, so the
                    // last level's name is used.
                    if (info == null) {
                        info = duList[duList.Count - 1];
                    }
                    // Later unlocked entries overwrite earlier ones, so the result comes from the
                    // last unlocked dungeon in the dictionary's enumeration order.
                    farDuName = info.Name;
                }
            }
            return farDuName;
        }
    }
}
