/*
 * Two-value enum tagged LuaCallCSharp with GenFlag.No; E1 is zero, E2 one.
 */
using UnityEngine;
using XLua;

namespace Tutorial
{
    [LuaCallCSharp(GenFlag.No)]
    public enum TestEnum
    {
        E1,
        E2
    }
}
