/*
 * Builds a super jewel from a JewelData row and attaches its own copy of the matching jewel skill,
 * set to the jewel's FinalValue.
 */
using UnityEngine;
using System;
using XLua;

namespace IxdeZo.Data
{
    /// <summary>
    /// 宝石数据的辅助类(扩充数据类)，把从JewelData那边继承的数据类型转为可操作数据类型
    /// 这样的好处是，需要被操控的字段就在这个类声明，UI那边可以直接引用字段，这样避免要取数据都要用strr.getfield之类的方法
    /// 提高运行方面的效率
    /// </summary>
    [Hotfix(HotfixFlag.Stateless)]
    [LuaCallCSharp(GenFlag.No)]
    public class SuperJewelInfo : JewelBaseInfo
    {
        /// <summary>
        /// 构建一个超级宝石的数据类
        /// </summary>
        /// <param name="data"></param>
        public SuperJewelInfo(JewelData data)
        {
            Id = data.Id;
            FinalValue = data.FinalValue;//最终数值
            Level = data.Level;
            Name = data.Name;
            Describe = data.Describe;
            // Enum.Parse throws if the effect string names no JewelEffectType member.
            JewelEffectlType = (JewelEffectType)Enum.Parse(typeof(JewelEffectType), data.JeweEffectlType);
            JewelskillId = data.JewelSkillId;
            Price = data.Price;
            Power = data.Power;
            // JewelSkillId must be a key of AllJewelSkillDic; the copy lets SetFinalValue apply to
            // this jewel alone.
            ThisSkill = Singleton<JewelManager>.Instance.AllJewelSkillDic[JewelskillId].GetCopy();
            ThisSkill.SetFinalValue(FinalValue);
        }

        public override JewelType ThisJewelType
        {
            get
            {
                return JewelType.Super;
            }
        }

        public JewelSkillInfo ThisSkill { get; private set; }

        /// <summary>
        /// 取得一份拷贝用于从仓库里放到出战宝石时
        /// </summary>
        /// <returns></returns>
        public SuperJewelInfo GetCopy()
        {
            // MemberwiseClone copies each field as it is, so if ThisSkill is a reference, the copy
            // shares the same skill object.
            return MemberwiseClone() as SuperJewelInfo;
        }
    }
}
