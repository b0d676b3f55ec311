using IxdeZo.Role;

namespace IxdeZo.Data
{
    /// <summary>
    /// A dealt damage, sent with "NewCombatLog" for the damage counters (DamageAccount).
    /// </summary>
    public class CombatLog
    {
        public RoleCpt SourceRole;
        public RoleCpt TargetRole;
        public float DamageValue;
    }
}
