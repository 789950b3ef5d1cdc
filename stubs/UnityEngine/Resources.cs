// Stand-in for UnityEngine's Resources: registered prefab builders and files under the resources folder (the Unity engine is not here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>(StringComparer.Ordinal);
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.Ordinal);
        static readonly Dictionary<string, Object> files = new Dictionary<string, Object>(StringComparer.Ordinal);
        static readonly string[] TextExt = { ".txt", ".json", ".xml", ".csv", ".bytes", "" };
        static readonly string[] ImageExt = { ".png", ".jpg", ".jpeg" };
        static readonly string[] SoundExt = { ".wav", ".ogg", ".mp3" };

        public static string RootPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabBuilders[Norm(path)] = build;
            prefabs.Remove(Norm(path));
        }

        internal static void ClearCache()
        {
            prefabs.Clear();
            files.Clear();
        }

        static string Norm(string path)
        {
            return path.Replace('\\', '/').Trim('/');
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object Load(string path, Type type)
        {
            path = Norm(path);
            if (typeof(GameObject).IsAssignableFrom(type) || type == typeof(Object))
            {
                GameObject prefab = LoadPrefab(path);
                if (prefab != null)
                {
                    return prefab;
                }
            }
            string dir = Path.Combine(RootPath, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string stem = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
            {
                if (Path.GetFileNameWithoutExtension(file) == stem || Path.GetFileName(file) == stem)
                {
                    Object asset = LoadFile(file, type);
                    if (asset != null)
                    {
                        return asset;
                    }
                }
            }
            return null;
        }

        // Every matching asset in the folder and its subfolders; a path that is a file gives that asset.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] LoadAll(string path)
        {
            return LoadAll(path, typeof(Object));
        }

        public static Object[] LoadAll(string path, Type type)
        {
            path = Norm(path);
            List<Object> result = new List<Object>();
            if (typeof(GameObject).IsAssignableFrom(type) || type == typeof(Object))
            {
                foreach (string key in prefabBuilders.Keys.OrderBy(k => k, StringComparer.Ordinal).ToList())
                {
                    if (key == path || path.Length == 0 || key.StartsWith(path + "/", StringComparison.Ordinal))
                    {
                        result.Add(LoadPrefab(key));
                    }
                }
            }
            string dir = Path.Combine(RootPath, path);
            if (Directory.Exists(dir))
            {
                foreach (string file in Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
                {
                    Object asset = LoadFile(file, type);
                    if (asset != null)
                    {
                        result.Add(asset);
                    }
                }
            }
            else
            {
                Object single = Load(path, type);
                if (single != null && !(single is GameObject))
                {
                    result.Add(single);
                }
            }
            return result.ToArray();
        }

        public static T GetBuiltinResource<T>(string path) where T : Object
        {
            // Any path gives a new Font named after its file name, and any other type gives null,
            // unlike Unity, which looks the path up among its built-in resources.
            if (typeof(T) == typeof(Font))
            {
                return (T)(Object)new Font(Path.GetFileNameWithoutExtension(path));
            }
            return null;
        }

        // A prefab asset: built once on first load, outside any scene and without a life cycle.
        static GameObject LoadPrefab(string path)
        {
            if (prefabs.TryGetValue(path, out GameObject cached))
            {
                return cached;
            }
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build))
            {
                return null;
            }
            GameObject go;
            Engine.assetDepth++;
            try
            {
                go = build();
            }
            finally
            {
                Engine.assetDepth--;
            }
            go.name = path.Substring(path.LastIndexOf('/') + 1);
            prefabs[path] = go;
            return go;
        }

        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file).ToLowerInvariant();
            Type kind;
            if (TextExt.Contains(ext))
            {
                kind = typeof(TextAsset);
            }
            else if (ImageExt.Contains(ext))
            {
                kind = type == typeof(Sprite) ? typeof(Sprite) : typeof(Texture2D);
            }
            else if (SoundExt.Contains(ext))
            {
                kind = typeof(AudioClip);
            }
            else
            {
                return null;
            }
            if (!type.IsAssignableFrom(kind))
            {
                return null;
            }
            string key = kind.Name + "|" + Path.GetFullPath(file);
            if (files.TryGetValue(key, out Object cached))
            {
                return cached;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            if (kind == typeof(TextAsset))
            {
                asset = new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            else if (kind == typeof(AudioClip))
            {
                // A sound file gives an empty AudioClip named after the file, and its contents are
                // never read, unlike Unity, which imports the audio data.
                asset = new AudioClip { name = name };
            }
            else
            {
                Texture2D tex = new Texture2D(1, 1) { name = name };
                tex.LoadImageSize(File.ReadAllBytes(file));
                asset = kind == typeof(Sprite)
                    ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f))
                    : (Object)tex;
                asset.name = name;
            }
            files[key] = asset;
            return asset;
        }
    }
}
