// XLua runtime stand-in on KeraLua: the attributes that mark code for xLua's generator and hotfix injection.
using System;

namespace XLua
{
    public class HotfixAttribute : Attribute
    {
        public HotfixAttribute(HotfixFlag e = HotfixFlag.Stateless)
        {
        }
    }

    public class LuaCallCSharpAttribute : Attribute
    {
        public LuaCallCSharpAttribute(GenFlag flag = GenFlag.No)
        {
        }
    }

    public class CSharpCallLuaAttribute : Attribute
    {
    }

    public class HotfixDelegateAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a static method that native code calls back, as Mono's AOT needs.
    /// </summary>
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }
}
