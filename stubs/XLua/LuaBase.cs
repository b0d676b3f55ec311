// XLua runtime stand-in on KeraLua: LuaBase (a registry reference into a LuaEnv), LuaTable and DelegateBridgeBase.
namespace XLua
{
    public abstract class LuaBase
    {
        protected internal int luaReference;
        protected internal LuaEnv luaEnv;

        public LuaBase(int reference, LuaEnv luaenv)
        {
            luaReference = reference;
            luaEnv = luaenv;
        }

        // The reference is released on the Lua thread, by the next LuaEnv.Tick.
        ~LuaBase()
        {
            luaEnv.EnqueueRelease(luaReference);
        }
    }

    public class LuaTable : LuaBase
    {
        public LuaTable(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
    }

    public abstract class DelegateBridgeBase : LuaBase
    {
        protected int errorFuncRef;

        protected DelegateBridgeBase(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
            errorFuncRef = luaenv.errorFuncRef;
        }
    }
}
