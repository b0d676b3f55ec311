/*
 * Each method calls the Lua function that luaReference points to, passes its C# arguments, and
 * turns the single Lua result, if there is one, back into the C# return type. Every method takes
 * luaEnv.luaEnvLock and pushes the error handler and then the function onto the shared stack of
 * luaEnv.rawL. It then pushes self followed by the remaining arguments in order and runs lua_pcall
 * with that handler. A nonzero status goes to luaEnv.ThrowExceptionFromError; otherwise the result
 * is read at errFunc + 1, and lua_settop(L, errFunc - 1) pops everything the call pushed. The
 * methods share luaEnv, luaReference and errorFuncRef and differ only in argument and result
 * types.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Imp73 passes self and data as two Lua arguments and expects one result, which GetObject
        /// converts toward FriendInfo before the cast. The counts 2 and 1 given to lua_pcall must
        /// match the two argument pushes and the one value read back.
        /// </summary>
        public IxdeZo.Data.FriendInfo __Gen_Delegate_Imp73(object self, object data)
        {
            // The lock is held across the whole push, call and pop sequence because the stack of
            // rawL is shared. A second thread pushing in between would shift every index computed
            // from errFunc.
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                // load_error_func pushes the handler referenced by errorFuncRef and returns its
                // stack index, and every later position is counted from it. For example, with 3
                // values already on the stack, errFunc is 4, the Lua function lands at 5, and self
                // and data land at 6 and 7.
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                // The function must sit directly above the handler and below its arguments,
                // because lua_pcall takes the function from just under the pushed arguments.
                LuaAPI.lua_getref(L, luaReference);
                // PushAny picks the Lua representation from the run-time type of the value,
                // because self and data are typed only as object.
                translator.PushAny(L, self);
                translator.PushAny(L, data);
                
                // lua_pcall replaces the function and its two arguments with exactly one result.
                // In the example above the result then sits at index 5, which is errFunc + 1. The
                // handler at errFunc stays in place and runs if the Lua code raises an error.
                int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetObject converts the value at errFunc + 1 toward FriendInfo. A non-null result
                // of another type makes the explicit cast throw InvalidCastException, while null
                // passes through the cast unchanged.
                IxdeZo.Data.FriendInfo __gen_ret = (IxdeZo.Data.FriendInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.FriendInfo));
                // Setting the top back to errFunc - 1 drops the result and the error handler in
                // one step. The value has already been converted by this point, so nothing still
                // depends on those stack slots.
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp74 has the same two-argument, one-result shape as Imp73, but converts the result at
        /// errFunc + 1 to FriendRequestInfo.
        /// </summary>
        public IxdeZo.Data.FriendRequestInfo __Gen_Delegate_Imp74(object self, object data)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, data);
                
                // The argument count 2 covers self and data. Adding a parameter to this method
                // means raising this count with it, or the Lua function receives the wrong values.
                int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.FriendRequestInfo __gen_ret = (IxdeZo.Data.FriendRequestInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.FriendRequestInfo));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp75 passes only self, so lua_pcall is given 1 argument and 1 result, and the result is
        /// converted to GameStatisticsSaveData.
        /// </summary>
        public IxdeZo.Data.GameStatisticsSaveData __Gen_Delegate_Imp75(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // With one argument, the function sat at errFunc + 1 and self at errFunc + 2;
                // after the call the lone result occupies errFunc + 1.
                IxdeZo.Data.GameStatisticsSaveData __gen_ret = (IxdeZo.Data.GameStatisticsSaveData)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.GameStatisticsSaveData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp76 is the one-argument form again and returns the converted Lua result as
        /// GuildBossInfo.
        /// </summary>
        public IxdeZo.Data.GuildBossInfo __Gen_Delegate_Imp76(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.GuildBossInfo __gen_ret = (IxdeZo.Data.GuildBossInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.GuildBossInfo));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp77 returns nothing. It pushes six values in the order self, name, badgeID, entry,
        /// needpower, des and calls with 6 arguments and 0 results, so Lua receives them as
        /// parameters one to six and anything the function returns is discarded.
        /// </summary>
        public void __Gen_Delegate_Imp77(object self, object name, int badgeID, IxdeZo.Data.TermsOfEntry entry, int needpower, object des)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, name);
                // Integers go through xlua_pushinteger rather than PushAny, so they arrive in Lua
                // as integer values and are not boxed as objects first.
                LuaAPI.xlua_pushinteger(L, badgeID);
                // entry has the concrete type TermsOfEntry, so the Push call is chosen by its
                // static type instead of going through PushAny.
                translator.Push(L, entry);
                LuaAPI.xlua_pushinteger(L, needpower);
                translator.PushAny(L, des);
                
                // Because zero results are requested, a successful call leaves nothing above the
                // handler, and the settop below only removes the handler.
                int __gen_error = LuaAPI.lua_pcall(L, 6, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp78 uses the argument layout of Imp77 without name, giving five arguments: self,
        /// badgeID, entry, needpower and des.
        /// </summary>
        public void __Gen_Delegate_Imp78(object self, int badgeID, IxdeZo.Data.TermsOfEntry entry, int needpower, object des)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, badgeID);
                translator.Push(L, entry);
                LuaAPI.xlua_pushinteger(L, needpower);
                translator.PushAny(L, des);
                
                // The count 5 matches the five pushes above, and 0 results means the call is made
                // only for its effect inside Lua.
                int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp79 sends self followed by three integers, lvl, goldBonus and expBonus, as four Lua
        /// arguments and keeps no return value.
        /// </summary>
        public void __Gen_Delegate_Imp79(object self, int lvl, int goldBonus, int expBonus)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, lvl);
                LuaAPI.xlua_pushinteger(L, goldBonus);
                LuaAPI.xlua_pushinteger(L, expBonus);
                
                // A Lua error gives a nonzero status, and the exception is thrown from inside the
                // lock. The lock statement still releases luaEnvLock as the exception leaves the
                // block.
                int __gen_error = LuaAPI.lua_pcall(L, 4, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp80 mixes integer and object pushes. It sends requestID and geniusID as integers,
        /// memberUUID through PushAny, then upperLimitTime as an integer, five arguments in that
        /// order.
        /// </summary>
        public void __Gen_Delegate_Imp80(object self, int requestID, int geniusID, object memberUUID, int upperLimitTime)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, requestID);
                LuaAPI.xlua_pushinteger(L, geniusID);
                // memberUUID is typed object, so its Lua form is picked at run time from the
                // actual value, unlike the integer pushes around it.
                translator.PushAny(L, memberUUID);
                LuaAPI.xlua_pushinteger(L, upperLimitTime);
                
                int __gen_error = LuaAPI.lua_pcall(L, 5, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp81 passes self, geniusID and totalNeed, three arguments, and keeps no result.
        /// </summary>
        public void __Gen_Delegate_Imp81(object self, int geniusID, int totalNeed)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, geniusID);
                LuaAPI.xlua_pushinteger(L, totalNeed);
                
                int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp82 passes self, the integer techLevel, and the object type, whose Lua form PushAny
        /// chooses at run time; no result is kept.
        /// </summary>
        public void __Gen_Delegate_Imp82(object self, int techLevel, object type)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, techLevel);
                translator.PushAny(L, type);
                
                int __gen_error = LuaAPI.lua_pcall(L, 3, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp83 calls with self alone and converts the one result to GuildTaskInfo.
        /// </summary>
        public IxdeZo.Data.GuildTaskInfo __Gen_Delegate_Imp83(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.GuildTaskInfo __gen_ret = (IxdeZo.Data.GuildTaskInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.GuildTaskInfo));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp84 returns GuildTaskInfo like Imp83 but adds level as a second, integer argument, so
        /// the call uses 2 arguments and 1 result.
        /// </summary>
        public IxdeZo.Data.GuildTaskInfo __Gen_Delegate_Imp84(object self, int level)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, level);
                
                int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.GuildTaskInfo __gen_ret = (IxdeZo.Data.GuildTaskInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.GuildTaskInfo));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp85 passes the PowerChangeTriggerEnum value through the typed Push rather than
        /// PushAny, and discards any result.
        /// </summary>
        public void __Gen_Delegate_Imp85(object self, IxdeZo.Data.PowerChangeTriggerEnum type)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, type);
                
                int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp86 pushes two SLAttribute values, lastValue then curValue, through typed Push and
        /// expects one result converted into List&lt;string&gt;.
        /// </summary>
        public List<string> __Gen_Delegate_Imp86(object self, IxdeZo.Data.SLAttribute lastValue, IxdeZo.Data.SLAttribute curValue)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, lastValue);
                translator.Push(L, curValue);
                
                int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetObject is asked for List<string>, and the cast then requires the converted
                // object to be that list type or null.
                List<string> __gen_ret = (List<string>)translator.GetObject(L, errFunc + 1, typeof(List<string>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp87 sends oldPower and newPower as integers after self and reads one
        /// List&lt;string&gt; result the same way as Imp86.
        /// </summary>
        public List<string> __Gen_Delegate_Imp87(object self, int oldPower, int newPower)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, oldPower);
                LuaAPI.xlua_pushinteger(L, newPower);
                
                int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                List<string> __gen_ret = (List<string>)translator.GetObject(L, errFunc + 1, typeof(List<string>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp88 combines the inputs of Imp86 and Imp87: self, lastValue, curValue, oldPower and
        /// newPower, five arguments in that order, with one List&lt;string&gt; result.
        /// </summary>
        public List<string> __Gen_Delegate_Imp88(object self, IxdeZo.Data.SLAttribute lastValue, IxdeZo.Data.SLAttribute curValue, int oldPower, int newPower)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, lastValue);
                translator.Push(L, curValue);
                LuaAPI.xlua_pushinteger(L, oldPower);
                LuaAPI.xlua_pushinteger(L, newPower);
                
                // The order of the five pushes is the parameter order the Lua function sees.
                // Swapping two pushes would swap its parameters even though the count stays 5.
                int __gen_error = LuaAPI.lua_pcall(L, 5, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                List<string> __gen_ret = (List<string>)translator.GetObject(L, errFunc + 1, typeof(List<string>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp89 pushes last and cur as plain objects through PushAny and converts the result into
        /// a Dictionary keyed by SLAttri with float values.
        /// </summary>
        public Dictionary<IxdeZo.Data.SLAttri, float> __Gen_Delegate_Imp89(object self, object last, object cur)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, last);
                translator.PushAny(L, cur);
                
                int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                Dictionary<IxdeZo.Data.SLAttri, float> __gen_ret = (Dictionary<IxdeZo.Data.SLAttri, float>)translator.GetObject(L, errFunc + 1, typeof(Dictionary<IxdeZo.Data.SLAttri, float>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp90 returns GeniusType and reads it with translator.Get into an out variable instead
        /// of using GetObject and a cast.
        /// </summary>
        public IxdeZo.Data.GeniusType __Gen_Delegate_Imp90(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The Get overload for GeniusType fills __gen_ret directly from the value at
                // errFunc + 1, so no cast from object happens here.
                IxdeZo.Data.GeniusType __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp91 is the same one-argument call as Imp90, but reads the result as
        /// GeniusOccupationType through Get.
        /// </summary>
        public IxdeZo.Data.GeniusOccupationType __Gen_Delegate_Imp91(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.GeniusOccupationType __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp92 passes a GeniusOccupationType value after self through typed Push and keeps no
        /// result.
        /// </summary>
        public void __Gen_Delegate_Imp92(object self, IxdeZo.Data.GeniusOccupationType value)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, value);
                
                int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp93 has the same shape as Imp92 for GeniusType, with two arguments and zero results.
        /// </summary>
        public void __Gen_Delegate_Imp93(object self, IxdeZo.Data.GeniusType value)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, value);
                
                int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp94 passes self and a float as two arguments and keeps no result.
        /// </summary>
        public void __Gen_Delegate_Imp94(object self, float value)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                // The float goes through lua_pushnumber, not xlua_pushinteger, so a fractional
                // value such as 0.5 reaches Lua with its fraction intact.
                LuaAPI.lua_pushnumber(L, value);
                
                int __gen_error = LuaAPI.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaAPI.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Imp95 calls with self only and converts the single result to GeniusSaveData.
        /// </summary>
        public IxdeZo.Data.GeniusSaveData __Gen_Delegate_Imp95(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.GeniusSaveData __gen_ret = (IxdeZo.Data.GeniusSaveData)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.GeniusSaveData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp96 calls with self only and converts the single result to GeniusInfo.
        /// </summary>
        public IxdeZo.Data.GeniusInfo __Gen_Delegate_Imp96(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.GeniusInfo __gen_ret = (IxdeZo.Data.GeniusInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.GeniusInfo));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp97 returns GeniusInfo like Imp96 but adds the integer id, so the call uses 2
        /// arguments and 1 result.
        /// </summary>
        public IxdeZo.Data.GeniusInfo __Gen_Delegate_Imp97(object self, int id)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, id);
                
                int __gen_error = LuaAPI.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.GeniusInfo __gen_ret = (IxdeZo.Data.GeniusInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.GeniusInfo));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp98 returns a plain int. It calls with three arguments, self, qualityNum and level,
        /// then reads the result at errFunc + 1 with xlua_tointeger.
        /// </summary>
        public int __Gen_Delegate_Imp98(object self, int qualityNum, int level)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, qualityNum);
                LuaAPI.xlua_pushinteger(L, level);
                
                int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The integer is copied into __gen_ret here, so it survives the settop that
                // follows and pops the Lua value.
                int __gen_ret = LuaAPI.xlua_tointeger(L, errFunc + 1);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp99 passes the HeroType through typed Push and luckWeight as an integer, then converts
        /// one result to GeniusInfo.
        /// </summary>
        public IxdeZo.Data.GeniusInfo __Gen_Delegate_Imp99(object self, IxdeZo.Data.HeroType type, int luckWeight)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, type);
                LuaAPI.xlua_pushinteger(L, luckWeight);
                
                int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.GeniusInfo __gen_ret = (IxdeZo.Data.GeniusInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.GeniusInfo));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp100 also returns GeniusInfo, but pushes the integer qualityLevel before the
        /// GeniusOccupationType, the reverse of Imp99, where the enum comes before the integer.
        /// </summary>
        public IxdeZo.Data.GeniusInfo __Gen_Delegate_Imp100(object self, int qualityLevel, IxdeZo.Data.GeniusOccupationType type)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaAPI.xlua_pushinteger(L, qualityLevel);
                translator.Push(L, type);
                
                int __gen_error = LuaAPI.lua_pcall(L, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.GeniusInfo __gen_ret = (IxdeZo.Data.GeniusInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.GeniusInfo));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp101 calls with self only and converts the single result to MultiTaskData.
        /// </summary>
        public IxdeZo.Data.MultiTaskData __Gen_Delegate_Imp101(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.MultiTaskData __gen_ret = (IxdeZo.Data.MultiTaskData)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.MultiTaskData));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp102 reads its RoleTypeEnum result through translator.Get, as Imp90 and Imp91 do for
        /// their enum-like results.
        /// </summary>
        public RoleTypeEnum __Gen_Delegate_Imp102(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                RoleTypeEnum __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp103 calls with self only and converts the result to a List of ISkillData; the cast
        /// accepts that exact list type or null.
        /// </summary>
        public List<IxdeZo.DataInterface.ISkillData> __Gen_Delegate_Imp103(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                List<IxdeZo.DataInterface.ISkillData> __gen_ret = (List<IxdeZo.DataInterface.ISkillData>)translator.GetObject(L, errFunc + 1, typeof(List<IxdeZo.DataInterface.ISkillData>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp104 has the same shape as Imp103, with IGeniusData as the element type of the
        /// returned List.
        /// </summary>
        public List<IxdeZo.DataInterface.IGeniusData> __Gen_Delegate_Imp104(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                List<IxdeZo.DataInterface.IGeniusData> __gen_ret = (List<IxdeZo.DataInterface.IGeniusData>)translator.GetObject(L, errFunc + 1, typeof(List<IxdeZo.DataInterface.IGeniusData>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp105 converts the single result of a self-only call into a List of JewelSkillInfo.
        /// </summary>
        public List<IxdeZo.Data.JewelSkillInfo> __Gen_Delegate_Imp105(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                List<IxdeZo.Data.JewelSkillInfo> __gen_ret = (List<IxdeZo.Data.JewelSkillInfo>)translator.GetObject(L, errFunc + 1, typeof(List<IxdeZo.Data.JewelSkillInfo>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Imp106 converts the single result of a self-only call into a Dictionary of int keys and
        /// int values. As in every method here, the result is read before settop restores the stack
        /// to errFunc - 1.
        /// </summary>
        public Dictionary<int, int> __Gen_Delegate_Imp106(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                RealStatePtr L = luaEnv.rawL;
                int errFunc = LuaAPI.load_error_func(L, errorFuncRef);
		        ObjectTranslator translator = luaEnv.translator;
                LuaAPI.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaAPI.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                Dictionary<int, int> __gen_ret = (Dictionary<int, int>)translator.GetObject(L, errFunc + 1, typeof(Dictionary<int, int>));
                LuaAPI.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
    }
}
