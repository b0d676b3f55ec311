using IxdeZo.Role;
using IxdeZo.Skill;
using UnityEngine;

namespace IxdeZo.AI
{
    /// <summary>
    /// Casts a role's skills by itself: each skill whose cooldown is over is cast on the role's
    /// target while the role fights.
    /// </summary>
    public class SkillAICpt : MonoBehaviour
    {
        private RoleCpt role;

        public void Initialize(RoleCpt roleCpt)
        {
            role = roleCpt;
        }

        public void Update()
        {
            if (role == null || role.RoleData == null || role.IsDead || !role.IsAIOn || role.CurrentTarget() == null)
            {
                return;
            }
            foreach (RoleSkillData skill in role.RoleData.Skills.ToArray())
            {
                if (skill.SkillCDRemain <= 0 && skill.IsAbleToTrigger)
                {
                    role.TriggerSkill(skill);
                }
            }
        }
    }
}
