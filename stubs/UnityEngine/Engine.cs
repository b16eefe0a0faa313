// Stand-in for the Unity engine's player loop: scenes, frames, script lifecycle, coroutines and destruction.
// Not Unity API: the host program drives it (see README). It draws nothing and has no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public float WaitUntil;
            public int StartFrame;
        }

        private static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<GameObject> prefabs = new List<GameObject>();
        private static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static int quiet;
        private static string pendingScene;

        /// <summary>
        /// Raised after a scene's builder has run and before its scripts wake: the host injects here.
        /// </summary>
        public static event Action<string> SceneBuilt;

        /// <summary>
        /// Debug.Log output; discarded when null.
        /// </summary>
        public static Action<string> Log;

        /// <summary>
        /// Exceptions thrown by scripts during lifecycle calls, which Unity logs and goes on.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Roots { get { return roots.Where(r => !r.destroyed).ToList(); } }

        public static void RegisterScene(string name, Action build) { builders[name] = build; }

        /// <summary>
        /// Takes a host-built object out of the scene: it gets no lifecycle calls, and instances of it do.
        /// </summary>
        public static void MakePrefab(GameObject go)
        {
            RemoveRoot(go);
            go.prefab = true;
            prefabs.Add(go);
        }

        public static void PressKey(KeyCode key) { Input.pending.Add(key); }

        public static void Reset()
        {
            foreach (var go in roots.Concat(prefabs).ToList())
            {
                DestroyNow(go);
            }
            roots.Clear();
            prefabs.Clear();
            kept.Clear();
            toDestroy.Clear();
            routines.Clear();
            builders.Clear();
            Errors.Clear();
            SceneBuilt = null;
            pendingScene = null;
            QuitRequested = false;
            Input.pending.Clear();
            Input.down.Clear();
            Time.Reset();
            Random.Reset();
            Screen.SetResolution(1920, 1080, false);
            Application.targetFrameRate = -1;
            Application.loadedLevelName = null;
            PlayerPrefs.Reset();
        }

        internal static void RequestScene(string name) { pendingScene = name; }

        /// <summary>
        /// One frame: a requested scene loads first, then Start, Update, coroutines and the
        /// destruction of what was destroyed during the frame.
        /// </summary>
        public static void Frame()
        {
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
            Input.down.Clear();
            Input.down.UnionWith(Input.pending);
            Input.pending.Clear();
            Time.Advance();
            var live = LiveBehaviours();
            foreach (var mb in live.Where(m => !m.started))
            {
                if (IsLive(mb) && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
            foreach (var mb in live)
            {
                if (IsLive(mb) && mb.started)
                {
                    Call(mb, "Update");
                }
            }
            foreach (var routine in routines.ToList())
            {
                if (routine.StartFrame != Time.frameCount && routine.WaitUntil <= Time.time && routines.Contains(routine))
                {
                    Step(routine);
                }
            }
            foreach (var obj in toDestroy.ToList())
            {
                DestroyNow(obj);
            }
            toDestroy.Clear();
        }

        private static void LoadScene(string name)
        {
            Action build;
            if (!builders.TryGetValue(name, out build))
            {
                // An unregistered name throws here, after the request has been cleared, so the
                // exception comes out of Frame. Unity's scene loading instead logs an error and
                // keeps the current scene.
                throw new InvalidOperationException("Scene '" + name + "' couldn't be loaded: it is not registered.");
            }
            foreach (var go in roots.Where(r => !kept.Contains(r)).Concat(prefabs).ToList())
            {
                DestroyNow(go);
            }
            prefabs.Clear();
            Time.timeSinceLevelLoad = 0;
            Application.loadedLevelName = name;
            quiet++;
            try
            {
                build();
            }
            finally
            {
                quiet--;
            }
            if (SceneBuilt != null)
            {
                SceneBuilt(name);
            }
            foreach (var root in Roots)
            {
                Refresh(root);
            }
        }

        internal static void AddRoot(GameObject go)
        {
            if (!roots.Contains(go))
            {
                roots.Add(go);
            }
        }

        internal static void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? ((Component)target).gameObject;
            // A non-root object is kept by marking its root, so the whole tree survives the next
            // load. Unity's DontDestroyOnLoad works only on root objects and just warns for any
            // other.
            while (go.transform.parent != null)
            {
                go = go.transform.parent.gameObject;
            }
            kept.Add(go);
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            return roots.ToList().SelectMany(r => r.GetComponentsInChildren<MonoBehaviour>(false)).Where(IsLive).ToList();
        }

        private static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && mb.gameObject.InScene && mb.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Brings the scripts of a hierarchy in line with its state: Awake once the object is
        /// active, OnEnable and OnDisable as a script starts or stops being live.
        /// </summary>
        internal static void Refresh(GameObject go)
        {
            if (quiet > 0 || go == null || !go.InScene)
            {
                return;
            }
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                var active = mb.gameObject.activeInHierarchy && mb.gameObject.InScene;
                if (active && !mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (!active)
                {
                    routines.RemoveAll(r => r.Owner == (object)mb);
                }
                var live = active && mb.enabled && !mb.destroyed;
                if (live != mb.onEnableCalled)
                {
                    mb.onEnableCalled = live;
                    Call(mb, live ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var routine = new Routine { Owner = owner, Body = body, StartFrame = Time.frameCount };
            routines.Add(routine);
            Step(routine);
            return new Coroutine();
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            routines.RemoveAll(r => r.Owner == (object)owner && r.Body == body);
        }

        private static void Step(Routine routine)
        {
            bool more;
            try
            {
                more = routine.Body.MoveNext();
            }
            catch (Exception e)
            {
                Errors.Add(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(routine);
                return;
            }
            // Only WaitForSeconds delays a routine. Any other yielded value, a Coroutine or a
            // nested IEnumerator included, resumes the body next frame, where Unity would first
            // wait for the nested routine to finish.
            var wait = routine.Body.Current as WaitForSeconds;
            routine.WaitUntil = wait == null ? 0 : Time.time + wait.seconds;
        }

        internal static void Destroy(Object obj)
        {
            if (!Object.IsNull(obj) && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        private static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            // Both branches send a destroyed script only OnDisable, and only if it was enabled. No
            // script ever gets OnDestroy here, though Unity sends it to each destroyed script that
            // has awoken.
            var go = obj as GameObject;
            if (go == null)
            {
                var component = (Component)obj;
                Disable(component as MonoBehaviour);
                component.destroyed = true;
                component.gameObject.Remove(component);
                return;
            }
            foreach (var mb in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Disable(mb);
            }
            foreach (var c in go.GetComponentsInChildren<Component>(true))
            {
                c.destroyed = true;
                c.gameObject.destroyed = true;
            }
            go.transform.Detach();
            roots.Remove(go);
            kept.Remove(go);
        }

        private static void Disable(MonoBehaviour mb)
        {
            if (mb != null && mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb, "OnDisable");
            }
            if (!ReferenceEquals(mb, null))
            {
                routines.RemoveAll(r => r.Owner == (object)mb);
            }
        }

        internal static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            quiet++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToList())
                {
                    pair.Key.CopyFields(pair.Value, map);
                }
                copy.transform.localPosition = source.transform.position;
                copy.transform.localEulerAngles = source.transform.eulerAngles;
                copy.transform.localScale = source.transform.lossyScale;
            }
            finally
            {
                quiet--;
            }
            Refresh(copy);
            return copy;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name);
            copy.SetActiveQuietly(source.activeSelf);
            if (source.transform is RectTransform)
            {
                copy.AddComponent<RectTransform>();
            }
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                map[component] = copy.AddComponentQuietly(component.GetType());
            }
            foreach (Transform child in source.transform)
            {
                copy.transform.AttachQuietly(CloneTree(child.gameObject, map).transform);
            }
            return copy;
        }

        /// <summary>
        /// Calls a script method by name, whatever its access, on one component; the most derived
        /// declaration wins, as Unity's messages do. Exceptions are kept in Errors.
        /// </summary>
        internal static void Call(MonoBehaviour mb, string name)
        {
            var method = Find(mb.GetType(), name, 0);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(mb, null);
            }
            catch (TargetInvocationException e)
            {
                Errors.Add(e.InnerException);
            }
        }

        /// <summary>
        /// What the host does for a UI event, a contact or a message: calls the method on every
        /// script of the object that has one with that many parameters. Returns how many did.
        /// </summary>
        public static int Send(GameObject go, string name, params object[] args)
        {
            var count = 0;
            foreach (var mb in go.GetComponents<MonoBehaviour>())
            {
                var method = Find(mb.GetType(), name, args.Length);
                if (method != null)
                {
                    count++;
                    try
                    {
                        method.Invoke(mb, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        throw e.InnerException;
                    }
                }
            }
            return count;
        }

        private static MethodInfo Find(Type type, string name, int parameters)
        {
            var key = type.FullName + ":" + name + ":" + parameters;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                methods[key] = method;
            }
            return method;
        }
    }
}
