/*
 * Holds the runtime state of one skill: static values from the skill table plus current level,
 * selection and slot. One constructor builds templates from table rows; the other clones a
 * template from SkillManager by id and applies the saved level and selection. Values that depend
 * on level grow linearly from the base. Level-up, reset and unlock checks read the current hero's
 * honour and the shared level-up cost table.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using IxdeZo.DataInterface;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// Sorts skills that can be unlocked ahead of those that can't, then by ascending id; e.g. an
    /// unlockable skill with id 9 comes before a locked skill with id 2.
    /// </summary>
    public class SkillUnlockComparer : IComparer<SkillInfo>
    {
        public int Compare(SkillInfo x, SkillInfo y)
        {
            if (x.CanUnlock.CompareTo(y.CanUnlock) != 0)
                return -x.CanUnlock.CompareTo(y.CanUnlock);
            return x.Id.CompareTo(y.Id);
        }
    }

    public class SkillInfo : ISkillData
    {
        private bool isSelect = false;

        /// <summary>
        /// Enum names in the row must match SkillType, HeroType and RoleSkillEffect names or
        /// Enum.Parse throws; a template starts at level 1 and unselected.
        /// </summary>
        public SkillInfo(SkillData skillData)
        {
            Id = skillData.ID;
            SkillName = skillData.SkillName;
            SkillDescribe = skillData.SkillDescribe;
            SkillBaseValue = skillData.SkillBaseValue;
            CD = skillData.CD;
            LastTime = skillData.LastTime;
            SkillDeltaValue = skillData.SkillDeltaValue;
            UnlockHonourNum = skillData.UnlockHonour;
            FixedDamage = skillData.FixedDamage;
            GrowDamage = skillData.GrowDamage;

            SkillType = (SkillType)Enum.Parse(typeof(SkillType), skillData.SkillType);
            SkillHeroType = (HeroType)Enum.Parse(typeof(HeroType), skillData.HeroType);
            isSelect = false;
            CurrentLevel = 1;

            RoleSkillType =
                (RoleSkillEffect) Enum.Parse(typeof (RoleSkillEffect), skillData.RoleSkillType);
            NeedUpgradeLevel = skillData.NeedUpgradeLevel;
        }

        public SkillInfo(SkillSaveData skillSaveData)
        {
            // Works on a copy of the template, so the saved level and selection do not change the
            // shared entry in AllSkillList.
            SkillInfo skill = Singleton<SkillManager>.Instance.AllSkillList
                .Find(s => s.Id == skillSaveData.ID).GetCopy();
            Id = skill.Id;
            SkillName = skill.SkillName;
            SkillDescribe = skill.SkillDescribe;
            SkillBaseValue = skill.SkillBaseValue;
            FixedDamage = skill.FixedDamage;
            GrowDamage = skill.GrowDamage;
            CD = skill.CD;
            LastTime = skill.LastTime;
            SkillDeltaValue = skill.SkillDeltaValue;
            UnlockHonourNum = skill.UnlockHonourNum;
            SkillType = skill.SkillType;
            SkillHeroType = skill.SkillHeroType;
            RoleSkillType = skill.RoleSkillType;
            NeedUpgradeLevel = skill.NeedUpgradeLevel;

            isSelect = skillSaveData.IsSelect;
            CurrentLevel = skillSaveData.CurrentLevel;
        }

        public SkillType SkillType { get; private set; }

        #region ISkillData接口
        public int SkillID
        {
            get { return Id; }
        }
        public float SkillCD
        {
            get { return CD; }
        }
        public float SkillLastTime
        {
            get { return LastTime; }
        }
        public float SkillValue
        {
            get { return CurrentValue; }
        }
        public RoleSkillEffect SkillEffect
        {
            get { return RoleSkillType; }
        }
        public float SkillFixDamage
        {
            get { return CurFixDamage; }
        }
        public string SkillName { get; private set; }
        public string SkillDescribe { get; private set; }
        public string SkillDesDisplay
        {
            get
            {
                // A description uses either the single #value# token or the #value1#/#value2#
                // pair; the percent format prints 0.25 as 25% and 0.05 as 05%.
                if (SkillDescribe.Contains("#value#"))
                    return SkillDescribe.Replace("#value#", CurrentValue.ToString("00%"));
                return SkillDescribe.Replace("#value1#", CurrentValue.ToString("00%"))
                    .Replace("#value2#", CurFixDamage.ToString("0"));
            }
        }
        #endregion
        public int Id { get; private set; }
        public float SkillBaseValue { get; private set; }
        public float CD { get; private set; }
        public float LastTime { get; private set; }
        public HeroType SkillHeroType { get; private set; }
        public float SkillDeltaValue { get; private set; }
        public int UnlockHonourNum { get; private set; }
        public bool IsUnlockAvailable { get; private set; }
        public RoleSkillEffect RoleSkillType { get; private set; }

        /// <summary>
        /// 技能固定伤害OR固定伤害系数
        /// </summary>
        public float FixedDamage { get; private set; }
        /// <summary>
        /// 固定伤害增长值OR固定伤害系数增长值
        /// </summary>
        public float GrowDamage { get; private set; }
        
        //代码所需属性
        public int CurrentLevel { get; private set; }
        public bool IsSelect { get { return isSelect; } set { isSelect = value; } }
        public int SkillSlotId { get; set; }

        /// <summary>
        /// Grows linearly with level: a base of 0.2 and a delta of 0.05 at level 3 give 0.2 + 2 ×
        /// 0.05 = 0.3; CurFixDamage follows the same pattern.
        /// </summary>
        public float CurrentValue
        {
            get { return SkillBaseValue + (CurrentLevel - 1) * SkillDeltaValue; }
        }
        public float CurFixDamage
        {
            get { return FixedDamage + (CurrentLevel - 1) * GrowDamage; }
        }

        /// <summary>
        /// Compares the hero's current honour with the cost stored in SkillLevelUpDic for the
        /// current level.
        /// </summary>
        public bool CanLevelUp
        {
            get
            {
                return
                    (int)User.Me.CurHero.CurrentHonour >=
                    CommonData.Instance.SkillLevelUpDic[CurrentLevel];
            }
        }

        /// <summary>
        /// Needs enough total honour and an upgrade level of at least NeedUpgradeLevel.
        /// </summary>
        public bool CanUnlock
        {
            get
            {
                return (int) User.Me.CurHero.TotalHonour >= UnlockHonourNum && 
                    !((int)Singleton<UpgradeManager>.Instance.UpgradeLevel < NeedUpgradeLevel);
            }
        }

        public bool IsOverHeroLevel
        {
            get
            {
                return CurrentLevel >= (int)User.Me.CurHero.CurLevel;
            }
        }

        public int NeedUpgradeLevel { get; private set; }

        /// <summary>
        /// A shallow copy, but every property is a value type or a string, so the copy does not
        /// share changeable state.
        /// </summary>
        public SkillInfo GetCopy()
        {
            return (SkillInfo)MemberwiseClone();
        }

        public SkillSaveData GetSaveData()
        {
            return new SkillSaveData()
            {
                ID = Id,
                CurrentLevel = CurrentLevel,
                IsSelect = isSelect
            };
        }

        /// <summary>
        /// Subtracts the cost of the current level before raising it, then notifies listeners and
        /// saves; honour is not checked here, so callers use CanLevelUp first.
        /// </summary>
        public void LevelUp()
        {
            HeroInfo hero = User.Me.CurHero;
            hero.CurrentHonour = (int)hero.CurrentHonour -
                CommonData.Instance.SkillLevelUpDic[CurrentLevel];
            CurrentLevel++;
            UserDataEventManager.Instance.OnValueChange(null, CurrentLevel, "Skill_LevelUp");
            FightPowerAccountManager.Instance.UIResponceOnValueChange(null, null, "Skill");
            User.Me.CurHero.SaveSkillData();
        }

        public void Unlock()
        {
            isSelect = false;
            CurrentLevel = 1;
        }

        /// <summary>
        /// Refunds all the honour spent to reach the current level, then returns to level 1; e.g.
        /// at level 3 it refunds the costs for levels 1 and 2.
        /// </summary>
        public void Reset()
        {
            HeroInfo hero = User.Me.CurHero;
            hero.CurrentHonour = (int)hero.CurrentHonour +
                GetTotalHonourNum(CurrentLevel);
            CurrentLevel = 1;
        }

        public void Select(int slotId)
        {

            isSelect = true;
            SkillSlotId = slotId;
        }

        /// <summary>
        /// A slot id of -1 marks that the skill sits in no slot.
        /// </summary>
        public void CancelSelect()
        {
            isSelect = false;
            SkillSlotId = -1;
        }

        /// <summary>
        /// Adds up the costs for levels 1 through currentLevel − 1, so level 1 or lower gives 0.
        /// </summary>
        public int GetTotalHonourNum(int currentLevel)
        {
            int sum = 0;
            //1-currentLevel
            for (int i = 1; i < currentLevel; i++)
            {
                sum += CommonData.Instance.SkillLevelUpDic[i];
            }
            return sum;
        }
    }
}
