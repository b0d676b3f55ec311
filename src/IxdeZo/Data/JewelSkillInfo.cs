/*
 * Wraps a JewelSkillData record as a passive ISkillData: the constructor copies its fields and
 * parses the effect name, then SetFinalValue fills the value that SkillValue reports. GetCopy
 * returns a memberwise clone, so a copy's final value and duration can be set without changing the
 * original.
 */
using IxdeZo.DataInterface;
using System;
using XLua;

namespace IxdeZo.Data
{
    [LuaCallCSharp(GenFlag.No)]
    [Hotfix(HotfixFlag.Stateless)]
    public class JewelSkillInfo : ISkillData
    {
        public string SkillName { get; set; }

        public SkillType SkillType
        {
            get { return SkillType.Passive; }
        }

        public RoleSkillEffect SkillEffect { get; private set; }

        public int SkillID { get; set; }

        public float SkillCD { get { return CD; } }

        public float SkillLastTime { get; private set; }

        public float SkillValue { get { return FinalValue; } }

        public float SkillFixDamage { get; private set; }

        public int Id { get; private set; }

        public float CD { get; private set; }

        public float FinalValue { get; private set; }

        public string Describe { get; private set; }
        
        public JewelSkillInfo(JewelSkillData data)
        {
            Id = data.Id;
            Describe = data.Describe;
            CD = data.CD;
            SkillLastTime = data.LastTime;
            SkillName = data.SkillName;
            // A null or empty effect name leaves SkillEffect at the enum's default; a name not
            // defined in RoleSkillEffect makes Enum.Parse throw.
            if (!string.IsNullOrEmpty(data.SkillEffect))
            {
                SkillEffect = (RoleSkillEffect)Enum.Parse(typeof(RoleSkillEffect), data.SkillEffect);
            }
        }

        public void SetFinalValue(float value)
        {
            FinalValue = value;
            // For these two effects the argument becomes the duration instead: SetFinalValue(3)
            // gives FinalValue 0.6 and SkillLastTime 3.
            if (SkillEffect == RoleSkillEffect.Gem_LightChain ||
                SkillEffect == RoleSkillEffect.Gem_StarFall)
            {
                FinalValue = 0.6f;
                SkillLastTime = value;
            }
        }

        public JewelSkillInfo GetCopy()
        {
            return this.MemberwiseClone() as JewelSkillInfo;
        }
    }
}
