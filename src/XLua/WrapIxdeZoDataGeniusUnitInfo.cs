/*
 * Declares five hotfix delegates. Four return GeniusInfo from an object alone, with an int, with a
 * hero type and int, or with an int and occupation type; one maps an object and two ints to an
 * int.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GeniusInfo __Gen_Hotfix_Delegate82(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GeniusInfo __Gen_Hotfix_Delegate83(object p0, int p1);
    [XLua.HotfixDelegateAttribute]
    public delegate int __Gen_Hotfix_Delegate84(object p0, int p1, int p2);
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GeniusInfo __Gen_Hotfix_Delegate85(object p0, IxdeZo.Data.HeroType p1, int p2);
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GeniusInfo __Gen_Hotfix_Delegate86(object p0, int p1, IxdeZo.Data.GeniusOccupationType p2);
}
