// Stand-in for UnityEngine.Resources (Unity engine, not available here): text data from files, prefabs from the project's start code, blank art.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly string[] TextExtensions = { ".csv", ".txt", ".xml", ".json", ".bytes" };
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                var text = LoadText(path);
                if (text != null || type == typeof(TextAsset)) return text;
                return Prefabs.Registered(path) ? Prefabs.Template(path) : null;
            }
            if (type == typeof(GameObject)) return Prefabs.Template(path);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var template = Prefabs.Template(path);
                var c = template.GetComponent(type);
                if (c != null && !c.filled) Prefabs.Fill(template);
                return c;
            }
            string key = type.FullName + "|" + path;
            if (cache.TryGetValue(key, out var asset) && asset) return asset;
            // A path with no asset still gives a placeholder of the requested type here, whereas
            // Unity returns null.
            asset = Assets.Placeholder(type, LastPart(path));
            if (asset != null) cache[key] = asset;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            foreach (var o in LoadAll(path, typeof(T))) list.Add((T)o);
            return list.ToArray();
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            var list = new List<Object>();
            string prefix = path.TrimEnd('/');
            foreach (var p in Prefabs.Paths())
            {
                if (prefix.Length > 0 && p != prefix && !p.StartsWith(prefix + "/")) continue;
                var template = Prefabs.Template(p);
                if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object)) list.Add(template);
                else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
                {
                    var c = template.GetComponent(systemTypeInstance);
                    if (c != null) list.Add(c);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Does nothing here, whereas Unity frees the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        public static AsyncOperation UnloadUnusedAssets()
        {
            var op = new AsyncOperation();
            // The operation is finished before it is returned, whereas Unity unloads over later
            // frames.
            op.Finish();
            return op;
        }

        internal static string LastPart(string path)
        {
            int i = path.LastIndexOf('/');
            return i < 0 ? path : path.Substring(i + 1);
        }

        static TextAsset LoadText(string path)
        {
            string key = "text|" + path;
            if (cache.TryGetValue(key, out var o)) return (TextAsset)o;
            foreach (var ext in TextExtensions)
            {
                var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (!File.Exists(file)) continue;
                var asset = new TextAsset(LastPart(path), File.ReadAllBytes(file));
                cache[key] = asset;
                return asset;
            }
            return null;
        }

        internal static void Reset() { cache.Clear(); }
    }
}
