namespace IxdeZo.DataInterface
{
    /// <summary>
    /// The data a role on the field is created from (RoleData, GhostHeroData).
    /// </summary>
    public interface IRoleBehaviorData
    {
        string RoleName { get; }
        float ShootRange { get; }
        float AttackInterval { get; }
    }
}
