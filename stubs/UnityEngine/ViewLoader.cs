// Stand-in for Unity's prefab assets: reads a plain-text view (one line per node, "path/from/root: Component, Component(member=value; ...)") into an asset GameObject tree of RectTransform nodes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class ViewLoader
    {
        private static Dictionary<string, List<Type>> s_Types;
        private static int s_IndexedAssemblies;

        public static GameObject Load(string file, string rootName)
        {
            GameObject root = new GameObject(rootName, true, true);
            string[] lines = File.ReadAllLines(file);
            for (int i = 0; i < lines.Length; i++)
            {
                string line = lines[i].Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }
                try
                {
                    int colon = line.IndexOf(':');
                    string path = (colon < 0 ? line : line.Substring(0, colon)).Trim();
                    string specs = colon < 0 ? "" : line.Substring(colon + 1).Trim();
                    GameObject node = GetNode(root, path);
                    foreach (string spec in Split(specs, ','))
                    {
                        Apply(node, spec);
                    }
                }
                catch (Exception e)
                {
                    throw new InvalidDataException(file + ":" + (i + 1) + ": " + e.Message, e);
                }
            }
            return root;
        }

        // Finds or creates the node; missing intermediate nodes are bare RectTransform nodes.
        private static GameObject GetNode(GameObject root, string path)
        {
            if (path.StartsWith("./", StringComparison.Ordinal))
            {
                path = path.Substring(2);
            }
            GameObject node = root;
            if (path == "." || path.Length == 0)
            {
                return node;
            }
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform child = node.transform.Find(part);
                if (child == null)
                {
                    GameObject created = new GameObject(part, true, true);
                    created.m_Transform.m_Parent = node.m_Transform;
                    node.m_Transform.m_Children.Add(created.m_Transform);
                    child = created.m_Transform;
                }
                node = child.m_GameObject;
            }
            return node;
        }

        // "Type" or "Type(member=value; member=value)". GameObject(...) sets active, layer, tag on the
        // node; RectTransform(...) sets members of the node's transform.
        private static void Apply(GameObject node, string spec)
        {
            int open = spec.IndexOf('(');
            string typeName = (open < 0 ? spec : spec.Substring(0, open)).Trim();
            string args = "";
            if (open >= 0)
            {
                int close = spec.LastIndexOf(')');
                if (close < open)
                {
                    throw new FormatException("missing ')' in '" + spec + "'");
                }
                args = spec.Substring(open + 1, close - open - 1);
            }
            object target;
            if (typeName == "GameObject")
            {
                target = node;
            }
            else if (typeName == "RectTransform" || typeName == "Transform")
            {
                target = node.transform;
            }
            else
            {
                target = node.AddComponent(FindComponentType(typeName));
            }
            foreach (string assignment in Split(args, ';'))
            {
                int eq = assignment.IndexOf('=');
                if (eq < 0)
                {
                    throw new FormatException("expected member=value, got '" + assignment + "'");
                }
                string member = assignment.Substring(0, eq).Trim();
                string value = assignment.Substring(eq + 1).Trim();
                if (ReferenceEquals(target, node) && member == "active")
                {
                    node.m_ActiveSelf = bool.Parse(value);
                }
                else
                {
                    SetPath(target, member.Split('.'), 0, value);
                }
            }
        }

        // Splits at separators outside parentheses; empty parts are dropped.
        private static List<string> Split(string text, char separator)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i <= text.Length; i++)
            {
                char c = i < text.Length ? text[i] : separator;
                if (c == '(')
                {
                    depth++;
                }
                else if (c == ')')
                {
                    depth--;
                }
                else if (c == separator && depth <= 0)
                {
                    string part = text.Substring(start, i - start).Trim();
                    if (part.Length > 0)
                    {
                        parts.Add(part);
                    }
                    start = i + 1;
                }
            }
            return parts;
        }

        // Sets target.a.b.c = value; a null sub-object is created, a struct is written back.
        private static void SetPath(object target, string[] path, int index, string text)
        {
            Type memberType;
            Func<object, object> get;
            Action<object, object> set;
            FindMember(target.GetType(), path[index], out memberType, out get, out set);
            if (index == path.Length - 1)
            {
                set(target, Parse(text, memberType));
                return;
            }
            object sub = get(target);
            if (sub == null)
            {
                sub = Activator.CreateInstance(memberType, true);
            }
            SetPath(sub, path, index + 1, text);
            set(target, sub);
        }

        private static void FindMember(Type type, string name, out Type memberType, out Func<object, object> get, out Action<object, object> set)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, flags);
                if (f != null)
                {
                    memberType = f.FieldType;
                    get = f.GetValue;
                    set = f.SetValue;
                    return;
                }
                PropertyInfo p = t.GetProperty(name, flags);
                if (p != null && p.GetIndexParameters().Length == 0)
                {
                    PropertyInfo prop = p;
                    memberType = p.PropertyType;
                    get = o => prop.GetValue(o);
                    set = (o, v) =>
                    {
                        if (prop.SetMethod == null)
                        {
                            throw new InvalidOperationException(type.Name + "." + name + " has no setter");
                        }
                        prop.SetValue(o, v);
                    };
                    return;
                }
            }
            throw new MissingMemberException(type.FullName + " has no member '" + name + "'");
        }

        private static object Parse(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            if (type == typeof(int) || type == typeof(long) || type == typeof(float) || type == typeof(double))
            {
                return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            float[] n = text.Split(',').Select(s => float.Parse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
            if (type == typeof(Vector2) && n.Length == 2)
            {
                return new Vector2(n[0], n[1]);
            }
            if (type == typeof(Vector3) && (n.Length == 3 || n.Length == 2))
            {
                return new Vector3(n[0], n[1], n.Length == 3 ? n[2] : 0f);
            }
            if (type == typeof(Color) && (n.Length == 3 || n.Length == 4))
            {
                return new Color(n[0], n[1], n[2], n.Length == 4 ? n[3] : 1f);
            }
            throw new FormatException("cannot read '" + text + "' as " + type.Name);
        }

        // A component by simple or full name among the loaded assemblies (and those they reference).
        private static Type FindComponentType(string name)
        {
            List<Type> found = Lookup(name);
            if (found == null)
            {
                LoadReferencedAssemblies();
                found = Lookup(name);
            }
            if (found == null)
            {
                throw new TypeLoadException("no component type named '" + name + "'");
            }
            if (found.Count > 1)
            {
                throw new AmbiguousMatchException("component name '" + name + "' is ambiguous, give the full name: "
                    + string.Join(", ", found.Select(t => t.FullName)));
            }
            return found[0];
        }

        private static List<Type> Lookup(string name)
        {
            Assembly[] assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (s_Types == null || s_IndexedAssemblies != assemblies.Length)
            {
                s_IndexedAssemblies = assemblies.Length;
                s_Types = new Dictionary<string, List<Type>>();
                foreach (Assembly a in assemblies)
                {
                    foreach (Type t in TypesOf(a))
                    {
                        if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                        {
                            Index(t.Name, t);
                            Index(t.FullName, t);
                            Index(t.FullName.Replace('+', '.'), t);
                        }
                    }
                }
            }
            List<Type> list;
            return s_Types.TryGetValue(name, out list) ? list : null;
        }

        private static void Index(string key, Type t)
        {
            List<Type> list;
            if (!s_Types.TryGetValue(key, out list))
            {
                list = new List<Type>();
                s_Types[key] = list;
            }
            if (!list.Contains(t))
            {
                list.Add(t);
            }
        }

        private static IEnumerable<Type> TypesOf(Assembly a)
        {
            if (a.IsDynamic)
            {
                return Type.EmptyTypes;
            }
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }

        // The game's assembly may not be loaded yet when only a host or test assembly has run.
        private static void LoadReferencedAssemblies()
        {
            bool loadedAny = true;
            while (loadedAny)
            {
                loadedAny = false;
                HashSet<string> loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetName().Name));
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (a.IsDynamic)
                    {
                        continue;
                    }
                    foreach (AssemblyName reference in a.GetReferencedAssemblies())
                    {
                        string n = reference.Name;
                        if (loaded.Contains(n) || n.StartsWith("System", StringComparison.Ordinal) || n.StartsWith("Microsoft", StringComparison.Ordinal)
                            || n == "netstandard" || n == "mscorlib" || n.StartsWith("xunit", StringComparison.Ordinal))
                        {
                            continue;
                        }
                        try
                        {
                            Assembly.Load(reference);
                            loaded.Add(n);
                            loadedAny = true;
                        }
                        catch (Exception)
                        {
                            loaded.Add(n);
                        }
                    }
                }
            }
        }
    }
}
