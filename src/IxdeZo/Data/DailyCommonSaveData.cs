/*
 * Serializable record of per-day integer counters for remaining rush attempts and for purchases,
 * refreshes and draws. It holds only public fields and no logic; renaming a field changes the name
 * it is serialized under.
 */
using System;
using FensaVel;

namespace IxdeZo.Data
{
    [Serializable]
    public class DailyCommonSaveData
    {
        public int LeftStageRushTime;
        public int LeftDungeonStageRushTime;
        public int StageRushBuyTime_Num;
        public int DungeonStageRushBuyTime_Num;
        public int PvpBuyTimes_Num;

        public int LeftPvpRushTime;

        public int BlackStoreTimes_Num;

        public int BuildTime_Num;

        public int FastFightTime_Num;

        public int PurchaseGoldTime_Num;

        public int RefreshPetTime_num;

        public int PetDrawingOnceTimes;
        
        public int GuildTaskRefreshTimes;

        public int GuildStoreRefreshTime;
    }
}
