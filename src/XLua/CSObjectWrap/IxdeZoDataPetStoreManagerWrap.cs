/*
 * Connects Lua scripts to IxdeZo.Data.PetStoreManager. __Register runs once per Lua state and
 * installs two callbacks, one getter and one setter on the instance tables, plus a constructor and
 * an UnderlyingSystemType field on the class table. Each callback reads its arguments from the Lua
 * stack, with the C# instance in slot 1. It then calls the matching member and pushes any result.
 * Any C# exception becomes a Lua error instead.
 */
using System;
using UnityEngine;
using LuaAPI = XLua.LuaDLL.Lua;
using RealStatePtr = System.IntPtr;

namespace XLua.CSObjectWrap
{
    /// <summary>
    /// Lua-facing binding for IxdeZo.Data.PetStoreManager; every callback takes the Lua state and
    /// returns how many values it leaves on the Lua stack.
    /// </summary>
    public class IxdeZoDataPetStoreManagerWrap 
    {
        public static void __Register(System.IntPtr L)
        {
            // Each Lua state has its own ObjectTranslator, found in the pool by the state pointer;
            // every callback below repeats this lookup instead of keeping a reference.
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
			// The arguments 0, 2, 1, 1 match the registrations that follow: no metamethods, two
			// methods, one getter and one setter. Keep them in step when adding members. All
			// RegisterFunc calls must sit between this call and EndObjectRegister.
			Utils.BeginObjectRegister(typeof(IxdeZo.Data.PetStoreManager), L, translator, 0, 2, 1, 1, -1);
			
			
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "InitLocalData", _m_InitLocalData);
			Utils.RegisterFunc(L, Utils.METHOD_IDX, "SellItem", _m_SellItem);
			
			
			Utils.RegisterFunc(L, Utils.GETTER_IDX, "PetStoreItemList", _g_get_PetStoreItemList);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "PetStoreItemList", _s_set_PetStoreItemList);
            
			
			Utils.EndObjectRegister(typeof(IxdeZo.Data.PetStoreManager), L, translator, null, null,
			    null, null, null);

            // __CreateInstance becomes the constructor for the class table. The 1, 0, 0 match one
            // class field, no static getters and no static setters.
            Utils.BeginClassRegister(typeof(IxdeZo.Data.PetStoreManager), L, __CreateInstance, 1, 0, 0);
            
			
			
			// This is the single class field counted above: the System.Type itself, readable from
			// Lua.
			Utils.RegisterObject(L, translator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Data.PetStoreManager));
			
			
			Utils.EndClassRegister(typeof(IxdeZo.Data.PetStoreManager), L, translator);
        }

        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            
            try {
                
                // Slot 1 holds the class table the call was made on, so a count of exactly 1 means
                // Lua passed no constructor arguments. Any other count falls through to the error
                // below.
                if(LuaAPI.lua_gettop(L) == 1)
                {
                    
                    IxdeZo.Data.PetStoreManager gen_ret = new IxdeZo.Data.PetStoreManager();
                    translator.Push(L, gen_ret);
                    return 1;
                }
                
            }
            catch(System.Exception gen_e) {
                // luaL_error raises a Lua error that carries the exception text, so the failure
                // reaches the Lua caller rather than leaving this callback as a C# exception.
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            // Only reached when arguments were given, because the parameterless constructor is the
            // only one bound.
            return LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.PetStoreManager constructor!");
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_InitLocalData(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            // With colon syntax (obj:InitLocalData()) the receiver lands in slot 1, so the
            // instance is always read from there.
            IxdeZo.Data.PetStoreManager gen_to_be_invoked = (IxdeZo.Data.PetStoreManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                gen_to_be_invoked.InitLocalData(  );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _m_SellItem(RealStatePtr L)
        {
            
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Data.PetStoreManager gen_to_be_invoked = (IxdeZo.Data.PetStoreManager)translator.FastGetCSObj(L, 1);
            
            
            try {
                
                // The item comes from slot 2, converted to StoreItemInfo by the translator.
                // Nothing checks the stack count first.
                IxdeZo.Data.StoreItemInfo _storeItemInfo = (IxdeZo.Data.StoreItemInfo)translator.GetObject(L, 2, typeof(IxdeZo.Data.StoreItemInfo));
                gen_to_be_invoked.SellItem( _storeItemInfo );
                
                
                
                return 0;
            } catch (System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _g_get_PetStoreItemList(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PetStoreManager gen_to_be_invoked = (IxdeZo.Data.PetStoreManager)translator.FastGetCSObj(L, 1);
                    // Getters leave exactly one value on the stack, so this path returns 1.
                    translator.Push(L, gen_to_be_invoked.PetStoreItemList);
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(XLua.LuaDLL.lua_CSFunction))]
        static int _s_set_PetStoreItemList(RealStatePtr L)
        {
            ObjectTranslator translator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Data.PetStoreManager gen_to_be_invoked = (IxdeZo.Data.PetStoreManager)translator.FastGetCSObj(L, 1);
                // Assignment replaces the manager's whole dictionary with the converted slot-2
                // value; setters push nothing and return 0.
                gen_to_be_invoked.PetStoreItemList = (System.Collections.Generic.Dictionary<int, PetStoreItemInfo>)translator.GetObject(L, 2, typeof(System.Collections.Generic.Dictionary<int, PetStoreItemInfo>));
            } catch(System.Exception gen_e) {
                return LuaAPI.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        
        
    }
}
