namespace IxdeZo.Role
{
    /// <summary>
    /// An aura: a buff that a role gives to its whole team.
    /// </summary>
    public class RoleTeamBuffData
    {
        public RoleBuffEffect BuffEffect;
        public float BuffValue;
    }
}
