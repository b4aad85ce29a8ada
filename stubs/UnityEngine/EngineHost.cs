// Stand-in for the Unity engine's player loop: it keeps the scene's objects, calls the scripts'
// Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy by name, runs coroutines, destroys
// objects at the end of the frame and loads scenes through SceneBuilder, on fixed simulated frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        /// <summary>Builds the named scene's objects; the start sets it.</summary>
        public static Action<string> SceneBuilder;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly List<Action> posted = new List<Action>();
        static string pendingScene;
        static bool loading;

        public static string CurrentScene { get; private set; }

        /// <summary>The scene's root objects, kept ones included.</summary>
        public static IReadOnlyList<GameObject> Roots { get { return roots; } }

        /// <summary>Drops every object and starts the clock and the Facebook SDK again, as a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToArray()) DestroyNow(go);
            roots.Clear();
            toDestroy.Clear();
            posted.Clear();
            pendingScene = null;
            CurrentScene = null;
            Time.Reset();
            Input.Clear();
            Facebook.Unity.FB.Reset();
        }

        /// <summary>Runs an action at the start of the next frame, as the engine's callbacks do.</summary>
        public static void Post(Action action)
        {
            posted.Add(action);
        }

        public static void LoadScene(string scene)
        {
            pendingScene = scene;
        }

        static void BuildScene(string scene)
        {
            foreach (GameObject go in roots.ToArray())
            {
                if (!go.keep) DestroyNow(go);
            }
            Debug.Log("scene: " + scene);
            CurrentScene = scene;
            Time.LevelLoaded();
            loading = true;
            try
            {
                SceneBuilder(scene);
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in roots.ToArray())
            {
                if (go.activeInHierarchy) Activate(go);
            }
        }

        /// <summary>Runs one frame.</summary>
        public static void Frame()
        {
            Time.Advance();
            if (pendingScene != null)
            {
                string scene = pendingScene;
                pendingScene = null;
                BuildScene(scene);
            }
            Action[] now = posted.ToArray();
            posted.Clear();
            foreach (Action a in now) a();

            // No FixedUpdate pass runs in this stub; Unity calls FixedUpdate on its fixed timestep
            // before Update.
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started && mb.onEnabled && mb.IsAlive)
                {
                    mb.started = true;
                    object r = Call(mb, "Start");
                    if (r is IEnumerator e) mb.StartCoroutine(e);
                }
            }
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started && mb.onEnabled && mb.IsAlive) Call(mb, "Update");
            }
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started && mb.onEnabled && mb.IsAlive) Call(mb, "LateUpdate");
            }
            // Coroutines waiting on yield null, WaitForSeconds or another coroutine resume here,
            // after LateUpdate; Unity resumes them after Update and before LateUpdate.
            foreach (MonoBehaviour mb in Live()) ResumeAll(mb, false);
            foreach (MonoBehaviour mb in Live()) ResumeAll(mb, true);

            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            Input.Clear();
        }

        /// <summary>Runs frames for the given seconds of simulated real time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 0.001);
            for (int i = 0; i < frames; i++) Frame();
        }

        static List<MonoBehaviour> Live()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in roots.ToArray()) Gather(go, list);
            return list;
        }

        static void Gather(GameObject go, List<MonoBehaviour> list)
        {
            if (!go.activeInHierarchy || go.isPrefab) return;
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb) list.Add(mb);
            }
            foreach (Transform child in go.transform.children.ToArray()) Gather(child.gameObject, list);
        }

        static void ResumeAll(MonoBehaviour mb, bool endOfFrame)
        {
            foreach (Coroutine c in mb.coroutines.ToArray())
            {
                if (!c.done && c.Ready(endOfFrame)) Step(c);
            }
        }

        internal static void Step(Coroutine c)
        {
            while (!c.done)
            {
                if (c.stack.Count == 0)
                {
                    c.done = true;
                    break;
                }
                IEnumerator top = c.stack.Peek();
                if (!top.MoveNext())
                {
                    c.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                c.Wait(top.Current);
                return;
            }
            c.owner.coroutines.Remove(c);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) break;
            }
            methods[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a script's method by name, public or private, as the engine's messages do.</summary>
        public static object Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Find(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                return m.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                // The script's exception is rethrown with its own stack trace and ends the whole
                // frame here; Unity logs such an exception and goes on calling the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                return null;
            }
        }

        public static bool Has(MonoBehaviour mb, string name)
        {
            return Find(mb.GetType(), name) != null;
        }

        internal static void Activate(GameObject go)
        {
            if (loading || go.IsAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || !mb.IsAlive) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.onEnabled && go.activeInHierarchy)
                {
                    mb.onEnabled = true;
                    Call(mb, "OnEnable");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    DisableOne(mb);
                }
            }
        }

        internal static void DisableOne(MonoBehaviour mb)
        {
            if (!mb.onEnabled) return;
            mb.onEnabled = false;
            Call(mb, "OnDisable");
        }

        internal static void DestroyLater(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                DestroyTree(go);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                else roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.StopAllCoroutines();
                    DisableOne(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
        }

        /// <summary>Marks an object as a prefab: out of the scene, never called, only copied.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            if (go.transform.parent != null) go.transform.SetParent(null, false);
            roots.Remove(go);
            go.isPrefab = true;
            go.keep = true;
            return go;
        }

        // Copying a hierarchy: every object and component, with the scripts' public fields and
        // the engine components' own state; references into the copied hierarchy point at the copy.
        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original is GameObject g ? g : (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.localRotation = source.transform.localRotation;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            if (copy.activeInHierarchy) Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.active = source.active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType());
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject cg = CopyTree(child.gameObject, map);
                cg.transform.SetParent(copy.transform, false);
                cg.transform.localPosition = child.localPosition;
                cg.transform.localScale = child.localScale;
                cg.transform.localRotation = child.localRotation;
            }
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Transform) return;
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            bool engineType = from.GetType().Assembly == typeof(EngineHost).Assembly;
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
                if (engineType) flags |= BindingFlags.NonPublic;
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsNotSerialized) continue;
                    // Only the public fields of game scripts are copied, not private ones marked
                    // [SerializeField], which Unity's Instantiate also copies. A list, or an array
                    // of anything but Objects, stays one shared instance between the original and
                    // the copy, whereas Unity gives the copy its own serialized lists and arrays.
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is List<EventDelegate> list)
            {
                List<EventDelegate> copy = new List<EventDelegate>();
                foreach (EventDelegate d in list) copy.Add(d.Remap(map));
                return copy;
            }
            return value;
        }
    }
}
