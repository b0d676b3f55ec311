/*
 * Each method calls one Lua function, held by the bridge's luaReference, from C#, passing the
 * target object first and then the C# arguments, and turns the single Lua result into the declared
 * C# return type or out parameter. Every method follows the same order of steps while holding
 * luaEnv.luaEnvLock. It pushes the error handler, then the referenced function, then self and the
 * arguments in parameter order. It then runs lua_pcall, throws if the call failed, reads the
 * result at errFunc + 1, and restores the stack to its height before the call. All methods share
 * one Lua state, one translator and one error handler reference, so the lock is what keeps one
 * method's stack work from mixing with another's.
 */
using System.Collections.Generic;
using UnityEngine;


namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Calls the Lua function with self, an EquipPos and an int, and discards anything it
        /// returns. Traced example: if the stack holds 5 values on entry, the handler goes to index
        /// 6 (errFunc = 6), the function to 7, and self, pos and posId to 8, 9 and 10. lua_pcall
        /// consumes indexes 7 to 10. The final lua_settop(5) then removes the handler, so the stack
        /// ends at the same height it started.
        /// </summary>
        public void __Gen_Delegate_Imp142(object self, IxdeZo.Data.EquipPos pos, int posId)
        {
            // luaEnv.rawL is one shared Lua stack, and every step below assumes no other thread
            // pushes or pops on it between load_error_func and lua_settop. That is why the whole
            // sequence sits inside the environment lock.
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                // load_error_func pushes the handler selected by errorFuncRef and returns its
                // stack index. lua_pcall uses that index as the message handler. All later
                // positions are counted from it: the function sits at errFunc + 1, and errFunc - 1
                // is the height the stack had before this call.
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                // Pushes the Lua function stored under luaReference. It must be pushed before any
                // argument, because lua_pcall expects the function directly below its arguments.
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                // The target object goes first, so the Lua function receives it as its first
                // parameter. PushAny picks the Lua representation from the object's runtime type.
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                // pos goes through the translator's typed Push overload for this enum type, not
                // through PushAny. The typed overload fixes the Lua representation the script
                // receives.
                translator_Gen_Impl.Push(L_Gen_Impl, pos);
                // The int goes onto the stack as a Lua integer, as the third argument.
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, posId);
                // The argument count 3 must equal the number of values pushed after the function
                // (self, pos, posId). A mismatch would misalign every argument. The result count 0
                // makes Lua discard whatever the function returns.
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 3, 0, errFunc);
                // Any nonzero status means the Lua call raised an error. ThrowExceptionFromError
                // receives the height the stack had before the handler was pushed. When it throws,
                // the lua_settop below is not reached.
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Setting the top to errFunc - 1 removes the handler and anything left above it.
                // Without this step each call would leave one extra value on the shared stack.
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self and an int, and converts its one result into the
        /// declared data type.
        /// </summary>
        public IxdeZo.Data.CommonRewardData __Gen_Delegate_Imp143(object self, int groupId)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, groupId);
                // With a result count of 1, Lua replaces the function and its two arguments with
                // exactly one value at errFunc + 1. If the function returns nothing, that value is
                // nil, and if it returns more, the extras are dropped.
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetObject converts the value at errFunc + 1 into the requested type. The
                // explicit cast then checks the object at run time and throws if the object is of
                // another type.
                IxdeZo.Data.CommonRewardData __gen_ret = (IxdeZo.Data.CommonRewardData)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.CommonRewardData));
                // The result has to be read before this line, because lua_settop discards the slot
                // at errFunc + 1.
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same call shape as the method above, with self and an int as arguments. The one result
        /// is read as a List of CommonRewardData. If GetObject yields null, the cast to List also
        /// yields null, so callers receive null rather than an empty list.
        /// </summary>
        public System.Collections.Generic.List<IxdeZo.Data.CommonRewardData> __Gen_Delegate_Imp144(object self, int id)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, id);
                // Two arguments are pushed after the function (self and id), and one result is
                // kept.
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The whole list object comes from GetObject in one conversion. This method does
                // not walk the elements.
                System.Collections.Generic.List<IxdeZo.Data.CommonRewardData> __gen_ret = (System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// The jewel type is pushed through the translator's dedicated PushIxdeZoDataJewelType
        /// overload instead of the generic Push used for other enums here. The script must accept
        /// whatever representation that overload produces.
        /// </summary>
        public IxdeZo.Data.JewelBoxData __Gen_Delegate_Imp145(object self, IxdeZo.Data.JewelType type)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                translator_Gen_Impl.PushIxdeZoDataJewelType(L_Gen_Impl, type);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Read at errFunc + 1 like every other single result here, and cast to
                // JewelBoxData before the stack is reset.
                IxdeZo.Data.JewelBoxData __gen_ret = (IxdeZo.Data.JewelBoxData)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.JewelBoxData));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with four arguments: self, an EquipPos, an arbitrary object and
        /// an int. The result is read with Lua truthiness, not as a typed boolean.
        /// </summary>
        public bool __Gen_Delegate_Imp146(object self, IxdeZo.Data.EquipPos pos, object jewel, int posID)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                translator_Gen_Impl.Push(L_Gen_Impl, pos);
                // jewel is typed object, so PushAny chooses its Lua form from the runtime value.
                // pos, by contrast, uses the typed Push.
                translator_Gen_Impl.PushAny(L_Gen_Impl, jewel);
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, posID);
                // The argument count is 4 because self, pos, jewel and posID follow the function.
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 4, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // lua_toboolean follows Lua truth rules: only nil and false give false. A script
                // that returns 0 or an empty string therefore gives true, and a script that
                // returns nothing gives false.
                bool __gen_ret = LuaDLL.Lua.lua_toboolean(L_Gen_Impl, errFunc + 1);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self and one arbitrary object. The result is read through
        /// the translator's Get overload for FLAttribute, not through GetObject and a cast.
        /// </summary>
        public IxdeZo.Data.FLAttribute __Gen_Delegate_Imp147(object self, object theList)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                translator_Gen_Impl.PushAny(L_Gen_Impl, theList);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Two statements share this line. The declaration is followed by translator.Get,
                // which fills __gen_ret through its out parameter from the value at errFunc + 1.
                IxdeZo.Data.FLAttribute __gen_ret;translator_Gen_Impl.Get(L_Gen_Impl, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self and an EquipPos, and reads an FLAttribute through the
        /// same out-parameter Get overload as the method above.
        /// </summary>
        public IxdeZo.Data.FLAttribute __Gen_Delegate_Imp148(object self, IxdeZo.Data.EquipPos pos)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                translator_Gen_Impl.Push(L_Gen_Impl, pos);
                // Two arguments (self, pos) and one result.
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.FLAttribute __gen_ret;translator_Gen_Impl.Get(L_Gen_Impl, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same arguments as the method above, self and an EquipPos. The result is converted with
        /// GetObject and cast to SuperJewelInfo instead of going through a Get overload.
        /// </summary>
        public IxdeZo.Data.SuperJewelInfo __Gen_Delegate_Imp149(object self, IxdeZo.Data.EquipPos pos)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                translator_Gen_Impl.Push(L_Gen_Impl, pos);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.SuperJewelInfo __gen_ret = (IxdeZo.Data.SuperJewelInfo)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.SuperJewelInfo));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only. The function's single return value becomes the
        /// out list. No value for outSaveList is passed into Lua: the out parameter exists only on
        /// the C# side.
        /// </summary>
        public void __Gen_Delegate_Imp150(object self, out System.Collections.Generic.List<IxdeZo.Data.EquipJewelSaveData> outSaveList)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                // One argument (self) and one result. The result is what fills the out parameter.
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The out parameter is assigned only after a successful pcall. If the Lua call
                // fails, the exception leaves the method before this line, and C# then treats the
                // out value as unassigned for the caller.
                outSaveList = (System.Collections.Generic.List<IxdeZo.Data.EquipJewelSaveData>)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.EquipJewelSaveData>));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and reads the result through the Get overload for
        /// SkillType.
        /// </summary>
        public IxdeZo.Data.SkillType __Gen_Delegate_Imp151(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Get writes the converted SkillType into __gen_ret. The value must be read before
                // lua_settop removes it.
                IxdeZo.Data.SkillType __gen_ret;translator_Gen_Impl.Get(L_Gen_Impl, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and reads a RoleSkillEffect through its Get
        /// overload.
        /// </summary>
        public RoleSkillEffect __Gen_Delegate_Imp152(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                RoleSkillEffect __gen_ret;translator_Gen_Impl.Get(L_Gen_Impl, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Passes self and a RoleSkillEffect to the Lua function and keeps no result. The value
        /// goes through the typed Push overload, which mirrors the Get overload used when this type
        /// is read back in the method above.
        /// </summary>
        public void __Gen_Delegate_Imp153(object self, RoleSkillEffect value)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                translator_Gen_Impl.Push(L_Gen_Impl, value);
                // The result count 0 means any return value is dropped by lua_pcall itself, so
                // nothing is read before the stack is reset.
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 0, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and converts the result with GetObject and a cast
        /// to JewelSkillInfo.
        /// </summary>
        public IxdeZo.Data.JewelSkillInfo __Gen_Delegate_Imp154(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.JewelSkillInfo __gen_ret = (IxdeZo.Data.JewelSkillInfo)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.JewelSkillInfo));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Takes only self, unlike the EquipPos overload that also returns SuperJewelInfo. Both
        /// read the result through GetObject and a cast.
        /// </summary>
        public IxdeZo.Data.SuperJewelInfo __Gen_Delegate_Imp155(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.SuperJewelInfo __gen_ret = (IxdeZo.Data.SuperJewelInfo)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.SuperJewelInfo));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and returns the result cast to PetDrawingItemInfo.
        /// </summary>
        public IxdeZo.Data.PetDrawingItemInfo __Gen_Delegate_Imp156(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.PetDrawingItemInfo __gen_ret = (IxdeZo.Data.PetDrawingItemInfo)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.PetDrawingItemInfo));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and returns the whole result as a List of
        /// PetDrawingItemInfo. A nil result casts to null.
        /// </summary>
        public System.Collections.Generic.List<IxdeZo.Data.PetDrawingItemInfo> __Gen_Delegate_Imp157(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.Generic.List<IxdeZo.Data.PetDrawingItemInfo> __gen_ret = (System.Collections.Generic.List<IxdeZo.Data.PetDrawingItemInfo>)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.PetDrawingItemInfo>));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only, unlike the list method above that also takes an
        /// int. Both read a List of CommonRewardData through GetObject.
        /// </summary>
        public System.Collections.Generic.List<IxdeZo.Data.CommonRewardData> __Gen_Delegate_Imp158(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.Generic.List<IxdeZo.Data.CommonRewardData> __gen_ret = (System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.CommonRewardData>));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self and an int, and casts the result to PetDropInfo.
        /// </summary>
        public IxdeZo.Data.PetDropInfo __Gen_Delegate_Imp159(object self, int ssId)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                // The int reaches Lua as an integer, as the second argument after self.
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, ssId);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.PetDropInfo __gen_ret = (IxdeZo.Data.PetDropInfo)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.PetDropInfo));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and returns a List of PetAssistAttriInfo through
        /// GetObject and a cast.
        /// </summary>
        public System.Collections.Generic.List<IxdeZo.Data.PetAssistAttriInfo> __Gen_Delegate_Imp160(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.Generic.List<IxdeZo.Data.PetAssistAttriInfo> __gen_ret = (System.Collections.Generic.List<IxdeZo.Data.PetAssistAttriInfo>)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.PetAssistAttriInfo>));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self, an int and a PetQualityType, and reads the result as a
        /// plain int.
        /// </summary>
        public int __Gen_Delegate_Imp161(object self, int level, IxdeZo.Data.PetQualityType type)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, level);
                // The enum is pushed with the typed Push after the integer, so the Lua function
                // receives self, level and type in that order.
                translator_Gen_Impl.Push(L_Gen_Impl, type);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // xlua_tointeger reads the single result at errFunc + 1 as an integer before the
                // stack is reset.
                int __gen_ret = LuaDLL.Lua.xlua_tointeger(L_Gen_Impl, errFunc + 1);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same three arguments as the method above, but the result is read through the
        /// translator's Get overload for ObscuredInt instead of as a plain int.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt __Gen_Delegate_Imp162(object self, int level, IxdeZo.Data.PetQualityType type)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, level);
                translator_Gen_Impl.Push(L_Gen_Impl, type);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Get fills the ObscuredInt from the Lua value at errFunc + 1 through its out
                // parameter.
                CodeStage.AntiCheat.ObscuredTypes.ObscuredInt __gen_ret;translator_Gen_Impl.Get(L_Gen_Impl, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self, an arbitrary object and an int, and reads an
        /// ObscuredInt with the same Get overload.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt __Gen_Delegate_Imp163(object self, object pet, int level)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                translator_Gen_Impl.PushAny(L_Gen_Impl, pet);
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, level);
                // Three arguments (self, pet, level) follow the function, and one result is kept.
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 3, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredInt __gen_ret;translator_Gen_Impl.Get(L_Gen_Impl, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self and an int only, and reads the result as an
        /// ObscuredInt.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredInt __Gen_Delegate_Imp164(object self, int level)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, level);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                CodeStage.AntiCheat.ObscuredTypes.ObscuredInt __gen_ret;translator_Gen_Impl.Get(L_Gen_Impl, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self and an arbitrary object, and casts the result to
        /// PetAssistAttriInfo.
        /// </summary>
        public IxdeZo.Data.PetAssistAttriInfo __Gen_Delegate_Imp165(object self, object pet)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                translator_Gen_Impl.PushAny(L_Gen_Impl, pet);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.PetAssistAttriInfo __gen_ret = (IxdeZo.Data.PetAssistAttriInfo)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.PetAssistAttriInfo));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with four arguments: self, an int, then two arbitrary objects, in
        /// that order. The result is read as a plain int.
        /// </summary>
        public int __Gen_Delegate_Imp166(object self, int targetNum, object petFeed, object pet)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                // targetNum is pushed before petFeed and pet. The Lua side therefore sees the
                // number as its second parameter, although it comes after self in the C# signature
                // too.
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, targetNum);
                translator_Gen_Impl.PushAny(L_Gen_Impl, petFeed);
                translator_Gen_Impl.PushAny(L_Gen_Impl, pet);
                // The argument count 4 matches self, targetNum, petFeed and pet.
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 4, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                int __gen_ret = LuaDLL.Lua.xlua_tointeger(L_Gen_Impl, errFunc + 1);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and fills the out list from its single return
        /// value, the same way the EquipJewelSaveData method does.
        /// </summary>
        public void __Gen_Delegate_Imp167(object self, out System.Collections.Generic.List<IxdeZo.Data.PetSaveData> outSaveList)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Assigned only after a successful pcall. A failed call throws before the out
                // parameter gets a value.
                outSaveList = (System.Collections.Generic.List<IxdeZo.Data.PetSaveData>)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.PetSaveData>));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self and an int, and casts the result to MailData.
        /// </summary>
        public IxdeZo.Data.MailData __Gen_Delegate_Imp168(object self, int ID)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, ID);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.MailData __gen_ret = (IxdeZo.Data.MailData)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.MailData));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self and an int, and casts the result to MonsterInfo.
        /// </summary>
        public IxdeZo.Data.MonsterInfo __Gen_Delegate_Imp169(object self, int id)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                LuaDLL.Lua.xlua_pushinteger(L_Gen_Impl, id);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.MonsterInfo __gen_ret = (IxdeZo.Data.MonsterInfo)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.MonsterInfo));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self and an arbitrary object, and reads the result as a
        /// string.
        /// </summary>
        public string __Gen_Delegate_Imp170(object self, object s)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                translator_Gen_Impl.PushAny(L_Gen_Impl, s);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 2, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The string is read from the result slot before lua_settop, because discarding
                // the slot first would leave nothing to read.
                string __gen_ret = LuaDLL.Lua.lua_tostring(L_Gen_Impl, errFunc + 1);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and reads a PrivilegeType through its Get
        /// overload.
        /// </summary>
        public IxdeZo.Data.PrivilegeType __Gen_Delegate_Imp171(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.PrivilegeType __gen_ret;translator_Gen_Impl.Get(L_Gen_Impl, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and casts the result to PrivilegeDataInfo.
        /// </summary>
        public IxdeZo.Data.PrivilegeDataInfo __Gen_Delegate_Imp172(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.PrivilegeDataInfo __gen_ret = (IxdeZo.Data.PrivilegeDataInfo)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.PrivilegeDataInfo));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and returns a List of PlateRewardInfo through
        /// GetObject.
        /// </summary>
        public System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo> __Gen_Delegate_Imp173(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo> __gen_ret = (System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo>)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo>));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and reads the result as a double.
        /// </summary>
        public double __Gen_Delegate_Imp174(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // lua_tonumber converts a Lua integer result to a double. In standard Lua it also
                // converts a numeric string, and it gives 0 for a value that is not a number, such
                // as nil.
                double __gen_ret = LuaDLL.Lua.lua_tonumber(L_Gen_Impl, errFunc + 1);
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Calls the Lua function with self only and casts the result to PvpHeroInfo. The steps are
        /// the same as in every method above: lock, push the handler, push the function and self,
        /// run pcall, read the result, reset the stack.
        /// </summary>
        public IxdeZo.Data.PvpHeroInfo __Gen_Delegate_Imp175(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                var L_Gen_Impl = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L_Gen_Impl, errorFuncRef);
                ObjectTranslator translator_Gen_Impl = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L_Gen_Impl, luaReference);
                translator_Gen_Impl.PushAny(L_Gen_Impl, self);
                int __gen_error = LuaDLL.Lua.lua_pcall(L_Gen_Impl, 1, 1, errFunc);
                if (__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                IxdeZo.Data.PvpHeroInfo __gen_ret = (IxdeZo.Data.PvpHeroInfo)translator_Gen_Impl.GetObject(L_Gen_Impl, errFunc + 1, typeof(IxdeZo.Data.PvpHeroInfo));
                LuaDLL.Lua.lua_settop(L_Gen_Impl, errFunc - 1);
                return __gen_ret;
            }
        }
        
    }
}
