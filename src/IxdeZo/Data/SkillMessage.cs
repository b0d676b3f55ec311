using IxdeZo.Role;
using IxdeZo.Skill;

namespace IxdeZo.Data
{
    /// <summary>
    /// A skill cast by RoleFrom on RoleTo; HitFxFix is the delay in seconds between the hit effect
    /// and the damage.
    /// </summary>
    public class SkillMessage
    {
        public string Name;
        public RoleCpt RoleFrom;
        public RoleCpt RoleTo;
        public RoleSkillData SkillData;
        public float HitFxFix;

        public SkillMessage(string name, RoleCpt roleFrom, RoleCpt roleTo, RoleSkillData skillData, float hitFxFix)
        {
            Name = name;
            RoleFrom = roleFrom;
            RoleTo = roleTo;
            SkillData = skillData;
            HitFxFix = hitFxFix;
        }
    }
}
