// Stand-in for UnityEngine.GameObject (Unity engine): a node of the scene tree holding components; activation drives the lifecycle.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal bool m_Destroying;

        /// <summary>
        /// Any int is stored here, unlike Unity, whose layer setter logs an error for a value
        /// outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is stored here, unlike Unity, which throws when the tag being set is not
        /// defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";

        public GameObject()
            : this("New Game Object")
        {
        }

        public GameObject(string name)
            : this(name, false, false)
        {
        }

        // A scene object (registered) or an asset (Resources), with a Transform or RectTransform.
        internal GameObject(string name, bool rectTransform, bool asset)
        {
            this.name = name;
            m_IsAsset = asset;
            Transform t = rectTransform ? new RectTransform() : new Transform();
            t.m_GameObject = this;
            m_Transform = t;
            m_Components.Add(t);
            if (!asset)
            {
                Engine.RegisterSceneObject(this);
            }
        }

        private GameObject(bool bare)
        {
        }

        // A bare, unregistered object for Instantiate, which adds the cloned components itself.
        internal static GameObject CreateBare(string name)
        {
            GameObject go = new GameObject(true);
            go.name = name;
            return go;
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public bool activeSelf
        {
            get { return m_ActiveSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                GameObject go = this;
                while (go != null)
                {
                    if (!go.m_ActiveSelf)
                    {
                        return false;
                    }
                    Transform parent = go.m_Transform == null ? null : go.m_Transform.m_Parent;
                    go = parent == null ? null : parent.m_GameObject;
                }
                return true;
            }
        }

        // A scene object that is active in the hierarchy and not destroyed: its scripts run.
        internal bool IsLive
        {
            get { return !m_IsAsset && !m_Destroyed && activeInHierarchy; }
        }

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value || m_Destroyed)
            {
                return;
            }
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            Engine.HierarchyActiveChanged(this, before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                return AddTransform(componentType);
            }
            // An abstract type makes Activator.CreateInstance throw here, unlike Unity, which logs
            // an error and returns null.
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        // An object has one Transform; adding a RectTransform replaces a plain one, as in Unity.
        private Component AddTransform(Type type)
        {
            if (type.IsInstanceOfType(m_Transform))
            {
                return m_Transform;
            }
            Transform old = m_Transform;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = this;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            t.m_Children.AddRange(old.m_Children);
            foreach (Transform child in t.m_Children)
            {
                child.m_Parent = t;
            }
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = t;
            }
            m_Components[m_Components.IndexOf(old)] = t;
            m_Transform = t;
            old.m_Destroyed = true;
            return t;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_Components)
            {
                if (c is T && !c.m_Destroyed)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    return c;
                }
            }
            return null;
        }

        private void CollectOwn(Type type, List<Component> result)
        {
            foreach (Component c in m_Components)
            {
                if (type.IsInstanceOfType(c) && !c.m_Destroyed)
                {
                    result.Add(c);
                }
            }
        }

        // Depth first, this object first; inactive objects only with includeInactive.
        private void CollectInChildren(Type type, bool includeInactive, List<Component> result, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            CollectOwn(type, result);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (firstOnly && result.Count > 0)
                {
                    return;
                }
                child.m_GameObject.CollectInChildren(type, includeInactive, result, firstOnly);
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            List<Component> result = new List<Component>();
            CollectInChildren(type, includeInactive, result, true);
            return result.Count > 0 ? result[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<Component> found = new List<Component>();
            CollectInChildren(typeof(T), includeInactive, found, false);
            T[] result = new T[found.Count];
            for (int i = 0; i < found.Count; i++)
            {
                result[i] = (T)(object)found[i];
            }
            return result;
        }

        public T GetComponentInParent<T>(bool includeInactive = false)
        {
            return (T)(object)GetComponentInParent(typeof(T), includeInactive);
        }

        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                GameObject go = t.m_GameObject;
                if (includeInactive || go.activeInHierarchy)
                {
                    Component c = go.GetComponent(type);
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return null;
        }

        // Calls the method on every MonoBehaviour of this object (not on inactive objects).
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed)
                {
                    continue;
                }
                MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
                if (m != null)
                {
                    received = true;
                    Engine.Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // By name, or by path "a/b/c" (a leading "/" anchors it at a root); active scene objects only.
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            bool anchored = name.StartsWith("/", StringComparison.Ordinal);
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && MatchesPath(go.m_Transform, parts, anchored))
                {
                    return go;
                }
            }
            return null;
        }

        private static bool MatchesPath(Transform t, string[] parts, bool anchored)
        {
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.m_GameObject.name != parts[i])
                {
                    return false;
                }
                t = t.m_Parent;
            }
            return !anchored || t == null;
        }
    }
}
