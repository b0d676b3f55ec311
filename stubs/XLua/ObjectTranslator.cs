// XLua runtime stand-in on KeraLua: ObjectTranslator (C# values to and from the Lua stack) and ObjectTranslatorPool.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using XLua.LuaDLL;
using LuaAPI = XLua.LuaDLL.Lua;

namespace XLua
{
    /// <summary>
    /// Numbers, strings, booleans, enums (as integers) and null become Lua values; any other object becomes
    /// a userdata holding its index in objects, with its type's metatable.
    /// </summary>
    public partial class ObjectTranslator
    {
        internal LuaEnv luaEnv;
        readonly Dictionary<int, object> objects = new Dictionary<int, object>();
        int nextObjectIndex;

        static readonly lua_CSFunction gcFunction = Gc;

        public ObjectTranslator(LuaEnv luaenv)
        {
            luaEnv = luaenv;
        }

        public void Push(IntPtr L, object o)
        {
            PushAny(L, o);
        }

        public void PushAny(IntPtr L, object o)
        {
            if (o == null)
            {
                LuaAPI.lua_pushnil(L);
                return;
            }
            Type type = o.GetType();
            if (o is string)
            {
                LuaAPI.lua_pushstring(L, (string)o);
            }
            else if (o is bool)
            {
                LuaAPI.lua_pushboolean(L, (bool)o);
            }
            else if (o is float || o is double)
            {
                LuaAPI.lua_pushnumber(L, Convert.ToDouble(o));
            }
            else if (type.IsEnum || (type.IsPrimitive && o is IConvertible))
            {
                // Enums go to Lua as plain integers in this stub, unlike xLua, which pushes them
                // as userdata of the enum type.
                LuaAPI.lua_pushinteger(L, Convert.ToInt64(o));
            }
            else if (o is LuaBase)
            {
                LuaAPI.lua_getref(L, ((LuaBase)o).luaReference);
            }
            else
            {
                // Every push of the same object takes a new index and a new userdata, so Lua sees
                // two distinct values; xLua reuses one userdata for an object it already holds.
                int index = nextObjectIndex++;
                objects[index] = o;
                Marshal.WriteInt32(LuaAPI.lua_newuserdatauv(L, (UIntPtr)4, 0), index);
                PushTypeMetatable(L, type);
                LuaAPI.lua_setmetatable(L, -2);
            }
        }

        /// <summary>
        /// Pushes the metatable of type's objects. The first time, the generated wrap of the type
        /// (XLua.CSObjectWrap.&lt;full name without dots&gt;Wrap) builds it, if there is one.
        /// </summary>
        void PushTypeMetatable(IntPtr L, Type type)
        {
            if (LuaAPI.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, type.FullName) != LuaTypes.LUA_TNIL)
            {
                return;
            }
            LuaAPI.lua_settop(L, -2);
            Type wrap = Type.GetType("XLua.CSObjectWrap." + type.FullName.Replace(".", "").Replace("+", "") + "Wrap");
            if (wrap != null)
            {
                wrap.GetMethod("__Register").Invoke(null, new object[] { L });
                LuaAPI.lua_getfield(L, LuaIndexes.LUA_REGISTRYINDEX, type.FullName);
                return;
            }
            NewTypeMetatable(L, type);
        }

        /// <summary>
        /// Pushes a new metatable for type's objects (with the __gc that frees the object) and keeps it in
        /// the registry under the type's full name.
        /// </summary>
        internal void NewTypeMetatable(IntPtr L, Type type)
        {
            LuaAPI.lua_createtable(L, 0, 2);
            LuaAPI.xlua_pushcsfunction(L, gcFunction);
            LuaAPI.lua_setfield(L, -2, "__gc");
            LuaAPI.lua_pushvalue(L, -1);
            LuaAPI.lua_setfield(L, LuaIndexes.LUA_REGISTRYINDEX, type.FullName);
        }

        [MonoPInvokeCallback(typeof(lua_CSFunction))]
        static int Gc(IntPtr L)
        {
            ObjectTranslatorPool.Instance.Find(L).objects.Remove(Marshal.ReadInt32(LuaAPI.lua_touserdata(L, 1)));
            return 0;
        }

        public object FastGetCSObj(IntPtr L, int index)
        {
            if (LuaAPI.lua_type(L, index) != LuaTypes.LUA_TUSERDATA)
            {
                return null;
            }
            object o;
            objects.TryGetValue(Marshal.ReadInt32(LuaAPI.lua_touserdata(L, index)), out o);
            return o;
        }

