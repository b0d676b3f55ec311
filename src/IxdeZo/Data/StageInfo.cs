/*
 * Runtime form of a stage row that also builds its fight contents. The constructor copies the row
 * and gathers the five per-color equipment drop values into one map. GetSomeMonsters and GetBoss
 * return leveled copies of MonsterList entries, in lists this object owns and reuses.
 * TryGetBossDropGeniusFrag rolls the boss's genius fragment drop.
 */
using System.Collections.Generic;
using UnityEngine;

namespace IxdeZo.Data {
    public class StageInfo {
        public int ID { get; private set; }
        public string Name { get; private set; }
        public int SceneID { get; private set; }
        public int MinMonNum { get; private set; }
        public int MaxMonNum { get; private set; }
        public int MonId1 { get; private set; }
        public int MonId2 { get; private set; }
        public int BossId { get; private set; }
        public int MonLevel { get; private set; }
        public int EDropLevel { get; private set; }
        public int BossDropMetalNum { get; private set; }
        public int BossDropGeniusId { get; private set; }
        public float BossDropGeniusChance { get; private set; }
        public int ExpPerMin { get; private set; }
        public int GoldPerMin { get; private set; }
        public string BossIconName { get; private set; }
        public float ClearGoldBonus { get; private set; }
        public float ClearExpBonus { get; private set; }
        public int RecomPower { get; private set; } //推荐战力
        public int DropRewardID1;
        public int DropRewardID2;
        public int DropRewardID3;

        /// <summary>
        /// Holds the five colors, White through Gold, added by the constructor.
        /// </summary>
        public Dictionary<EquipColor, float> EquipDropNumDic = new Dictionary<EquipColor, float>(); //装备颜色 掉落率

        /// <summary>
        /// Both lists are reused: each call clears and refills its list, so a list kept from an
        /// earlier call changes on the next call.
        /// </summary>
        private List<MonsterInfo> mList = new List<MonsterInfo>(); //用于在战斗场景内使用
        private List<MonsterInfo> bossList = new List<MonsterInfo>();

        public StageInfo(StageData sData) {
            ID = sData.ID;
            Name = sData.Name;
            SceneID = sData.SceneID;
            MinMonNum = sData.MinMonNum;
            MaxMonNum = sData.MaxMonNum;
            MonId1 = sData.MonId1;
            MonId2 = sData.MonId2;
            BossId = sData.BossId;
            MonLevel = sData.MonLevel;
            EDropLevel = sData.EDropLevel;
            BossDropMetalNum = sData.BossDropMetalNum;
            BossDropGeniusId = sData.BossDropGeniusId;
            BossDropGeniusChance = sData.BossDropGeniusChance;
            ExpPerMin = sData.ExpPerMin;
            GoldPerMin = sData.GoldPerMin;
            BossIconName = sData.BossIconName;
            ClearGoldBonus = sData.ClearGoldBonus;
            ClearExpBonus = sData.ClearExpBonus;
            RecomPower = sData.RecomPower;
            DropRewardID1 = sData.DropRewardID1;
            DropRewardID2 = sData.DropRewardID2;
            DropRewardID3 = sData.DropRewardID3;
            EquipDropNumDic.Add(EquipColor.White, sData.DropEquipNum_White);
            EquipDropNumDic.Add(EquipColor.Green, sData.DropEquipNum_Green);
            EquipDropNumDic.Add(EquipColor.Blue, sData.DropEquipNum_Blue);
            EquipDropNumDic.Add(EquipColor.Purple, sData.DropEquipNum_Purple);
            EquipDropNumDic.Add(EquipColor.Gold, sData.DropEquipNum_Gold);
        }

        /// <summary>
        /// 是否为Boss关卡
        /// </summary>
        /// <value><c>true</c> if is boss stage; otherwise, <c>false</c>.</value>
        public bool IsBossStage { get { return BossIconName.Contains("BOSS"); } }

        /// <summary>
        /// 获取一定数量的怪物
        /// </summary>
        /// <returns>The some monsters.</returns>
        public List<MonsterInfo> GetSomeMonsters() {
            mList.Clear();
            // Int Range excludes the upper bound, so adding 1 makes MaxMonNum reachable: Min 3 and
            // Max 5 give 3..5.
            int monNum = UnityEngine.Random.Range(MinMonNum, MaxMonNum + 1);
            // endMonNum is the number of MonId1 copies and lies in 1..monNum-1; the rest are
            // MonId2. Example: monNum 4 and endMonNum 3 give three MonId1 and one MonId2. With
            // monNum 1 the call returns 1, so no MonId2 copy is made.
            int endMonNum = UnityEngine.Random.Range(1, monNum);
            int firstMonNum = monNum - endMonNum;
            // Each id is copied only when its count is above zero, so an id needs a MonsterList
            // match only in that case.
            MonsterInfo firstMon = Singleton<MonsterManager>.Instance.MonsterList.Find((MonsterInfo m) => { return m.ID == MonId1; });
            MonsterInfo secondMon = Singleton<MonsterManager>.Instance.MonsterList.Find((MonsterInfo m) => { return m.ID == MonId2; });
            for (int i = 0; i < endMonNum; i++) {
                MonsterInfo fm = firstMon.GetCopy();
                // Every monster gets the stage's MonLevel.
                fm.SetLevel(MonLevel);
                mList.Add(fm);
            }
            for (int i = 0; i < firstMonNum; i++) {
                MonsterInfo sm = secondMon.GetCopy();
                sm.SetLevel(MonLevel);
                mList.Add(sm);
            }
            return mList;
        }

        /// <summary>
        /// 获取关卡Boss
        /// </summary>
        /// <returns>The boss.</returns>
        public List<MonsterInfo> GetBoss() {
            bossList.Clear();
            // BossId must match a MonsterList entry; the copy gets the stage's MonLevel.
            MonsterInfo boss = Singleton<MonsterManager>.Instance.MonsterList.Find((MonsterInfo m) => { return m.ID == BossId; });
            MonsterInfo bo = boss.GetCopy();
            bo.SetLevel(MonLevel);
            bossList.Add(bo);
            return bossList;
        }

        /// <summary>
        /// 尝试掉落Boss奇人碎片
        /// </summary>
        /// <returns>The dropped genius info, or <c>null</c> if nothing dropped.</returns>
        public GeniusInfo TryGetBossDropGeniusFrag(bool needCache) {
            // A 1..10000 roll is compared with chance*10000: a 0.05 chance hits on rolls 1..500.
            int random = UnityEngine.Random.Range(1, 10001);
            if (random <= (BossDropGeniusChance * 10000)) {
                // With needCache true, nothing is added to the hero here; only the info is
                // returned.
                if (!needCache) {
                    User.Me.CurHero.GainGeniusFrag(BossDropGeniusId, 1);
                }
                GeniusInfo geniusInfo = Singleton<GeniusManager>.Instance.GetGeniusInfoById(BossDropGeniusId);
                return geniusInfo;
            }
            return null;
        }
    }
}
