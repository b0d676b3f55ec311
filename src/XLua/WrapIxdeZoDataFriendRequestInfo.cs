/*
 * Declares one hotfix delegate that takes two objects and returns FriendRequestInfo.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.FriendRequestInfo __Gen_Hotfix_Delegate60(object p0, object p1);
}
