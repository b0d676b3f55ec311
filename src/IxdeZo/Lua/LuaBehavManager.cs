/*
 * Owns one shared Lua environment. It is created on init with a loader that reads scripts from the
 * asset bundle, ticked every frame and disposed on destroy. DoHotFix loads the HotFix module
 * through that loader.
 */
using IxdeZo;
using IxdeZo.AB;
using XLua;
using UnityEngine;

namespace IxdeZo.Lua
{
    public class LuaBehavManager : MonoSingleton<LuaBehavManager>
    {

        public LuaEnv SharedLuaEnv;

        protected override void OnInit()
        {
            base.OnInit();
            SharedLuaEnv = new LuaEnv();
            // require resolves module names through this loader, so DoHotFix depends on it being
            // registered.
            SharedLuaEnv.AddLoader(ResourceLoader);
        }

        public void DoHotFix()
        {
            SharedLuaEnv.DoString("require 'HotFix'");
        }

        // Update is called once per frame
        void Update()
        {
            if (SharedLuaEnv != null)
            {
                SharedLuaEnv.Tick();
            }
        }

        void OnDestroy()
        {
            SharedLuaEnv.Dispose();
        }

        byte[] ResourceLoader(ref string fileName)
        {
            // The module name passed to require is used as the asset name in the bundle.
            var lua = AssetBundleManager.Instance.AssetBundleData.LoadAsset<TextAsset>(fileName);
            return lua.bytes;
        }
    }
}
