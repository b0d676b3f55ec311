/*
 * Supplies type lists for LuaCallCSharp and CSharpCallLua, plus a blacklist held as nested string
 * lists.
 */
using System;
using System.Collections.Generic;

namespace XLua
{
    public interface GenConfig
    {
        List<Type> LuaCallCSharp { get; }
        List<Type> CSharpCallLua { get; }
        List<List<string>> BlackList { get; }
    }
}
