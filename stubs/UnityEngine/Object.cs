// Stand-in for UnityEngine.Object (Unity engine): names, Unity's "destroyed equals null" comparison, Instantiate and Destroy.
using System;

namespace UnityEngine
{
    public class Object
    {
        private string m_Name;
        internal bool m_Destroyed;

        // Loaded by Resources (or made by Sprite.Create): never destroyed, never part of the scene.
        internal bool m_IsAsset;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_Name;
        }

        internal virtual void SetName(string value)
        {
            m_Name = value;
        }

        internal Object CloneShallow()
        {
            return (Object)MemberwiseClone();
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.m_Destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x);
            bool yNull = IsNull(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            return base.Equals(other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
        }

        // Acts at once (Unity waits for the end of the frame). Destroying a Transform destroys its
        // GameObject. Assets (prefabs, sprites, textures, materials) are left alone, as Unity refuses
        // to destroy assets.
        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null && obj is Transform)
            {
                go = ((Transform)obj).gameObject;
            }
            if (go != null)
            {
                Engine.DestroyGameObject(go);
            }
            else if (obj is Component)
            {
                Engine.DestroyComponent((Component)obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
        }
    }
}
