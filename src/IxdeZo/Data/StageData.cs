/*
 * Deserialized table row for one stage, which StageInfo copies into its runtime form. It holds
 * monster ids, counts and level, per-minute exp and gold, boss drops, equipment drop numbers per
 * color, and clear bonuses.
 */
using UnityEngine;

namespace IxdeZo.Data {
    //以下是数据表结构，对应excel表
    [System.Serializable]
    public class StageData {
        public int ID;
        public string Name;
        public int SceneID;
        public int RecomPower; //推荐战力
        public int MinMonNum;
        public int MaxMonNum;
        public int MonId1;
        public int MonId2;
        public int BossId;
        public int MonLevel;
        public int EDropLevel;
        public int BossDropMetalNum;
        public int BossDropGeniusId;
        public float BossDropGeniusChance;
        public int ExpPerMin;
        public int GoldPerMin;
        /// <summary>
        /// The five color values are copied into StageInfo.EquipDropNumDic, keyed by EquipColor.
        /// </summary>
        public float DropEquipNum_White;
        public float DropEquipNum_Green;
        public float DropEquipNum_Blue;
        public float DropEquipNum_Purple;
        public float DropEquipNum_Gold;
        /// <summary>
        /// StageInfo treats the stage as a boss stage when this name contains "BOSS".
        /// </summary>
        public string BossIconName;
        public float ClearGoldBonus;
        public float ClearExpBonus;
        public int DropRewardID1;
        public int DropRewardID2;
        public int DropRewardID3;
    }

}
