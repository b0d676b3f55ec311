using System;
using CodeStage.AntiCheat.ObscuredTypes;

namespace IxdeZo.Data
{
    /// <summary>
    /// 派宠升级数据
    /// </summary>
    [Serializable]
    public class PetUpData
    {
        /// <summary>
        /// One row of the table giving the experience needed per pet level.
        /// </summary>
        public int Id;
        /// <summary>
        /// 当前等级
        /// </summary>
        public int CurLevel;
        /// <summary>
        /// 当前等级所需要的数量
        /// </summary>
        public int NeedNum;
    }
    /// <summary>
    /// 派宠技能强化数据
    /// </summary>
    [Serializable]
    public class PetSkillPowerData
    {
        public string Quality;
        /// <summary>
        /// 强化一次的倍数值
        /// </summary>
        public int Value;
        /// <summary>
        /// 强化的最大值
        /// </summary>
        public int RefineMaxLevel;
    }
    /// <summary>
    /// 派宠属性增益数据
    /// </summary>
    [Serializable]
    public class PetAttriPowerData
    {
        /// <summary>
        /// Attribute quality name this row applies to.
        /// </summary>
        public string AttriQualityType;
        /// <summary>
        /// 每次强化增加的属性值
        /// </summary>
        public int Value;
    }
}
