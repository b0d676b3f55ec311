using System;
using CodeStage.AntiCheat.ObscuredTypes;
using IxdeZo.DataInterface;

namespace IxdeZo.Data
{
    /// <summary>
    /// 强化结果的数据表储存类
    /// </summary>
    [Serializable]
    public class RefineNumData
    {
        /// <summary>
        /// 强化获得的数值
        /// </summary>
        public int RefineResult;

        /// <summary>
        /// 权重
        /// </summary>
        public int Weight;
    }

    /// <summary>
    /// 宠物技能的数据表储存类
    /// </summary>
    [Serializable]
    public class PetAssistAttriData
    {
        /// <summary>
        /// 总ID
        /// </summary>
        public int Id;
///<summary>
        /// 说明
        /// </summary>
        public string Describe;

        /// <summary>
        /// 初始值
        /// </summary>
        public float InitValue;

        /// <summary>
        /// 每级增加的效果
        /// </summary>
        public float DeltaValue;


        /// <summary>
        /// 品质
        /// </summary>
        public string AttriQualityType;


        /// <summary>
        /// 权重
        /// </summary>
        public int Weight;

        /// <summary>
        /// 技能效果
        /// </summary>
        public string SkillEffect;          
    }

    /// <summary>
    /// 宠物技能的存档类
    /// </summary>
    public class PetAssistAttriSaveData
    {
        /// <summary>
        /// 词条ID
        /// </summary>
        public int AttriID;

        /// <summary>
        /// 词条等级
        /// </summary>
        public int Level;

        /// <summary>
        /// 当前强化值
        /// </summary>
        public int CurrentRefineValue;
        
        /// <summary>
        /// 强化的次数
        /// </summary>
        public int RefineTimes = 0;
    }
}
