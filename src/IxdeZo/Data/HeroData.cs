/*
 * Serializable hero definition row: ID, name, hero type string and growth values for six base
 * stats.
 */
using System;
using XLua;

namespace IxdeZo.Data
{
    [Serializable]
    public class HeroData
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
}
