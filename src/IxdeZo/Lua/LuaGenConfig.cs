/*
 * Lists UI widget and tween types marked LuaCallCSharp so that xLua generates bindings letting Lua
 * scripts call them.
 */
using UnityEngine;
using XLua;
using System.Collections.Generic;
using System;

namespace IxdeZo.Lua
{
    public static class LuaGenConfig
    {
        /// <summary>
        /// Adding a type to this list makes it callable from Lua.
        /// </summary>
        [LuaCallCSharp]
        public static List<Type> CustomLuaCallCS = new List<Type>()
        {
            typeof(UIButton),
            typeof(UITexture),
            typeof(UIEventListener),
            typeof(UIPanel),
            typeof(UILabel),
            typeof(UISprite),
            typeof(UIScrollView),
            typeof(TweenPosition),
            typeof(TweenScale),

           
        };


    }
}
