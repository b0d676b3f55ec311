/*
 * Serializable genius table row read by GeniusInfo. NameType and GeniusOccupationType hold enum
 * member names, and SourcesString holds comma-separated GeniusSourceType names.
 */
using System;
using UnityEngine;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
    public class GeniusData
    {
        public int ID;
        public string NameString;
        public string NameType;
        public string EffectString;
        public float EffectValue;
        public float DevelopValue;
        public int QualityLevel;
        public int InitLevel;
        public int GoldPrice;
        public int DiamondPrice;
        public int ChangeFragNum;
        public int Weight;
        public string CommonDescribe;
        public int FirstOccurStage;
        public string SourcesString;
        public int RequestNum;
        public int GiftNum;
        public int GuildGoldGet;
        public string GeniusOccupationType;
    }
}
