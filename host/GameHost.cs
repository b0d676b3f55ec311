// The program's start on the engine stand-in: does Unity's part. It registers the builders of the scenes the
// code loads (Splash, then Main) with the engine's SceneManager, applies the settings from the command line and
// loads the first scene. Tests call the same methods to build the same scenes.
//
// The builders add the game's scene components by type and set their public fields directly; only the private
// [SerializeField] fields that a scene would fill (SplashSceneManager's, BGMManager's) are set through reflection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using IxdeZo;
using IxdeZo.Data;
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
    //   --activity BUTTON[=DISCOUNT]  with --serve: also run that activity of the server's OptionalActivities (a
    //                        double or a discount, with its price factor, e.g. btn_geniusTence=0.8); may repeat
    public class HostSettings
    {
        public string DistrictListUri;
        public string ServerUri;
        public string DeviceId;
        public string DataPath;
        public int? ServePort;
        public List<string> Activities = new List<string>();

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
                    case "--activity": s.Activities.Add(value); i++; break;
                    case "--serve":
                        s.ServePort = value != null ? int.Parse(value, CultureInfo.InvariantCulture) : 0;
                        if (value != null) i++;
                        break;
                    default: throw new ArgumentException("unknown option " + args[i] + " (--district-list URL, --server URL, --device-id ID, --data-path DIR, --serve [PORT], --activity BUTTON[=DISCOUNT])");
                }
            }
            return s;
        }
    }

    public static class GameHost
    {
        // Sets what the settings name.
        public static void Apply(HostSettings settings)
        {
            if (settings.DataPath != null) Application.persistentDataPath = settings.DataPath;
            if (settings.DeviceId != null) SystemInfo.deviceUniqueIdentifier = settings.DeviceId;
            if (settings.DistrictListUri != null) DistrictManager.DistrictListUri = settings.DistrictListUri;
            if (settings.ServerUri != null) ServerManager.ServerUri = settings.ServerUri;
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
            var splash = manager.AddComponent<SplashSceneManager>();
            Set(splash, "UI", ui);
            Set(splash, "splashImage", splashImage);
            manager.SetActive(true);

            new GameObject("DataAnalysisManager").AddComponent<DataAnalysisManager>();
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
            var entry = root.AddComponent<GameEntry>();
            entry.DefaultFont = new Font();
            entry.VersionName = GameManager.LocalVersionName;
            root.SetActive(true);

            var gameManager = new GameObject("GameManager");
            gameManager.AddComponent<GameManager>();
            gameManager.AddComponent<CheatDeteManager>();

            var bgm = new GameObject("BGMManager");
            bgm.SetActive(false);
            foreach (string child in new[] { "Pre_BGM", "BGM1", "BGM2", "BGM3", "BossFight1", "BossFight2", "BossFight3", "WinBGM" })
            {
                var source = new GameObject(child);
                source.transform.SetParent(bgm.transform);
                source.AddComponent<AudioSource>();
            }
            Set(bgm.AddComponent<BGMManager>(), "WinBGM", bgm.transform.Find("WinBGM").GetComponent<AudioSource>());
            bgm.SetActive(true);

            new GameObject("MMSDKBrige").AddComponent<MMSDKBrige>();
            new GameObject("SDKMessageManager").AddComponent<SDKMessageManager>();
        }

        // Sets a private [SerializeField] field of the component's own type (as a scene's serialized value would).
        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
