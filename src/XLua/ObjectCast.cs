/*
 * Signature for converting the value at index idx of the Lua state L into an object, given a
 * target object.
 */
using System;

namespace XLua
{
    public delegate object ObjectCast(IntPtr L, int idx, object target);
}
