// Stand-in for LitFramework's resource services: loading and instantiating by path, sprites from
// atlases (placeholders here), spawning, pools and JSON settings files.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using Object = UnityEngine.Object;

public class RsLoadManager : LitFramework.Singleton.Singleton<RsLoadManager>
{
    public T Load<T>(string path) where T : Object
    {
        return Resources.Load<T>(path);
    }

    /// <summary>
    /// A new instance of the view at path.
    /// </summary>
    public GameObject Get(string path)
    {
        var asset = Resources.Load<GameObject>(path);
        if (asset == null)
        {
            throw new ArgumentException("No view at " + path);
        }
        return Object.Instantiate(asset);
    }

    /// <summary>
    /// A new instance for a GameObject or a component type, else the loaded asset.
    /// </summary>
    public T Get<T>(string path) where T : Object
    {
        if (typeof(T) == typeof(GameObject))
        {
            return Get(path) as T;
        }
        if (typeof(Component).IsAssignableFrom(typeof(T)))
        {
            return Get(path).GetComponent(typeof(T)) as T;
        }
        return Resources.Load<T>(path);
    }
}

public static class RsLoadManagerSystem
{
    /// <summary>
    /// Destroys a scene object at once; loaded assets stay cached.
    /// </summary>
    public static void Destroy(Object o)
    {
        if (o is GameObject || o is Component)
        {
            Object.Destroy(o);
        }
    }
}

public class SpriteAtlasHelper : LitFramework.Singleton.Singleton<SpriteAtlasHelper>
{
    private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

    /// <summary>
    /// The sprite of that name (a blank placeholder: the art is missing).
    /// </summary>
    public Sprite GetSprite(string name, string atlas = null)
    {
        if (!_sprites.TryGetValue(name, out var sprite))
        {
            _sprites[name] = sprite = Sprite.Create(name);
        }
        return sprite;
    }
}

namespace LitFramework.LitPool
{
    public class SpawnManager : Singleton.Singleton<SpawnManager>
    {
        public GameObject SpwanObject(string name)
        {
            return RsLoadManager.Instance.Get(name);
        }
    }
}

public static class ObjectPool<T> where T : class, new()
{
    private static readonly Stack<T> _pool = new Stack<T>();

    public static T Get()
    {
        return _pool.Count > 0 ? _pool.Pop() : new T();
    }

    public static void Release(T t)
    {
        if (t != null && !_pool.Contains(t))
        {
            _pool.Push(t);
        }
    }
}

public static class ListPool<T>
{
    private static readonly Stack<List<T>> _pool = new Stack<List<T>>();

    public static List<T> Get()
    {
        return _pool.Count > 0 ? _pool.Pop() : new List<T>();
    }

    public static void Release(List<T> list)
    {
        list.Clear();
        if (!_pool.Contains(list))
        {
            _pool.Push(list);
        }
    }
}

/// <summary>
/// Reads settings files Config/&lt;TypeName&gt;_Normal.json and _Specify.json.
/// </summary>
public static class LocalDataHandle
{
    public static T LoadConfig_Normal<T>()
    {
        return Load<T>("_Normal");
    }

    public static T LoadConfig_Specify<T>()
    {
        return Load<T>("_Specify");
    }

    private static T Load<T>(string suffix)
    {
        return JsonConvert.DeserializeObject<T>(Resources.Load<TextAsset>("Config/" + typeof(T).Name + suffix).text);
    }
}
