// Stand-in for Unity's Object.Instantiate copy: clones a GameObject hierarchy and its components, pointing references inside the copied hierarchy at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        // Each component is copied with MemberwiseClone, then its fields are fixed up: references to
        // objects of the copied hierarchy point at their copies, UnityEvents are fresh and empty,
        // List/Dictionary/HashSet/array fields are new shallow copies, [Serializable] plain objects in
        // serialized fields (public or [SerializeField]) are copied the same way, and every other
        // reference stays shared. Awake of all copied scripts then OnEnable of all run at the end.
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays, bool hasPose, Vector3 position, Quaternion rotation)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                // An asset such as a Material: a copy with its own collections.
                Object copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                copy.m_IsAsset = false;
                copy.m_Destroyed = false;
                RemapFields(copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
                return copy;
            }

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> clones = new List<Component>();
            GameObject root = CopyTree(source, null, map, clones);
            foreach (Component c in clones)
            {
                RemapFields(c, map);
            }
            root.name = source.name + "(Clone)";

            Transform t = root.m_Transform;
            Transform src = source.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (hasPose)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent == null || worldPositionStays)
            {
                t.position = src.position;
                t.rotation = src.rotation;
            }
            Engine.AddInstantiated(root);
            return original is GameObject ? root : (Object)map[original];
        }

        private static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map, List<Component> clones)
        {
            GameObject go = GameObject.CreateBare(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.layer = source.layer;
            go.tag = source.tag;
            map[source] = go;
            foreach (Component c in source.m_Components)
            {
                if (c.m_Destroyed)
                {
                    continue;
                }
                // MemberwiseClone carries over every field, including private and [NonSerialized]
                // ones, and delegates keep their targets. Unity's Instantiate copies only
                // serialized fields and leaves the rest at the values a new instance starts with.
                Component copy = (Component)c.CloneShallow();
                copy.m_GameObject = go;
                copy.m_Destroyed = false;
                copy.m_IsAsset = false;
                copy.ResetForClone();
                go.m_Components.Add(copy);
                if (copy is Transform)
                {
                    go.m_Transform = (Transform)copy;
                }
                map[c] = copy;
                clones.Add(copy);
            }
            if (parent != null)
            {
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
            }
            foreach (Transform child in source.m_Transform.m_Children)
            {
                CopyTree(child.m_GameObject, go.m_Transform, map, clones);
            }
            return go;
        }

        // Engine bookkeeping lives in these classes; their fields are set up by CopyTree.
        private static bool IsEngineCore(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
        }

        private static void RemapFields(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(object) && !IsEngineCore(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsValueType)
                    {
                        continue;
                    }
                    object value = f.GetValue(target);
                    if (value == null)
                    {
                        continue;
                    }
                    object copy = CopyValue(value, IsSerialized(f), map);
                    if (!ReferenceEquals(copy, value))
                    {
                        f.SetValue(target, copy);
                    }
                }
            }
        }

        private static bool IsSerialized(FieldInfo f)
        {
            return (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
        }

        private static object CopyValue(object value, bool serialized, Dictionary<object, object> map)
        {
            object mapped;
            if (value is Object)
            {
                return map.TryGetValue(value, out mapped) ? mapped : value;
            }
            if (value is Events.UnityEventBase)
            {
                // Every listener is dropped here, including persistent ones set in the Inspector.
                // Unity's Instantiate copies those with the rest of the serialized event.
                return Activator.CreateInstance(value.GetType(), true);
            }
            Type type = value.GetType();
            if (type.IsValueType || value is string || value is Delegate)
            {
                return value;
            }
            if (map.TryGetValue(value, out mapped))
            {
                return mapped;
            }
            // Arrays and the List, HashSet and Dictionary copies below map only UnityEngine.Object
            // elements. Other items, such as [Serializable] class instances, stay shared with the
            // original, whereas Unity gives a serialized array or list of such items a new copy of
            // each element.
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                if (!type.GetElementType().IsValueType)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        array.SetValue(MapElement(array.GetValue(i), map), i);
                    }
                }
                return array;
            }
            if (type.IsGenericType)
            {
                Type def = type.GetGenericTypeDefinition();
                if (def == typeof(List<>) || def == typeof(HashSet<>))
                {
                    object list = Activator.CreateInstance(type);
                    MethodInfo add = type.GetMethod("Add");
                    foreach (object item in (IEnumerable)value)
                    {
                        add.Invoke(list, new object[] { MapElement(item, map) });
                    }
                    return list;
                }
                if (def == typeof(Dictionary<,>))
                {
                    IDictionary dict = (IDictionary)Activator.CreateInstance(type);
                    foreach (DictionaryEntry e in (IDictionary)value)
                    {
                        dict[MapElement(e.Key, map)] = MapElement(e.Value, map);
                    }
                    return dict;
                }
            }
            if (serialized && type.IsDefined(typeof(SerializableAttribute), false) && !IsSystemNamespace(type.Namespace))
            {
                object copy = s_MemberwiseClone.Invoke(value, null);
                map[value] = copy;
                RemapFields(copy, map);
                return copy;
            }
            return value;
        }

        private static object MapElement(object item, Dictionary<object, object> map)
        {
            object mapped;
            return item is Object && map.TryGetValue(item, out mapped) ? mapped : item;
        }

        private static bool IsSystemNamespace(string ns)
        {
            return ns != null && (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal) || ns.StartsWith("Microsoft", StringComparison.Ordinal));
        }
    }
}
