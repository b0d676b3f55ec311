/// <summary>
/// Whether a role's attacks are reduced by armour (physical) or by magic resistance (magic).
/// </summary>
public enum DamageType
{
    PhysicalDamage,
    MagicDamage
}
