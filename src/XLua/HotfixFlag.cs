/*
 * Hotfix modes; Stateless is zero and so the default, Stateful is one.
 */
namespace XLua
{
    public enum HotfixFlag
    {
        Stateless,
        Stateful
    }
}
