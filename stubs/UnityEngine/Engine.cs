// Stand-in only: the player loop Unity runs (Unity has no such class). The host and the tests drive it with Tick and Reset; it also keeps the scene registry, the lifecycle calls and the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly List<GameObject> s_SceneObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> s_Messages = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();

        // Raised every frame after OnGUI and before LateUpdate (DOTween and framework timers hook here).
        public static event Action FrameUpdate;

        // Raised at the end of Reset so that static singletons and managers clear themselves.
        public static event Action Resetting;

        // One frame: time advances, input edges are computed, then for every active and enabled
        // MonoBehaviour of the scene: Start (once, before its first Update), Update; then coroutines
        // are stepped, then OnGUI, FrameUpdate and LateUpdate.
        public static void Tick(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.NextFrame();
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            MonoBehaviour[] snapshot = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in snapshot)
            {
                if (Runs(mb) && !mb.m_Started)
                {
                    mb.m_Started = true;
                    Call(mb, "Start");
                }
            }
            // Tick has no FixedUpdate step, so FixedUpdate methods never run and there is no
            // physics stage. Unity's loop calls FixedUpdate before Update on fixed-timestep
            // frames.
            CallAll(snapshot, "Update");
            StepCoroutines();
            // OnGUI runs once per Tick and before LateUpdate here. Unity calls OnGUI after
            // LateUpdate and can call it several times a frame, once per GUI event such as layout
            // and repaint.
            CallAll(snapshot, "OnGUI");
            if (FrameUpdate != null)
            {
                foreach (Action handler in FrameUpdate.GetInvocationList())
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
            CallAll(snapshot, "LateUpdate");
        }

        // Leaves everything as at program start: every scene object is destroyed (OnDisable and
        // OnDestroy run), then Time, Input, Random, the PlayerPrefs and Resources caches and GUI
        // presses are reset, then Resetting is raised.
        public static void Reset()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                GameObject[] objects = s_SceneObjects.ToArray();
                s_SceneObjects.Clear();
                if (objects.Length == 0)
                {
                    break;
                }
                foreach (GameObject go in objects)
                {
                    if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                    {
                        DestroyGameObject(go);
                    }
                }
                foreach (GameObject go in objects)
                {
                    go.m_Destroyed = true;
                }
            }
            s_SceneObjects.Clear();
            s_Behaviours.Clear();
            foreach (Coroutine c in s_Coroutines)
            {
                c.Stop();
            }
            s_Coroutines.Clear();
            Time.ResetClock();
            Input.ResetState();
            Random.ResetState();
            PlayerPrefs.ResetCache();
            Resources.ResetCache();
            Shader.ResetCache();
            GUI.ResetPresses();
            Camera.ResetCameras();
            if (Resetting != null)
            {
                Resetting();
            }
        }

        private static bool Runs(MonoBehaviour mb)
        {
            return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.m_GameObject.IsLive;
        }

        private static void CallAll(MonoBehaviour[] snapshot, string message)
        {
            foreach (MonoBehaviour mb in snapshot)
            {
                if (Runs(mb) && mb.m_Started)
                {
                    Call(mb, message);
                }
            }
        }

        // ---- Scene registry -------------------------------------------------------------------

        internal static void RegisterSceneObject(GameObject go)
        {
            s_SceneObjects.Add(go);
        }

        internal static GameObject[] SceneObjects()
        {
            s_SceneObjects.RemoveAll(g => g.m_Destroyed);
            return s_SceneObjects.ToArray();
        }

        internal static void ComponentAdded(Component c)
        {
            c.OnAttached();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || c.m_GameObject.m_IsAsset)
            {
                return;
            }
            s_Behaviours.Add(mb);
            if (c.m_GameObject.IsLive)
            {
                AwakeAndEnable(new List<MonoBehaviour> { mb });
            }
        }

        // A hierarchy made by Instantiate: registered, then Awake of all, then OnEnable of all.
        internal static void AddInstantiated(GameObject root)
        {
            List<GameObject> nodes = new List<GameObject>();
            CollectNodes(root, false, nodes);
            foreach (GameObject go in nodes)
            {
                s_SceneObjects.Add(go);
                foreach (Component c in go.m_Components)
                {
                    c.OnAttached();
                    if (c is MonoBehaviour)
                    {
                        s_Behaviours.Add((MonoBehaviour)c);
                    }
                }
            }
            if (root.IsLive)
            {
                AwakeAndEnable(Behaviours(root, true));
            }
        }

        private static void CollectNodes(GameObject go, bool activeOnly, List<GameObject> result)
        {
            if (activeOnly && !go.m_ActiveSelf)
            {
                return;
            }
            result.Add(go);
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                CollectNodes(child.m_GameObject, activeOnly, result);
            }
        }

        private static List<MonoBehaviour> Behaviours(GameObject root, bool activeOnly)
        {
            List<GameObject> nodes = new List<GameObject>();
            CollectNodes(root, activeOnly, nodes);
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject go in nodes)
            {
                foreach (Component c in go.m_Components)
                {
                    if (c is MonoBehaviour && !c.m_Destroyed)
                    {
                        result.Add((MonoBehaviour)c);
                    }
                }
            }
            return result;
        }

        // ---- Lifecycle ------------------------------------------------------------------------

        private static void AwakeAndEnable(List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.m_Destroyed && !mb.m_Awoken && mb.m_GameObject.IsLive)
                {
                    mb.m_Awoken = true;
                    Call(mb, "Awake");
                }
            }
            foreach (MonoBehaviour mb in list)
            {
                if (!mb.m_Destroyed && mb.m_Awoken && mb.m_Enabled && !mb.m_EnableCalled && mb.m_GameObject.IsLive)
                {
                    mb.m_EnableCalled = true;
                    Call(mb, "OnEnable");
                }
            }
        }

        private static void Disable(List<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (mb.m_EnableCalled)
                {
                    mb.m_EnableCalled = false;
                    Call(mb, "OnDisable");
                }
            }
        }

        // After SetActive or SetParent: runs Awake/OnEnable or OnDisable when activeInHierarchy changed.
        internal static void HierarchyActiveChanged(GameObject go, bool wasActive)
        {
            if (go.m_IsAsset || go.m_Destroyed || go.activeInHierarchy == wasActive)
            {
                return;
            }
            if (go.activeInHierarchy)
            {
                AwakeAndEnable(Behaviours(go, true));
            }
            else
            {
                Disable(Behaviours(go, false));
                StopInactiveCoroutines();
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || mb.m_Destroyed || !mb.m_Awoken || !mb.m_GameObject.IsLive)
            {
                return;
            }
            if (mb.m_Enabled && !mb.m_EnableCalled)
            {
                mb.m_EnableCalled = true;
                Call(mb, "OnEnable");
            }
            else if (!mb.m_Enabled && mb.m_EnableCalled)
            {
                mb.m_EnableCalled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void DestroyGameObject(GameObject go)
        {
            if (go.m_IsAsset || go.m_Destroying || go.m_Destroyed)
            {
                return;
            }
            List<GameObject> nodes = new List<GameObject>();
            CollectNodes(go, false, nodes);
            foreach (GameObject node in nodes)
            {
                node.m_Destroying = true;
            }
            List<MonoBehaviour> behaviours = Behaviours(go, false);
            Disable(behaviours);
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_Awoken && !mb.m_Destroyed)
                {
                    Call(mb, "OnDestroy");
                }
            }
            Transform t = go.m_Transform;
            if (t.m_Parent != null)
            {
                t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
            }
            foreach (GameObject node in nodes)
            {
                node.m_Destroyed = true;
                foreach (Component c in node.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            StopInactiveCoroutines();
        }

        internal static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed || c.m_GameObject == null || c.m_GameObject.m_IsAsset)
            {
                return;
            }
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                Disable(new List<MonoBehaviour> { mb });
                if (mb.m_Awoken)
                {
                    Call(mb, "OnDestroy");
                }
            }
            c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
            StopInactiveCoroutines();
        }

        // ---- Messages -------------------------------------------------------------------------

        private static void Call(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMessage(mb.GetType(), message, null);
            if (m != null && m.GetParameters().Length == 0)
            {
                // A message is run only by a plain call. A Start or other message declared as
                // IEnumerator therefore just builds an enumerator that is thrown away, and its
                // body never runs. Unity runs such a Start as a coroutine.
                Invoke(mb, m, null);
            }
        }

        // The method a message of that name reaches, declared on the class or a base class at any
        // access level: one taking the value when it fits, else one without parameters.
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            Dictionary<string, MethodInfo[]> byName;
            if (!s_Messages.TryGetValue(type, out byName))
            {
                byName = new Dictionary<string, MethodInfo[]>();
                s_Messages[type] = byName;
            }
            MethodInfo[] candidates;
            if (!byName.TryGetValue(name, out candidates))
            {
                List<MethodInfo> found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            found.Add(m);
                        }
                    }
                }
                candidates = found.ToArray();
                byName[name] = candidates;
            }
            MethodInfo noArgs = null;
            foreach (MethodInfo m in candidates)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    noArgs = noArgs ?? m;
                }
                else if (value != null && ps[0].ParameterType.IsInstanceOfType(value))
                {
                    return m;
                }
            }
            return noArgs;
        }

        // Like Unity, an exception thrown by a script is logged and the frame goes on.
        internal static void Invoke(Component target, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // ---- Coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: the routine is null.");
                return null;
            }
            if (!owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine();
            c.m_Owner = owner;
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            Resume(c);
            return c;
        }

        private static void StopInactiveCoroutines()
        {
            foreach (Coroutine c in s_Coroutines)
            {
                if (!c.m_Done && (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.IsLive))
                {
                    c.Stop();
                }
            }
        }

        private static void StepCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done)
                {
                    continue;
                }
                if (c.m_Owner.m_Destroyed || !c.m_Owner.m_GameObject.IsLive)
                {
                    c.Stop();
                    continue;
                }
                if (IsReady(c))
                {
                    Resume(c);
                }
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        private static bool IsReady(Coroutine c)
        {
            Coroutine other = c.m_Wait as Coroutine;
            if (other != null)
            {
                return other.m_Done;
            }
            if (Time.frameCount <= c.m_WaitFrame)
            {
                return false;
            }
            if (c.m_Wait is WaitForSeconds)
            {
                return Time.s_Time + 1e-6 >= c.m_WaitUntil;
            }
            if (c.m_Wait is WaitForSecondsRealtime)
            {
                return Time.s_Realtime + 1e-6 >= c.m_WaitUntil;
            }
            // Any other yielded value, WaitForEndOfFrame included, resumes at the coroutine step
            // of a later Tick. Unity resumes WaitForEndOfFrame at the end of the same frame and
            // WaitForFixedUpdate after the next physics step.
            return true;
        }

        // Runs the innermost routine to its next yield; a yielded IEnumerator runs nested at once
        // and its parent goes on when it ends.
        private static void Resume(Coroutine c)
        {
            while (!c.m_Done && c.m_Stack.Count > 0)
            {
                IEnumerator top = c.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.Stop();
                    return;
                }
                if (c.m_Done)
                {
                    return;
                }
                if (!more)
                {
                    c.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator)
                {
                    c.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                c.m_Wait = y;
                c.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds)
                {
                    c.m_WaitUntil = Time.s_Time + ((WaitForSeconds)y).m_Seconds;
                }
                else if (y is WaitForSecondsRealtime)
                {
                    c.m_WaitUntil = Time.s_Realtime + ((WaitForSecondsRealtime)y).waitTime;
                }
                return;
            }
            if (!c.m_Done)
            {
                c.m_Done = true;
                // Those waiting on this coroutine go on in the same frame.
                foreach (Coroutine waiter in s_Coroutines.ToArray())
                {
                    if (!waiter.m_Done && waiter.m_Wait == c && !waiter.m_Owner.m_Destroyed && waiter.m_Owner.m_GameObject.IsLive)
                    {
                        Resume(waiter);
                    }
                }
            }
        }
    }
}
