/*
 * Declares the serializable secret-realm stage row (layer, bosses, monsters, gold and item
 * rewards, two card random IDs) and a save record that pairs a realm's previous and current
 * progress with a reset flag and a teammate UUID.
 */
using System;
using UnityEngine;
using FensaVel;
using LitJson;
using FensaVel.UI;

namespace IxdeZo.Data
{
    [Serializable]
    public class SecretStageData
    {
        public int ID;
        public int LayerID;
        public string BossIDArray;
        public int MonsterID1;
        public int MonsterID2;
        public int MonsterLevel;
        public int RewardGoldNum;
        public int RewardItemID;
        /// <summary>
        /// The chance of the RewardItemID drop, kept beside RewardItemNum, the count granted.
        /// </summary>
        public float ItemChance;
        public int RewardItemNum;
        public int Card1RandomID;
        public int Card2RandomID;
    }

    //<--------------------秘境相关-------------------------->

    /// <summary>
    /// 一个秘境中的所有关卡信息
    /// </summary>
    public class SecretStageSaveData
    {
        /// <summary>
        /// 上一次该秘境ID记录下来的最后历史记录
        /// </summary>
        public SecretSaveData lastTimeData;

        /// <summary>
        /// 该秘境ID记录下来的当前记录
        /// </summary>
        public SecretSaveData currentData;

        public bool IsResetAvailable = false;

        //组队随机召唤的对象的uuid
        public string TeammateUUID;
    }
}
