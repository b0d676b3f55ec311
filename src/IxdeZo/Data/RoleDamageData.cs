using IxdeZo.Role;

namespace IxdeZo.Data
{
    /// <summary>
    /// One amount of damage and the role it came from.
    /// </summary>
    public class RoleDamageData
    {
        public float DamageValue;
        public RoleCpt DamageSource;
        public DamageType DamageType;
    }
}
