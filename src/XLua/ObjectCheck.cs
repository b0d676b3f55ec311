/*
 * Signature for testing whether the value at index idx of the Lua state L passes a check.
 */
using System;

namespace XLua
{
    public delegate bool ObjectCheck(IntPtr L, int idx);
}
