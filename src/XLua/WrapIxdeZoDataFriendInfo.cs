/*
 * Declares one hotfix delegate that takes two objects and returns FriendInfo.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.FriendInfo __Gen_Hotfix_Delegate59(object p0, object p1);
}
