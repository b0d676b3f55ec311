namespace IxdeZo.Role
{
    /// <summary>
    /// The effect of a buff on its role; RoleDataManager.OnGettingRoleBuff and OnLosingRoleBuff
    /// apply and undo it, the timed ones (stun, burn, bleed) are run by RoleBuffManager, and the
    /// "Ready" ones are markers that RoleDataManager.DealRoleDie looks for.
    /// </summary>
    public enum RoleBuffEffect
    {
        ExtraAttackSpeed,
        ExtraAttackDamage,
        ExtraArmourAndMagicRes,
        ExtraCritValue,
        ExtraDodgeValue,
        DamageCounter,
        MagicResToAmr,
        AmrToMagicRes,
        HitAoe,
        RageSpeed,
        Gem_ExtraAtk,
        CDReduce,
        SlowAttack,
        Leech,
        PVPExtraHP,
        FastFightBuff,
        LessHurtBuff,
        ExtraAtkDamage,
        ExtraSkillDamage,
        LessAtkHurt,
        LessSkillHurt,
        ExtraCritDamage,
        ExtraTenacity,
        ExtraMaxHP,
        ExtraCritChance,
        ExtraHit,
        GuildTechDMG,
        GuildTechHP,
        GuildExtraDMG,
        Gem_MissFog,
        Gem_Bleed,
        Burned,
        Stuned,
        RebornReady,
        LastFight,
        GolemReady,
        BroodReady,
        ExtraAmrAura,
        ReduceAmrAura,
        ExtraPhysicAttackAura,
        LowerPhysicAttackAura,
        ExtraMagicResAura,
        ReduceMagicResAura,
        ExtraMagicAttackAura,
        LowerMagicAttackAura,
        ExtraAttackSpeedAura,
        LowerAttackSpeedAura,
        LeechAura
    }
}
