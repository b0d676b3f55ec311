/*
 * Exposes three game types to Lua through xLua: a data-change event manager, a hero and a monster.
 * Each wrapper's __Register fills the object metatable with method, getter and setter callbacks,
 * then fills the class table with a constructor and an UnderlyingSystemType field, so it has to
 * run for a Lua state before scripts use that type there. Every callback finds the
 * ObjectTranslator bound to the Lua state, reads the target object from stack slot 1 and any
 * arguments from the slots after it, calls the C# member, and returns how many values it pushed.
 * C# exceptions thrown inside the try blocks are caught and re-raised as Lua errors carrying the
 * exception text.
 */
namespace XLua.CSObjectWrap
{
    using System;
	using XLua;
    using RealStatePtr = System.IntPtr;
    using LuaAPI = XLua.LuaDLL.Lua;

    /// <summary>
    /// Lua binding for IxdeZo.Data.UserDataEventManager, giving scripts a way to report a value
    /// change and to add or remove ValueChangeEvent handlers.
    /// </summary>
    public class IxdeZoDataUserDataEventManagerWrap 
    {
        public IxdeZoDataUserDataEventManagerWrap() {}
        
        /// <summary>
        /// Begin/End pairs must bracket their Register calls, because the Begin call sets up the
        /// table that the following RegisterFunc and RegisterObject calls write into, and the End
        /// call installs it for the type.
        /// </summary>
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            // The counts passed here size the tables and match what follows: 0 metamethods, 2
            // methods (OnValueChange and ValueChangeEvent), 0 getters, 0 setters. They should
            // change together with the RegisterFunc lines below.
            Utils.BeginObjectRegister(typeof(IxdeZo.Data.UserDataEventManager), L, objectTranslator, 0, 2, 0, 0, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "OnValueChange", _m_OnValueChange);
            // The event is registered as a method, so Lua adds or removes handlers by calling it
            // with an operator string and a function rather than with += or -=.
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "ValueChangeEvent", _e_ValueChangeEvent);
            Utils.EndObjectRegister(typeof(IxdeZo.Data.UserDataEventManager), L, objectTranslator, null, null, null, null, null);
            // The class table gets one field (UnderlyingSystemType) and no static getters or
            // setters; __CreateInstance becomes the callable used to construct new instances from
            // Lua.
            Utils.BeginClassRegister(typeof(IxdeZo.Data.UserDataEventManager), L, __CreateInstance, 1, 0, 0);
            Utils.RegisterObject(L, objectTranslator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Data.UserDataEventManager));
            
			
			Utils.EndClassRegister(typeof(IxdeZo.Data.UserDataEventManager), L, objectTranslator);
        }
		
		/// <summary>
		/// The attribute marks the static method as a native callback so ahead-of-time compiled
		/// builds can hand it to the Lua library as a function pointer.
		/// </summary>
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // Construction only proceeds when the stack holds exactly one value; calls that
                // pass constructor arguments fall through to the invalid-arguments error below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    IxdeZo.Data.UserDataEventManager gen_ret = new IxdeZo.Data.UserDataEventManager();
                    // The new object is pushed as userdata, and returning 1 tells Lua there is one
                    // result.
                    objectTranslator.Push(L, gen_ret);
                    
                    return 1;
                }
            }
            catch(System.Exception gen_e) {
                // Converting to a Lua error keeps the C# exception from unwinding through native
                // Lua frames; the message carries the full exception text.
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to IxdeZo.Data.UserDataEventManager constructor!");
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_OnValueChange(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            // Slot 1 holds the object the method was called on, as with a colon call in Lua.
            IxdeZo.Data.UserDataEventManager gen_to_be_invoked = (IxdeZo.Data.UserDataEventManager)objectTranslator.FastGetCSObj(L, 1);
            try {
                {
                    // Old and new values are taken as plain object, so any Lua value the
                    // translator can convert is accepted, including nil.
                    object _old = objectTranslator.GetObject(L, 2, typeof(object));
                    object _new = objectTranslator.GetObject(L, 3, typeof(object));
                    // The key is read from slot 4 as a string.
                    string _key = LuaAPI.lua_tostring(L, 4);
                    
                    gen_to_be_invoked.OnValueChange( _old, _new, _key );
                    
                    
                    
                    // Returning 0 means no values are pushed back to Lua; OnValueChange's own
                    // result, if any, is not passed on.
                    return 0;
                }
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _e_ValueChangeEvent(RealStatePtr L)
        {
            ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
		    int gen_param_count = LuaAPI.lua_gettop(L);
            IxdeZo.Data.UserDataEventManager gen_to_be_invoked = (IxdeZo.Data.UserDataEventManager)objectTranslator.FastGetCSObj(L, 1);
            try {
                // The function in slot 3 is turned into a ValueChangeDelete delegate before the
                // operator is checked, so a missing or non-function third argument fails with its
                // own message.
                FensaVel.ValueChangeDelete gen_delegate = objectTranslator.GetDelegate<FensaVel.ValueChangeDelete>(L, 3);
				
                if (gen_delegate == null) {
                    return LuaAPI.luaL_error(L, "#3 need FensaVel.ValueChangeDelete!");
                }
                
                // Any other argument count skips both branches and ends in the invalid-arguments
                // error.
                if (gen_param_count == 3)
                {
                    System.IntPtr gen_op_len;
                    System.IntPtr gen_op_str = LuaAPI.lua_tolstring(L, 2, out gen_op_len);
                    
                    // The operator must be a string of exactly one byte; a longer string such as
                    // "+=" or a non-string leaves gen_op_str zero or the length above 1 and falls
                    // through to the error.
                    if (gen_op_str != System.IntPtr.Zero && gen_op_len.ToInt32() == 1)
                    {
                        byte gen_op = System.Runtime.InteropServices.Marshal.ReadByte(gen_op_str);
                        
                        // 43 is the ASCII code for '+', so this branch subscribes the delegate.
                        if (gen_op == 43)
                        {
                            gen_to_be_invoked.ValueChangeEvent += gen_delegate;
                            return 0;
                        }
                        
                        
                        // 45 is the ASCII code for '-', so this branch removes the delegate.
                        // Removal looks for a handler equal to the one just converted from slot 3.
                        if (gen_op == 45)
                        {
                            gen_to_be_invoked.ValueChangeEvent -= gen_delegate;
                            return 0;
                        }
                    }
                    
                }
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            // Reached for a wrong argument count or an operator other than a single '+' or '-';
            // luaL_error raises the Lua error.
            LuaAPI.luaL_error(L, "invalid arguments to IxdeZo.Data.UserDataEventManager.ValueChangeEvent!");
            return 0;
        }
    }
    
    /// <summary>
    /// Lua binding for IxdeZo.Role.Hero with two instance methods, five readable properties and
    /// four writable ones; TeamID is readable only.
    /// </summary>
    public class IxdeZoRoleHeroWrap 
    {
        public IxdeZoRoleHeroWrap() {}
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            // Counts match the registrations below: 0 metamethods, 2 methods, 5 getters, 4
            // setters.
            Utils.BeginObjectRegister(typeof(IxdeZo.Role.Hero), L, objectTranslator, 0, 2, 5, 4, -1);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetMainHero", _m_SetMainHero);
            Utils.RegisterFunc(L, Utils.METHOD_IDX, "SetFollowHero", _m_SetFollowHero);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TeamID", _g_get_TeamID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsMainHero", _g_get_IsMainHero);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsFriendHero", _g_get_IsFriendHero);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsGhostHero", _g_get_IsGhostHero);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "OwnerName", _g_get_OwnerName);
            
			// Setters are keyed by the same property names as the getters, so a Lua assignment
			// such as hero.IsMainHero = true reaches the matching setter below.
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsMainHero", _s_set_IsMainHero);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsFriendHero", _s_set_IsFriendHero);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsGhostHero", _s_set_IsGhostHero);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "OwnerName", _s_set_OwnerName);
            
			Utils.EndObjectRegister(typeof(IxdeZo.Role.Hero), L, objectTranslator, null, null, null, null, null);

            // As with the other wrappers, the class table gets only UnderlyingSystemType plus the
            // constructor callable.
            Utils.BeginClassRegister(typeof(IxdeZo.Role.Hero), L, __CreateInstance, 1, 0, 0);
            Utils.RegisterObject(L, objectTranslator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Role.Hero));
            
			
			Utils.EndClassRegister(typeof(IxdeZo.Role.Hero), L, objectTranslator);
        }
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // Only a call with exactly one stack value builds a Hero; any extra argument is
                // rejected below.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    IxdeZo.Role.Hero gen_ret = new IxdeZo.Role.Hero();
                    objectTranslator.Push(L, gen_ret);
                    
                    return 1;
                }
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to IxdeZo.Role.Hero constructor!");
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetMainHero(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            // The object is read before the try block, so this step is not covered by the catch
            // below.
            IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
            try {
                {
                    
                    // SetMainHero takes no arguments, so nothing beyond slot 1 is read and Lua
                    // gets no return values.
                    gen_to_be_invoked.SetMainHero(  );
                    
                    
                    
                    return 0;
                }
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _m_SetFollowHero(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
            try {
                {
                    
                    // Like SetMainHero, this reads only slot 1 and pushes nothing.
                    gen_to_be_invoked.SetFollowHero(  );
                    
                    
                    
                    return 0;
                }
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            
        }
        
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_TeamID(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // Getters receive the object in slot 1 and push exactly one value, so each returns
                // 1.
                IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
			
                // TeamID is pushed as a Lua integer.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.TeamID);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsMainHero(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
			
                // Pushed as a Lua boolean.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsMainHero);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsFriendHero(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
			
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsFriendHero);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsGhostHero(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
			
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsGhostHero);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_OwnerName(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
			
                // The name is pushed as a Lua string.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.OwnerName);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_IsMainHero(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
                // Setters take the new value from slot 2. lua_toboolean follows Lua truthiness:
                // nil and false give false, and every other value, including 0 and the empty
                // string, gives true.
                gen_to_be_invoked.IsMainHero = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_IsFriendHero(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
                gen_to_be_invoked.IsFriendHero = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_IsGhostHero(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
                gen_to_be_invoked.IsGhostHero = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_OwnerName(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Hero gen_to_be_invoked = (IxdeZo.Role.Hero)objectTranslator.FastGetCSObj(L, 1);
                // The new name is read from slot 2 as a string.
                gen_to_be_invoked.OwnerName = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
    
    /// <summary>
    /// Lua binding for IxdeZo.Role.Monster, with no methods, four readable properties and three
    /// writable ones; TeamID is readable only.
    /// </summary>
    public class IxdeZoRoleMonsterWrap 
    {
        public IxdeZoRoleMonsterWrap() {}
        
        public static void __Register(System.IntPtr L)
        {
            ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            // Counts match the registrations below: 0 metamethods, 0 methods, 4 getters, 3
            // setters.
            Utils.BeginObjectRegister(typeof(IxdeZo.Role.Monster), L, objectTranslator, 0, 0, 4, 3, -1);
            
            
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "TeamID", _g_get_TeamID);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "ExtraFx", _g_get_ExtraFx);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "IsBoss", _g_get_IsBoss);
            Utils.RegisterFunc(L, Utils.GETTER_IDX, "OwnerName", _g_get_OwnerName);
            
			Utils.RegisterFunc(L, Utils.SETTER_IDX, "ExtraFx", _s_set_ExtraFx);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "IsBoss", _s_set_IsBoss);
            Utils.RegisterFunc(L, Utils.SETTER_IDX, "OwnerName", _s_set_OwnerName);
            
			Utils.EndObjectRegister(typeof(IxdeZo.Role.Monster), L, objectTranslator, null, null, null, null, null);

            // Registers the constructor callable and the single UnderlyingSystemType class field.
            Utils.BeginClassRegister(typeof(IxdeZo.Role.Monster), L, __CreateInstance, 1, 0, 0);
            Utils.RegisterObject(L, objectTranslator, Utils.CLS_IDX, "UnderlyingSystemType", typeof(IxdeZo.Role.Monster));
            
			
			Utils.EndClassRegister(typeof(IxdeZo.Role.Monster), L, objectTranslator);
        }
		
		[MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int __CreateInstance(RealStatePtr L)
        {
            ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                // A Monster is created only when the stack holds exactly one value.
                if (LuaAPI.lua_gettop(L) == 1)
                {
                    IxdeZo.Role.Monster gen_ret = new IxdeZo.Role.Monster();
                    objectTranslator.Push(L, gen_ret);
                    
                    return 1;
                }
            }
            catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return LuaDLL.Lua.luaL_error(L, "invalid arguments to IxdeZo.Role.Monster constructor!");
            
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_TeamID(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Monster gen_to_be_invoked = (IxdeZo.Role.Monster)objectTranslator.FastGetCSObj(L, 1);
			
                // TeamID is pushed as a Lua integer, as in the Hero wrapper.
                LuaAPI.xlua_pushinteger(L, gen_to_be_invoked.TeamID);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_ExtraFx(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Monster gen_to_be_invoked = (IxdeZo.Role.Monster)objectTranslator.FastGetCSObj(L, 1);
			
                // ExtraFx is a MonsterExtraFx, so it goes through the translator's general Push
                // rather than a primitive push call.
                objectTranslator.Push(L, gen_to_be_invoked.ExtraFx);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_IsBoss(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Monster gen_to_be_invoked = (IxdeZo.Role.Monster)objectTranslator.FastGetCSObj(L, 1);
			
                // Pushed as a Lua boolean.
                LuaAPI.lua_pushboolean(L, gen_to_be_invoked.IsBoss);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _g_get_OwnerName(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Monster gen_to_be_invoked = (IxdeZo.Role.Monster)objectTranslator.FastGetCSObj(L, 1);
			
                // Pushed as a Lua string.
                LuaAPI.lua_pushstring(L, gen_to_be_invoked.OwnerName);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 1;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_ExtraFx(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Monster gen_to_be_invoked = (IxdeZo.Role.Monster)objectTranslator.FastGetCSObj(L, 1);
                // The translator converts the Lua value in slot 2 into a MonsterExtraFx before it
                // is assigned; a conversion failure that throws is reported through the catch
                // below.
                IxdeZo.Role.Monster.MonsterExtraFx gen_value;objectTranslator.Get(L, 2, out gen_value);
				gen_to_be_invoked.ExtraFx = gen_value;
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_IsBoss(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Monster gen_to_be_invoked = (IxdeZo.Role.Monster)objectTranslator.FastGetCSObj(L, 1);
                // Same Lua truthiness as the Hero flags: only nil and false clear IsBoss.
                gen_to_be_invoked.IsBoss = LuaAPI.lua_toboolean(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
        
        [MonoPInvokeCallbackAttribute(typeof(LuaDLL.lua_CSFunction))]
        static int _s_set_OwnerName(RealStatePtr L)
        {
			ObjectTranslator objectTranslator = ObjectTranslatorPool.Instance.Find(L);
            try {
                IxdeZo.Role.Monster gen_to_be_invoked = (IxdeZo.Role.Monster)objectTranslator.FastGetCSObj(L, 1);
                // The name comes from slot 2 as a string.
                gen_to_be_invoked.OwnerName = LuaAPI.lua_tostring(L, 2);
            } catch(System.Exception gen_e) {
                return LuaDLL.Lua.luaL_error(L, "c# exception:" + gen_e);
            }
            return 0;
        }
    }
    
}
