// Stand-in for the Unity engine: Resources and TextAsset. Text assets are the files under
// <program folder>/Resources/ (the game's src/Resources copied to the output), found by path without
// extension as Unity does; a prefab is a blank placeholder object; other assets are blank instances.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;

        public TextAsset() : this("") { }
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }

        public byte[] bytes { get { return data; } }

        // the contents as UTF-8 text (a byte order mark is dropped)
        public string text
        {
            get
            {
                int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(data, skip, data.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            if (type == typeof(TextAsset) || type == typeof(Object)) return LoadText(path);
            string key = type.FullName + ":" + path;
            Object asset;
            if (cache.TryGetValue(key, out asset) && asset) return asset;
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject))
            {
                GameObject prefab = new GameObject(name, true, true);
                prefab.placeholder = true;
                asset = prefab;
            }
            else if (typeof(Component).IsAssignableFrom(type)) asset = Load<GameObject>(path).GetComponent(type);
            else asset = Placeholders.Blank(type, name);
            cache[key] = asset;
            return asset;
        }

        // the first file (by name) in Resources/<folder> whose name without extension matches; null if none
        static TextAsset LoadText(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string name = Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            string file = Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
                .FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == name && !f.EndsWith(".meta"));
            if (file == null) return null;
            return new TextAsset(File.ReadAllBytes(file)) { name = name };
        }

        internal static void Clear() { cache.Clear(); }
    }
}
