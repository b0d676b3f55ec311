using IxdeZo.Skill;
using UnityEngine;

namespace IxdeZo.Role
{
    /// <summary>
    /// Shows what happens to a role: hit and heal numbers, misses, buffs and skill hits. There is
    /// no art in this build, so it keeps the last text shown over the role and logs it.
    /// </summary>
    public class RoleFxCpt : MonoBehaviour
    {
        public string LastHUDText = "";

        public void TriggerEffect(RoleBehaviourFxEnum fx, float value)
        {
            switch (fx)
            {
                case RoleBehaviourFxEnum.NormalHited:
                    ShowHUDText("-" + ((int)value).ToString());
                    break;
                case RoleBehaviourFxEnum.CriticalHited:
                    ShowHUDText("-" + ((int)value).ToString() + "!");
                    break;
                case RoleBehaviourFxEnum.Heal:
                    ShowHUDText("+" + ((int)value).ToString());
                    break;
                case RoleBehaviourFxEnum.HitMiss:
                    ShowHUDText("Miss");
                    break;
                default:
                    ShowHUDText(fx.ToString());
                    break;
            }
        }

        public void SkillHitedEffect(RoleSkillData skillData)
        {
            ShowHUDText(skillData.SkillBaseData.SkillName);
        }

        public void ShowBuffHUDText(RoleSkillEffect effect)
        {
            ShowHUDText(effect.ToString());
        }

        private void ShowHUDText(string text)
        {
            LastHUDText = text;
            Debug.Log(gameObject.name + ": " + text);
        }
    }
}
