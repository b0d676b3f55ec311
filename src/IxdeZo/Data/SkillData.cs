/*
 * Two serializable records: SkillData holds one skill's static table row, with its enum values
 * stored as strings, and SkillSaveData holds a hero's progress on one skill, its level and whether
 * it is selected.
 */
using System;

using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    [Serializable]
    public class SkillData
    {
        public int ID;
        /// <summary>
        /// SkillInfo parses this with Enum.Parse, so it must match a HeroType name.
        /// </summary>
        public string HeroType;
        public string SkillName;
        public string SkillType;
        public string SkillDescribe;
        public string RoleSkillType;
        public float SkillBaseValue;
        public float LastTime;
        public float CD;
        public float SkillDeltaValue;
        public float FixedDamage;
        public float GrowDamage;
        public int UnlockHonour;
        public int NeedUpgradeLevel;
    }

    [Serializable]
    public class SkillSaveData
    {
        public int ID;
        public int CurrentLevel;
        public bool IsSelect;
    }
}
