/*
 * Exposes the C# TurnPlateManager to Lua through xLua. __Register installs ten instance methods,
 * six property getters and five property setters on the object side, then sets up a class table
 * whose constructor is __CreateInstance. Every callback follows one pattern: find the
 * ObjectTranslator for the Lua state, take the target manager from stack slot 1, convert the
 * remaining slots to C# values, call the manager, and push any result. The int each callback
 * returns is the number of values left for Lua. A C# exception is turned into a Lua error carrying
 * the exception text.
 */
namespace XLua.CSObjectWrap
{
    using System;
    using XLua;
    using System.Collections.Generic;
    using LuaAPI = XLua.LuaDLL.Lua;


    /// <summary>
    /// Holds only static callbacks and no fields, so no state is shared between calls; each
    /// callback acts on whichever manager instance Lua passes in slot 1.
    /// </summary>
    public class IxdeZoDataTurnPlateManagerWrap
    {
        /// <summary>
        /// The order of steps matters. BeginObjectRegister sizes the method, getter and setter
        /// tables from its counts. Each RegisterFunc fills the table named by its index constant.
        /// EndObjectRegister closes the object side before BeginClassRegister starts the class
        /// side.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The counts 0, 10, 6, 5 match the registrations below: no extra metamethods, ten
            // methods from Register through LoadFromServer, six getters and five setters. Keep
            // these numbers in step when adding or removing a member.
            Utils.BeginObjectRegister(typeof(IxdeZo.Data.TurnPlateManager), L, translator, 0, 10, 6, 5, -1);
            
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Register", _m_Register);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnRegister", _m_UnRegister);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "UIResponceOnValueChange", _m_UIResponceOnValueChange);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitEventListener", _m_InitEventListener);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitNewHeroData", _m_InitNewHeroData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ResetPlate", _m_ResetPlate);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "GetPlateReward", _m_GetPlateReward);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Save", _m_Save);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Load", _m_Load);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadFromServer", _m_LoadFromServer);
            
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "TurnPlateAvailableTimes", _g_get_TurnPlateAvailableTimes);
            // AvailableTimes is the only getter without a matching setter, which is why there are
            // six getters but five setters; Lua can read it but this wrapper offers no way to
            // assign it.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AvailableTimes", _g_get_AvailableTimes);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "BossKillTimes", _g_get_BossKillTimes);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TurnPlateTimes", _g_get_TurnPlateTimes);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsActivityOpen", _g_get_IsActivityOpen);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AllRewardInfo", _g_get_AllRewardInfo);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "TurnPlateAvailableTimes", _s_set_TurnPlateAvailableTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "BossKillTimes", _s_set_BossKillTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TurnPlateTimes", _s_set_TurnPlateTimes);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsActivityOpen", _s_set_IsActivityOpen);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AllRewardInfo", _s_set_AllRewardInfo);
            
			// The null arguments attach no custom indexer callbacks for this type, so Lua member
			// access resolves through the tables filled above.
			Utils.EndObjectRegister(typeof(IxdeZo.Data.TurnPlateManager), L, translator, null, null, null, null, null);

            // The class side has one field, UnderlyingSystemType, and no static getters or
            // setters, which matches the counts 1, 0, 0. __CreateInstance is the function Lua runs
            // when it calls the class table.
            Utils.BeginClassRegister(typeof(IxdeZo.Data.TurnPlateManager), L, __CreateInstance, 1, 0, 0);
            // Gives Lua scripts the manager's System.Type through the class table.
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Data.TurnPlateManager));
            
			
			Utils.EndClassRegister(typeof(IxdeZo.Data.TurnPlateManager), L, translator);
        }
		
        /// <summary>
        /// Only a parameterless construction is accepted. A stack holding exactly one value, the
        /// class being called, builds a new TurnPlateManager and pushes it as the single result.
        /// Any other count, for example TurnPlateManager(5) with two slots, skips the branch and
        /// ends at the invalid-arguments error. A throwing constructor is reported through the
        /// catch instead.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    IxdeZo.Data.TurnPlateManager gen_ret = new IxdeZo.Data.TurnPlateManager();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // The message is the exception's full text after the c# exception: prefix, so a
                // Lua caller sees the C# type, message and stack.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.TurnPlateManager constructor!");
            
        }
        
        
        
        /// <summary>
        /// Called as mgr:Register(listener). Slot 1 is the manager, and slot 2 is fetched by the
        /// translator and cast to FensaVel.IValueChangeEvent. Only these two slots are read, so
        /// extra arguments are ignored. Nothing is pushed back to Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The target is fetched before the try block, so the exception handling covers only
            // argument conversion and the call itself.
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                {
                    // The explicit cast means a slot-2 value that the translator returns as some
                    // other type throws InvalidCastException, which the catch reports as a Lua
                    // error.
                    FensaVel.IValueChangeEvent _iValueChangeEvent = (FensaVel.IValueChangeEvent)translator.GetObject(L, 2, typeof(FensaVel.IValueChangeEvent));
                    
                    gen_to_be_invoked.Register( _iValueChangeEvent );
                    
                    
                    
                    return 0;
                }
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Uses the same argument conversion as _m_Register but hands the converted listener to
        /// UnRegister. It returns no values.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UnRegister(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                {
                    FensaVel.IValueChangeEvent _iValueChangeEvent = (FensaVel.IValueChangeEvent)translator.GetObject(L, 2, typeof(FensaVel.IValueChangeEvent));
                    
                    gen_to_be_invoked.UnRegister( _iValueChangeEvent );
                    
                    
                    
                    return 0;
                }
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Takes three arguments after the manager. Slots 2 and 3 are fetched as plain object, so
        /// any Lua value reaches the method as whatever C# object the translator produces. Slot 4
        /// is read as a string for the function name. No result is pushed.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UIResponceOnValueChange(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                {
                    object _oldValue = translator.GetObject(L, 2, typeof(object));
                    object _newValue = translator.GetObject(L, 3, typeof(object));
                    string _funcName = LuaAPI.lua_tostring(L, 4);
                    
                    gen_to_be_invoked.UIResponceOnValueChange( _oldValue, _newValue, _funcName );
                    
                    
                    
                    return 0;
                }
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// A parameterless call. Any Lua arguments after the manager are ignored, and zero results
        /// are returned.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitEventListener(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                gen_to_be_invoked.InitEventListener(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Like InitEventListener, this reads only slot 1 and forwards the call with no arguments.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitNewHeroData(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                gen_to_be_invoked.InitNewHeroData(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Forwards to ResetPlate with no arguments and leaves nothing on the stack for Lua.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ResetPlate(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                gen_to_be_invoked.ResetPlate(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Chooses between the two GetPlateReward overloads by argument count. mgr:GetPlateReward()
        /// gives a count of 1 and uses the no-argument overload. mgr:GetPlateReward(list) gives a
        /// count of 2 and uses the list overload once slot 2 passes the type test. Either way the
        /// returned PlateRewardInfo is pushed as one result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_GetPlateReward(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            // The count is read once, before the try, and every branch below tests this same
            // value.
            int gen_param_count = LuaAPI.lua_gettop(L);
            
            try {
                if(gen_param_count == 1) 
                {
                    
                    IxdeZo.Data.PlateRewardInfo gen_ret = gen_to_be_invoked.GetPlateReward(  );
                    translator.Push(L, gen_ret);
                    return 1;
                }
                // Assignable tests slot 2 before any conversion. A wrong type, such as
                // mgr:GetPlateReward(3), fails here instead of throwing inside GetObject and falls
                // through to the invalid-arguments error.
                if(gen_param_count == 2&& translator.Assignable<System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo>>(L, 2))
                {
                    System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo> _rewardList = (System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo>));
                    
                    IxdeZo.Data.PlateRewardInfo gen_ret = gen_to_be_invoked.GetPlateReward( _rewardList );
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
            // Reached for any other shape, for instance three arguments or a second argument that
            // is not a list of PlateRewardInfo.
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.TurnPlateManager.GetPlateReward!");
            
        }
        
        /// <summary>
        /// Calls Save with no arguments. Any exception it throws becomes a Lua error rather than
        /// escaping into the native caller.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Save(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                gen_to_be_invoked.Save(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Calls Load with no arguments and returns zero values. Failures surface in Lua the same
        /// way as for Save.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Load(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                gen_to_be_invoked.Load(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        /// <summary>
        /// Slot 2 is fetched as LitJson.JsonData and cast. A value the translator returns as
        /// another type throws InvalidCastException, which the catch reports. Only slots 1 and 2
        /// are read.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_LoadFromServer(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                {
                    LitJson.JsonData _jsonData = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                    
                    gen_to_be_invoked.LoadFromServer( _jsonData );
                    
                    
                    
                    return 0;
                }
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        /// <summary>
        /// Reading mgr.TurnPlateAvailableTimes runs this getter. It pushes the value as a Lua
        /// integer and reports one result.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_TurnPlateAvailableTimes(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.TurnPlateAvailableTimes);
            
            } catch(System.Exception gen_e) {
                // Unlike the methods above, a getter fetches its target inside the try, so a
                // failed lookup is reported as a Lua error too.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// The read-only counterpart in Lua: this value is pushed as an integer, and __Register has
        /// no setter for it.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_AvailableTimes(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.AvailableTimes);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes BossKillTimes as a Lua integer; the matching setter is _s_set_BossKillTimes.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_BossKillTimes(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.BossKillTimes);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushes TurnPlateTimes as a Lua integer and returns one value, like the other numeric
        /// getters.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_TurnPlateTimes(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.TurnPlateTimes);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// Pushed with lua_pushboolean, so Lua receives true or false rather than a number.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_IsActivityOpen(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsActivityOpen);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        /// <summary>
        /// The list goes through translator.Push rather than a primitive push, so Lua gets it in
        /// whatever form the translator uses for List&lt;PlateRewardInfo&gt;.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_AllRewardInfo(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                translator.Push(L, gen_to_be_invoked.AllRewardInfo);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        
        /// <summary>
        /// Assigning mgr.TurnPlateAvailableTimes = n runs this setter. Slot 1 is the manager and
        /// slot 2 the new value, read with xlua_tointeger. The setter pushes nothing, hence the
        /// return of 0.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_TurnPlateAvailableTimes(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.TurnPlateAvailableTimes = LuaAPI.xlua_tointeger(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Same shape as the other integer setters: slot 2 is read as an integer into
        /// BossKillTimes.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_BossKillTimes(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.BossKillTimes = LuaAPI.xlua_tointeger(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Writes slot 2, read as an integer, into TurnPlateTimes. It returns zero values.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_TurnPlateTimes(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.TurnPlateTimes = LuaAPI.xlua_tointeger(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// lua_toboolean follows Lua truthiness: only nil and false give false. So
        /// mgr.IsActivityOpen = 0 or mgr.IsActivityOpen = "" sets the flag to true.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_IsActivityOpen(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.IsActivityOpen = LuaAPI.lua_toboolean(L, 2);
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        /// <summary>
        /// Slot 2 is converted and cast to List&lt;PlateRewardInfo&gt;. A value that the translator
        /// returns as another type throws InvalidCastException and surfaces as a Lua error.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_AllRewardInfo(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
            
                IxdeZo.Data.TurnPlateManager gen_to_be_invoked = (IxdeZo.Data.TurnPlateManager)translator.FastGetCSObj(L, 1);
                gen_to_be_invoked.AllRewardInfo = (System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.PlateRewardInfo>));
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
    }
}
