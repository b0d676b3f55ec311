/*
 * Declares two hotfix delegate shapes that take object arguments and return an int or a bool.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate int __Gen_Hotfix_Delegate6(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate bool __Gen_Hotfix_Delegate7(object p0, object p1);
}
