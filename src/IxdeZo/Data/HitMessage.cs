using System.Collections.Generic;
using IxdeZo.Role;

namespace IxdeZo.Data
{
    /// <summary>
    /// A normal attack landing on RoleTo; AoeRoleList holds the other enemies near the target that
    /// a splash (HitAoe) reaches.
    /// </summary>
    public class HitMessage
    {
        public RoleCpt RoleFrom;
        public RoleCpt RoleTo;
        public bool IsCrit;
        public List<RoleCpt> AoeRoleList = new List<RoleCpt>();
    }
}
