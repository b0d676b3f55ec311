namespace IxdeZo.Data
{
    /// <summary>
    /// How much of each first-level attribute a hero class gains per level, from its HeroData row.
    /// </summary>
    public class FLAttriGrowth
    {
        public float StrGrowth;
        public float AgiGrowth;
        public float IntGrowth;
        public float SpiGrowth;
        public float StaGrowth;
        public float LuckGrowth;

        public FLAttriGrowth(HeroData data)
        {
            StrGrowth = data.StrGrowth;
            AgiGrowth = data.AgiGrowth;
            IntGrowth = data.IntGrowth;
            SpiGrowth = data.SpiGrowth;
            StaGrowth = data.StaGrowth;
            LuckGrowth = data.LuckGrowth;
        }
    }
}
