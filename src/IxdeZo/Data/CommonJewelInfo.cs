/*
 * Turns a JewelData row into a common jewel whose ThisJewelType always reports Common, and parses
 * the one effect-type string into both JewelEffectType and FLAttri.
 */
using System;
using XLua;

namespace IxdeZo.Data {
/// <summary>
/// 普通宝石数据
/// </summary>
[Hotfix]
[LuaCallCSharp]
public class CommonJewelInfo : JewelBaseInfo {
    public CommonJewelInfo (JewelData data) {
        Id = data.Id;
        FinalValue = data.FinalValue;
        Name = data.Name;
        Describe = data.Describe;
        Level = data.Level;
        // The same effect string must name a member of both JewelEffectType and FLAttri, or
        // Enum.Parse throws and the jewel is not built.
        JewelEffectlType = (JewelEffectType) Enum.Parse(typeof(JewelEffectType),data.JeweEffectlType);
        thisFL = (FLAttri) Enum.Parse(typeof(FLAttri),data.JeweEffectlType);
        JewelskillId = data.JewelSkillId;
        Price = data.Price;
        Power = data.Power;
    }

    public override JewelType ThisJewelType {
        get { return JewelType.Common; }
    }

    public FLAttri thisFL { get; private set; }

    public CommonJewelInfo GetCopy () {
        return this.MemberwiseClone() as CommonJewelInfo;
    }

}
}
