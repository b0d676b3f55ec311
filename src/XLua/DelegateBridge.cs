/*
 * Lets C# code call a Lua function held by reference as if it were a typed method, with one method
 * for each parameter and return signature. Every method runs the same sequence under the
 * environment's lock: push the error handler, push the referenced function, push the arguments in
 * parameter order, call in protected mode, convert the results back to C# values, then cut the Lua
 * stack back to where it stood. Stack positions are all computed from the handler's index, so the
 * first result sits one slot above it and the pre-call top one slot below. The methods share only
 * the inherited Lua state, translator, error-handler reference and function reference.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// A single static lock object shared by every bridge in the process. It is separate from
        /// the per-environment luaEnvLock that the methods below take, and none of these methods
        /// lock on it.
        /// </summary>
        public static object DelegateBridgeLock = new object();
        /// <summary>
        /// Starts false and is set to true by the static constructor. That constructor runs once,
        /// before the type is first used, so any code that has touched this class reads true.
        /// </summary>
        internal static bool Gen_Flag = false;
        static DelegateBridge()
        {
            Gen_Flag = true;
        }
        
        /// <summary>
        /// Hands the registry reference of the Lua function and its owning environment to the base
        /// class. The methods read them back as luaReference and luaEnv, and lua_getref uses the
        /// reference to push the function on each call.
        /// </summary>
        public DelegateBridge(int reference, LuaEnv luaenv) : base(reference, luaenv)
        {
        }
        
        /// <summary>
        /// Calls the Lua function with mult followed by each element of args as separate positional
        /// parameters. Its single result is converted into the interface type through the
        /// translator. An empty args array gives a one-parameter call.
        /// </summary>
        public InvokeLua.ICalc __Gen_Delegate_Imp0(int mult, string[] args)
        {
            // A Lua state cannot be used from several threads at once, so every push, call and pop
            // happens under the environment's lock. Releasing the lock between steps would let
            // another thread interleave its own values on the same stack.
            lock (luaEnv.luaEnvLock)
            {
                // Raw pointer to the native Lua state; every stack operation below targets it.
                System.IntPtr L = luaEnv.rawL;
                // Pushes the environment's error handler and returns its absolute stack index, and
                // everything else is addressed relative to it. errFunc - 1 is the stack top before
                // the call, and errFunc + 1 is the slot where the function, and later its first
                // result, lands.
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                // Pushes the referenced Lua function just above the handler. It must come before
                // the arguments, because lua_pcall expects the function directly beneath them.
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.xlua_pushinteger(L, mult);
                // Each string becomes its own parameter, so a Lua function that takes varargs
                // receives them after mult, in array order.
                for(int _i = 0; _i < args.Length; ++_i)
                {
                    LuaDLL.Lua.lua_pushstring(L, args[_i]);
                }
                
                // The argument count is one for mult plus one per string. Example: with errFunc =
                // 5 and two strings, the function is at 6, mult at 7 and the strings at 8 and 9.
                // lua_pcall(L, 3, 1, 5) replaces slots 6 to 9 with exactly one result at 6, padded
                // with nil if the function returned nothing.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1 + args.Length, 1, errFunc);
                // A nonzero status means the Lua code raised an error, which the handler at
                // errFunc processed. The error becomes a C# exception, which is given the pre-call
                // stack height, and no result is read.
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The result is read at errFunc + 1 before the stack is trimmed, because the
                // settop below discards it.
                InvokeLua.ICalc __gen_ret = (InvokeLua.ICalc)translator.GetObject(L, errFunc + 1, typeof(InvokeLua.ICalc));
                // Resets the stack to its height before load_error_func, removing both the handler
                // and the result, so repeated calls do not grow the stack. With errFunc = 5 the
                // top goes back to 4.
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes one integer and reads one integer back. No translator is needed, because both
        /// conversions use the direct integer push and read calls.
        /// </summary>
        public int __Gen_Delegate_Imp1(int p)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.xlua_pushinteger(L, p);
                
                // With errFunc = 5, p sits at 7 above the function at 6, and the one requested
                // result replaces both at 6.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a vector to Lua and returns the vector the function gives back. It uses the
        /// translator's dedicated vector push and the matching out-parameter Get overload for the
        /// result.
        /// </summary>
        public UnityEngine.Vector3 __Gen_Delegate_Imp2(UnityEngine.Vector3 p)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushUnityEngineVector3(L, p);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Get fills the struct in place from the value at errFunc + 1. The declaration and
                // the call share a line but run in that order, and both happen before the stack is
                // reset.
                UnityEngine.Vector3 __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same flow as the vector variant, but for a custom struct that has its own translator
        /// push method; the result is copied out by that struct's Get overload.
        /// </summary>
        public XLuaTest.MyStruct __Gen_Delegate_Imp3(XLuaTest.MyStruct p)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushXLuaTestMyStruct(L, p);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                XLuaTest.MyStruct __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Round-trips an enum value through the enum-specific push method and Get overload. Lua
        /// therefore receives, and must return, whatever representation the translator uses for
        /// that enum.
        /// </summary>
        public XLuaTest.MyEnum __Gen_Delegate_Imp4(XLuaTest.MyEnum p)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushXLuaTestMyEnum(L, p);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                XLuaTest.MyEnum __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// A Lua number cannot hold a decimal at full precision, so the value goes through the
        /// translator's PushDecimal and the decimal Get overload rather than lua_pushnumber and
        /// lua_tonumber.
        /// </summary>
        public decimal __Gen_Delegate_Imp5(decimal p)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushDecimal(L, p);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                decimal __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes an array as a single argument through the general Push overload and expects no
        /// result.
        /// </summary>
        public void __Gen_Delegate_Imp6(System.Array arr)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, arr);
                
                // Asking for zero results makes lua_pcall drop anything the Lua function returns,
                // so the only cleanup left is removing the handler.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// The simplest shape: no arguments and no results, so only the function itself sits above
        /// the handler when lua_pcall runs.
        /// </summary>
        public void __Gen_Delegate_Imp7()
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                
                // With zero arguments the function at errFunc + 1 is the only value consumed, and
                // nothing is left above the handler afterwards.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Pushes one bool as a Lua boolean and discards any return value.
        /// </summary>
        public void __Gen_Delegate_Imp8(bool obj)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.lua_pushboolean(L, obj);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Maps a C# method with out and ref parameters onto a Lua function with several return
        /// values. The inputs are calc, a and the current value of c, and the Lua function should
        /// return the int result, then b, then the new c, in that order. b is never sent to Lua,
        /// since an out parameter has no incoming value.
        /// </summary>
        public int __Gen_Delegate_Imp9(HotfixCalc calc, int a, out double b, ref string c)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.Push(L, calc);
                LuaDLL.Lua.xlua_pushinteger(L, a);
                // The ref string goes in as the third argument so Lua sees its current value; it
                // is overwritten from the third result below.
                LuaDLL.Lua.lua_pushstring(L, c);
                
                // Three arguments and three results. With errFunc = 5 the results land at 6
                // (return value), 7 (b) and 8 (c), and any that Lua does not return are filled
                // with nil.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 3, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The second result feeds the out parameter b, which must be assigned on this path
                // before returning. Under Lua's lua_tonumber rules a nil or non-numeric value
                // reads as 0.
                b = LuaDLL.Lua.lua_tonumber(L, errFunc + 2);
                                // The third result becomes the caller's new c. Results are read at
                                // fixed offsets, so their order in the Lua return statement
                                // matters.
                                c = LuaDLL.Lua.lua_tostring(L, errFunc + 3);
                                // The main return value is the first result even though it is read
                                // last. All three reads happen before settop clears the slots.
                                int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Both doubles go in as Lua numbers, and the single result is read back as a double.
        /// </summary>
        public double __Gen_Delegate_Imp10(double arg1, double arg2)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.lua_pushnumber(L, arg1);
                LuaDLL.Lua.lua_pushnumber(L, arg2);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                double __gen_ret = LuaDLL.Lua.lua_tonumber(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Pushes one string and discards any result.
        /// </summary>
        public void __Gen_Delegate_Imp11(string obj)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.lua_pushstring(L, obj);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Pushes one double as a Lua number and discards any result.
        /// </summary>
        public void __Gen_Delegate_Imp12(double obj)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.lua_pushnumber(L, obj);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// The Lua function returns two values. The first becomes the int return value and the
        /// second becomes the out parameter c, converted through the translator to the class type.
        /// </summary>
        public int __Gen_Delegate_Imp13(int a, string b, out CSCallLua.DClass c)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                LuaDLL.Lua.xlua_pushinteger(L, a);
                LuaDLL.Lua.lua_pushstring(L, b);
                
                // Two arguments in and two results out; with errFunc = 5 the int is at 6 and the
                // value for c is at 7.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 2, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The out parameter is filled from the second result first, so it is assigned on
                // every non-error path before the return.
                c = (CSCallLua.DClass)translator.GetObject(L, errFunc + 2, typeof(CSCallLua.DClass));
                
                    int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls a Lua function that returns a function, and wraps that returned value as a C#
        /// Action that can be invoked later, after this call's stack slots are gone.
        /// </summary>
        public System.Action __Gen_Delegate_Imp14()
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetDelegate must run while the returned value is still on the stack, because
                // settop removes it on the next line.
                System.Action __gen_ret = translator.GetDelegate<System.Action>(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// First of the methods whose parameters are typed object. Each such value is pushed with
        /// PushAny, which accepts any runtime type. The Lua side receives self and value
        /// positionally and returns nothing.
        /// </summary>
        public void __Gen_Delegate_Imp15(object self, object value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                // self is pushed first, so a Lua function written in method style receives it as
                // its first parameter.
                translator.PushAny(L, self);
                translator.PushAny(L, value);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Three object parameters, pushed in declaration order, with no result expected.
        /// </summary>
        public void __Gen_Delegate_Imp16(object self, object eventName, object window)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, eventName);
                translator.PushAny(L, window);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Takes no arguments. GetObject receives the transform type as its target, and its return
        /// value is then cast to that type.
        /// </summary>
        public UnityEngine.Transform __Gen_Delegate_Imp17()
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 0, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                UnityEngine.Transform __gen_ret = (UnityEngine.Transform)translator.GetObject(L, errFunc + 1, typeof(UnityEngine.Transform));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes self and asks for one result, fetched with GetObject for the exact string-keyed
        /// dictionary type and then cast to it.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, FensaVel.UI.MMUIWindowInfo> __Gen_Delegate_Imp18(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.Generic.Dictionary<string, FensaVel.UI.MMUIWindowInfo> __gen_ret = (System.Collections.Generic.Dictionary<string, FensaVel.UI.MMUIWindowInfo>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.Dictionary<string, FensaVel.UI.MMUIWindowInfo>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Returns a bool from the single result. lua_toboolean follows Lua truthiness, so only nil
        /// and false give false; the number 0 and an empty string both give true.
        /// </summary>
        public bool __Gen_Delegate_Imp19(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                bool __gen_ret = LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes only self and ignores anything Lua returns.
        /// </summary>
        public void __Gen_Delegate_Imp20(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Reads the single result as an integer through xlua_tointeger, without going through the
        /// translator.
        /// </summary>
        public int __Gen_Delegate_Imp21(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Two object arguments and one bool result, with the same truthiness rules as the
        /// self-only bool variant above.
        /// </summary>
        public bool __Gen_Delegate_Imp22(object self, object keyName)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, keyName);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                bool __gen_ret = LuaDLL.Lua.lua_toboolean(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes self and keyName, then converts the single result with GetObject to the
        /// window-info type before casting.
        /// </summary>
        public FensaVel.UI.MMUIWindowInfo __Gen_Delegate_Imp23(object self, object keyName)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, keyName);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                FensaVel.UI.MMUIWindowInfo __gen_ret = (FensaVel.UI.MMUIWindowInfo)translator.GetObject(L, errFunc + 1, typeof(FensaVel.UI.MMUIWindowInfo));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Mixes the two push styles: self goes through PushAny, and value is pushed directly as a
        /// Lua boolean.
        /// </summary>
        public void __Gen_Delegate_Imp24(object self, bool value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaDLL.Lua.lua_pushboolean(L, value);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Reads the single result as a string through lua_tostring, before settop removes it.
        /// </summary>
        public string __Gen_Delegate_Imp25(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                string __gen_ret = LuaDLL.Lua.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// self goes through PushAny and duId as a Lua integer. The result is converted with
        /// GetObject to the artifact info type and cast.
        /// </summary>
        public IxdeZo.Data.ArtifactInfo __Gen_Delegate_Imp26(object self, int duId)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaDLL.Lua.xlua_pushinteger(L, duId);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.ArtifactInfo __gen_ret = (IxdeZo.Data.ArtifactInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.ArtifactInfo));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same argument layout as the previous method, but no result is requested.
        /// </summary>
        public void __Gen_Delegate_Imp27(object self, int ID)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                LuaDLL.Lua.xlua_pushinteger(L, ID);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Four object arguments in declaration order. With errFunc = 5 they occupy slots 7 to 10
        /// above the function at 6, and lua_pcall(L, 4, 0, 5) leaves nothing above the handler.
        /// </summary>
        public void __Gen_Delegate_Imp28(object self, object oldValue, object newValue, object key)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, oldValue);
                translator.PushAny(L, newValue);
                translator.PushAny(L, key);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 4, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns a struct value through the Get overload that fills an out variable, the same
        /// pattern used for vectors and dates.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt __Gen_Delegate_Imp29(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredInt __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// The struct value is pushed with the Push overload chosen at compile time by its
        /// parameter type, rather than PushAny, so the translator's handling for that specific type
        /// applies.
        /// </summary>
        public void __Gen_Delegate_Imp30(object self, CodeStage.AntiCheat.ObscuredTypes.ObscuredInt value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, value);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Passes self and reads the single result as a Lua number.
        /// </summary>
        public float __Gen_Delegate_Imp31(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The cast from double can lose precision: a Lua result of 0.1 becomes the nearest
                // float, about 0.100000001.
                float __gen_ret = (float)LuaDLL.Lua.lua_tonumber(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Returns a DateTime filled by the translator's out-parameter Get overload.
        /// </summary>
        public System.DateTime __Gen_Delegate_Imp32(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.DateTime __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Counterpart of the previous method: self and a DateTime go in, and nothing comes out.
        /// The date uses the typed Push overload.
        /// </summary>
        public void __Gen_Delegate_Imp33(object self, System.DateTime value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, value);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// self only; the single result is converted with GetObject to the reward info type and
        /// cast.
        /// </summary>
        public IxdeZo.Data.PlateRewardInfo __Gen_Delegate_Imp34(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.PlateRewardInfo __gen_ret = (IxdeZo.Data.PlateRewardInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.PlateRewardInfo));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Like the previous method, with one more object argument pushed after self.
        /// </summary>
        public IxdeZo.Data.PlateRewardInfo __Gen_Delegate_Imp35(object self, object theList)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, theList);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.PlateRewardInfo __gen_ret = (IxdeZo.Data.PlateRewardInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.PlateRewardInfo));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// self only; the single result is converted with GetObject to the save data type and cast.
        /// </summary>
        public IxdeZo.Data.EquipSaveData __Gen_Delegate_Imp36(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.EquipSaveData __gen_ret = (IxdeZo.Data.EquipSaveData)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.EquipSaveData));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Two object arguments and an integer result, read directly with xlua_tointeger.
        /// </summary>
        public int __Gen_Delegate_Imp37(object self, object equip)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, equip);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // As in every method here, the result is read before settop. Swapping this line
                // with the next would read from a slot that has already been removed.
                int __gen_ret = LuaDLL.Lua.xlua_tointeger(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
    }
}
