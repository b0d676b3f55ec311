/*
 * Plain serializable record of draw counters, free-draw flags and a guarantee weight; it holds
 * data only and has no behavior.
 */
using System;

namespace IxdeZo.Data
{
    using CodeStage.AntiCheat.ObscuredTypes;
    using LitJson;
    using FensaVel;
    using UI;
    using Utils;

    [Serializable]
    public class GeniusStoreSaveData
    {
        public int goldOnceTimes;  //已经购买次数
        public bool IsTodayFree;   //当天是否免费
        public bool IsTenFreeGet;
        public int GoldTenceTimes;
        public int GoldTenceLuckWeight;////保底权重
    }
}
