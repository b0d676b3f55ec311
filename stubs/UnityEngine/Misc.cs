// Stand-in for UnityEngine's Application, Debug, PlayerPrefs, SystemInfo, Input, KeyCode and Screen on a desktop
// player: the platform is RuntimePlatform.LinuxPlayer, so the code's Android/iOS branches stay off.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using LitJson;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16
    }

    public static class Application
    {
        static string persistent;

        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

        // Paces Player.RunFor; -1 (unset) runs at 60 frames a second.
        public static int targetFrameRate { get; set; } = -1;

        // The game output directory, where the game project copies AssetBundles/ (AssetBundleManager loads
        // streamingAssetsPath + "/AssetBundles/<bundle>").
        public static string streamingAssetsPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }

        // Where PlayerPrefs are kept. Settable by the host or a test (before the first PlayerPrefs use); by default
        // a folder under the user's local data directory (or the current directory when there is none).
        public static string persistentDataPath
        {
            get
            {
                if (persistent == null)
                {
                    string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    persistent = Path.Combine(string.IsNullOrEmpty(baseDir) ? Directory.GetCurrentDirectory() : baseDir, "UnityPlayer", "Game");
                }
                return persistent;
            }
            set { persistent = value; }
        }

        // Ends the player: at the end of the current frame, or at once when called between frames.
        public static void Quit() { Player.RequestQuit(); }
    }

    public class Logger
    {
        public bool logEnabled { get; set; } = true;
    }

    // Log lines go to standard error; Debug.logger.logEnabled = false silences them.
    public static class Debug
    {
        public static Logger logger { get; } = new Logger();

        static void Write(string prefix, object message)
        {
            if (logger.logEnabled) Console.Error.WriteLine(prefix + (message ?? "Null"));
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception exception) { Write("Exception: ", exception); }
    }

    // Kept as JSON in <persistentDataPath>/PlayerPrefs.json: read at first use, written on Save and on quit.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                {
                    JsonData data = JsonMapper.ToObject(File.ReadAllText(FilePath));
                    foreach (string kind in new[] { "int", "float", "string" })
                    {
                        if (!data.ContainsKey(kind)) continue;
                        JsonData part = data[kind];
                        foreach (string key in part.Keys)
                        {
                            JsonData v = part[key];
                            if (kind == "int") values[key] = (int)v;
                            else if (kind == "float") values[key] = (float)(v.IsDouble ? (double)v : v.IsLong ? (long)v : (int)v);
                            else values[key] = (string)v;
                        }
                    }
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void SetInt(string key, int value) { Values[key] = value; }
        public static void SetFloat(string key, float value) { Values[key] = value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void Save()
        {
            if (values == null) return;
            var sb = new StringBuilder();
            var writer = new JsonWriter(sb);
            writer.WriteObjectStart();
            foreach (string kind in new[] { "int", "float", "string" })
            {
                writer.WritePropertyName(kind);
                writer.WriteObjectStart();
                foreach (var pair in values)
                {
                    if (kind == "int" && pair.Value is int i) { writer.WritePropertyName(pair.Key); writer.Write(i); }
                    else if (kind == "float" && pair.Value is float f) { writer.WritePropertyName(pair.Key); writer.Write((double)f); }
                    else if (kind == "string" && pair.Value is string s) { writer.WritePropertyName(pair.Key); writer.Write(s); }
                }
                writer.WriteObjectEnd();
            }
            writer.WriteObjectEnd();
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, sb.ToString());
        }
    }

    public static class SystemInfo
    {
        static string id;

        // Stable per machine and user (a SHA-1 in hex, as Unity's desktop players give); settable by the host/tests.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (id == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return id;
            }
            set { id = value; }
        }
    }

    // Keys come from the typed `key KEYCODE` command (Commands.cs): down for one frame. There is no mouse.
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static void PressKey(KeyCode key) { down.Add(key); }

        internal static void EndFrame() { down.Clear(); }

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, Menu = 319
    }

    public static class Screen
    {
        public static int width { get; } = 1280;
        public static int height { get; } = 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
