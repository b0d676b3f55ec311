/// <summary>
/// What a skill does when it lands; the skill tables name it by these names.
/// </summary>
public enum RoleSkillEffect
{
    None,
    Physic_DoubleEdgeStrike,
    Physic_CorruptArrow,
    PhysicAOE_StormArrow,
    Magic_FrostNova,
    Magic_ThunderRage,
    MagicAOE_Blizzard,
    Monster_SlowAttack,
    Gem_Fog,
    Gem_LightChain,
    Gem_StarFall,
    Light_Horse,
    Shock_Griffin,
    FireBreath_Dragon,
    FrozenBreath_Dragon
}
