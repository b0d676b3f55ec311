/*
 * Declares one hotfix delegate that maps an object to FashionSaveData.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.FashionSaveData __Gen_Hotfix_Delegate54(object p0);
}
