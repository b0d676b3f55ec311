// XLua runtime stand-in on KeraLua: XLua.LuaDLL.Lua, the Lua C API over KeraLua's native Lua 5.4 library (lua54).
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace XLua.LuaDLL
{
    public static class LuaIndexes
    {
        public const int LUA_REGISTRYINDEX = -1001000;
        public const int LUA_RIDX_MAINTHREAD = 1;
    }

    public static class Lua
    {
        const string LUADLL = "lua54";

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_gettop(IntPtr L);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_settop(IntPtr L, int newTop);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushvalue(IntPtr L, int idx);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern LuaTypes lua_type(IntPtr L, int idx);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool lua_isinteger(IntPtr L, int idx);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushnil(IntPtr L);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushnumber(IntPtr L, double number);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushinteger(IntPtr L, long value);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushboolean(IntPtr L, bool value);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushlightuserdata(IntPtr L, IntPtr udata);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr lua_pushlstring(IntPtr L, byte[] str, UIntPtr size);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_pushcclosure(IntPtr L, IntPtr fn, int n);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        static extern double lua_tonumberx(IntPtr L, int idx, IntPtr isnum);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        static extern long lua_tointegerx(IntPtr L, int idx, IntPtr isnum);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool lua_toboolean(IntPtr L, int idx);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr lua_tolstring(IntPtr L, int idx, out IntPtr len);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr lua_touserdata(IntPtr L, int idx);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr lua_tothread(IntPtr L, int idx);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr lua_newuserdatauv(IntPtr L, UIntPtr size, int nuvalue);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_createtable(IntPtr L, int narr, int nrec);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern LuaTypes lua_getfield(IntPtr L, int idx, string k);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_setfield(IntPtr L, int idx, string k);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern LuaTypes lua_getglobal(IntPtr L, string name);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void lua_rawset(IntPtr L, int idx);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern LuaTypes lua_rawgeti(IntPtr L, int idx, long n);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int lua_setmetatable(IntPtr L, int objindex);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        static extern int lua_pcallk(IntPtr L, int nargs, int nresults, int errfunc, IntPtr ctx, IntPtr k);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern int luaL_ref(IntPtr L, int t);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern void luaL_unref(IntPtr L, int t, int reference);

        [DllImport(LUADLL, CallingConvention = CallingConvention.Cdecl)]
        static extern int luaL_loadbufferx(IntPtr L, byte[] buff, UIntPtr size, string name, string mode);

        public static int lua_pcall(IntPtr L, int nArgs, int nResults, int errfunc)
        {
            return lua_pcallk(L, nArgs, nResults, errfunc, IntPtr.Zero, IntPtr.Zero);
        }

        public static double lua_tonumber(IntPtr L, int index)
        {
            return lua_tonumberx(L, index, IntPtr.Zero);
        }

        public static long lua_tointeger(IntPtr L, int index)
        {
            return lua_tointegerx(L, index, IntPtr.Zero);
        }

        public static void xlua_pushinteger(IntPtr L, int value)
        {
            lua_pushinteger(L, value);
        }

        public static int xlua_tointeger(IntPtr L, int index)
        {
            return (int)lua_tointegerx(L, index, IntPtr.Zero);
        }

        public static void lua_pushstring(IntPtr L, string str)
        {
            if (str == null)
            {
                lua_pushnil(L);
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(str);
            lua_pushlstring(L, bytes, (UIntPtr)bytes.Length);
        }

        public static string lua_tostring(IntPtr L, int index)
        {
            IntPtr len;
            IntPtr str = lua_tolstring(L, index, out len);
            return str == IntPtr.Zero ? null : Marshal.PtrToStringUTF8(str, (int)len);
        }

        public static int xluaL_loadbuffer(IntPtr L, byte[] buff, int size, string name)
        {
            return luaL_loadbufferx(L, buff, (UIntPtr)size, name, null);
        }

        /// <summary>
        /// xLua's macro: pushes the registry value held under reference.
        /// </summary>
        public static void lua_getref(IntPtr L, int reference)
        {
            lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
        }

        /// <summary>
        /// Pushes the error handler held under reference and returns its stack index.
        /// </summary>
        public static int load_error_func(IntPtr L, int reference)
        {
            lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, reference);
            return lua_gettop(L);
        }

        // A C# function must not raise a Lua error itself: lua_error longjmps across the managed frames,
        // which .NET on Unix does not survive. luaL_error only records the message; the trampoline that
        // called the C# function then returns (sentinel, message), and the Lua wrapper made by
        // xlua_pushcsfunction raises error(message) from Lua.
        [ThreadStatic]
        static string pendingError;

        static readonly List<lua_CSFunction> csFunctions = new List<lua_CSFunction>();
        static readonly Dictionary<lua_CSFunction, int> csFunctionIndex = new Dictionary<lua_CSFunction, int>();
        static readonly lua_CSFunction trampoline = CallCSFunction;
        static readonly IntPtr trampolinePtr = Marshal.GetFunctionPointerForDelegate(trampoline);

        /// <summary>
        /// Lua's luaL_error never returns, but this one does. A C# function that calls it without
        /// returning keeps running. Anything it pushes afterwards is ignored, because the
        /// trampoline returns only the sentinel and the message from the top of the stack. A later
        /// luaL_error call, or an exception, replaces the recorded message.
        /// </summary>
        public static int luaL_error(IntPtr L, string message)
        {
            pendingError = message;
            return 0;
        }

        /// <summary>
        /// The value a C# function returns first, before its message, when it failed.
        /// </summary>
        public static void xlua_pusherrorsentinel(IntPtr L)
        {
            lua_pushlightuserdata(L, trampolinePtr);
        }

        /// <summary>
        /// Pushes a Lua function that calls function and raises, from Lua, the error that function reported.
        /// Needs the registry's xlua_wrap, set by LuaEnv.
        /// </summary>
        public static void xlua_pushcsfunction(IntPtr L, lua_CSFunction function)
        {
            int index;
            lock (csFunctions)
            {
                if (!csFunctionIndex.TryGetValue(function, out index))
                {
                    index = csFunctions.Count;
                    csFunctions.Add(function);
                    csFunctionIndex.Add(function, index);
                }
            }
            lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_wrap");
            lua_pushinteger(L, index);
            lua_pushcclosure(L, trampolinePtr, 1);
            lua_pcall(L, 1, 1, 0);
        }

        static int CallCSFunction(IntPtr L)
        {
            lua_CSFunction function;
            lock (csFunctions)
            {
                function = csFunctions[(int)lua_tointegerx(L, LuaIndexes.LUA_REGISTRYINDEX - 1, IntPtr.Zero)];
            }
            pendingError = null;
            int results;
            try
            {
                results = function(L);
            }
            catch (Exception e)
            {
                pendingError = "c# exception:" + e;
                results = 0;
            }
            if (pendingError == null)
            {
                return results;
            }
            xlua_pusherrorsentinel(L);
            lua_pushstring(L, pendingError);
            pendingError = null;
            return 2;
        }
    }
}
