// Stand-in for UnityEngine.Resources, AssetBundle and TextAsset over the files the game ships with:
// <game output dir>/Resources/<path>.prefab is a view (JSON prefab, see Prefab.cs) loaded as a GameObject asset
// (not in a scene; Instantiate makes the live copy); any other file <path>.* is a TextAsset. An asset bundle is a
// folder (<output dir>/AssetBundles/<bundle>/) whose files are its assets, found by name without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        internal TextAsset(byte[] bytes, string name) { data = bytes; this.name = name; }

        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public byte[] bytes { get { return data; } }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object asset) && asset) return asset;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            asset = Directory.Exists(dir) ? LoadFile(dir, Path.GetFileName(path)) : null;
            if (asset != null) loaded[path] = asset;
            return asset;
        }

        public static T Load<T>(string path) where T : Object { return AsType<T>(Load(path)); }

        internal static T AsType<T>(Object asset) where T : Object
        {
            if (asset is T t) return t;
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            return null;
        }

        // Loads the file named `name` (any extension) in `dir`: a view or a text asset.
        internal static Object LoadFile(string dir, string name)
        {
            foreach (string file in Directory.GetFiles(dir))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(file), name, StringComparison.OrdinalIgnoreCase)
                    && !string.Equals(Path.GetFileName(file), name, StringComparison.OrdinalIgnoreCase)) continue;
                if (file.EndsWith(".prefab", StringComparison.OrdinalIgnoreCase)) return PrefabSerializer.Load(File.ReadAllText(file));
                return new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
            }
            return null;
        }
    }

    public class AssetBundle : Object
    {
        readonly string folder;
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        AssetBundle(string folder) { this.folder = folder; name = Path.GetFileName(folder); }

        // The path names the bundle's folder (Application.streamingAssetsPath + "/AssetBundles/<bundle>").
        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle(path.TrimEnd('/', '\\'));
        }

        public Object LoadAsset(string name)
        {
            if (assets.TryGetValue(name, out Object asset) && asset) return asset;
            asset = Resources.LoadFile(folder, Path.GetFileNameWithoutExtension(name));
            if (asset != null) assets[name] = asset;
            return asset;
        }

        public T LoadAsset<T>(string name) where T : Object { return Resources.AsType<T>(LoadAsset(name)); }
    }
}
