namespace IxdeZo.Role
{
    /// <summary>
    /// The effects a role shows on itself (hits, heals, buffs), played by its RoleFxCpt.
    /// </summary>
    public enum RoleBehaviourFxEnum
    {
        None,
        NormalHited,
        CriticalHited,
        HitMiss,
        Heal,
        Leech,
        Stuned,
        Thunder,
        Gem_Miss,
        Gem_Rend,
        Acher_FSJBuff,
        Pet_Burn,
        Pet_LowAmrRes,
        Monster_Brood,
        Monster_Golem,
        Monster_LastFight
    }
}
