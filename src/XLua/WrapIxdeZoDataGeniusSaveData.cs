/*
 * Declares one hotfix delegate that maps an object to GeniusSaveData.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GeniusSaveData __Gen_Hotfix_Delegate81(object p0);
}
