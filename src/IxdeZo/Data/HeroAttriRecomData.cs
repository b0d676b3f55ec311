/*
 * Carries one row of the recommended-growth table and turns it into a split of free stat points.
 * HeroRecomGrowInfo copies the six growth values from a HeroAttriRecomData row, and GetRecomAttri
 * deals a point total out to the stats in turn, each taking its growth value per round, until the
 * total is spent.
 */
using System;
using IxdeZo.DataInterface;
using CodeStage.AntiCheat.ObscuredTypes;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// One row of the recommended stat growth table; the six growth values set how many points each
    /// stat takes per round.
    /// </summary>
    [Serializable]
    public class HeroAttriRecomData
    {
        public int ID;
        public string Name;
        public string HeroType;
        public float StrGrowth;
        public float AgiGrowth;
        public float IntGrowth;
        public float SpiGrowth;
        public float StaGrowth;
        public float LuckGrowth;
    }

    /// <summary>
    /// Holds one hero type's growth values and splits a pool of stat points among the six stats.
    /// </summary>
    public class HeroRecomGrowInfo
    {
        public float StrGrowth;
        public float AgiGrowth;
        public float IntGrowth;
        public float SpiGrowth;
        public float StaGrowth;
        public float LuckGrowth;

        public HeroRecomGrowInfo(HeroAttriRecomData data)
        {
            StrGrowth = data.StrGrowth;
            AgiGrowth = data.AgiGrowth;
            IntGrowth = data.IntGrowth;
            StaGrowth = data.StaGrowth;
            SpiGrowth = data.SpiGrowth;
            LuckGrowth = data.LuckGrowth;
        }

        // 获得对应的推荐属性
        public FLAttribute GetRecomAttri(int num)
        {
            FLAttribute attri = new FLAttribute();
            float n = num;
            // With every growth at zero the loop below would never lower n, so a non-positive sum
            // returns all zeros; a num of zero or less also returns zeros because the loop never
            // runs.
            if (StrGrowth + AgiGrowth + IntGrowth + SpiGrowth + StaGrowth + LuckGrowth <= 0)
                return attri;
            // Worked example: num 10 with Str 3, Agi 2, Sta 1 and the rest 0. Round one gives Str
            // 3, Agi 2, Sta 1 and leaves n at 4; round two adds Str 3 (n 1) then Agi 2 (n -1), and
            // the overshoot is taken back, ending with Str 6, Agi 3, Sta 1, totalling 10.
            while (n > 0)
            {
                attri.Strength += StrGrowth;
                n -= StrGrowth;
                if (n < 0)
                {
                    // n is negative here, so adding it removes the overshoot and the six values
                    // sum to exactly num; the same step closes each branch below.
                    attri.Strength += n;
                    break;
                }

                attri.Agility += AgiGrowth;
                n -= AgiGrowth;
                if (n < 0)
                {
                    attri.Agility += n;
                    break;
                }

                attri.Intelligence += IntGrowth;
                n -= IntGrowth;
                if (n < 0)
                {
                    attri.Intelligence += n;
                    break;
                }

                attri.Spirit += SpiGrowth;
                n -= SpiGrowth;
                if (n < 0)
                {
                    attri.Spirit += n;
                    break;
                }

                attri.Stamina += StaGrowth;
                n -= StaGrowth;
                if (n < 0)
                {
                    attri.Stamina += n;
                    break;
                }

                attri.Luck += LuckGrowth;
                n -= LuckGrowth;
                if (n < 0)
                {
                    attri.Luck += n;
                    break;
                }

            }
            return attri;
        }
    }
}
