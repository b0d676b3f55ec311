/*
 * Declares six hotfix delegates that return nothing. Each takes an object first, followed by a mix
 * of ints, objects and a TermsOfEntry value.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    /// <summary>
    /// Same argument list as the next shape, with one extra object placed before the int and
    /// TermsOfEntry.
    /// </summary>
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate63(object p0, object p1, int p2, IxdeZo.Data.TermsOfEntry p3, int p4, object p5);
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate64(object p0, int p1, IxdeZo.Data.TermsOfEntry p2, int p3, object p4);
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate65(object p0, int p1, int p2, int p3);
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate66(object p0, int p1, int p2, object p3, int p4);
    /// <summary>
    /// Same as the three-int shape above, minus its last int.
    /// </summary>
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate67(object p0, int p1, int p2);
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate68(object p0, int p1, object p2);
}
