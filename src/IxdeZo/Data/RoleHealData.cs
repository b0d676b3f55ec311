using IxdeZo.Role;

namespace IxdeZo.Data
{
    /// <summary>
    /// One heal and the role it came from.
    /// </summary>
    public class RoleHealData
    {
        public float HealAmount;
        public RoleCpt HealSource;
    }
}
