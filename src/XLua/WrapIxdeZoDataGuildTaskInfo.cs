/*
 * Declares two hotfix delegates that return GuildTaskInfo, from an object alone or with an int.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GuildTaskInfo __Gen_Hotfix_Delegate69(object p0);
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GuildTaskInfo __Gen_Hotfix_Delegate70(object p0, int p1);
}
