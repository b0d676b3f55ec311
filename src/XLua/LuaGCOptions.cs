/*
 * GC commands whose implicit values zero to seven follow the order of Lua's lua_gc option codes,
 * so members mustn't be reordered.
 */
namespace XLua
{
public enum LuaGCOptions
{
    LUA_GCSTOP,
    LUA_GCRESTART,
    LUA_GCCOLLECT,
    LUA_GCCOUNT,
    LUA_GCCOUNTB,
    LUA_GCSTEP,
    LUA_GCSETPAUSE,
    LUA_GCSETSTEPMUL,
}
}
