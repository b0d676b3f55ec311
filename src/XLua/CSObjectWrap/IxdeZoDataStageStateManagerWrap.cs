/*
 * Exposes StageStateManager to Lua through xLua. __Register fills the instance metatable with
 * seven methods, an event accessor and two getters, and fills the class table with a constructor
 * and UnderlyingSystemType. Each callback looks up the ObjectTranslator for the Lua state, reads
 * the target object from stack slot 1 and any arguments from the slots after it, calls the
 * matching C# member and pushes any result. C# exceptions are turned into Lua errors with
 * luaL_error. The int each callback returns is the number of values it leaves on the Lua stack.
 */
using System;
using XLua;
using LuaAPI = XLua.LuaDLL.Lua;


namespace XLua.CSObjectWrap
{
    using Utils = XLua.Utils;
    public class IxdeZoDataStageStateManagerWrap
    {
        public static void __Register(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The numbers 0, 8, 2, 0 are the counts of metamethods, methods, getters and setters
			// registered below: seven named methods plus StageStateEvent make 8, and
			// IsInPrepareStage plus CurStageState make 2. Update these counts whenever a
			// registration is added or removed.
			Utils.BeginObjectRegister(typeof(IxdeZo.Data.StageStateManager), L, translator, 0, 8, 2, 0, -1);
			
			// Each RegisterFunc binds a Lua-visible name to the static callback that forwards the
			// call to the C# instance.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "InvokeStageStateEvent", _m_InvokeStageStateEvent);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitNewHeroData", _m_InitNewHeroData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitEventListener", _m_InitEventListener);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Refresh", _m_Refresh);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Register", _m_Register);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnRegister", _m_UnRegister);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "UIResponceOnValueChange", _m_UIResponceOnValueChange);
			
			
			// The event is registered under METHOD_IDX, so Lua subscribes by calling it as a
			// method, for example obj:StageStateEvent("+", handler), and _e_StageStateEvent
			// decides what to do from the arguments.
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "StageStateEvent", _e_StageStateEvent);
			
			// These getters are read-only from Lua because the setter count given to
			// BeginObjectRegister is 0.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsInPrepareStage", _g_get_IsInPrepareStage);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurStageState", _g_get_CurStageState);
            
			
			// The trailing nulls mean no custom indexer or newindexer callbacks are supplied for
			// this type.
			Utils.EndObjectRegister(typeof(IxdeZo.Data.StageStateManager), L, translator, null, null,
			    null, null, null);

