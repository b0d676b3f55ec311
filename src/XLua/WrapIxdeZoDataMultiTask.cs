/*
 * Declares one hotfix delegate that maps an object to MultiTaskData.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.MultiTaskData __Gen_Hotfix_Delegate87(object p0);
}