        public object GetObject(IntPtr L, int index, Type type)
        {
            switch (LuaAPI.lua_type(L, index))
            {
                case LuaTypes.LUA_TNUMBER:
                    if (LuaAPI.lua_isinteger(L, index))
                    {
                        long n = LuaAPI.lua_tointeger(L, index);
                        return ConvertValue(n >= int.MinValue && n <= int.MaxValue ? (object)(int)n : n, type);
                    }
                    return ConvertValue(LuaAPI.lua_tonumber(L, index), type);
                case LuaTypes.LUA_TSTRING:
                    return ConvertValue(LuaAPI.lua_tostring(L, index), type);
                case LuaTypes.LUA_TBOOLEAN:
                    return ConvertValue(LuaAPI.lua_toboolean(L, index), type);
                case LuaTypes.LUA_TUSERDATA:
                    return FastGetCSObj(L, index);
                case LuaTypes.LUA_TFUNCTION:
                    // A function read as a non-delegate type such as object gives null here, where
                    // xLua gives a LuaFunction.
                    return typeof(Delegate).IsAssignableFrom(type) ? GetDelegate(L, index, type) : null;
                case LuaTypes.LUA_TTABLE:
                    // A table always becomes a LuaTable whatever type is asked for, whereas xLua
                    // converts tables to the requested struct, class, list or interface where it
                    // can.
                    LuaAPI.lua_pushvalue(L, index);
                    return new LuaTable(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), luaEnv);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Converts a number, string or bool from Lua to type: as it is, to an enum, to another primitive,
        /// or through the type's implicit conversion from a primitive or string (e.g. ObscuredInt from int).
        /// </summary>
        static object ConvertValue(object value, Type type)
        {
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            if (type.IsEnum)
            {
                return Enum.ToObject(type, Convert.ToInt64(value));
            }
            if (type.IsPrimitive || type == typeof(decimal) || type == typeof(string))
            {
                return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
            }
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
            {
                if (method.Name != "op_Implicit" || method.ReturnType != type)
                {
                    continue;
                }
                Type from = method.GetParameters()[0].ParameterType;
                if (from.IsPrimitive || from == typeof(string))
                {
                    return method.Invoke(null, new object[] { Convert.ChangeType(value, from, CultureInfo.InvariantCulture) });
                }
            }
            throw new InvalidCastException("cannot convert " + value + " to " + type);
        }

        public void Get<T>(IntPtr L, int index, out T v)
        {
            object o = GetObject(L, index, typeof(T));
            v = o == null ? default(T) : (T)o;
        }

        public T GetDelegate<T>(IntPtr L, int index) where T : class
        {
            return (T)GetDelegate(L, index, typeof(T));
        }

        /// <summary>
        /// A Lua function becomes a delegate of type over the generated DelegateBridge method of the same
        /// signature; a userdata holding a delegate gives that delegate.
        /// </summary>
        object GetDelegate(IntPtr L, int index, Type type)
        {
            if (LuaAPI.lua_type(L, index) != LuaTypes.LUA_TFUNCTION)
            {
                return FastGetCSObj(L, index);
            }
            MethodInfo invoke = type.GetMethod("Invoke");
            Type[] parameters = invoke.GetParameters().Select(p => p.ParameterType).ToArray();
            foreach (MethodInfo method in typeof(DelegateBridge).GetMethods())
            {
                if (method.Name.StartsWith("__Gen_Delegate_Imp") && method.ReturnType == invoke.ReturnType
                    && method.GetParameters().Select(p => p.ParameterType).SequenceEqual(parameters))
                {
                    LuaAPI.lua_pushvalue(L, index);
                    DelegateBridge bridge = new DelegateBridge(LuaAPI.luaL_ref(L, LuaIndexes.LUA_REGISTRYINDEX), luaEnv);
                    return Delegate.CreateDelegate(type, bridge, method);
                }
            }
            throw new InvalidCastException("This type must add to CSharpCallLua: " + type);
        }

        public bool Assignable<T>(IntPtr L, int index)
        {
            Type type = typeof(T);
            switch (LuaAPI.lua_type(L, index))
            {
                case LuaTypes.LUA_TNIL:
                case LuaTypes.LUA_TNONE:
                    return !type.IsValueType;
                case LuaTypes.LUA_TUSERDATA:
                    return FastGetCSObj(L, index) is T;
                case LuaTypes.LUA_TNUMBER:
                    return type.IsEnum || (type.IsPrimitive && type != typeof(bool)) || type == typeof(decimal) || type == typeof(object);
                case LuaTypes.LUA_TSTRING:
                    return type == typeof(string) || type == typeof(object);
                case LuaTypes.LUA_TBOOLEAN:
                    return type == typeof(bool) || type == typeof(object);
                case LuaTypes.LUA_TFUNCTION:
                    return typeof(Delegate).IsAssignableFrom(type);
                case LuaTypes.LUA_TTABLE:
                    return type.IsAssignableFrom(typeof(LuaTable));
                default:
                    return false;
            }
        }
    }

    public class ObjectTranslatorPool
    {
        public static ObjectTranslatorPool Instance { get; } = new ObjectTranslatorPool();

        readonly Dictionary<IntPtr, ObjectTranslator> translators = new Dictionary<IntPtr, ObjectTranslator>();

        public void Add(IntPtr L, ObjectTranslator translator)
        {
            lock (translators)
            {
                translators.Add(L, translator);
            }
        }

        /// <summary>
        /// The translator of L's state; L may be any of its threads.
        /// </summary>
        public ObjectTranslator Find(IntPtr L)
        {
            LuaAPI.lua_rawgeti(L, LuaIndexes.LUA_REGISTRYINDEX, LuaIndexes.LUA_RIDX_MAINTHREAD);
            IntPtr main = LuaAPI.lua_tothread(L, -1);
            LuaAPI.lua_settop(L, -2);
            lock (translators)
            {
                return translators[main];
            }
        }

        public void Remove(IntPtr L)
        {
            lock (translators)
            {
                translators.Remove(L);
            }
        }
    }
}
