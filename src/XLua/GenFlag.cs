/*
 * Generation flags; No is zero and so the default value, GCOptimize is one.
 */
namespace XLua
{
    public enum GenFlag
    {
        No,
        GCOptimize
    }
}
