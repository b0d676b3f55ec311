/*
 * Declares one hotfix delegate that takes two objects and returns FashionCptData.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.FashionCptData __Gen_Hotfix_Delegate58(object p0, object p1);
}
