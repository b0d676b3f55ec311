/*
 * Declares one hotfix delegate that maps an object to GuildBossInfo.
 */
using XLua;
using XLua.Cast;

namespace XLua
{
    [XLua.HotfixDelegateAttribute]
    public delegate IxdeZo.Data.GuildBossInfo __Gen_Hotfix_Delegate62(object p0);
}
