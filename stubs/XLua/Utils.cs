// XLua runtime stand-in on KeraLua: Utils, which the generated wraps call to build a type's metatable and class table.
using System;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    /// <summary>
    /// Between BeginObjectRegister and EndObjectRegister the stack holds the objects' metatable and the
    /// method, getter and setter tables; between BeginClassRegister and EndClassRegister it holds the class
    /// table, its metatable and the static getter and setter tables. The *_IDX constants name those slots.
    /// </summary>
    public static class Utils
    {
        public const int METHOD_IDX = -3;
        public const int GETTER_IDX = -2;
        public const int SETTER_IDX = -1;
        public const int CLS_IDX = -4;

        public static void BeginObjectRegister(Type type, IntPtr L, ObjectTranslator translator, int meta_count, int method_count, int getter_count,
            int setter_count, int type_id = -1)
        {
            translator.NewTypeMetatable(L, type);
            LuaAPI.lua_createtable(L, 0, method_count);
            LuaAPI.lua_createtable(L, 0, getter_count);
            LuaAPI.lua_createtable(L, 0, setter_count);
        }

        /// <summary>
        /// Sets the metatable's __index (methods, then getters) and __newindex (setters) and pops the four tables.
        /// </summary>
        public static void EndObjectRegister(Type type, IntPtr L, ObjectTranslator translator, lua_CSFunction csIndexer,
            lua_CSFunction csNewIndexer, Type base_type, lua_CSFunction arrayIndexer, lua_CSFunction arrayNewIndexer)
        {
            int top = LuaAPI.lua_gettop(L);
            SetIndexers(L, top - 3, top - 2, top - 1, top);
            LuaAPI.lua_settop(L, top - 4);
        }

        public static void BeginClassRegister(Type type, IntPtr L, lua_CSFunction creator, int class_field_count,
            int static_getter_count, int static_setter_count)
        {
            LuaAPI.lua_createtable(L, 0, class_field_count);
            LuaAPI.lua_createtable(L, 0, 3);
            if (creator != null)
            {
                LuaAPI.xlua_pushcsfunction(L, creator);
                LuaAPI.lua_setfield(L, -2, "__call");
            }
            LuaAPI.lua_createtable(L, 0, static_getter_count);
            LuaAPI.lua_createtable(L, 0, static_setter_count);
        }

        /// <summary>
        /// Gives the class table its metatable (calling it constructs; static getters and setters) and puts
        /// it at CS.&lt;full name&gt;, then pops the four tables.
        /// </summary>
        public static void EndClassRegister(Type type, IntPtr L, ObjectTranslator translator)
        {
            int top = LuaAPI.lua_gettop(L);
            LuaAPI.lua_createtable(L, 0, 0);
            SetIndexers(L, top - 2, top + 1, top - 1, top);
            LuaAPI.lua_pushvalue(L, top - 2);
            LuaAPI.lua_setmetatable(L, top - 3);
            LuaAPI.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_setcs");
            LuaAPI.lua_pushstring(L, type.FullName.Replace('+', '.'));
            LuaAPI.lua_pushvalue(L, top - 3);
            LuaAPI.lua_pcall(L, 2, 0, 0);
            LuaAPI.lua_settop(L, top - 4);
        }

        static void SetIndexers(IntPtr L, int meta, int methods, int getters, int setters)
        {
            LuaAPI.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_indexers");
            LuaAPI.lua_pushvalue(L, methods);
            LuaAPI.lua_pushvalue(L, getters);
            LuaAPI.lua_pushvalue(L, setters);
            LuaAPI.lua_pcall(L, 3, 2, 0);
            LuaAPI.lua_setfield(L, meta, "__newindex");
            LuaAPI.lua_setfield(L, meta, "__index");
        }

        public static void RegisterFunc(IntPtr L, int idx, string name, lua_CSFunction func)
        {
            idx = LuaAPI.lua_gettop(L) + idx + 1;
            LuaAPI.lua_pushstring(L, name);
            LuaAPI.xlua_pushcsfunction(L, func);
            LuaAPI.lua_rawset(L, idx);
        }

        public static void RegisterObject(IntPtr L, ObjectTranslator translator, int idx, string name, object obj)
        {
            idx = LuaAPI.lua_gettop(L) + idx + 1;
            LuaAPI.lua_pushstring(L, name);
            translator.PushAny(L, obj);
            LuaAPI.lua_rawset(L, idx);
        }
    }
}
