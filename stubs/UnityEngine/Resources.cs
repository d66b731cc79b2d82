// Stand-in for UnityEngine.Resources and UnityEngine.TextAsset (Unity engine): loads by path from <program folder>/Assets/Resources - text files, plain-text views (.prefab) and placeholder sprites - with a cache.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        private static readonly string[] s_TextExtensions = { ".csv", ".json", ".txt" };

        private static string Root
        {
            get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); }
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        // GameObject from <path>.prefab (a view, see ViewLoader), TextAsset from <path>.csv|.json|.txt,
        // Sprite/Texture2D: a blank placeholder named path. The result is an asset: a loaded view
        // never runs scripts until it is instantiated.
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + "|" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached)
            {
                return cached;
            }
            Object result = LoadUncached(path, systemTypeInstance);
            if (result != null)
            {
                result.m_IsAsset = true;
                s_Cache[key] = result;
            }
            return result;
        }

        private static Object LoadUncached(string path, Type type)
        {
            string file = Path.Combine(Root, path);
            bool wantsView = type.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(type);
            if (wantsView && File.Exists(file + ".prefab"))
            {
                GameObject view = ViewLoader.Load(file + ".prefab", Path.GetFileName(path));
                return type.IsAssignableFrom(typeof(GameObject)) ? (Object)view : view.GetComponent(type);
            }
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                foreach (string ext in s_TextExtensions)
                {
                    if (File.Exists(file + ext))
                    {
                        TextAsset asset = new TextAsset(File.ReadAllText(file + ext));
                        asset.name = Path.GetFileName(path);
                        return asset;
                    }
                }
            }
            // Any path gives a sprite here, even one with no file behind it, unlike Unity's
            // Resources.Load, which gives null for a missing asset.
            if (type == typeof(Sprite))
            {
                return Sprite.Create(path);
            }
            if (type == typeof(Texture2D) || type == typeof(Texture))
            {
                return Sprite.Create(path).texture;
            }
            return null;
        }

        internal static void ResetCache()
        {
            s_Cache.Clear();
        }
    }
}
