/*
 * Holds guild boss table rows and their runtime form. GuildBossInfo copies the row and turns the
 * '#'-separated FashionData string into a FashionPos-to-id map. It also builds the boss monster
 * for a fight: it takes a copy of the MonsterList entry matching BOSSID, doubles its scale, adds
 * the UltraID skill and sets BOSSLevel.
 */
using UnityEngine;
using System;
using XLua;
using System.Collections.Generic;

namespace IxdeZo.Data {
    [System.Serializable]
    public class GuildBossData {

        public int LevelID;
        public int BOSSID;
        public int BOSSLevel;
        public string PrizeType1;
        public int PrizeValue1;
        public int PrizeID1;
        public string PrizeType2;
        public int PrizeValue2;
        public int PrizeID2;
        public string PrizeType3;
        public int PrizeValue3;
        public int PrizeID3;
        public string FashionData;
        public int UltraID;

    }


    public class GuildBossInfo {
        public int LevelID { get; private set; }
        public int BOSSID { get; private set; }
        public int BOSSLevel { get; private set; }
        public string PrizeType1 { get; private set; } 
        public int PrizeValue1 { get; private set; }
        public int PrizeID1 { get; private set; } 
        public string PrizeType2 { get; private set; } 
        public int PrizeValue2 { get; private set; }
        public int PrizeID2{ get; private set; } 
        public string PrizeType3 { get; private set; }
        public int PrizeValue3 { get; private set; }
        public int PrizeID3 { get; private set; } 
        /// <summary>
        /// Example: "101#0#205" maps positions 1, 2 and 3 to 101, 0 and 205.
        /// </summary>
        public Dictionary<FashionPos, int> FashionData = new Dictionary<FashionPos, int>();
        public int UltraID { get; private set; } 
        public GuildBossInfo(GuildBossData data) {
            LevelID = data.LevelID;
            BOSSLevel = data.BOSSLevel;
            BOSSID = data.BOSSID;
            PrizeID1 = data.PrizeID1;
            PrizeType1 = data.PrizeType1;
            PrizeValue1 = data.PrizeValue1;
            PrizeID2 = data.PrizeID2;
            PrizeType2 = data.PrizeType2;
            PrizeValue2 = data.PrizeValue2;
            PrizeID3 = data.PrizeID3;
            PrizeType3 = data.PrizeType3;
            PrizeValue3 = data.PrizeValue3;
            UltraID = data.UltraID;
            string strArr = data.FashionData;
            string[] split = strArr.Split('#');
            for (int i = 0; i < split.Length; i++) {
                // The first piece goes to FashionPos value 1, not 0; every piece must parse as an
                // int, and a position that repeats makes Add throw.
                FashionData.Add((FashionPos)(i + 1), int.Parse(split[i]));
            }
        }

        public MonsterInfo GetGuildBoss() {
            // BOSSID must match a MonsterList entry; scale, skill and level are applied to the
            // copy from GetCopy.
            MonsterInfo boss = Singleton<MonsterManager>.Instance.MonsterList.Find((MonsterInfo m)=> { return m.ID == BOSSID; }).GetCopy();
            boss.SetBossScale(2f);
            boss.AddMSkill(UltraID);
            boss.SetLevel(BOSSLevel);
            return boss;
        }
    }
}
