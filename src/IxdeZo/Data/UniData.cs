namespace IxdeZo.Data
{
    /// <summary>
    /// Single config values (prices, ratios and the HP/damage scales of each game mode), filled
    /// from the "unidata" prefab of the data bundle that GameManager.InitLocalData instantiates.
    /// </summary>
    public class UniData : MonoSingleton<UniData>
    {
        public int SilverOncePrice;
        public int SilverTencePrice;
        public int GoldOncePrice;
        public int GoldTencePrice;
        public int GoldTenceLuckWeightDelta;
        public int DevelopFundPrice;
        public int SendFriendCoinNumOnce;
        public int PetOncePrice;
        public int PetTencePrice;
        public int PetWashNum;
        public int ChangeNamePrice;
        public float PVPDefenceHPBonus;

        /// <summary>
        /// Gold and experience multipliers of the coin and experience monsters.
        /// </summary>
        public int GoldMonsterRatio;
        public int ExpMonsterRatio;

        /// <summary>
        /// Chance in percent that a gold or experience monster joins a wave.
        /// </summary>
        public int GoldExpMonsterBornRatio;

        public float NormalCreepDMGScale;
        public float NormalCreepHPScale;
        public float NormalBossDMGScale;
        public float NormalBossHPScale;
        public float DungeonBossDMGScale;
        public float DungeonBossHPScale;
        public float SecretCreepDMGScale;
        public float SecretCreepHPScale;
        public float SecretBossDMGScale;
        public float SecretBossHPScale;
        public float GuildBossDMGScale;
        public float GuildBossHPScale;
        public float CoinMonsterHPScale;
        public float ExpMonsterHPScale;
    }
}