		    // The final three numbers are one class field, which is UnderlyingSystemType, and zero
		    // static getters and setters. __CreateInstance serves as the constructor.
		    Utils.BeginClassRegister(typeof(IxdeZo.Data.StageStateManager), L, __CreateInstance, 1, 0, 0);
			
			
            Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Data.StageStateManager));
			
			Utils.EndClassRegister(typeof(IxdeZo.Data.StageStateManager), L, translator);
        }

        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
			try {
				// Calling the class table passes the table itself as the only stack value, so a
				// count of 1 means a call with no user arguments. Any extra argument skips this
				// branch and ends in the invalid-arguments error.
				if(LuaAPI.lua_gettop(L) == 1)
				{
					
					IxdeZo.Data.StageStateManager __cl_gen_ret = new IxdeZo.Data.StageStateManager();
					// Push hands the new object to Lua as userdata, and the 1 returned tells Lua
					// that one result is on the stack.
					translator.Push(L, __cl_gen_ret);
                    
					return 1;
				}
				
			}
			catch(System.Exception __gen_e) {
				// luaL_error raises a Lua error that includes the exception text. Its return value
				// only satisfies the int signature.
				return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
			}
            
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.StageStateManager constructor!");
            
        }
        
		
		
		
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InvokeStageStateEvent(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            // Slot 1 holds the self object that Lua passes with the colon call syntax.
            IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
            
            try {
            
            
                {
                    // A Lua number in slot 2 is converted to its string form, and nil reaches the
                    // C# method as null.
                    string _stateProcessorName = LuaAPI.lua_tostring(L, 2);
                    
                    __cl_gen_to_be_invoked.InvokeStageStateEvent( _stateProcessorName );
                    
                    
                    
                    // Returns 0 because the C# method is void and nothing is pushed.
                    return 0;
                }
                
            } catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
		
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitNewHeroData(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
            
            try {
            
            
                {
                    
                    // Takes no arguments beyond self, so any extra Lua arguments are ignored.
                    __cl_gen_to_be_invoked.InitNewHeroData(  );
                    
                    
                    
                    return 0;
                }
                
            } catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitEventListener(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
            
            try {
            
            
                {
                    
                    __cl_gen_to_be_invoked.InitEventListener(  );
                    
                    
                    
                    return 0;
                }
                
            } catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Refresh(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
            
            try {
            
            
                {
                    
                    __cl_gen_to_be_invoked.Refresh(  );
                    
                    
                    
                    return 0;
                }
                
            } catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Register(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
            
            try {
            
            
                {
                    // Slot 2 is converted to IValueChangeEvent by the translator before Register
                    // receives it.
                    FensaVel.IValueChangeEvent _listener = (FensaVel.IValueChangeEvent)translator.GetObject(L, 2, typeof(FensaVel.IValueChangeEvent));
                    
                    __cl_gen_to_be_invoked.Register( _listener );
                    
                    
                    
                    return 0;
                }
                
            } catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UnRegister(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
            
            try {
            
            
                {
                    // Uses the same conversion as _m_Register, so Lua should pass the same kind of
                    // value here that it passed to Register.
                    FensaVel.IValueChangeEvent _listener = (FensaVel.IValueChangeEvent)translator.GetObject(L, 2, typeof(FensaVel.IValueChangeEvent));
                    
                    __cl_gen_to_be_invoked.UnRegister( _listener );
                    
                    
                    
                    return 0;
                }
                
            } catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UIResponceOnValueChange(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
            
            try {
            
            
                {
                    // Both values are requested as object, so strings, numbers, booleans and
                    // userdata all pass through without a type check.
                    object _srcValue = translator.GetObject(L, 2, typeof(object));
                    object _dstValue = translator.GetObject(L, 3, typeof(object));
                    // A non-string id is handled as in _m_InvokeStageStateEvent: numbers become
                    // strings and nil becomes null.
                    string _id = LuaAPI.lua_tostring(L, 4);
                    
                    __cl_gen_to_be_invoked.UIResponceOnValueChange( _srcValue, _dstValue, _id );
                    
                    
                    
                    return 0;
                }
                
            } catch (System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_IsInPrepareStage(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
                // The C# bool is pushed as a Lua boolean. The single result is counted by the
                // return 1 after the try block.
                LuaAPI.lua_pushboolean(L, __cl_gen_to_be_invoked.IsInPrepareStage);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_CurStageState(System.IntPtr L)
        {
			ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
                // Push converts CurStageState into whatever Lua representation the translator has
                // for its type.
                translator.Push(L, __cl_gen_to_be_invoked.CurStageState);
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallback(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _e_StageStateEvent(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The argument count is read before anything else so the later check sees the stack as
            // Lua passed it.
            int __gen_param_count = LuaAPI.lua_gettop(L);
            IxdeZo.Data.StageStateManager __cl_gen_to_be_invoked = (IxdeZo.Data.StageStateManager)translator.FastGetCSObj(L, 1);
            try {
                // The handler in slot 3 is converted first. If it is missing or cannot become the
                // delegate type, the call fails with this message before the operator string is
                // examined.
                IxdeZo.Data.StageStateManager.StageStateEventHandler __gen_trans = translator.GetDelegate<IxdeZo.Data.StageStateManager.StageStateEventHandler>(L, 3);
                if (__gen_trans == null) 
                {
                    return LuaAPI.luaL_error(L, "#3 need IxdeZo.Data.StageStateManager.StageStateEventHandler!");
                }
                
                // A valid call has exactly three stack values: self, the operator string and the
                // handler. For example, obj:StageStateEvent("-", f) gives a count of 3.
                if(__gen_param_count == 3) 
                {
                    IntPtr __gen_str;
                    IntPtr __gen_str_len;
                    __gen_str = LuaAPI.lua_tolstring(L, 2, out __gen_str_len);
                    
                    // The operator must be a single-byte string. "+" has length 1 and passes,
                    // while "+=" has length 2 and falls through to the invalid-arguments error.
                    if (__gen_str != IntPtr.Zero && __gen_str_len.ToInt32() == 1)
                    {
                        // The first byte of the Lua string is read directly from native memory and
                        // switched on as a character.
                        switch((char)System.Runtime.InteropServices.Marshal.ReadByte(__gen_str))
                        {
                            case '+': 
                                // Adds the converted delegate to the C# event. Returning 0 means
                                // no value goes back to Lua.
                                __cl_gen_to_be_invoked.StageStateEvent += __gen_trans;
                            return 0;
                            
                            case '-': 
                                // Removes the delegate from the C# event. The value passed in slot
                                // 3 is converted in the same way as for "+".
                                __cl_gen_to_be_invoked.StageStateEvent -= __gen_trans;
                            return 0;
                            
                        }
                    }
                }
            } catch(System.Exception __gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + __gen_e);
            }
            // Reached for a wrong argument count, a non-string operator, or any character other
            // than + or -. luaL_error raises a Lua error, so the return 0 below normally does not
            // run.
            LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.StageStateManager.StageStateEvent!");
            return 0;
        }

	}
}
