/*
 * One-method interface tagged for XLua with LuaCallCSharp and GenFlag.No.
 */
using UnityEngine;
using XLua;

namespace Tutorial
{
    [LuaCallCSharp(GenFlag.No)]
    public interface Calc
    {
        int add(int a, int b);
    }
}
