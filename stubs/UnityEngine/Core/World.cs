// Stand-in machinery for Unity's object world (not a Unity API): live objects, MonoBehaviour life cycle by reflection, destruction, messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // The message methods a MonoBehaviour type declares, found as Unity finds them (private ones included).
    internal sealed class LifeCycle
    {
        private static readonly Dictionary<Type, LifeCycle> s_Cache = new Dictionary<Type, LifeCycle>();
        private static readonly Dictionary<string, MethodInfo[]> s_Messages = new Dictionary<string, MethodInfo[]>();

        public MethodInfo Awake;
        public MethodInfo OnEnable;
        public MethodInfo OnDisable;
        public MethodInfo Start;
        public MethodInfo Update;
        public MethodInfo LateUpdate;
        public MethodInfo FixedUpdate;
        public MethodInfo OnDestroy;
        public MethodInfo OnApplicationQuit;

        public static LifeCycle Of(Type type)
        {
            LifeCycle lc;
            if (!s_Cache.TryGetValue(type, out lc))
            {
                lc = new LifeCycle();
                lc.Awake = FindMethod(type, "Awake", 0);
                lc.OnEnable = FindMethod(type, "OnEnable", 0);
                lc.OnDisable = FindMethod(type, "OnDisable", 0);
                lc.Start = FindMethod(type, "Start", 0);
                lc.Update = FindMethod(type, "Update", 0);
                lc.LateUpdate = FindMethod(type, "LateUpdate", 0);
                lc.FixedUpdate = FindMethod(type, "FixedUpdate", 0);
                lc.OnDestroy = FindMethod(type, "OnDestroy", 0);
                lc.OnApplicationQuit = FindMethod(type, "OnApplicationQuit", 0);
                s_Cache[type] = lc;
            }
            return lc;
        }

        // The most derived instance method of that name and parameter count, below UnityEngine.Object.
        public static MethodInfo FindMethod(Type type, string name, int parameterCount)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == parameterCount)
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // Every method of that name with at most one parameter, for SendMessage.
        public static MethodInfo[] MessageMethods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + "/" + name;
            MethodInfo[] found;
            if (!s_Messages.TryGetValue(key, out found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        {
                            list.Add(m);
                        }
                    }
                }
                found = list.ToArray();
                s_Messages[key] = found;
            }
            return found;
        }

        // Calls a message; an exception is logged and the frame goes on, as in Unity.
        public static object Call(MonoBehaviour target, MethodInfo method, params object[] args)
        {
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args.Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e, target);
                return null;
            }
        }
    }

    internal static class World
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<KeyValuePair<Object, double>> s_PendingDestroy = new List<KeyValuePair<Object, double>>();
        private static bool s_ObjectsDirty;
        private static bool s_BehavioursDirty;
        private static SceneData s_SetupScene;
        private static List<GameObject> s_Deferred;

        internal static bool InSetup
        {
            get { return s_Deferred != null; }
        }

        internal static void Register(GameObject go)
        {
            go.m_InWorld = true;
            go.m_Scene = s_SetupScene ?? SceneManager.s_Active;
            if (s_Deferred != null)
            {
                go.m_Deferred = true;
                s_Deferred.Add(go);
            }
            s_Objects.Add(go);
        }

        internal static List<GameObject> LiveObjects()
        {
            if (s_ObjectsDirty)
            {
                s_Objects.RemoveAll(g => !g.m_InWorld || g.m_Destroyed);
                s_ObjectsDirty = false;
            }
            return new List<GameObject>(s_Objects);
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            if (s_BehavioursDirty)
            {
                s_Behaviours.RemoveAll(b => b.m_Destroyed);
                s_BehavioursDirty = false;
            }
            return new List<MonoBehaviour>(s_Behaviours);
        }

        private static void Subtree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform child in go.m_Transform.m_Children)
            {
                Subtree(child.m_GameObject, list);
            }
        }

        internal static List<GameObject> Subtree(GameObject go)
        {
            List<GameObject> list = new List<GameObject>();
            Subtree(go, list);
            return list;
        }

        // Brings one behaviour's Awake/OnEnable/OnDisable state in line with its object and enabled flag.
        internal static void Refresh(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (mb.m_Destroyed || go == null || go.m_IsAsset || go.m_Deferred)
            {
                return;
            }
            bool active = go.IsLive;
            if (active && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                s_Behaviours.Add(mb);
                LifeCycle.Call(mb, LifeCycle.Of(mb.GetType()).Awake);
                if (mb.m_Destroyed)
                {
                    return;
                }
                active = go.IsLive;
            }
            bool enable = active && mb.m_Enabled;
            if (enable && !mb.m_EnabledCalled)
            {
                mb.m_EnabledCalled = true;
                if (!mb.m_Started)
                {
                    mb.m_StartPending = true;
                }
                LifeCycle.Call(mb, LifeCycle.Of(mb.GetType()).OnEnable);
            }
            else if (!enable && mb.m_EnabledCalled)
            {
                mb.m_EnabledCalled = false;
                LifeCycle.Call(mb, LifeCycle.Of(mb.GetType()).OnDisable);
            }
            if (!go.IsLive)
            {
                Scheduler.StopAll(mb);
            }
        }

        internal static void RefreshTree(GameObject root)
        {
            if (root.m_IsAsset)
            {
                return;
            }
            foreach (GameObject go in Subtree(root))
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_GameObject == go)
                    {
                        Refresh(mb);
                    }
                }
            }
        }

        internal static void OnReparented(GameObject go, bool wasActive)
        {
            Transform parent = go.m_Transform.m_Parent;
            if (parent != null)
            {
                GameObject p = parent.m_GameObject;
                foreach (GameObject g in Subtree(go))
                {
                    g.m_Scene = p.m_Scene;
                }
                if (p.m_IsAsset && !go.m_IsAsset)
                {
                    MakeAsset(go);
                    return;
                }
            }
            if (go.activeInHierarchy != wasActive)
            {
                RefreshTree(go);
            }
        }

        // A registered prefab: out of the live world, no life cycle, never found by scene lookups.
        internal static void MakeAsset(GameObject root)
        {
            foreach (GameObject go in Subtree(root))
            {
                go.m_IsAsset = true;
                go.m_InWorld = false;
                go.m_Scene = null;
                foreach (Component c in go.m_Components)
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        mb.m_EnabledCalled = false;
                        Scheduler.StopAll(mb);
                    }
                }
            }
            s_ObjectsDirty = true;
        }

        // Runs a scene's set-up with the life cycle held back, then wakes what it created, as a scene load does.
        internal static void RunSetup(SceneData scene, Action setup)
        {
            List<GameObject> outer = s_Deferred;
            SceneData outerScene = s_SetupScene;
            List<GameObject> created = new List<GameObject>();
            s_Deferred = created;
            s_SetupScene = scene;
            try
            {
                if (setup != null)
                {
                    setup();
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Deferred = outer;
                s_SetupScene = outerScene;
            }
            foreach (GameObject go in created)
            {
                go.m_Deferred = false;
            }
            foreach (GameObject go in created)
            {
                if (!go.m_Destroyed && !go.m_IsAsset)
                {
                    foreach (Component c in go.m_Components.ToArray())
                    {
                        MonoBehaviour mb = c as MonoBehaviour;
                        if (mb != null && mb.m_GameObject == go)
                        {
                            Refresh(mb);
                        }
                    }
                }
            }
        }

        internal static void UnloadAllScenes()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.m_Scene != SceneManager.s_DontDestroy)
                {
                    DestroyNow(go);
                }
            }
            SceneManager.s_Loaded.Clear();
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            Component c = target as Component;
            GameObject go = c != null ? c.m_GameObject : target as GameObject;
            if (go == null)
            {
                return;
            }
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (go.m_IsAsset)
            {
                return;
            }
            foreach (GameObject g in Subtree(go))
            {
                g.m_Scene = SceneManager.s_DontDestroy;
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            s_PendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
        }

        internal static void RunPendingDestroys()
        {
            List<KeyValuePair<Object, double>> due = new List<KeyValuePair<Object, double>>();
            for (int i = s_PendingDestroy.Count - 1; i >= 0; i--)
            {
                if (s_PendingDestroy[i].Value <= Time.s_Time + 1e-6)
                {
                    due.Insert(0, s_PendingDestroy[i]);
                    s_PendingDestroy.RemoveAt(i);
                }
            }
            foreach (KeyValuePair<Object, double> entry in due)
            {
                DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Transform t = obj as Transform;
            if (t != null)
            {
                Debug.LogError("Can't destroy Transform component of '" + t.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyGameObject(GameObject root)
        {
            if (root.m_IsAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (root.m_BeingDestroyed)
            {
                return;
            }
            List<GameObject> tree = Subtree(root);
            foreach (GameObject go in tree)
            {
                go.m_BeingDestroyed = true;
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_EnabledCalled)
                    {
                        mb.m_EnabledCalled = false;
                        LifeCycle.Call(mb, LifeCycle.Of(mb.GetType()).OnDisable);
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        Scheduler.StopAll(mb);
                        if (mb.m_Awoken)
                        {
                            LifeCycle.Call(mb, LifeCycle.Of(mb.GetType()).OnDestroy);
                        }
                    }
                }
            }
            Transform parent = root.m_Transform.m_Parent;
            if (parent != null)
            {
                parent.m_Children.Remove(root.m_Transform);
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
                go.m_Destroyed = true;
                go.m_InWorld = false;
            }
            s_ObjectsDirty = true;
            s_BehavioursDirty = true;
        }

        private static void DestroyComponent(Component c)
        {
            GameObject go = c.m_GameObject;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_EnabledCalled)
                {
                    mb.m_EnabledCalled = false;
                    LifeCycle.Call(mb, LifeCycle.Of(mb.GetType()).OnDisable);
                }
                Scheduler.StopAll(mb);
                if (mb.m_Awoken)
                {
                    LifeCycle.Call(mb, LifeCycle.Of(mb.GetType()).OnDestroy);
                }
                s_BehavioursDirty = true;
            }
            if (go != null)
            {
                go.m_Components.Remove(c);
            }
            c.m_Destroyed = true;
        }

        // Empties the world: every live object is destroyed (with OnDisable/OnDestroy), then anything left is dropped.
        internal static void Clear()
        {
            foreach (GameObject go in LiveObjects())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null)
                {
                    DestroyNow(go);
                }
            }
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                go.m_InWorld = false;
                foreach (Component c in go.m_Components)
                {
                    c.m_Destroyed = true;
                }
            }
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_PendingDestroy.Clear();
            s_ObjectsDirty = false;
            s_BehavioursDirty = false;
            s_Deferred = null;
            s_SetupScene = null;
        }

        internal static GameObject FindByName(string name)
        {
            if (name.IndexOf('/') >= 0)
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (GameObject go in LiveObjects())
                {
                    if (go.m_Transform.m_Parent == null && go.name == rootName)
                    {
                        Transform t = slash < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(slash + 1));
                        if (t != null && t.m_GameObject.activeInHierarchy)
                        {
                            return t.m_GameObject;
                        }
                    }
                }
                return null;
            }
            foreach (GameObject go in LiveObjects())
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        // Live objects of a type: GameObjects, or components on them; inactive ones only when asked.
        internal static List<Object> FindObjects(Type type, bool includeInactive, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            bool wantsObjects = type.IsAssignableFrom(typeof(GameObject));
            foreach (GameObject go in LiveObjects())
            {
                if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (wantsObjects)
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_Components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
                if (firstOnly && found.Count > 0)
                {
                    break;
                }
            }
            return found;
        }

        internal static void SendMessage(GameObject target, string methodName, object value, SendMessageOptions options, int direction)
        {
            List<GameObject> targets = new List<GameObject>();
            if (direction > 0)
            {
                foreach (GameObject go in Subtree(target))
                {
                    if (go.activeInHierarchy)
                    {
                        targets.Add(go);
                    }
                }
            }
            else if (direction < 0)
            {
                for (Transform t = target.m_Transform; t != null; t = t.m_Parent)
                {
                    targets.Add(t.m_GameObject);
                }
            }
            else
            {
                targets.Add(target);
            }
            bool received = false;
            foreach (GameObject go in targets)
            {
                if (go.m_Destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_Destroyed)
                    {
                        continue;
                    }
                    received |= Deliver(mb, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // A one-parameter receiver takes the value; a parameterless one is called without it.
        private static bool Deliver(MonoBehaviour mb, string methodName, object value)
        {
            MethodInfo[] methods = LifeCycle.MessageMethods(mb.GetType(), methodName);
            if (methods.Length == 0)
            {
                return false;
            }
            MethodInfo none = null;
            MethodInfo one = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0)
                {
                    none = none ?? m;
                }
                else if (one == null && (value != null ? ps[0].ParameterType.IsInstanceOfType(value) : !ps[0].ParameterType.IsValueType))
                {
                    one = m;
                }
            }
            if (one != null && (value != null || none == null))
            {
                InvokeMessage(mb, one, new object[] { value });
                return true;
            }
            if (none != null)
            {
                InvokeMessage(mb, none, new object[0]);
                return true;
            }
            Debug.LogError("Failed to call function " + methodName + " of class " + mb.GetType().Name + "\nCalling function " + methodName + " with " + (value == null ? "no parameters" : "a parameter of type " + value.GetType().Name) + " but the function requires another.");
            return true;
        }

        private static void InvokeMessage(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            object result = LifeCycle.Call(mb, m, args);
            IEnumerator routine = result as IEnumerator;
            if (routine != null)
            {
                Scheduler.Start(mb, routine, m.Name);
            }
        }

        internal static void RunStarts()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.m_StartPending && mb.m_EnabledCalled && !mb.m_Destroyed)
                {
                    mb.m_StartPending = false;
                    mb.m_Started = true;
                    object result = LifeCycle.Call(mb, LifeCycle.Of(mb.GetType()).Start);
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null && !mb.m_Destroyed)
                    {
                        Scheduler.Start(mb, routine, "Start");
                    }
                }
            }
        }

        // 0: Update, 1: LateUpdate, 2: FixedUpdate, on enabled, started behaviours of active objects.
        internal static void RunUpdates(int which)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.m_EnabledCalled || !mb.m_Started || mb.m_Destroyed)
                {
                    continue;
                }
                LifeCycle lc = LifeCycle.Of(mb.GetType());
                MethodInfo m = which == 0 ? lc.Update : which == 1 ? lc.LateUpdate : lc.FixedUpdate;
                if (m != null)
                {
                    LifeCycle.Call(mb, m);
                }
            }
        }

        internal static void ApplicationQuit()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                {
                    LifeCycle.Call(mb, LifeCycle.Of(mb.GetType()).OnApplicationQuit);
                }
            }
        }
    }
}
