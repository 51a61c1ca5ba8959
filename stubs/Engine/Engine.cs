// Stand-in for part of the Unity engine: the player loop (host API UnityEngine.Engine), message dispatch, coroutines, destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> sceneBuilder;
        public static bool quitRequested;
        // the project's Script Execution Order: a type with a lower number gets its messages first; others at 0
        public static readonly Dictionary<Type, int> executionOrder = new Dictionary<Type, int>();

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, float due)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(string name, AsyncOperation op)> pendingLoads = new List<(string, AsyncOperation)>();

        public static IEnumerable<GameObject> allObjects
        {
            get
            {
                for (int i = 0; i < objects.Count; i++)
                    if (!objects[i].destroyed) yield return objects[i];
            }
        }

        internal static void Register(GameObject go) => objects.Add(go);
        // the live components by their own type, so that a query for one kind need not look at every component
        static readonly Dictionary<Type, List<Component>> byType = new Dictionary<Type, List<Component>>();

        internal static void Register(Component c)
        {
            components.Add(c);
            if (!byType.TryGetValue(c.GetType(), out var l)) byType[c.GetType()] = l = new List<Component>();
            l.Add(c);
        }

        internal static List<T> Live<T>() where T : Component => LiveOf(typeof(T)).ConvertAll(c => (T)c);

        internal static List<Component> LiveOf(Type type)
        {
            var l = new List<Component>();
            if (type == typeof(MonoBehaviour) || type == typeof(Behaviour) || !typeof(Component).IsAssignableFrom(type) || type == typeof(Component))
            {
                foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) l.Add(c);
                return l;
            }
            foreach (var kv in byType)
                if (type.IsAssignableFrom(kv.Key))
                    foreach (var c in kv.Value) if (!c.destroyed) l.Add(c);
            return l;
        }

        // ---- the frame ----
        public static void Step(float dt)
        {
            Time.Advance(dt);
            var behaviours = Live<MonoBehaviour>();
            if (executionOrder.Count > 0)
                behaviours = new List<MonoBehaviour>(System.Linq.Enumerable.OrderBy(behaviours, mb => executionOrder.TryGetValue(mb.GetType(), out int o) ? o : 0));
            foreach (var mb in behaviours)
            {
                if (mb.destroyed || !mb.awoken || mb.started || !mb.enabled || !mb._gameObject.activeInHierarchy) continue;
                mb.started = true;
                if (Call(mb, Messages.Get(mb.GetType()).Start) is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
            foreach (var mb in behaviours)
                if (IsRunning(mb)) Call(mb, Messages.Get(mb.GetType()).Update);
            RunCoroutines();
            foreach (var mb in behaviours)
                if (IsRunning(mb)) Call(mb, Messages.Get(mb.GetType()).LateUpdate);
            // Unity moves rigidbodies in fixed-timestep physics steps before Update; here a body
            // only drifts by velocity times deltaTime once per frame, after LateUpdate.
            foreach (var rb in Live<Rigidbody2D>())
                if (rb._gameObject.activeInHierarchy && rb.velocity != Vector2.zero)
                    rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
            Physics2D.CheckTriggers();
            foreach (var src in Live<AudioSource>()) src.Advance(Time.deltaTime);
            ProcessDestroyQueue();
            ProcessSceneLoads();
            Input.EndFrame();
            Compact();
        }

        static bool IsRunning(MonoBehaviour mb) => !mb.destroyed && mb.started && mb.enabled && mb._gameObject.activeInHierarchy;

        public static void Reset()
        {
            destroyQueue.Clear();
            pendingLoads.Clear();
            foreach (var go in new List<GameObject>(objects))
                if (!go.destroyed && go._transform._parent == null) DestroyNow(go);
            foreach (var c in components) c.destroyed = true;
            foreach (var go in objects) go.destroyed = true;
            objects.Clear(); components.Clear(); byType.Clear(); coroutines.Clear(); destroyQueue.Clear(); pendingLoads.Clear();
            Physics2D.ResetTriggers();
            Time.Reset();
            Input.Reset();
            RenderTexture.active = null;
            quitRequested = false;
            Application.loadedLevelName = "";
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            foreach (var l in byType.Values) l.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- messages ----
        internal static object Call(Component target, MethodInfo m, params object[] args)
        {
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            catch (Exception e) { LogException(e); }
            return null;
        }

        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            c.OnEngineAwake();
            if (c is MonoBehaviour mb) Call(mb, Messages.Get(mb.GetType()).Awake);
        }

        internal static void AwakenTree(GameObject go)
        {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (var c in go.components.ToArray())
                if (go.activeInHierarchy) Awaken(c);
            foreach (var ch in go._transform._children.ToArray()) AwakenTree(ch._gameObject);
        }

        // Called after a GameObject's own active flag or its parent changed.
        internal static void ActivationChanged(GameObject go, bool wasActiveInHierarchy)
        {
            bool now = go.activeInHierarchy;
            if (now && !wasActiveInHierarchy) AwakenTree(go);
            else if (!now && wasActiveInHierarchy) StopTreeCoroutines(go);
        }

        static void StopTreeCoroutines(GameObject go)
        {
            foreach (var c in go.components) if (c is MonoBehaviour mb) StopCoroutines(mb, _ => true);
            foreach (var ch in go._transform._children) StopTreeCoroutines(ch._gameObject);
        }

        internal static IEnumerable<Object> FindActive(Type type)
        {
            if (type.IsAssignableFrom(typeof(GameObject)))
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && go.activeInHierarchy) yield return go;
            if (typeof(Component).IsAssignableFrom(type) || type.IsAssignableFrom(typeof(Component)))
                foreach (var c in LiveOf(type))
                    if (!c.destroyed && c._gameObject.activeInHierarchy) yield return c;
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj, float delay)
        {
            if (obj == null) return;
            destroyQueue.Add((obj, Time.time + Math.Max(0f, delay)));
        }

        static void ProcessDestroyQueue()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = new List<Object>();
                destroyQueue.RemoveAll(e =>
                {
                    if (e.obj.destroyed) return true;
                    if (e.due <= Time.time) { due.Add(e.obj); return true; }
                    return false;
                });
                if (due.Count == 0) return;
                foreach (var o in due) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.dying) return;
                MarkDying(go);
                CallDestroyTree(go);
                var t = go._transform;
                t._parent?._children.Remove(t);
                t._parent = null;
                MarkDestroyedTree(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c._gameObject?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void MarkDying(GameObject go)
        {
            go.dying = true;
            foreach (var ch in go._transform._children) MarkDying(ch._gameObject);
        }

        static void CallDestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) DestroyComponent(c);
            foreach (var ch in go._transform._children.ToArray()) CallDestroyTree(ch._gameObject);
        }

        static void DestroyComponent(Component c)
        {
            if (c.destroyed || c.dying) return;
            c.dying = true;
            if (c is MonoBehaviour mb)
            {
                StopCoroutines(mb, _ => true);
                if (mb.awoken) Call(mb, Messages.Get(mb.GetType()).OnDestroy);
                StopCoroutines(mb, _ => true);
            }
            c.OnEngineDestroy();
            if (!(c is Transform)) c.destroyed = true;
        }

        static void MarkDestroyedTree(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (var ch in go._transform._children) MarkDestroyedTree(ch._gameObject);
        }

        // ---- scenes ----
        static void ProcessSceneLoads()
        {
            while (pendingLoads.Count > 0)
            {
                var (name, op) = pendingLoads[0];
                pendingLoads.RemoveAt(0);
                foreach (var go in objects.ToArray())
                    if (!go.destroyed && go._transform._parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
                Application.loadedLevelName = name;
                sceneBuilder?.Invoke(name);
                op.isDone = true;
                op.progress = 1f;
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) { Debug.LogError("StartCoroutine: routine is null"); return null; }
            if (owner.destroyed || owner._gameObject == null || !owner._gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine, methodName = methodName };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (var co in coroutines)
                if (!co.done && co.owner == (object)owner && match(co)) co.done = true;
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner._gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Time.frameCount <= co.waitFrame || Time.time < co.waitUntil) continue;
                if (co.waitingFor != null && !co.waitingFor.done) continue;
                if (co.waitingOp != null && !co.waitingOp.isDone) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.waitingFor = null; co.waitingOp = null; co.waitUntil = float.NegativeInfinity;
            co.waitFrame = Time.frameCount;
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { LogException(e); Finish(co); return; }
                if (co.done) return; // stopped from inside the routine
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: co.stack.Push(nested); continue;
                    case WaitForSeconds w: co.waitUntil = Time.time + w.seconds; return;
                    case Coroutine other: if (other.done) continue; co.waitingFor = other; return;
                    case AsyncOperation op: if (op.isDone) continue; co.waitingOp = op; return;
                    // Unity resumes a routine that yields WaitForEndOfFrame at the end of the same
                    // frame; here it waits for the next frame's coroutine pass, the same as null.
                    default: return; // null, WaitForEndOfFrame, anything else: next frame
                }
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            foreach (var other in coroutines.ToArray())
                if (!other.done && other.waitingFor == co) Advance(other);
        }
    }

    // Unity message methods found by reflection, cached per type.
    internal sealed class Messages
    {
        /// <summary>
        /// Only these six messages are ever looked up and sent, so FixedUpdate, OnEnable, OnDisable
        /// and other Unity messages a script declares are never called here, unlike in Unity.
        /// </summary>
        public MethodInfo Awake, Start, Update, LateUpdate, OnDestroy, OnTriggerEnter2D;
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();

        public static Messages Get(Type t)
        {
            if (!cache.TryGetValue(t, out var m))
            {
                m = new Messages
                {
                    Awake = Find(t, "Awake"), Start = Find(t, "Start"), Update = Find(t, "Update"),
                    LateUpdate = Find(t, "LateUpdate"), OnDestroy = Find(t, "OnDestroy"),
                    OnTriggerEnter2D = Find(t, "OnTriggerEnter2D", typeof(Collider2D)),
                };
                cache[t] = m;
            }
            return m;
        }

        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static MethodInfo Find(Type t, string name, params Type[] args)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(name, Flags, null, args, null);
                if (m != null && !m.IsGenericMethodDefinition) return m;
            }
            return null;
        }

        public static MethodInfo FindMethod(Type t, string name)
        {
            for (; t != null && t != typeof(object); t = t.BaseType)
                foreach (var m in t.GetMethods(Flags))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) return m;
            return null;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int waitFrame;
        internal float waitUntil = float.NegativeInfinity;
        internal Coroutine waitingFor;
        internal AsyncOperation waitingOp;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Time
    {
        static double _time, _unscaled;
        static float _timeScale = 1f;
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();

        public static float time => (float)_time;
        public static float deltaTime { get; private set; }
        public static float unscaledTime => (float)_unscaled;
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale { get => _timeScale; set => _timeScale = Math.Max(0f, value); }
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup => (float)clock.Elapsed.TotalSeconds;

        internal static void Advance(float dt)
        {
            // deltaTime is not capped here, while Unity limits it to Time.maximumDeltaTime (a
            // third of a second by default), so a long step passes in full.
            deltaTime = dt * _timeScale;
            unscaledDeltaTime = dt;
            _time += deltaTime;
            _unscaled += dt;
            frameCount++;
        }
        internal static void Reset()
        {
            _time = 0; _unscaled = 0; _timeScale = 1f; deltaTime = 0; unscaledDeltaTime = 0; frameCount = 0;
            clock.Restart();
        }
    }

    public static class Application
    {
        static string _persistentDataPath;

        /// <summary>
        /// Unity's persistentDataPath is read-only and chosen by the platform. Here it can be set;
        /// otherwise it comes from an environment variable or a "persistent" folder under the
        /// working directory, and each read creates that folder if it is missing.
        /// </summary>
        public static string persistentDataPath
        {
            get { string p = RawPersistentDataPath; System.IO.Directory.CreateDirectory(p); return p; }
            set { _persistentDataPath = value; }
        }
        internal static string RawPersistentDataPath
        {
            get
            {
                if (!string.IsNullOrEmpty(_persistentDataPath)) return _persistentDataPath;
                string env = Environment.GetEnvironmentVariable("OMO_PERSISTENT_DATA_PATH");
                return !string.IsNullOrEmpty(env) ? env : System.IO.Path.Combine(Environment.CurrentDirectory, "persistent");
            }
        }

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>
        /// Unity loads asynchronously over later frames, with progress rising in between. Here the
        /// load only waits in a queue and is finished at the end of the current or next Step, with
        /// progress jumping from 0 to 1.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            var op = new AsyncOperation();
            Engine.pendingLoads.Add((levelName, op));
            return op;
        }
        public static void LoadLevel(string name) => LoadLevelAsync(name);
        public static void Quit() { Engine.quitRequested = true; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        /// <summary>
        /// The fullscreen argument is ignored and the size changes at once; Unity applies both, and
        /// only after the current frame has finished.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Out.WriteLine(message == null ? "Null" : message.ToString());
        public static void LogWarning(object message) => Console.Out.WriteLine("WARNING: " + (message == null ? "Null" : message.ToString()));
        public static void LogError(object message) => Console.Out.WriteLine("ERROR: " + (message == null ? "Null" : message.ToString()));
        /// <summary>
        /// These draw calls do nothing here; in Unity they draw debug lines in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }
}
