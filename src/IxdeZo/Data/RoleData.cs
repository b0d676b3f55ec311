/*
 * Keeps one role's changing fight state around its fixed IRoleData. The constructor wraps each of
 * the role's skills in a RoleSkillData. The Current* properties multiply the base stats by the
 * ratio fields each time they are read, so a changed ratio shows up on the next read with nothing
 * cached to refresh. Register hooks a value-change event so that skill changes rebuild Skills.
 */
using System.Collections.Generic;
using FensaVel;
using IxdeZo.DataInterface;
using IxdeZo.Skill;

namespace IxdeZo.Data
{
    /// <summary>
    /// A role's state in a fight, built on its IRoleData (Mydata). HP is CurHPRatio of the
    /// effective max HP (MaxHP * GameModeMaxHPRatio * CurMaxHPRatio); buffs move the ratios by
    /// addition and RoleDataManager reads them in its damage rules.
    /// </summary>
    public class RoleData : IRoleBehaviorData, IValueChangeEventListener
    {
        public IRoleData Mydata;

        public List<RoleSkillData> Skills = new List<RoleSkillData>();

        public float CurHPRatio = 1;
        public bool IsRoleAlive = true;
        public bool IsUnderFakeDead = false;

        public float GameModeAttackRatio = 1;
        public float GameModeMaxHPRatio = 1;
        public float CurMaxHPRatio = 1;

        public float PhysicAttackRatio = 1;
        public float MagicAttackRatio = 1;
        public float ArmourRatio = 1;
        public float MagicResRatio = 1;
        public float AttackSpeedRatio = 1;
        public float CritValueRatio = 1;
        public float CritEffectRatio = 1;
        public float TenacityValueRatio = 1;
        public float DodgeValueRatio = 1;
        public float HitValueRatio = 1;
        public float LessHurtRatio = 1;
        public float AtkDamageRatio = 1;
        public float AtkHurtRatio = 1;
        public float SkillDamageRatio = 1;
        public float SkillHurtRatio = 1;

        /// <summary>
        /// These fields start at zero rather than one, so zero means the effect is off; for
        /// example, HasHitAoe treats any AttackAOERatio above zero as on.
        /// </summary>
        public float ExtraCritChance = 0;
        public float DamageCounterRatio = 0;
        public float DamageLeechRatio = 0;
        public float AttackAOERatio = 0;
        public float AttackMissRatio = 0;

        public RoleData(IRoleData data)
        {
            Mydata = data;
            InitSkills();
        }

        private void InitSkills()
        {
            // InitSkills runs again on skill events, so clearing first keeps skills from being
            // added twice; the old RoleSkillData objects and any state they held are dropped and
            // replaced with fresh ones.
            Skills.Clear();
            // A null skill list leaves Skills empty rather than throwing.
            if (Mydata.MySkillList == null)
            {
                return;
            }
            foreach (ISkillData skill in Mydata.MySkillList)
            {
                RoleSkillData skillData = new RoleSkillData();
                skillData.Init(skill);
                Skills.Add(skillData);
            }
        }

        public string RoleName
        {
            get { return Mydata.RoleName; }
        }

        public float ShootRange
        {
            get { return Mydata.ShootRange; }
        }

        public float AttackInterval
        {
            get { return Mydata.AttackInterval; }
        }

        /// <summary>
        /// Both checks must pass, so a role whose CurHPRatio has reached 0 counts as dead even
        /// while IsRoleAlive is still true.
        /// </summary>
        public bool ALive
        {
            get { return IsRoleAlive && CurHPRatio > 0; }
        }

        public bool HasHitAoe
        {
            get { return AttackAOERatio > 0; }
        }

        public float CurrentPhyAttack
        {
            // Physical and magic attack share the same base Mydata.Attack; for example, Attack 100
            // with PhysicAttackRatio 1.2 and GameModeAttackRatio 0.5 gives 100 * 1.2 * 0.5 = 60.
            get { return Mydata.Attack * PhysicAttackRatio * GameModeAttackRatio; }
        }

        public float CurrentMagAttack
        {
            get { return Mydata.Attack * MagicAttackRatio * GameModeAttackRatio; }
        }

        public float CurrentArmour
        {
            // Unlike attack, armour and magic resistance are not scaled by a game-mode ratio.
            get { return Mydata.Armour * ArmourRatio; }
        }

        public float CurrentMagicRes
        {
            get { return Mydata.MagicRes * MagicResRatio; }
        }

        /// <summary>
        /// Seconds between two attacks: the base interval shortened by the attack speed ratio.
        /// </summary>
        public float CurrentAttackInterval
        {
            // With a base interval of 2, a ratio of 0.5 gives 4 seconds; a ratio at or below 0.1
            // (including zero or negative) gives 2 * 10 = 20, the same as dividing by 0.1, so
            // there is no division by zero.
            get { return AttackSpeedRatio > 0.1f ? Mydata.AttackInterval / AttackSpeedRatio : Mydata.AttackInterval * 10; }
        }

        #region ValueChange
        /// <summary>
        /// Each Register needs an UnRegister on the same event, or the event keeps a reference to
        /// this RoleData and keeps calling it.
        /// </summary>
        public void Register(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent += UIResponceOnValueChange;
        }

        public void UnRegister(IValueChangeEvent valueChangeEvent)
        {
            valueChangeEvent.ValueChangeEvent -= UIResponceOnValueChange;
        }

        /// <summary>
        /// The hero's skills are taken again when the player changes or levels them during play.
        /// </summary>
        public void UIResponceOnValueChange(object oldValue, object newValue, string key)
        {
            // Any other key is ignored.
            switch (key)
            {
                case "EquipSkill":
                case "GainSkill":
                case "ResetSkill":
                case "Skill_LevelUp":
                    InitSkills();
                    break;
            }
        }
        #endregion
    }
}
