/*
 * Each method here calls one Lua function on behalf of C# code and converts the results back to C#
 * types. It first takes the Lua environment's lock and pushes the error handler named by
 * errorFuncRef. Then it pushes the Lua function stored under luaReference, followed by the
 * receiver and any arguments, and runs a protected call. It reads the results from the slots just
 * above the handler and resets the stack top to where it stood before the call. All methods share
 * luaEnv's raw state, its translator and the two references, so they all follow that same order of
 * steps. They differ only in how many arguments they push and how each is pushed, and in how
 * results are read: through the translator's typed Get, through GetObject plus a cast, or through
 * raw Lua number and string reads.
 */
using System;
using System.Collections.Generic;
using XLua;


namespace XLua
{
    public partial class DelegateBridge : DelegateBridgeBase
    {
        /// <summary>
        /// Calls the Lua function with the receiver as its only argument and returns one result as
        /// a dictionary. The whole sequence stays inside the lock because every method shares one
        /// raw Lua state. Two threads pushing at once would interleave their values and shift every
        /// slot index computed below.
        /// </summary>
        public System.Collections.Generic.Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, IxdeZo.Data.PetInfo> __Gen_Delegate_Imp107(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                // load_error_func pushes the handler named by errorFuncRef and returns its stack
                // index, and every later slot is derived from it. Example: if it returns 5, the
                // function goes to 6 and self to 7. After the call, the single result sits at 6,
                // which is errFunc + 1.
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                // The callee must sit directly below its arguments when lua_pcall runs, so it is
                // pushed after the handler and before self.
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                // With 1 argument and 1 result requested, Lua pads a missing return with nil and
                // drops any extras. On success, therefore, exactly one slot above the handler is
                // filled.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetObject converts the value at errFunc + 1 toward the dictionary type. The cast
                // succeeds only if what comes back is that type or null.
                System.Collections.Generic.Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, IxdeZo.Data.PetInfo> __gen_ret = (System.Collections.Generic.Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, IxdeZo.Data.PetInfo>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.Dictionary<CodeStage.AntiCheat.ObscuredTypes.ObscuredInt, IxdeZo.Data.PetInfo>));
                // Setting the top to errFunc - 1 removes the handler and the result together. The
                // result must already be read, because its slot no longer exists afterwards.
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same single-argument, single-result shape as the dictionary getter above. Here the
        /// result is converted to a list of pet data interface values.
        /// </summary>
        public System.Collections.Generic.List<IxdeZo.DataInterface.IPetData> __Gen_Delegate_Imp108(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The list is read from errFunc + 1: after lua_pcall, the callee's own slot is
                // reused by its first result.
                System.Collections.Generic.List<IxdeZo.DataInterface.IPetData> __gen_ret = (System.Collections.Generic.List<IxdeZo.DataInterface.IPetData>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.DataInterface.IPetData>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Returns a fight-mode value. Unlike the reference-type results, it is read with the
        /// translator's typed Get, which fills a local through an out parameter instead of
        /// returning object.
        /// </summary>
        public RoleFightMode __Gen_Delegate_Imp109(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Declaration and Get share one line. The local is definitely assigned only by
                // Get, which reads slot errFunc + 1 and converts it to the declared type.
                RoleFightMode __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Getter-style bridge for a growth value. The Lua function receives only the receiver, and
        /// the one result is read with typed Get.
        /// </summary>
        public IxdeZo.Data.FLAttriGrowth __Gen_Delegate_Imp110(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Read before the stack reset on the next line. Once the top drops to errFunc - 1,
                // the result slot is gone.
                IxdeZo.Data.FLAttriGrowth __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Setter-style bridge: passes the receiver and a growth value and expects nothing back.
        /// self goes through PushAny because its static type is object, while value uses the Push
        /// overload chosen by its declared type.
        /// </summary>
        public void __Gen_Delegate_Imp111(object self, IxdeZo.Data.FLAttriGrowth value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, value);
                
                // Two arguments and zero results. Lua discards anything the function returns, so
                // after success only the handler remains above errFunc - 1.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // With no results, this reset only pops the handler. It is still needed, or each
                // call would leave one extra slot on the shared stack.
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns a hero type read with typed Get from the single result slot. It pairs with
        /// Imp129, which sends the same type to Lua as an argument.
        /// </summary>
        public IxdeZo.Data.HeroType __Gen_Delegate_Imp112(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Typed Get is used here, as for the other values the translator can write
                // straight into a local.
                IxdeZo.Data.HeroType __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Returns an obscured float produced by Lua. The value is read with typed Get rather than
        /// lua_tonumber, so the translator decides how the Lua value maps onto that type.
        /// </summary>
        public CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat __Gen_Delegate_Imp113(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Same slot rule as every single-result read: errFunc + 1, then the reset to
                // errFunc - 1.
                CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends an obscured float to Lua as the second argument. Push picks the overload for that
        /// declared type, unlike Imp120, which only reads a plain float back.
        /// </summary>
        public void __Gen_Delegate_Imp114(object self, CodeStage.AntiCheat.ObscuredTypes.ObscuredFloat value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, value);
                
                // The argument count 2 must match the two pushes above. A mismatch would make Lua
                // treat a different slot as the function being called.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns guild data, converted with GetObject and a cast in the same way as the
        /// collection results.
        /// </summary>
        public IxdeZo.Data.SimpleGuildData __Gen_Delegate_Imp115(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The cast only succeeds if GetObject yields this guild data type or null.
                IxdeZo.Data.SimpleGuildData __gen_ret = (IxdeZo.Data.SimpleGuildData)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.SimpleGuildData));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Three arguments in stack order: the receiver, the equip object and needSave. The Lua
        /// function receives its parameters in that same order.
        /// </summary>
        public void __Gen_Delegate_Imp116(object self, object equip, bool needSave)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                // equip is typed object, so PushAny chooses its Lua form from the runtime type of
                // the value passed.
                translator.PushAny(L, equip);
                // needSave becomes a native Lua boolean rather than going through the translator.
                LuaDLL.Lua.lua_pushboolean(L, needSave);
                
                // 3 arguments, 0 results, matching the three pushes above.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Passes the receiver, an item object and a count, and returns nothing.
        /// </summary>
        public void __Gen_Delegate_Imp117(object self, object item, int num)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, item);
                // num is pushed as a Lua integer through xlua_pushinteger instead of the
                // translator.
                LuaDLL.Lua.xlua_pushinteger(L, num);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns an attribute value from Lua. It pairs with Imp137, which passes the same type
        /// in, and with Imp119, which passes it with a count.
        /// </summary>
        public IxdeZo.Data.FLAttri __Gen_Delegate_Imp118(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Typed Get fills the local from errFunc + 1.
                IxdeZo.Data.FLAttri __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Three arguments: the receiver, an attribute pushed by its typed Push overload, and num
        /// pushed as a Lua integer.
        /// </summary>
        public void __Gen_Delegate_Imp119(object self, IxdeZo.Data.FLAttri attri, int num)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, attri);
                LuaDLL.Lua.xlua_pushinteger(L, num);
                
                // 3 arguments and no results, so after success only the handler is left to pop.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns a plain float for an attribute type argument.
        /// </summary>
        public float __Gen_Delegate_Imp120(object self, IxdeZo.Data.SLAttri attriType)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                // attriType uses the Push overload for its declared type, the same way enum-like
                // arguments are sent elsewhere in this class.
                translator.Push(L, attriType);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // lua_tonumber yields a double, and the cast to float narrows it, so digits beyond
                // float precision are lost. For example, 0.1 comes back as the nearest float. In
                // the standard Lua C API, a value that is neither a number nor a numeric string
                // reads as 0, so a nil result gives 0f instead of an exception.
                float __gen_ret = (float)LuaDLL.Lua.lua_tonumber(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Returns common save data for a hero, converted with GetObject and a cast.
        /// </summary>
        public IxdeZo.Data.HeroCommonSaveData __Gen_Delegate_Imp121(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The conversion must happen before the reset below, which frees this slot.
                IxdeZo.Data.HeroCommonSaveData __gen_ret = (IxdeZo.Data.HeroCommonSaveData)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.HeroCommonSaveData));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends four list objects after the receiver and expects no result. Every argument goes
        /// through PushAny because each parameter is typed object.
        /// </summary>
        public void __Gen_Delegate_Imp122(object self, object geSaveDataList, object gsDataList, object gfDataList, object cgDataList)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.PushAny(L, geSaveDataList);
                translator.PushAny(L, gsDataList);
                translator.PushAny(L, gfDataList);
                translator.PushAny(L, cgDataList);
                
                // 5 arguments: the receiver plus the four lists, in the order the Lua function
                // must take them.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 5, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Maps four Lua return values onto four out parameters: three save-data lists and a cost
        /// string.
        /// </summary>
        public void __Gen_Delegate_Imp123(object self, out System.Collections.Generic.List<IxdeZo.Data.EquipSaveData> epBagSaveData, out System.Collections.Generic.List<IxdeZo.Data.EquipSaveData> epWearSaveData, out System.Collections.Generic.List<IxdeZo.Data.EquipSaveData> forgeEquipData, out string forgeCost)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                // Four results are requested; Lua pads with nil if the function returns fewer.
                // They occupy errFunc + 1 through errFunc + 4. Example: with errFunc = 5, the bag
                // list is at 6, the wear list at 7, the forge list at 8 and the cost at 9.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 4, errFunc);
                // If this throws, none of the out parameters are assigned; C# allows that because
                // the method exits by exception.
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Each list is read from its own fixed offset, so the order of the Lua return
                // values decides which out parameter gets which list.
                epBagSaveData = (System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>));
                epWearSaveData = (System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>)translator.GetObject(L, errFunc + 2, typeof(System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>));
                forgeEquipData = (System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>)translator.GetObject(L, errFunc + 3, typeof(System.Collections.Generic.List<IxdeZo.Data.EquipSaveData>));
                // The cost is read as a raw Lua string rather than through the translator. Under
                // the standard Lua C API, lua_tostring also turns a number into its text form.
                forgeCost = LuaDLL.Lua.lua_tostring(L, errFunc + 4);
                // One reset pops the handler and all four results at once.
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Two Lua return values become two out lists: skill save data at errFunc + 1 and slot save
        /// data at errFunc + 2.
        /// </summary>
        public void __Gen_Delegate_Imp124(object self, out System.Collections.Generic.List<IxdeZo.Data.SkillSaveData> outSkillSaveData, out System.Collections.Generic.List<IxdeZo.Data.SkillSlotSaveData> outssDataList)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                // Two results are requested to match the two out parameters read below.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 2, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                outSkillSaveData = (System.Collections.Generic.List<IxdeZo.Data.SkillSaveData>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.SkillSaveData>));
                // The second list comes from errFunc + 2, so swapping the order of the Lua return
                // values would hand each list to the wrong parameter.
                outssDataList = (System.Collections.Generic.List<IxdeZo.Data.SkillSlotSaveData>)translator.GetObject(L, errFunc + 2, typeof(System.Collections.Generic.List<IxdeZo.Data.SkillSlotSaveData>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// A single Lua result is delivered through an out string instead of a return value.
        /// </summary>
        public void __Gen_Delegate_Imp125(object self, out string outSaveData)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Read with lua_tostring directly from errFunc + 1, the same raw string read used
                // for the forge cost in Imp123.
                outSaveData = LuaDLL.Lua.lua_tostring(L, errFunc + 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// One Lua result is delivered through an out parameter, converted with GetObject and a
        /// cast to the user attribute save type.
        /// </summary>
        public void __Gen_Delegate_Imp126(object self, out IxdeZo.Data.UserAttriSaveData outSaveData)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The out parameter is assigned before the reset, so it is set on every path that
                // does not throw.
                outSaveData = (IxdeZo.Data.UserAttriSaveData)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.UserAttriSaveData));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns a dictionary from hero type to hero info.
        /// </summary>
        public System.Collections.Generic.Dictionary<IxdeZo.Data.HeroType, IxdeZo.Data.HeroInfo> __Gen_Delegate_Imp127(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // GetObject is asked for the exact dictionary type, and the cast succeeds only if
                // that type or null comes back.
                System.Collections.Generic.Dictionary<IxdeZo.Data.HeroType, IxdeZo.Data.HeroInfo> __gen_ret = (System.Collections.Generic.Dictionary<IxdeZo.Data.HeroType, IxdeZo.Data.HeroInfo>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.Dictionary<IxdeZo.Data.HeroType, IxdeZo.Data.HeroInfo>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Same as the previous method except that the dictionary keys are plain integers.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, IxdeZo.Data.HeroInfo> __Gen_Delegate_Imp128(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The requested type differs from Imp127 only in its key type, so each call
                // converts toward its own declared dictionary.
                System.Collections.Generic.Dictionary<int, IxdeZo.Data.HeroInfo> __gen_ret = (System.Collections.Generic.Dictionary<int, IxdeZo.Data.HeroInfo>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.Dictionary<int, IxdeZo.Data.HeroInfo>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a hero type after the receiver and returns a list of skill info.
        /// </summary>
        public System.Collections.Generic.List<IxdeZo.Data.SkillInfo> __Gen_Delegate_Imp129(object self, IxdeZo.Data.HeroType theHeroType)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                // The hero type uses its typed Push overload, the counterpart of the typed Get in
                // Imp112.
                translator.Push(L, theHeroType);
                
                // 2 arguments and 1 result. The list ends up at errFunc + 1, where the callee sat
                // before the call.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                System.Collections.Generic.List<IxdeZo.Data.SkillInfo> __gen_ret = (System.Collections.Generic.List<IxdeZo.Data.SkillInfo>)translator.GetObject(L, errFunc + 1, typeof(System.Collections.Generic.List<IxdeZo.Data.SkillInfo>));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a fight type integer and a win flag after the receiver, with no result.
        /// </summary>
        public void __Gen_Delegate_Imp130(object self, int fightType, bool amIwin)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                // fightType goes through xlua_pushinteger and amIwin through lua_pushboolean, so
                // both reach Lua as native values.
                LuaDLL.Lua.xlua_pushinteger(L, fightType);
                LuaDLL.Lua.lua_pushboolean(L, amIwin);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 3, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns an item colour, read with typed Get. It pairs with the setter Imp132.
        /// </summary>
        public IxdeZo.Data.ItemColor __Gen_Delegate_Imp131(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The colour is converted from slot errFunc + 1 before the stack is reset.
                IxdeZo.Data.ItemColor __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends an item colour to Lua with no result, using the Push overload for that type.
        /// </summary>
        public void __Gen_Delegate_Imp132(object self, IxdeZo.Data.ItemColor value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, value);
                
                // 2 arguments, 0 results.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns an item source type, read with typed Get. It pairs with the setter Imp134.
        /// </summary>
        public IxdeZo.Data.ItemFromType __Gen_Delegate_Imp133(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The same single-slot read at errFunc + 1.
                IxdeZo.Data.ItemFromType __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends an item source type to Lua with no result.
        /// </summary>
        public void __Gen_Delegate_Imp134(object self, IxdeZo.Data.ItemFromType value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, value);
                
                // 2 arguments, 0 results, matching the receiver and value pushed above.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Passes an integer id and returns item info converted with GetObject and a cast.
        /// </summary>
        public IxdeZo.Data.ItemInfo __Gen_Delegate_Imp135(object self, int id)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                // id reaches Lua as a native integer through xlua_pushinteger.
                LuaDLL.Lua.xlua_pushinteger(L, id);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // The cast succeeds only if GetObject returns item info or null.
                IxdeZo.Data.ItemInfo __gen_ret = (IxdeZo.Data.ItemInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.ItemInfo));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Returns a jewel type with typed Get. Its setter, Imp141, pushes the same type through a
        /// dedicated push method rather than the general Push.
        /// </summary>
        public IxdeZo.Data.JewelType __Gen_Delegate_Imp136(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Read from errFunc + 1, the first result slot.
                IxdeZo.Data.JewelType __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends an attribute value to Lua with no result; unlike Imp119, no count follows it.
        /// </summary>
        public void __Gen_Delegate_Imp137(object self, IxdeZo.Data.FLAttri value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                translator.Push(L, value);
                
                // 2 arguments and no results, so the reset below only pops the handler.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Returns common jewel info, converted with GetObject and a cast.
        /// </summary>
        public IxdeZo.Data.CommonJewelInfo __Gen_Delegate_Imp138(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Must be read before the reset frees this slot.
                IxdeZo.Data.CommonJewelInfo __gen_ret = (IxdeZo.Data.CommonJewelInfo)translator.GetObject(L, errFunc + 1, typeof(IxdeZo.Data.CommonJewelInfo));
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Returns a jewel effect type with typed Get. It pairs with the setter Imp140.
        /// </summary>
        public IxdeZo.Data.JewelEffectType __Gen_Delegate_Imp139(object self)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 1, 1, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                // Typed Get reads the result at errFunc + 1.
                IxdeZo.Data.JewelEffectType __gen_ret;translator.Get(L, errFunc + 1, out __gen_ret);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
                return __gen_ret;
            }
        }
        
        /// <summary>
        /// Sends a jewel effect type to Lua with no result.
        /// </summary>
        public void __Gen_Delegate_Imp140(object self, IxdeZo.Data.JewelEffectType value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                // The value goes through a push method dedicated to this parameter type rather
                // than the general Push overload.
                translator.PushIxdeZoDataJewelEffectType(L, value);
                
                // 2 arguments, 0 results.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
        
        /// <summary>
        /// Sends a jewel type to Lua with no result, the setter side of Imp136.
        /// </summary>
        public void __Gen_Delegate_Imp141(object self, IxdeZo.Data.JewelType value)
        {
            lock (luaEnv.luaEnvLock)
            {
                System.IntPtr L = luaEnv.rawL;
                int errFunc = LuaDLL.Lua.load_error_func(L, errorFuncRef);
                ObjectTranslator translator = luaEnv.translator;
                LuaDLL.Lua.lua_getref(L, luaReference);
                translator.PushAny(L, self);
                // Like Imp140, this uses a push method specific to the parameter type instead of
                // translator.Push.
                translator.PushIxdeZoDataJewelType(L, value);
                
                // 2 arguments, 0 results. The reset that follows only pops the handler.
                int __gen_error = LuaDLL.Lua.lua_pcall(L, 2, 0, errFunc);
                if(__gen_error != 0)
                    luaEnv.ThrowExceptionFromError(errFunc - 1);
                LuaDLL.Lua.lua_settop(L, errFunc - 1);
            }
        }
    }
}
