/*
 * Declares one hotfix delegate that maps an object to GameStatisticsSaveData.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GameStatisticsSaveData __Gen_Hotfix_Delegate61(object p0);
}
