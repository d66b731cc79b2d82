// Stand-in for the LitFramework and ILRBaseModel singletons: one lazily created instance per type,
// dropped when the stand-in engine is reset.
using System;
using UnityEngine;

namespace LitFramework.Singleton
{
    public class Singleton<T> where T : class, new()
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new T();
                    Engine.Resetting += Drop;
                }
                return _instance;
            }
        }

        private static void Drop()
        {
            Engine.Resetting -= Drop;
            _instance = null;
        }
    }

    /// <summary>
    /// A MonoBehaviour singleton living on its own GameObject, made on first use.
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    var go = new GameObject(typeof(T).Name);
                    DontDestroyOnLoad(go);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}

namespace ILRBaseModel.Singleton
{
    /// <summary>
    /// The hot-fix layer's singleton: the same as LitFramework's.
    /// </summary>
    public class Singleton<T> : LitFramework.Singleton.Singleton<T> where T : class, new()
    {
    }
}

namespace ILRBaseModel.Base
{
    public interface IManager
    {
        void Install();
        void Uninstall();
    }
}

namespace LitFramework.Persistent
{
    public interface ISceneManager
    {
        void Install();
        void OnUpdate();
        void Uninstall();
    }
}

// Namespaces the game imports without using any of their types. A namespace exists in a
// referenced assembly only when it holds a type, hence the empty placeholders.
namespace ILRBaseModel.Config.LogicConsts
{
    internal static class Placeholder
    {
    }
}

namespace ILRBaseModel.Const
{
    internal static class Placeholder
    {
    }
}

namespace ILRBaseModel.LitSDK
{
    internal static class Placeholder
    {
    }
}

namespace LitFramework.HotFix.Cat
{
    internal static class Placeholder
    {
    }
}
