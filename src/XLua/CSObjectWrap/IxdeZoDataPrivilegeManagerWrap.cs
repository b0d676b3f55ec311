/*
 * Connects Lua scripts to IxdeZo.Data.PrivilegeManager, following the same pattern as the other
 * wrappers. __Register fills the instance tables with method, getter and setter callbacks, then
 * sets up the class table with a no-argument constructor. Each callback finds the state's
 * ObjectTranslator, reads the receiver from stack slot 1 and any arguments from the slots after
 * it, then calls the member. The return count tells Lua how many results were pushed: 0 for
 * methods and setters, 1 for getters. Exceptions inside the try blocks are turned into Lua errors
 * carrying the exception text.
 */
using System;
using UnityEngine;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Lua-facing binding for IxdeZo.Data.PrivilegeManager: twelve methods, seven getters and five
    /// setters, matching the counts passed to BeginObjectRegister.
    /// </summary>
    public class IxdeZoDataPrivilegeManagerWrap 
    {
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The leading 0 means no metamethods. Every RegisterFunc on METHOD_IDX, GETTER_IDX or
			// SETTER_IDX must come after this call and before EndObjectRegister.
			Utils.BeginObjectRegister(typeof(IxdeZo.Data.PrivilegeManager), L, translator, 0, 12, 7, 5, -1);
			
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Register", _m_Register);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "UnRegister", _m_UnRegister);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "UIResponceOnValueChange", _m_UIResponceOnValueChange);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitLocalData", _m_InitLocalData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitEventListener", _m_InitEventListener);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitNewHeroData", _m_InitNewHeroData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "ReceiveReward", _m_ReceiveReward);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnServerMessage", _m_OnServerMessage);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "HandleLoginOrRefresh", _m_HandleLoginOrRefresh);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Save", _m_Save);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "Load", _m_Load);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "LoadFromServer", _m_LoadFromServer);
			
			
			// CurrentMoney and currentMoney are registered as separate keys because Lua lookups
			// are case-sensitive. Each one has its own callback.
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "CurrentMoney", _g_get_CurrentMoney);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "Privilege", _g_get_Privilege);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "PrivilegeDic", _g_get_PrivilegeDic);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "PrivilegeDescribeDic", _g_get_PrivilegeDescribeDic);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "PrivilegeRewardDic", _g_get_PrivilegeRewardDic);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "UserPrivilege", _g_get_UserPrivilege);
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "currentMoney", _g_get_currentMoney);
            
			// Only these five names get setter callbacks. CurrentMoney and Privilege are read-only
			// from the Lua side of this binding.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "PrivilegeDic", _s_set_PrivilegeDic);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "PrivilegeDescribeDic", _s_set_PrivilegeDescribeDic);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "PrivilegeRewardDic", _s_set_PrivilegeRewardDic);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "UserPrivilege", _s_set_UserPrivilege);
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "currentMoney", _s_set_currentMoney);
            
			
			Utils.EndObjectRegister(typeof(IxdeZo.Data.PrivilegeManager), L, translator, null, null,
			    null, null, null);

            // Passes __CreateInstance as the constructor. The counts 1, 0, 0 match the single
            // UnderlyingSystemType field and the absence of static getters and setters.
            Utils.BeginClassRegister(typeof(IxdeZo.Data.PrivilegeManager), L, __CreateInstance, 1, 0, 0);
            
			
			
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Data.PrivilegeManager));
			
			
			Utils.EndClassRegister(typeof(IxdeZo.Data.PrivilegeManager), L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            try {
                
                // Slot 1 is the class table the constructor was called on, so a top of 1 means no
                // arguments. Passing any argument reaches the invalid-arguments error below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    IxdeZo.Data.PrivilegeManager gen_ret = new IxdeZo.Data.PrivilegeManager();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // The exception's text, including its type and message, becomes the Lua error
                // message.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.PrivilegeManager constructor!");
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Register(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // The receiver is taken from slot 1 before the try block, as every method callback
            // here does, and the listener comes from slot 2.
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // Only Lua values that convert to FensaVel.IValueChangeEvent are passed on as the
                // listener; nil arrives as null.
                FensaVel.IValueChangeEvent _listener = (FensaVel.IValueChangeEvent)translator.GetObject(L, 2, typeof(FensaVel.IValueChangeEvent));
                gen_to_be_invoked.Register( _listener );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UnRegister(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                FensaVel.IValueChangeEvent _listener = (FensaVel.IValueChangeEvent)translator.GetObject(L, 2, typeof(FensaVel.IValueChangeEvent));
                // Slot 2 is converted exactly as in Register, so Lua passes the same kind of value
                // to both calls.
                gen_to_be_invoked.UnRegister( _listener );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_UIResponceOnValueChange(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // Sender and param accept any Lua value as object, and the tag is read from slot 4
                // as a string. All three slots are read in this fixed order.
                object _sender = translator.GetObject(L, 2, typeof(object));
                object _param = translator.GetObject(L, 3, typeof(object));
                // lua_tostring reads slot 4 with no type check beforehand, so nothing here rejects
                // a missing tag before the call.
                string _tag = LuaAPI.lua_tostring(L, 4);
                gen_to_be_invoked.UIResponceOnValueChange( _sender, _param, _tag );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitLocalData(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // No arguments are read. Extra Lua arguments beyond the receiver are ignored,
                // because the stack count is never checked.
                gen_to_be_invoked.InitLocalData(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitEventListener(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // Takes only the receiver, like InitLocalData. Nothing in this wrapper fixes an
                // order between the two calls.
                gen_to_be_invoked.InitEventListener(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitNewHeroData(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // Another parameterless call; its effects depend entirely on
                // PrivilegeManager.InitNewHeroData.
                gen_to_be_invoked.InitNewHeroData(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_ReceiveReward(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // The reward id is read as an integer from slot 2 with no type check first. A Lua
                // float is converted by the Lua API rather than rejected here.
                int _id = LuaAPI.xlua_tointeger(L, 2);
                gen_to_be_invoked.ReceiveReward( _id );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_OnServerMessage(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // Two arguments: the message string in slot 2 and a LitJson.JsonData object in
                // slot 3, which the translator converts to that type.
                string _message = LuaAPI.lua_tostring(L, 2);
                LitJson.JsonData _data = (LitJson.JsonData)translator.GetObject(L, 3, typeof(LitJson.JsonData));
                gen_to_be_invoked.OnServerMessage( _message, _data );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_HandleLoginOrRefresh(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // Takes a single JsonData in slot 2; the message string used by OnServerMessage is
                // not part of this call.
                LitJson.JsonData _data = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                gen_to_be_invoked.HandleLoginOrRefresh( _data );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Save(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // Parameterless, like Load below.
                gen_to_be_invoked.Save(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_Load(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // Load takes no arguments, while LoadFromServer below takes a JsonData. The two
                // are separate entry points.
                gen_to_be_invoked.Load(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_LoadFromServer(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // The JsonData comes from slot 2, using the same conversion as
                // HandleLoginOrRefresh.
                LitJson.JsonData _data = (LitJson.JsonData)translator.GetObject(L, 2, typeof(LitJson.JsonData));
                gen_to_be_invoked.LoadFromServer( _data );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_CurrentMoney(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                    // Read-only from Lua, because no setter is registered for CurrentMoney. Its
                    // value is pushed through the translator's general Push.
                    translator.Push(L, gen_to_be_invoked.CurrentMoney);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_Privilege(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                    // Also read-only from Lua, as no setter is registered for Privilege.
                    translator.Push(L, gen_to_be_invoked.Privilege);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PrivilegeDic(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                    // Pushes the dictionary object itself. Its matching setter below replaces the
                    // whole dictionary rather than editing entries.
                    translator.Push(L, gen_to_be_invoked.PrivilegeDic);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PrivilegeDescribeDic(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                    // Values are lists of strings keyed by int, per the setter's declared type.
                    translator.Push(L, gen_to_be_invoked.PrivilegeDescribeDic);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PrivilegeRewardDic(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                    // Values are IxdeZo.Data.PrivilegeRewardInfo keyed by int, per the setter's
                    // declared type.
                    translator.Push(L, gen_to_be_invoked.PrivilegeRewardDic);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_UserPrivilege(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                    // Pairs with _s_set_UserPrivilege, which takes an ObscuredInt from Lua.
                    translator.Push(L, gen_to_be_invoked.UserPrivilege);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_currentMoney(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                    // The lowercase name is a separate member from CurrentMoney and, unlike it,
                    // also has a setter.
                    translator.Push(L, gen_to_be_invoked.currentMoney);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PrivilegeDic(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                // Replaces the manager's dictionary with the slot-2 value, converted to
                // Dictionary<int, PrivilegeDataInfo>. Nothing is pushed, so it returns 0.
                gen_to_be_invoked.PrivilegeDic = (System.Collections.Generic.Dictionary<int, IxdeZo.Data.PrivilegeDataInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, IxdeZo.Data.PrivilegeDataInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PrivilegeDescribeDic(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                // Same whole-reference replacement, converting slot 2 to Dictionary<int,
                // List<string>>.
                gen_to_be_invoked.PrivilegeDescribeDic = (System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<string>>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PrivilegeRewardDic(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                // Same pattern, converting slot 2 to Dictionary<int, PrivilegeRewardInfo>.
                gen_to_be_invoked.PrivilegeRewardDic = (System.Collections.Generic.Dictionary<int, IxdeZo.Data.PrivilegeRewardInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, IxdeZo.Data.PrivilegeRewardInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_UserPrivilege(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                // ObscuredInt is a struct, so it is read with the typed Get overload into an out
                // variable rather than cast from GetObject, then assigned.
                CodeStage.AntiCheat.ObscuredTypes.ObscuredInt gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.UserPrivilege = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_currentMoney(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PrivilegeManager gen_to_be_invoked = (IxdeZo.Data.PrivilegeManager)translator.FastGetCSObj(L, 1);
                // Same typed ObscuredInt read as UserPrivilege, written to the lowercase
                // currentMoney member.
                CodeStage.AntiCheat.ObscuredTypes.ObscuredInt gen_value;translator.Get(L, 2, out gen_value);
				gen_to_be_invoked.currentMoney = gen_value;
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        
        
    }
}
