/*
 * Declares twelve hotfix delegates for an object receiver. Eleven take only the object and return
 * a role type, fight mode, hero type, growth data, an ObscuredFloat, or lists and dictionaries of
 * skills, genius data, jewel skills, pets and int pairs. One takes growth data and returns
 * nothing.
 */
using System.Collections.Generic;
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate RoleTypeEnum __Gen_Hotfix_Delegate88(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.List<IxdeZo.DataInterface.ISkillData> __Gen_Hotfix_Delegate89(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.List<IxdeZo.DataInterface.IGeniusData> __Gen_Hotfix_Delegate90(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.List<IxdeZo.Data.JewelSkillInfo> __Gen_Hotfix_Delegate91(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.Dictionary<int, int> __Gen_Hotfix_Delegate92(object p0);
    /// <summary>
    /// Keyed by ObscuredInt, unlike the plain int-to-int dictionary shape above.
    /// </summary>
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, IxdeZo.Data.PetInfo> __Gen_Hotfix_Delegate93(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.List<IxdeZo.DataInterface.IPetData> __Gen_Hotfix_Delegate94(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate RoleFightMode __Gen_Hotfix_Delegate95(object p0);
    /// <summary>
    /// Read half of an FLAttriGrowth pair; the next shape takes the same type and returns nothing.
    /// </summary>
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.FLAttriGrowth __Gen_Hotfix_Delegate96(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate97(object p0, IxdeZo.Data.FLAttriGrowth p1);
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.HeroType __Gen_Hotfix_Delegate98(object p0);
    /// <summary>
    /// Returns ObscuredFloat rather than a plain float.
    /// </summary>
    [XLua.HotfixDelegateAttribute]
    public delegate CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat __Gen_Hotfix_Delegate99(object p0);
}
