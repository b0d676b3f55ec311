/*
 * Declares five hotfix delegates. Two read a GeniusType or GeniusOccupationType from an object,
 * and three take an object plus an occupation type, genius type or float and return nothing.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GeniusType __Gen_Hotfix_Delegate76(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GeniusOccupationType __Gen_Hotfix_Delegate77(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate78(object p0, IxdeZo.Data.GeniusOccupationType p1);
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate79(object p0, IxdeZo.Data.GeniusType p1);
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate80(object p0, float p1);
}
