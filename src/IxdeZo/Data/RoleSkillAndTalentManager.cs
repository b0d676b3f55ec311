using System.Collections.Generic;
using IxdeZo.Role;
using IxdeZo.Skill;
using UnityEngine;

namespace IxdeZo.Data
{
    /// <summary>
    /// What the skill effects are (damage, double damage, heal, stun), the debuffs skills put on
    /// their targets, the summons of dying monsters, and the buffs of the player's heroes in PVP
    /// and guild boss fights.
    /// </summary>
    public class RoleSkillAndTalentManager : Singleton<RoleSkillAndTalentManager>
    {
        private static readonly HashSet<RoleSkillEffect> damageSkills = new HashSet<RoleSkillEffect>
        {
            RoleSkillEffect.Physic_DoubleEdgeStrike, RoleSkillEffect.Physic_CorruptArrow, RoleSkillEffect.PhysicAOE_StormArrow,
            RoleSkillEffect.Magic_FrostNova, RoleSkillEffect.MagicAOE_Blizzard, RoleSkillEffect.Monster_SlowAttack,
            RoleSkillEffect.Gem_LightChain, RoleSkillEffect.Gem_StarFall, RoleSkillEffect.Light_Horse,
            RoleSkillEffect.Shock_Griffin, RoleSkillEffect.FireBreath_Dragon, RoleSkillEffect.FrozenBreath_Dragon
        };

        private static readonly HashSet<RoleSkillEffect> doubleDamageSkills = new HashSet<RoleSkillEffect>
        {
            RoleSkillEffect.Gem_StarFall
        };

        private static readonly HashSet<RoleSkillEffect> stunSkills = new HashSet<RoleSkillEffect>
        {
            RoleSkillEffect.Magic_ThunderRage
        };

        private static readonly HashSet<RoleSkillEffect> healSkills = new HashSet<RoleSkillEffect>();

        /// <summary>
        /// Attack raise of one guild boss encourage (10% each, as the guild boss window shows).
        /// </summary>
        private const float EncourageAttackRatio = 0.1f;

        public bool IsDamageSkill(RoleSkillEffect effect)
        {
            return damageSkills.Contains(effect);
        }

        public bool IsDoubleDamageSkill(RoleSkillEffect effect)
        {
            return doubleDamageSkills.Contains(effect);
        }

        public bool IsHealSkill(RoleSkillEffect effect)
        {
            return healSkills.Contains(effect);
        }

        public bool IsStunSkill(RoleSkillEffect effect)
        {
            return stunSkills.Contains(effect);
        }

        /// <summary>
        /// A skill cast on the caster itself: a heal.
        /// </summary>
        public void ProcessSkillEffect(SkillMessage skillMessage)
        {
            if (IsHealSkill(skillMessage.SkillData.SkillBaseData.SkillEffect))
            {
                RoleDataManager.Instance.ProcessSkillHeal(skillMessage);
            }
        }

        public void TriggerSlowAttack(RoleCpt from, RoleCpt to, float time, float value)
        {
            RoleBuffManager.Instance.AddABuff(to, from, RoleBuffEffect.SlowAttack, true, time, value, 0, RoleBehaviourFxEnum.None);
        }

        /// <summary>
        /// Lowers the target's armour and magic resistance by value for time seconds.
        /// </summary>
        public void TriggerLowAmr(RoleCpt from, RoleCpt to, float time, float value, RoleBehaviourFxEnum fx)
        {
            RoleBuffManager.Instance.AddABuff(to, from, RoleBuffEffect.ExtraArmourAndMagicRes, true, time, -value, 0, fx);
        }

        /// <summary>
        /// A dying monster leaves count golems, each with ratio of its attack and max HP.
        /// </summary>
        public void TriggerGolemSummon(int count, RoleCpt dieRole, float ratio)
        {
            Summon(count, dieRole, ratio);
        }

        /// <summary>
        /// A dying monster leaves a brood of count small ones sharing its attack and max HP.
        /// </summary>
        public void TriggerBroodSummon(int count, RoleCpt dieRole)
        {
            Summon(count, dieRole, 1f / count);
        }

        private void Summon(int count, RoleCpt dieRole, float ratio)
        {
            for (int i = 0; i < count; i++)
            {
                RoleData data = new RoleData(dieRole.RoleData.Mydata);
                data.GameModeAttackRatio = dieRole.RoleData.GameModeAttackRatio * ratio;
                data.GameModeMaxHPRatio = dieRole.RoleData.GameModeMaxHPRatio * ratio;
                GameObject go = RoleManager.Instance.CreateRole(data);
                go.GetComponent<Monster>().IsSummoned = true;
                go.transform.position = dieRole.transform.position + new Vector3(Mathf.Cos(i * 6.28f / count), 0, Mathf.Sin(i * 6.28f / count));
            }
        }

        /// <summary>
        /// Both sides of a PVP or invade fight get more max HP; the heroes here, the opponent when
        /// it is created (StageShell.OnEnemyBorn).
        /// </summary>
        public void DealPVPHPBuff()
        {
            foreach (Hero hero in RoleManager.Instance.AllHero())
            {
                RoleBuffManager.Instance.AddABuff(hero, hero, RoleBuffEffect.PVPExtraHP, false, 0, 1, 0);
                RoleBuffManager.Instance.TriggerRestoreToFull(hero, 0.3f);
            }
        }

        public void CancelPVPHPBuff()
        {
            LoseHeroBuffs(RoleBuffEffect.PVPExtraHP);
        }

        public void DealEncourageBuff(int encourageCount)
        {
            if (encourageCount <= 0)
            {
                return;
            }
            foreach (Hero hero in RoleManager.Instance.AllHero())
            {
                RoleBuffManager.Instance.AddABuff(hero, hero, RoleBuffEffect.GuildExtraDMG, false, 0, encourageCount * EncourageAttackRatio, 0);
            }
        }

        public void CancelEncourageBuff()
        {
            LoseHeroBuffs(RoleBuffEffect.GuildExtraDMG);
        }

        private void LoseHeroBuffs(RoleBuffEffect effect)
        {
            foreach (Hero hero in RoleManager.Instance.AllHero())
            {
                RoleBuffData buff = RoleBuffManager.Instance.GetAnExistBuff(effect, hero);
                if (buff != null)
                {
                    RoleBuffManager.Instance.LoseABuff(buff);
                }
            }
        }

        /// <summary>
        /// All the player's hero skills are ready again (a secret boss appears).
        /// </summary>
        public void RefreshHeroSkillCD()
        {
            Hero hero = RoleManager.Instance.MyHero();
            foreach (RoleSkillData skill in hero.RoleData.Skills)
            {
                skill.SkillCDRemain = 0;
            }
        }
    }
}
