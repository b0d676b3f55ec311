/*
 * Plain data holders: RankRewardData is marked Serializable for Unity serialization of one reward
 * row, and PvpDamageAccountInfo pairs a hero's UUID and name with a rank and damage total.
 */
using System;
using UnityEngine;

namespace IxdeZo.Data
{
    [Serializable]
    public class RankRewardData
    {
        public int ID;
        public string Rank;
        public string RewardType;
        public int RewardId;
        public int RewardNum;
    }

    public class PvpDamageAccountInfo
    {
        public string HeroUUID;
        public int Rank;
        public string Name;
        public int PvpDamageAccount;

        /// <summary>
        /// Note that the argument order (uuid, name, rank, damage) differs from the field order.
        /// </summary>
        public PvpDamageAccountInfo(string uuid, string name, int rank, int damage)
        {
            HeroUUID = uuid;
            Name = name;
            Rank = rank;
            PvpDamageAccount = damage;
        }
    }

}
