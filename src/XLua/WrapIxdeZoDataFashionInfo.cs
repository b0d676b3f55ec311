/*
 * Declares three hotfix delegates that return FashionInfo. Each takes an object first, then either
 * a position, an int, or a hero type, int and position.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.FashionInfo __Gen_Hotfix_Delegate55(object p0, IxdeZo.Data.FashionPos p1);
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.FashionInfo __Gen_Hotfix_Delegate56(object p0, int p1);
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.FashionInfo __Gen_Hotfix_Delegate57(object p0, IxdeZo.Data.HeroType p1, int p2, IxdeZo.Data.FashionPos p3);
}
