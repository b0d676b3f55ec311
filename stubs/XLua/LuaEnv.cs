// XLua runtime stand-in on KeraLua: LuaEnv, one Lua 5.4 state (KeraLua.Lua) with the translator, the loaders and require.
using System;
using System.Collections.Generic;
using System.Text;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    public class LuaEnv : IDisposable
    {
        public delegate byte[] CustomLoader(ref string filepath);

        public IntPtr rawL;
        internal ObjectTranslator translator;
        internal int errorFuncRef;
        public object luaEnvLock = new object();

        readonly KeraLua.Lua lua;
        readonly List<CustomLoader> customLoaders = new List<CustomLoader>();
        readonly Queue<int> refQueue = new Queue<int>();

        // Helpers the runtime keeps in the registry: xlua_wrap turns a C# function (a C closure over the
        // trampoline) into a Lua function that raises the error it reported; xlua_indexers makes a type's
        // __index and __newindex from its method, getter and setter tables; xlua_setcs puts a class table at
        // CS.<full name>; xlua_addsearcher puts a searcher before package.path's.
        const string HelpersChunk = @"
local sentinel = ...
local reg = debug.getregistry()
local select, error, tostring = select, error, tostring

local function check(...)
    if select('#', ...) == 2 and (...) == sentinel then
        error((select(2, ...)), 0)
    end
    return ...
end

function reg.xlua_wrap(f)
    return function(...) return check(f(...)) end
end

function reg.xlua_indexers(methods, getters, setters)
    return function(obj, key)
        local method = methods[key]
        if method ~= nil then return method end
        local getter = getters[key]
        if getter ~= nil then return getter(obj) end
        return nil
    end, function(obj, key, value)
        local setter = setters[key]
        if setter == nil then error('cannot set ' .. tostring(key), 2) end
        setter(obj, value)
    end
end

function reg.xlua_setcs(path, cls)
    if CS == nil then CS = {} end
    local parent, name = CS, nil
    for part in string.gmatch(path, '[^%.]+') do
        if name ~= nil then
            local child = parent[name]
            if child == nil then
                child = {}
                parent[name] = child
            end
            parent = child
        end
        name = part
    end
    parent[name] = cls
end

function reg.xlua_addsearcher(searcher)
    table.insert(package.searchers, 2, searcher)
end
";

        static readonly lua_CSFunction loadFromCustomLoaders = LoadFromCustomLoaders;

        public LuaEnv()
        {
            lua = new KeraLua.Lua();
            rawL = lua.Handle;
            IntPtr L = rawL;
            translator = new ObjectTranslator(this);
            ObjectTranslatorPool.Instance.Add(L, translator);

            byte[] helpers = Encoding.UTF8.GetBytes(HelpersChunk);
            LuaAPI.xluaL_loadbuffer(L, helpers, helpers.Length, "=xlua");
            LuaAPI.xlua_pusherrorsentinel(L);
            LuaAPI.lua_pcall(L, 1, 0, 0);

            LuaAPI.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, "xlua_addsearcher");
            LuaAPI.xlua_pushcsfunction(L, loadFromCustomLoaders);
            LuaAPI.lua_pcall(L, 1, 0, 0);

            LuaAPI.lua_getglobal(L, "debug");
            LuaAPI.lua_getfield(L, -1, "traceback");
            errorFuncRef = LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX);
            LuaAPI.lua_settop(L, -2);
        }

        public void AddLoader(CustomLoader loader)
        {
            customLoaders.Add(loader);
        }

        /// <summary>
        /// The package.searchers entry: asks each added loader for the module's bytes and loads the first
        /// it gets, with the file path the loader gave.
        /// </summary>
        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        static int LoadFromCustomLoaders(IntPtr L)
        {
            LuaEnv env = ObjectTranslatorPool.Instance.Find(L).luaEnv;
            string filename = LuaAPI.lua_tostring(L, 1);
            foreach (CustomLoader loader in env.customLoaders)
            {
                string filepath = filename;
                byte[] bytes = loader(ref filepath);
                if (bytes != null)
                {
                    if (LuaAPI.xluaL_loadbuffer(L, bytes, bytes.Length, "@" + filepath) != 0)
                    {
                        return LuaAPI.luaL_error(L, "error loading module " + filename + " from CustomLoader, " + LuaAPI.lua_tostring(L, -1));
                    }
                    return 1;
                }
            }
            LuaAPI.lua_pushstring(L, "\n\tno such file '" + filename + "' in CustomLoaders!");
            return 1;
        }

        public object[] DoString(string chunk, string chunkName = "chunk")
        {
            lock (luaEnvLock)
            {
                IntPtr L = rawL;
                int oldTop = LuaAPI.lua_gettop(L);
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
                byte[] bytes = Encoding.UTF8.GetBytes(chunk);
                if (LuaAPI.xluaL_loadbuffer(L, bytes, bytes.Length, chunkName) != 0)
                {
                    ThrowExceptionFromError(oldTop);
                }
                if (LuaAPI.lua_pcall(L, 0, -1, errFunc) != 0)
                {
                    ThrowExceptionFromError(oldTop);
                }
                object[] results = new object[LuaAPI.lua_gettop(L) - errFunc];
                for (int i = 0; i < results.Length; i++)
                {
                    results[i] = translator.GetObject(L, errFunc + 1 + i, typeof(object));
                }
                LuaAPI.lua_settop(L, oldTop);
                return results;
            }
        }

        /// <summary>
        /// Throws the error message on top of the stack, after restoring the stack to oldTop.
        /// </summary>
        public void ThrowExceptionFromError(int oldTop)
        {
            string message = LuaAPI.lua_tostring(rawL, -1);
            LuaAPI.lua_settop(rawL, oldTop);
            throw new Exception(message ?? "unknown exception");
        }

        internal void EnqueueRelease(int reference)
        {
            lock (refQueue)
            {
                refQueue.Enqueue(reference);
            }
        }

        /// <summary>
        /// Called every frame: releases the registry references of the LuaBase objects C# has dropped.
        /// </summary>
        public void Tick()
        {
            lock (luaEnvLock)
            {
                lock (refQueue)
                {
                    while (refQueue.Count > 0)
                    {
                        LuaAPI.luaL_unref(rawL, LuaIndexes.LUA_REGISTRYINDEX, refQueue.Dequeue());
                    }
                }
            }
        }

        public void Dispose()
        {
            lock (luaEnvLock)
            {
                // Closing runs the __gc of every C# object Lua still holds, which needs the translator.
                lua.Dispose();
                ObjectTranslatorPool.Instance.Remove(rawL);
                rawL = IntPtr.Zero;
            }
        }
    }
}
