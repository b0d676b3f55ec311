/*
 * Serializable record of three per-day integer counters, with no behavior.
 */
namespace IxdeZo.Data {
    [System.Serializable]
    public class DailyCommonData {
        public int LeftStageRushTime;
        public int LeftDungeonStageRushTime;
        public int PvpTime;
    }
}
