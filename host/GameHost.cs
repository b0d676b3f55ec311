// The program's start on the engine stand-in: does Unity's part. It registers the builders of the scenes the
// code loads (Splash, then Main) with the engine's SceneManager, applies the settings from the command line and
// loads the first scene. Tests call the same methods to build the same scenes.
//
// The game's own scene components are looked up by name in Assembly-CSharp, so a builder keeps working while a
// type is still kept out of the build (that object is then built without it) and picks the type up once it is in.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    // Settings from the command line:
    //   --district-list URL  the district list's address (DistrictManager.DistrictListUri)
    //   --server URL         the game server's WebSocket address (ServerManager.ServerUri)
    //   --device-id ID       the device id (SystemInfo.deviceUniqueIdentifier)
    //   --data-path DIR      where PlayerPrefs are kept (Application.persistentDataPath)
    //   --serve [PORT]       also start the stand-in game server in this process on 127.0.0.1 (0 or no port = a
    //                        free port); the two addresses default to it
    public class HostSettings
    {
        public string DistrictListUri;
        public string ServerUri;
        public string DeviceId;
        public string DataPath;
        public int? ServePort;

        public static HostSettings Parse(string[] args)
        {
            var s = new HostSettings();
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length && !args[i + 1].StartsWith("--") ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--district-list": s.DistrictListUri = value; i++; break;
                    case "--server": s.ServerUri = value; i++; break;
                    case "--device-id": s.DeviceId = value; i++; break;
                    case "--data-path": s.DataPath = value; i++; break;
                    case "--serve":
                        s.ServePort = value != null ? int.Parse(value, CultureInfo.InvariantCulture) : 0;
                        if (value != null) i++;
                        break;
                    default: throw new ArgumentException("unknown option " + args[i] + " (--district-list URL, --server URL, --device-id ID, --data-path DIR, --serve [PORT])");
                }
            }
            return s;
        }
    }

    public static class GameHost
    {
        static Assembly game;

        public static Assembly GameAssembly { get { return game ?? (game = Assembly.Load("Assembly-CSharp")); } }

        // Sets what the settings name; a game field that is not in the build yet is left alone.
        public static void Apply(HostSettings settings)
        {
            if (settings.DataPath != null) Application.persistentDataPath = settings.DataPath;
            if (settings.DeviceId != null) SystemInfo.deviceUniqueIdentifier = settings.DeviceId;
            if (settings.DistrictListUri != null) SetStatic("IxdeZo.Data.DistrictManager", "DistrictListUri", settings.DistrictListUri);
            if (settings.ServerUri != null) SetStatic("IxdeZo.ServerManager", "ServerUri", settings.ServerUri);
        }

        public static void RegisterScenes()
        {
            SceneManager.RegisterScene("Splash", BuildSplash);
            SceneManager.RegisterScene("Main", BuildMain);
        }

        // Hooks NGUI's click/type/screen handlers into the engine's Commands, registers the scenes and loads the
        // first; the player builds it in its next frame.
        public static void Start()
        {
            NGUIDevice.Register();
            RegisterScenes();
            SceneManager.LoadScene("Splash");
        }

        // Splash: the splash UI with its image, the object with SplashSceneManager, and the analytics manager
        // (which keeps itself over scene loads).
        static void BuildSplash()
        {
            var ui = new GameObject("SplashUI");
            var image = new GameObject("SplashImage");
            image.transform.SetParent(ui.transform);
            var splashImage = image.AddComponent<UnityEngine.UI.Image>();

            var manager = new GameObject("SplashSceneManager");
            manager.SetActive(false);
            Component splash = Add(manager, "SplashSceneManager");
            Set(splash, "UI", ui);
            Set(splash, "splashImage", splashImage);
            manager.SetActive(true);

            Add(new GameObject("DataAnalysisManager"), "DataAnalysisManager");
        }

        // Main: "UIRoot" with GameEntry and the NGUI root and panel, its "UICamera"; the game manager with the cheat
        // handler; the background music with its sources; the SDK bridge and the SDK message receiver.
        static void BuildMain()
        {
            var root = new GameObject("UIRoot");
            root.SetActive(false);
            root.AddComponent<UIRoot>();
            root.AddComponent<UIPanel>();
            var camera = new GameObject("UICamera");
            camera.transform.SetParent(root.transform);
            camera.AddComponent<UnityEngine.Camera>();
            camera.AddComponent<UICamera>();
            Component entry = Add(root, "IxdeZo.GameEntry");
            Set(entry, "DefaultFont", new Font());
            Set(entry, "VersionName", GetStatic("IxdeZo.GameManager", "LocalVersionName"));
            root.SetActive(true);

            var gameManager = new GameObject("GameManager");
            Add(gameManager, "IxdeZo.GameManager");
            Add(gameManager, "IxdeZo.CheatDeteManager");

            var bgm = new GameObject("BGMManager");
            bgm.SetActive(false);
            foreach (string child in new[] { "Pre_BGM", "BGM1", "BGM2", "BGM3", "BossFight1", "BossFight2", "BossFight3", "WinBGM" })
            {
                var source = new GameObject(child);
                source.transform.SetParent(bgm.transform);
                source.AddComponent<AudioSource>();
            }
            Set(Add(bgm, "BGMManager"), "WinBGM", bgm.transform.Find("WinBGM").GetComponent<AudioSource>());
            bgm.SetActive(true);

            Add(new GameObject("MMSDKBrige"), "MMSDKBrige");
            Add(new GameObject("SDKMessageManager"), "SDKMessageManager");
        }

        // Adds the game's component of that full name, if the type is in the build.
        public static Component Add(GameObject go, string typeName)
        {
            Type type = GameAssembly.GetType(typeName);
            return type == null ? null : go.AddComponent(type);
        }

        // Sets a field of any visibility (as a scene's serialized value would); nothing when the component is missing.
        public static void Set(object target, string field, object value)
        {
            if (target == null) return;
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) { f.SetValue(target, value); return; }
            }
        }

        static void SetStatic(string typeName, string field, object value)
        {
            GameAssembly.GetType(typeName)?.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.SetValue(null, value);
        }

        static object GetStatic(string typeName, string field)
        {
            return GameAssembly.GetType(typeName)?.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)?.GetValue(null);
        }
    }
}
