// Stand-in for the Unity engine's player loop (internal to the engine stand-in): the live objects, the scripts'
// life cycle called by name, coroutines, invokes, destroys at frame end, Instantiate's deep copy and scene loads.
// UnityEngine.Host drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Engine
    {
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float repeat;
        }

        class PendingDestroy
        {
            public Object target;
            public double at;
        }

        static List<GameObject> s_objects = new List<GameObject>();
        static List<MonoBehaviour> s_scripts = new List<MonoBehaviour>();
        static List<Coroutine> s_coroutines = new List<Coroutine>();
        static List<Invocation> s_invokes = new List<Invocation>();
        static List<PendingDestroy> s_destroys = new List<PendingDestroy>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
        internal static string s_sceneName = "";
        static string s_nextScene;
        static AsyncOperation s_nextSceneOp;
        static List<MonoBehaviour> s_deferred;
        internal static bool s_inFrame;

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (!go.m_destroyed && !go.m_isAsset)
                {
                    yield return go;
                }
            }
        }

        internal static void MakeAsset(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.m_isAsset = true;
                s_objects.Remove(t.gameObject);
            }
            root.m_keepOnLoad = true;
        }

        // ---- life cycle -------------------------------------------------------------------------------------

        static MethodInfo Find(Type type, string name, Type argType)
        {
            string key = type.FullName + ":" + name + ":" + (argType == null ? "" : argType.FullName);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found))
            {
                return found;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                {
                    if (m.Name != name)
                    {
                        continue;
                    }
                    ParameterInfo[] ps = m.GetParameters();
                    if (argType == null ? ps.Length == 0 : (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        found = m;
                        break;
                    }
                }
                if (found != null)
                {
                    break;
                }
            }
            s_methods[key] = found;
            return found;
        }

        static object Call(MonoBehaviour script, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(script, args);
                if (result is IEnumerator)
                {
                    // Any method called by name that returns an enumerator is run as a coroutine
                    // here, Awake and Update included; in Unity, Awake and Update cannot be
                    // coroutines.
                    StartCoroutine(script, (IEnumerator)result);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + script.GetType().Name + "." + method.Name + ": " + e.InnerException);
                return null;
            }
        }

        internal static void CallByName(MonoBehaviour script, string name)
        {
            MethodInfo m = Find(script.GetType(), name, null);
            if (m != null)
            {
                Call(script, m, null);
            }
        }

        internal static void CallMessage(MonoBehaviour script, string name, object value)
        {
            MethodInfo m = value == null ? null : Find(script.GetType(), name, value.GetType());
            if (m != null)
            {
                Call(script, m, new object[] { value });
                return;
            }
            m = Find(script.GetType(), name, null);
            if (m != null)
            {
                Call(script, m, null);
            }
        }

        internal static void Added(Component c)
        {
            MonoBehaviour script = c as MonoBehaviour;
            if (script == null)
            {
                return;
            }
            s_scripts.Add(script);
            if (c.gameObject.m_isAsset)
            {
                return;
            }
            if (s_deferred != null)
            {
                s_deferred.Add(script);
            }
            else if (c.gameObject.activeInHierarchy)
            {
                Wake(script);
            }
        }

        static void Wake(MonoBehaviour script)
        {
            if (!script.m_awoken)
            {
                script.m_awoken = true;
                CallByName(script, "Awake");
            }
            if (script.m_enabled && !script.m_onEnabled && !script.m_destroyed && script.gameObject.activeInHierarchy)
            {
                script.m_onEnabled = true;
                CallByName(script, "OnEnable");
            }
        }

        static void Sleep(MonoBehaviour script)
        {
            if (script.m_onEnabled)
            {
                script.m_onEnabled = false;
                CallByName(script, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour script, bool enabled)
        {
            if (script.gameObject.m_isAsset)
            {
                return;
            }
            if (enabled)
            {
                Wake(script);
            }
            else
            {
                Sleep(script);
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.m_isAsset)
            {
                return;
            }
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            CollectScripts(go.transform, scripts);
            foreach (MonoBehaviour script in scripts)
            {
                if (active && script.gameObject.activeInHierarchy)
                {
                    Wake(script);
                }
                else if (!active)
                {
                    Sleep(script);
                }
            }
            if (!active)
            {
                foreach (Coroutine co in s_coroutines)
                {
                    if (co.m_owner && !co.m_owner.gameObject.activeInHierarchy)
                    {
                        co.m_done = true;
                    }
                }
            }
        }

        static void CollectScripts(Transform t, List<MonoBehaviour> scripts)
        {
            foreach (Component c in t.gameObject.m_components)
            {
                if (c is MonoBehaviour)
                {
                    scripts.Add((MonoBehaviour)c);
                }
            }
            foreach (Transform child in t.m_children.ToArray())
            {
                if (child.gameObject.m_activeSelf)
                {
                    CollectScripts(child, scripts);
                }
            }
        }

        static bool Runs(MonoBehaviour script)
        {
            return !script.m_destroyed && script.m_enabled && !script.gameObject.m_isAsset && script.gameObject.activeInHierarchy;
        }

        // ---- coroutines and invokes -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine();
            co.m_owner = owner;
            co.m_stack.Push(routine);
            s_coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_coroutines)
            {
                if (ReferenceEquals(co.m_owner, owner))
                {
                    co.m_done = true;
                }
            }
        }

        static bool Waiting(Coroutine co)
        {
            object w = co.m_wait;
            if (w is WaitForSeconds)
            {
                return Time.s_time + 1e-6 < co.m_resumeAt;
            }
            if (w is CustomYieldInstruction)
            {
                return ((CustomYieldInstruction)w).keepWaiting;
            }
            if (w is Coroutine)
            {
                return !((Coroutine)w).m_done;
            }
            if (w is AsyncOperation)
            {
                return !((AsyncOperation)w).isDone;
            }
            return false;
        }

        static void Advance(Coroutine co)
        {
            while (!co.m_done)
            {
                if (!co.m_owner || !co.m_owner.gameObject.activeInHierarchy)
                {
                    co.m_done = true;
                    return;
                }
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e.GetType().Name + " in coroutine of " + co.m_owner.GetType().Name + ": " + e);
                    co.m_done = true;
                    return;
                }
                if (!more)
                {
                    co.m_stack.Pop();
                    if (co.m_stack.Count == 0)
                    {
                        co.m_done = true;
                    }
                    continue;
                }
                object w = top.Current;
                if (w is IEnumerator && !(w is CustomYieldInstruction))
                {
                    co.m_stack.Push((IEnumerator)w);
                    continue;
                }
                co.m_wait = w;
                if (w is WaitForSeconds)
                {
                    co.m_resumeAt = Time.s_time + ((WaitForSeconds)w).m_seconds;
                }
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            s_invokes.Add(new Invocation { owner = owner, method = method, at = Time.s_time + time, repeat = repeat });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            s_invokes.RemoveAll(i => ReferenceEquals(i.owner, owner) && (method == null || i.method == method));
        }

        // ---- the frame ----------------------------------------------------------------------------------

        internal static void Frame(float seconds)
        {
            s_inFrame = true;
            if (s_nextSceneOp != null)
            {
                LoadPendingScene();
            }
            Time.s_deltaTime = seconds;
            Time.s_time += seconds;
            foreach (MonoBehaviour script in s_scripts.ToArray())
            {
                if (!script.m_started && Runs(script))
                {
                    script.m_started = true;
                    CallByName(script, "Start");
                }
            }
            foreach (MonoBehaviour script in s_scripts.ToArray())
            {
                if (script.m_started && Runs(script))
                {
                    CallByName(script, "Update");
                }
            }
            foreach (Invocation inv in s_invokes.ToArray())
            {
                if (Time.s_time + 1e-6 < inv.at || !s_invokes.Contains(inv))
                {
                    continue;
                }
                if (inv.repeat > 0f)
                {
                    inv.at += inv.repeat;
                }
                else
                {
                    s_invokes.Remove(inv);
                }
                if (inv.owner && inv.owner.gameObject.activeInHierarchy)
                {
                    CallByName(inv.owner, inv.method);
                }
            }
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (!co.m_done && !(co.m_wait is WaitForEndOfFrame) && !Waiting(co))
                {
                    Advance(co);
                }
            }
            foreach (MonoBehaviour script in s_scripts.ToArray())
            {
                if (script.m_started && Runs(script))
                {
                    CallByName(script, "LateUpdate");
                }
            }
            foreach (Coroutine co in s_coroutines.ToArray())
            {
                if (!co.m_done && co.m_wait is WaitForEndOfFrame)
                {
                    Advance(co);
                }
            }
            s_coroutines.RemoveAll(c => c.m_done);
            s_scripts.RemoveAll(c => c.m_destroyed);
            foreach (PendingDestroy d in s_destroys.ToArray())
            {
                if (d.at <= Time.s_time + 1e-6)
                {
                    s_destroys.Remove(d);
                    DestroyNow(d.target);
                }
            }
            s_inFrame = false;
            if (s_nextScene != null && s_nextSceneOp == null)
            {
                LoadPendingScene();
            }
        }

        // ---- destroying ---------------------------------------------------------------------------------

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (!s_inFrame && delay <= 0f)
            {
                DestroyNow(obj);
                return;
            }
            s_destroys.Add(new PendingDestroy { target = obj, at = Time.s_time + delay });
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject)
            {
                GameObject go = (GameObject)obj;
                bool wasActive = go.activeInHierarchy;
                if (wasActive)
                {
                    go.m_activeSelf = false;
                    ActiveChanged(go, false);
                    go.m_activeSelf = true;
                }
                DestroyTree(go.transform);
                if (go.transform.m_parent != null)
                {
                    go.transform.m_parent.m_children.Remove(go.transform);
                }
            }
            else if (obj is Component && !(obj is Transform))
            {
                Component c = (Component)obj;
                if (c is MonoBehaviour)
                {
                    Sleep((MonoBehaviour)c);
                    if (((MonoBehaviour)c).m_awoken)
                    {
                        CallByName((MonoBehaviour)c, "OnDestroy");
                    }
                }
                c.m_destroyed = true;
                c.gameObject.m_components.Remove(c);
            }
            else
            {
                // A Transform also lands here and is only marked destroyed, while its object and
                // children stay; Unity refuses to destroy a Transform and logs an error.
                obj.m_destroyed = true;
            }
        }

        static void DestroyTree(Transform t)
        {
            foreach (Transform child in t.m_children.ToArray())
            {
                DestroyTree(child);
            }
            foreach (Component c in t.gameObject.m_components)
            {
                if (c is MonoBehaviour && ((MonoBehaviour)c).m_awoken && !t.gameObject.m_isAsset)
                {
                    CallByName((MonoBehaviour)c, "OnDestroy");
                }
                c.m_destroyed = true;
            }
            t.gameObject.m_destroyed = true;
            s_objects.Remove(t.gameObject);
        }

        // ---- scenes -------------------------------------------------------------------------------------

        internal static void RequestScene(string name, AsyncOperation op)
        {
            if (!s_scenes.ContainsKey(name))
            {
                // An unknown scene throws here; Unity's LoadScene logs an error instead of
                // throwing.
                throw new ArgumentException("Scene '" + name + "' was not registered with Host.AddScene");
            }
            s_nextScene = name;
            s_nextSceneOp = op;
            if (op == null && !s_inFrame)
            {
                // A plain load asked for outside a frame happens at once, and one asked for inside
                // a frame happens when that frame ends; Unity loads such a scene in the next
                // frame.
                LoadPendingScene();
            }
        }

        static void LoadPendingScene()
        {
            string name = s_nextScene;
            AsyncOperation op = s_nextSceneOp;
            s_nextScene = null;
            s_nextSceneOp = null;
            foreach (GameObject go in LiveObjects())
            {
                if (go.transform.m_parent == null && !go.m_keepOnLoad)
                {
                    DestroyNow(go);
                }
            }
            s_sceneName = name;
            Debug.Log("Scene loaded: " + name);
            Build(s_scenes[name]);
            if (op != null)
            {
                op.m_isDone = true;
            }
        }

        /// <summary>
        /// Runs the build code, then wakes what it made, as a loaded scene's objects wake after all are in place.
        /// </summary>
        internal static void Build(Action build)
        {
            List<MonoBehaviour> outer = s_deferred;
            s_deferred = new List<MonoBehaviour>();
            List<MonoBehaviour> made = s_deferred;
            try
            {
                build();
            }
            finally
            {
                s_deferred = outer;
            }
            foreach (MonoBehaviour script in made)
            {
                if (!script.m_destroyed && !script.gameObject.m_isAsset && script.gameObject.activeInHierarchy)
                {
                    Wake(script);
                }
            }
        }

        // ---- Instantiate --------------------------------------------------------------------------------

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (!original)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component ? ((Component)original).gameObject : original as GameObject;
            if (source == null)
            {
                // An object that is neither a GameObject nor a component comes back as a new
                // default instance with none of the original's field values; Unity's Instantiate
                // copies such an object's data.
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            List<MonoBehaviour> made = new List<MonoBehaviour>();
            GameObject root;
            List<MonoBehaviour> outer = s_deferred;
            s_deferred = made;
            try
            {
                root = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                    if (pair.Key is Behaviour)
                    {
                        ((Behaviour)pair.Value).m_enabled = ((Behaviour)pair.Key).m_enabled;
                    }
                }
            }
            finally
            {
                s_deferred = outer;
            }
            root.name = source.name + "(Clone)";
            if (parent != null)
            {
                root.transform.SetParent(parent, worldPositionStays);
            }
            foreach (MonoBehaviour script in made)
            {
                if (outer != null)
                {
                    outer.Add(script);
                }
                else if (!script.m_destroyed && script.gameObject.activeInHierarchy)
                {
                    Wake(script);
                }
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.m_activeSelf = source.m_activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.m_components)
            {
                if (!(c is Transform))
                {
                    map[c] = copy.AddComponent(c.GetType());
                }
            }
            foreach (Transform child in source.transform.m_children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.m_parent = copy.transform;
                copy.transform.m_children.Add(childCopy.transform);
            }
            return copy;
        }

        /// <summary>
        /// A script gets the fields the engine serializes (public or [SerializeField]); the engine's own components
        /// get all their state.
        /// </summary>
        static void CopyFields(object source, object copy, Dictionary<Object, Object> map)
        {
            bool engineType = source.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = source.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(AnyInstance))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly && !engineType)
                    {
                        continue;
                    }
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                    {
                        continue;
                    }
                    f.SetValue(copy, CopyValue(f.GetValue(source), map));
                }
            }
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                return value;
            }
            if (value is Object)
            {
                Object mapped;
                return map.TryGetValue((Object)value, out mapped) ? mapped : value;
            }
            if (value is Array)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(source.GetType().GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    copy.SetValue(CopyValue(source.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            if (value is UnityEventBase)
            {
                UnityEventBase source = (UnityEventBase)value;
                UnityEventBase copy = (UnityEventBase)Activator.CreateInstance(value.GetType());
                foreach (Delegate d in source.m_listeners)
                {
                    Object mapped;
                    copy.m_listeners.Add(d.Target is Object && map.TryGetValue((Object)d.Target, out mapped) ? Delegate.CreateDelegate(d.GetType(), mapped, d.Method) : d);
                }
                return copy;
            }
            if (value.GetType().IsValueType || !value.GetType().IsSerializable || value is Delegate)
            {
                // A value of a type not marked Serializable is shared by reference between
                // original and copy here; Unity does not serialize such a field, so the copy keeps
                // its own initial value.
                return value;
            }
            // Any other Serializable type, a Dictionary among them, is deep-copied field by field
            // here, private fields included; Unity does not serialize a Dictionary, so its copy
            // keeps its own initial one.
            object clone = Activator.CreateInstance(value.GetType(), true);
            foreach (FieldInfo f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                f.SetValue(clone, CopyValue(f.GetValue(value), map));
            }
            return clone;
        }

        // ---- reset --------------------------------------------------------------------------------------

        internal static void Reset()
        {
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components)
                {
                    c.m_destroyed = true;
                }
            }
            foreach (MonoBehaviour script in s_scripts)
            {
                script.m_destroyed = true;
            }
            s_objects = new List<GameObject>();
            s_scripts = new List<MonoBehaviour>();
            s_coroutines = new List<Coroutine>();
            s_invokes = new List<Invocation>();
            s_destroys = new List<PendingDestroy>();
            s_scenes.Clear();
            s_sceneName = "";
            s_nextScene = null;
            s_nextSceneOp = null;
            s_deferred = null;
            s_inFrame = false;
        }
    }
}
