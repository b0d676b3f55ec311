/*
 * Lua status codes with explicit values; LUA_OK is zero and LUA_RESUME_ERROR sits below it at -1.
 */
namespace XLua
{
public enum LuaThreadStatus
{
	LUA_RESUME_ERROR = -1,	
	LUA_OK = 0,
	LUA_YIELD = 1,
	LUA_ERRRUN = 2,
	LUA_ERRSYNTAX = 3,
	LUA_ERRMEM = 4,
	LUA_ERRERR = 5,
}
}
