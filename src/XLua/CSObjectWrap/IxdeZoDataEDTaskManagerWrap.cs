/*
 * Exposes the task manager type to Lua scripts through xLua. __Register fills the instance's
 * method, getter and setter tables and then the class table, and every callback it installs reads
 * the receiver from Lua stack slot 1 and any argument or new value from slot 2 onward. Method
 * callbacks forward to the instance and push nothing, getters push one value, and setters assign
 * and push nothing. Every exception caught inside a try block is turned into a Lua error whose
 * text starts with "c# exception:". No state is kept here; each callback looks up the
 * ObjectTranslator for the Lua state it receives.
 */
using System;
using XLua;
using System.Collections.Generic;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;


namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Binds IxdeZo.Data.EDTaskManager to Lua: twelve instance methods, twelve property getters and
    /// ten setters, plus a constructor on the class table. The two counters DailyAvailableNum and
    /// AchievementAvailableNum get a getter but no setter, so scripts can read them but not assign
    /// them.
    /// </summary>
    public class IxdeZoDataEDTaskManagerWrap
    {
        /// <summary>
        /// Builds the whole binding for one Lua state in two stages. The object stage registers
        /// instance members between BeginObjectRegister and EndObjectRegister, and the class stage
        /// follows it. The two stages are not interleaved.
        /// </summary>
        public static void __Register(RealStatePtr L)
        {
            // The translator comes from the Lua state itself, so these callbacks always work with
            // the translator that belongs to the state that called them.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The counts are 0 metamethods, 12 methods, 12 getters and 10 setters. They match the
            // RegisterFunc calls below: 12 method entries, 12 getter entries and 10 setter
            // entries. Adding or removing a member means changing the matching count here as well.
            Utils.BeginObjectRegister(typeof(IxdeZo.Data.EDTaskManager), L, translator, 0, 12, 12, 10, -1);
			
			
            // Method entries are keyed by the name Lua uses. A call written as mgr:Register(ev)
            // puts mgr in slot 1 and ev in slot 2, which is where _m_Register reads them.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Register", _m_Register);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnRegister", _m_UnRegister);
            // The Lua key must match this string exactly, including its spelling, or scripts will
            // not find the method.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "UIResponceOnValueChange", _m_UIResponceOnValueChange);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RefreshData", _m_RefreshData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReceiveTask", _m_ReceiveTask);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitNewHeroData", _m_InitNewHeroData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitLocalData", _m_InitLocalData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitEventListener", _m_InitEventListener);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "RefreshDailyTask", _m_RefreshDailyTask);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Save", _m_Save);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadServerSaveData", _m_LoadServerSaveData);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "Load", _m_Load);
			
			
            // A getter runs when Lua reads the field, for example n = mgr.DailyAvailableNum, with
            // the instance in slot 1.
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "DailyAvailableNum", _g_get_DailyAvailableNum);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AchievementAvailableNum", _g_get_AchievementAvailableNum);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TotalLiveness", _g_get_TotalLiveness);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "NewFinishTask", _g_get_NewFinishTask);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "DailyTaskKeys", _g_get_DailyTaskKeys);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AchievementKeys", _g_get_AchievementKeys);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AllDailyTaskInfo", _g_get_AllDailyTaskInfo);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AllAchieveMentTaskInfo", _g_get_AllAchieveMentTaskInfo);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "AllChestTaskInfo", _g_get_AllChestTaskInfo);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurrentDailyTaskList", _g_get_CurrentDailyTaskList);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurrentAchivementTaskInfo", _g_get_CurrentAchivementTaskInfo);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurrentChestTaskList", _g_get_CurrentChestTaskList);
            
			
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "TotalLiveness", _s_set_TotalLiveness);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "NewFinishTask", _s_set_NewFinishTask);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "DailyTaskKeys", _s_set_DailyTaskKeys);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AchievementKeys", _s_set_AchievementKeys);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AllDailyTaskInfo", _s_set_AllDailyTaskInfo);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AllAchieveMentTaskInfo", _s_set_AllAchieveMentTaskInfo);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "AllChestTaskInfo", _s_set_AllChestTaskInfo);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CurrentDailyTaskList", _s_set_CurrentDailyTaskList);
            // The key keeps the member's own spelling, so Lua code has to write
            // CurrentAchivementTaskInfo exactly as it is here.
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CurrentAchivementTaskInfo", _s_set_CurrentAchivementTaskInfo);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "CurrentChestTaskList", _s_set_CurrentChestTaskList);
            
			
			
			
			
			// No indexer, new-indexer, base or array hooks are supplied. Field access on an
			// instance resolves through the tables registered above.
			Utils.EndObjectRegister(typeof(IxdeZo.Data.EDTaskManager), L, translator, null, null,
			    null, null, null);

            Utils.BeginClassRegister(typeof(IxdeZo.Data.EDTaskManager), L, __CreateInstance, 1, 0, 0);
			
			
            
			
			
			
			// Puts the System.Type of the bound class on the class table under this key, where Lua
			// code can read it.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Data.EDTaskManager));
			
			
			Utils.EndClassRegister(typeof(IxdeZo.Data.EDTaskManager), L, translator);
        }
		
		
        /// <summary>
        /// This attribute lets native Lua code call the static callback on ahead-of-time compiled
        /// platforms such as IL2CPP. Every callback below carries it for the same reason.
        /// </summary>
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            // The constructor needs the translator only to push the new object back to Lua.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			try {
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					IxdeZo.Data.EDTaskManager gen_ret = new IxdeZo.Data.EDTaskManager();
					// Pushes the new instance, and the returned 1 tells Lua there is one result on
					// the stack.
					translator.Push(L, gen_ret);
					
					
					return 1;
				}
				
			}
			catch(System.Exception gen_e) {
				// Concatenating the exception calls its ToString, so the Lua error text includes
				// the exception type, its message and its stack trace, not only the message.
				return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
			}
            // Reached only when the argument count is not exactly one. An exception thrown inside
            // the branch is reported by the catch above instead.
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.EDTaskManager constructor!");
            
        }
		
		
		
		
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Register(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    // The receiver is fetched before the try block in every method callback. Only argument
		    // conversion and the forwarded call are covered by its catch.
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
			
			
				// Slot 2 is converted to the event interface. If the translator returns a non-null
				// object of another type, the cast throws and the catch reports a Lua error, so
				// Register is never reached.
				FensaVel.IValueChangeEvent _event = (FensaVel.IValueChangeEvent)translator.GetObject(L, 2, typeof(FensaVel.IValueChangeEvent));
				
				
				// Registration itself happens inside EDTaskManager. This wrapper only converts the
				// argument and passes it through.
				gen_to_be_invoked.Register( _event );
				
				
				
				
				
				
				
				// Returning 0 pushes no results, so mgr:Register(ev) evaluates to nothing in Lua.
				return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UnRegister(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    // The receiver lookup matches _m_Register and also sits outside the try block.
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
			
			
				// Uses the same conversion and cast as _m_Register. A value of the wrong type
				// fails here before UnRegister is called.
				FensaVel.IValueChangeEvent _event = (FensaVel.IValueChangeEvent)translator.GetObject(L, 2, typeof(FensaVel.IValueChangeEvent));
				
				
				gen_to_be_invoked.UnRegister( _event );
				
				
				
				
				
				
				
				// Returns nothing to Lua, like every method callback in this binding.
				return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UIResponceOnValueChange(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
			
			
				// The owner and the new value are converted to plain object, so no type check is
				// made on them here. Any checking is left to the called method.
				object owner = (object)translator.GetObject(L, 2, typeof(object));
				object paramValue = (object)translator.GetObject(L, 3, typeof(object));
				// The parameter name is read with Lua's string conversion, which also accepts a
				// number. For example, a paramName of 5 arrives as "5".
				string paramName = LuaAPI.lua_tostring(L, 4);
				
				
				// Arguments are passed in stack order: slot 2 is the owner, slot 3 the value and
				// slot 4 the name.
				gen_to_be_invoked.UIResponceOnValueChange( owner, paramValue, paramName );
				
				
				
				
				
				
				
				return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_RefreshData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    // No argument count is checked, so extra Lua arguments after the receiver are ignored
		    // by this and every other method callback.
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
            
                
                {
                    
                    // RefreshData takes no parameters, so nothing is read from the stack beyond
                    // the receiver.
                    gen_to_be_invoked.RefreshData(  );
                    
                    
                    
                    
                    return 0;
                }
                
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ReceiveTask(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
			
			
				// Slot 2 is converted to BaseTaskInfo. A non-null object that cannot be cast to it
				// makes the cast throw, and that becomes a Lua error.
				IxdeZo.Data.BaseTaskInfo info = (IxdeZo.Data.BaseTaskInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.BaseTaskInfo));
				
				
				// The task object is passed on as converted. Changes to the manager's task state
				// happen inside ReceiveTask.
				gen_to_be_invoked.ReceiveTask( info );
				
				
				
				
				
				
				
				// Nothing is returned, so Lua sees no result from ReceiveTask.
				return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitNewHeroData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
            
                
                {
                    
                    // Called without arguments. Any order that InitNewHeroData, InitLocalData and
                    // InitEventListener need is up to EDTaskManager and is not enforced by this
                    // binding.
                    gen_to_be_invoked.InitNewHeroData(  );
                    
                    
                    
                    
                    return 0;
                }
                
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitLocalData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
            
                
                {
                    
                    // Forwards with no arguments. Any exception from InitLocalData is reported as
                    // a Lua error by the catch below.
                    gen_to_be_invoked.InitLocalData(  );
                    
                    
                    
                    
                    return 0;
                }
                
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitEventListener(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
            
                
                {
                    
                    // Forwards with no arguments and returns nothing to Lua.
                    gen_to_be_invoked.InitEventListener(  );
                    
                    
                    
                    
                    return 0;
                }
                
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_RefreshDailyTask(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
			
			
				// The daily-task data must arrive as a LitJson.JsonData object in slot 2.
				// _m_LoadServerSaveData converts its argument the same way.
				LitJson.JsonData jd = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
				
				
				// Any parsing or lookup of the JSON content happens inside RefreshDailyTask, not
				// in this wrapper.
				gen_to_be_invoked.RefreshDailyTask( jd );
				
				
				
				
				
				
				
				return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Save(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
            
                
                {
                    
                    // Save returns nothing to Lua. A script learns that it failed only through the
                    // Lua error raised by the catch.
                    gen_to_be_invoked.Save(  );
                    
                    
                    
                    
                    return 0;
                }
                
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_LoadServerSaveData(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
			
			
				// Converts slot 2 to JsonData with the same cast as RefreshDailyTask. A non-null
				// object of another type fails here before any loading starts.
				LitJson.JsonData jd = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
				
				
				// Passes the converted JSON straight to LoadServerSaveData, which does all of the
				// loading.
				gen_to_be_invoked.LoadServerSaveData( jd );
				
				
				
				
				
				
				
				return 0;
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Load(RealStatePtr L)
        {
		    ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
		    try {
            
                
                {
                    
                    // Load takes no parameters and returns nothing to Lua, so Lua code sees no
                    // result from it.
                    gen_to_be_invoked.Load(  );
                    
                    
                    
                    
                    return 0;
                }
                
            
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_DailyAvailableNum(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    // In the getters and setters the receiver lookup is inside the try block, unlike
			    // in the method callbacks. A failure there also becomes a Lua error.
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushed with xlua_pushinteger, so Lua receives a plain integer value.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.DailyAvailableNum);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // One value was pushed, so the getter reports one result.
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_AchievementAvailableNum(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Read the same way as DailyAvailableNum and pushed as an integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.AchievementAvailableNum);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_TotalLiveness(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushed as an integer. The matching setter reads it back with xlua_tointeger.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.TotalLiveness);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_NewFinishTask(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushed as a Lua boolean, so Lua code can test it directly in a condition.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.NewFinishTask);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_DailyTaskKeys(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Collection-valued properties go through the translator's general Push instead of
                // a typed push call, because they are not Lua primitive values.
                translator.Push(L, gen_to_be_invoked.DailyTaskKeys);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_AchievementKeys(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushed in the same way as DailyTaskKeys. The setter for this property expects
                // the same HashSet type.
                translator.Push(L, gen_to_be_invoked.AchievementKeys);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_AllDailyTaskInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushes the whole AllDailyTaskInfo list in one call; the getter does not step
                // through its items one by one.
                translator.Push(L, gen_to_be_invoked.AllDailyTaskInfo);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_AllAchieveMentTaskInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushes AllAchieveMentTaskInfo, whose setter expects a list of
                // AchievementTaskInfo.
                translator.Push(L, gen_to_be_invoked.AllAchieveMentTaskInfo);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_AllChestTaskInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushes AllChestTaskInfo, whose setter expects a list of ChestTaskInfo.
                translator.Push(L, gen_to_be_invoked.AllChestTaskInfo);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_CurrentDailyTaskList(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushes CurrentDailyTaskList, which has the same list type as AllDailyTaskInfo.
                translator.Push(L, gen_to_be_invoked.CurrentDailyTaskList);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_CurrentAchivementTaskInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushes CurrentAchivementTaskInfo. Despite the name, its setter expects a list.
                translator.Push(L, gen_to_be_invoked.CurrentAchivementTaskInfo);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_CurrentChestTaskList(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Pushes CurrentChestTaskList, which has the same list type as AllChestTaskInfo.
                translator.Push(L, gen_to_be_invoked.CurrentChestTaskList);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_TotalLiveness(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // The new value is read from slot 2 as an integer, so an assignment such as
                // mgr.TotalLiveness = 40 stores 40.
                gen_to_be_invoked.TotalLiveness = LuaAPI.xlua_tointeger(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // A setter pushes nothing and returns 0.
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_NewFinishTask(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Lua truthiness applies here: only nil and false read as false. mgr.NewFinishTask
                // = 0 therefore stores true.
                gen_to_be_invoked.NewFinishTask = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_DailyTaskKeys(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // The new value must convert to the BouncyCastle HashSet type. A non-null object
                // of another type makes the cast throw before the assignment, so the property
                // keeps its old value and Lua receives an error.
                gen_to_be_invoked.DailyTaskKeys = (Org.BouncyCastle.Utilities.Collections.HashSet)translator.GetObject(L, 2, typeof(Org.BouncyCastle.Utilities.Collections.HashSet));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_AchievementKeys(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Follows the same rule as DailyTaskKeys: a value of the wrong type fails the cast
                // and leaves AchievementKeys unchanged.
                gen_to_be_invoked.AchievementKeys = (Org.BouncyCastle.Utilities.Collections.HashSet)translator.GetObject(L, 2, typeof(Org.BouncyCastle.Utilities.Collections.HashSet));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_AllDailyTaskInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // The assignment replaces the list reference as a whole. A failed cast leaves the
                // previous list in place.
                gen_to_be_invoked.AllDailyTaskInfo = (System.Collections.Generic.List<IxdeZo.Data.DailyTaskInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.DailyTaskInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_AllAchieveMentTaskInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Expects a List of AchievementTaskInfo. A value of any other non-null type
                // throws, and the catch reports it as a Lua error.
                gen_to_be_invoked.AllAchieveMentTaskInfo = (System.Collections.Generic.List<IxdeZo.Data.AchievementTaskInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.AchievementTaskInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_AllChestTaskInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Expects a List of ChestTaskInfo and replaces AllChestTaskInfo only when the cast
                // succeeds.
                gen_to_be_invoked.AllChestTaskInfo = (System.Collections.Generic.List<IxdeZo.Data.ChestTaskInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.ChestTaskInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_CurrentDailyTaskList(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Uses the same list type as AllDailyTaskInfo, so a list read from either of the
                // two getters can be assigned here.
                gen_to_be_invoked.CurrentDailyTaskList = (System.Collections.Generic.List<IxdeZo.Data.DailyTaskInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.DailyTaskInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_CurrentAchivementTaskInfo(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Although the name is singular, the value must be a List of AchievementTaskInfo,
                // the same type as AllAchieveMentTaskInfo.
                gen_to_be_invoked.CurrentAchivementTaskInfo = (System.Collections.Generic.List<IxdeZo.Data.AchievementTaskInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.AchievementTaskInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_CurrentChestTaskList(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
		    try {
			    IxdeZo.Data.EDTaskManager gen_to_be_invoked = (IxdeZo.Data.EDTaskManager)translator.FastGetCSObj(L, 1);
                // Uses the same list type as AllChestTaskInfo. On a cast failure the catch turns
                // the exception into a Lua error and nothing is assigned.
                gen_to_be_invoked.CurrentChestTaskList = (System.Collections.Generic.List<IxdeZo.Data.ChestTaskInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.List<IxdeZo.Data.ChestTaskInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Nothing is pushed, which matches the other setters.
            return 0;
        }
		
		
		
		
    }
}
