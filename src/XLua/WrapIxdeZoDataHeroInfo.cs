/*
 * Declares five hotfix delegates. One returns nothing and takes a PowerChangeTriggerEnum; three
 * return string lists from two SLAttribute values, two ints, or both; one returns floats keyed by
 * SLAttri, built from three objects.
 */
using System.Collections.Generic;
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate void __Gen_Hotfix_Delegate71(object p0, IxdeZo.Data.PowerChangeTriggerEnum p1);
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.List<string> __Gen_Hotfix_Delegate72(object p0, IxdeZo.Data.SLAttribute p1, IxdeZo.Data.SLAttribute p2);
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.List<string> __Gen_Hotfix_Delegate73(object p0, int p1, int p2);
    /// <summary>
    /// Combines the argument lists of the two shapes above: both SLAttribute values, then both
    /// ints.
    /// </summary>
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.List<string> __Gen_Hotfix_Delegate74(object p0, IxdeZo.Data.SLAttribute p1, IxdeZo.Data.SLAttribute p2, int p3, int p4);
    [XLua.HotfixDelegateAttribute]
    public delegate System.Collections.Generic.Dictionary<IxdeZo.Data.SLAttri, float> __Gen_Hotfix_Delegate75(object p0, object p1, object p2);
}
