/*
 * Holds one monster skill built from a MonsterSkillData row, with values that scale by skill
 * level. MonsterSkillManager keeps one instance per skill id as a template. MonsterInfo takes a
 * GetCopy of it and calls SetLevel, after which SkillValue and SkillFixDamage give the levelled
 * numbers.
 */
using UnityEngine;
using System;
using IxdeZo.DataInterface;

namespace IxdeZo.Data
{
    public class MonsterSkillInfo : ISkillData
    {

        #region Interface

        public string SkillName { get; private set; }

        public SkillType SkillType { get; private set; }

        public RoleSkillEffect SkillEffect { get; private set; }

        public int SkillID { get; private set; }

        public float SkillCD { get; private set; }

        public float SkillLastTime { get; private set; }

        /// <summary>
        /// Linear from level 1: base 100, growth 10 and level 3 give 100 + 2 × 10 = 120. SkillLevel
        /// is 0 until SetLevel runs, which yields base minus one growth step.
        /// </summary>
        public float SkillValue
        {
            get
            {
                return SkillBaseValue + (SkillLevel - 1) * SkillGrowValue;
            }
        }

        /// <summary>
        /// Same linear rule applied to FixedDamage and GrowDamage: 40 fixed, 5 growth and level 4
        /// give 55.
        /// </summary>
        public float SkillFixDamage
        {
            get
            {
                return FixedDamage + (SkillLevel - 1) * GrowDamage;
            }
        }
        #endregion

        // 技能数值
        public float SkillBaseValue { get; private set; }

        public float SkillGrowValue { get; private set; }

        public string SkillDes { get; private set; }

        public string Summary { get; private set; }

        public float FixedDamage { get; private set; }

        public float GrowDamage { get; private set; }

        public int SkillLevel { get; private set; }

        /// <summary>
        /// The RoleSkillEffect and SkillType strings must match enum member names exactly, or
        /// Enum.Parse throws. SkillDeltaValue becomes SkillGrowValue.
        /// </summary>
        public MonsterSkillInfo(MonsterSkillData mSkillData)
        {
            SkillName = mSkillData.SkillName;
            SkillEffect = (RoleSkillEffect)Enum.Parse(typeof(RoleSkillEffect), mSkillData.RoleSkillEffect);
            SkillType = (SkillType)Enum.Parse(typeof(SkillType), mSkillData.SkillType);
            SkillID = mSkillData.ID;
            SkillCD = mSkillData.CD;
            SkillLastTime = mSkillData.LastTime;
            SkillBaseValue = mSkillData.SkillBaseValue;
            SkillGrowValue = mSkillData.SkillDeltaValue;
            SkillDes = mSkillData.SkillDescribe;
            Summary = mSkillData.Summary;
            FixedDamage = mSkillData.FixedDamage;
            GrowDamage = mSkillData.GrowDamage;
        }

        /// <summary>
        /// Every field is a number, enum or string, so this shallow clone shares nothing mutable,
        /// and SetLevel on it leaves the template alone.
        /// </summary>
        public MonsterSkillInfo GetCopy()
        {
            return this.MemberwiseClone() as MonsterSkillInfo;
        }

        public void SetLevel(int level)
        {
            SkillLevel = level;
        }
    }

    [Serializable]
    public class MonsterSkillData
    {
        public int ID;
        public string MSkillType;
        public string SkillName;
        public string SkillType;
        public string SkillDescribe;
        public string RoleSkillEffect;
        public float SkillBaseValue;
        public float LastTime;
        public float CD;
        public float SkillDeltaValue;
        public float FixedDamage;
        public float GrowDamage;
        public string Summary;
    }
}
