/*
 * Declares two hotfix delegates: one returns MMUIWindowInfo from two objects, and one takes an
 * object and a bool.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate FensaVel.UI.MMUIWindowInfo __Gen_Hotfix_Delegate8(object p0, object p1);
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate9(object p0, bool p1);
}
