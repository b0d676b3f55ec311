/// <summary>
/// Melee roles walk up to their target; shoot roles attack from their ShootRange.
/// </summary>
public enum RoleFightMode
{
    Melee,
    Shoot
}
