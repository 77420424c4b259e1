// Stand-in for the Unity engine's player loop: MonoBehaviour and its magic methods (found by name at any
// access level), coroutines, Invoke, Time, end-of-frame Destroy and the per-frame order of calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, running, started;
        internal Dictionary<string, Action> cache;

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine);
        public void StopCoroutine(Coroutine c) { if (c != null && c.owner == this) c.done = true; }
        public void StopCoroutine(IEnumerator e) { foreach (var c in Engine.coroutines) if (c.owner == this && c.first == e) c.done = true; }
        public void StopAllCoroutines() { foreach (var c in Engine.coroutines) if (c.owner == this) c.done = true; }

        public void Invoke(string method, float time) => Engine.invokes.Add(new Engine.Inv { mb = this, method = method, due = Time.time + time });

    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator first;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }
    public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public static class Time
    {
        /// <summary>
        /// Every frame here advances time by a fixed 1/60 s, and realtimeSinceStartup is counted
        /// the same way, unlike Unity, where deltaTime varies from frame to frame and real time
        /// follows the wall clock.
        /// </summary>
        internal const float Step = 1f / 60f;
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
    }

    // The engine's state and loop.
    static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Inv> invokes = new List<Inv>();
        internal static readonly List<(Object o, float t)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static bool loading, inFrame;
        internal static readonly List<Exception> errors = new List<Exception>();
        internal class Inv { public MonoBehaviour mb; public string method; public float due; }

        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed).ToList();
        internal static IEnumerable<Object> FindObjects(Type t) =>
            Live().Where(g => g.activeInHierarchy).SelectMany<GameObject, Object>(g => t == typeof(GameObject) ? new Object[] { g } : g.comps.Where(c => !c.destroyed && t.IsInstanceOfType(c)));

        internal static Component NewComponent(Type t)
        {
            if (t == typeof(Transform) || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) throw new ArgumentException("Can't add component of type " + t);
            var c = (Component)Activator.CreateInstance(t, true);
            if (c is Rigidbody rb) bodies.Add(rb);
            return c;
        }

        // --- magic methods ---
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static MethodInfo Find(Type t, string name, bool withArg)
        {
            if (methods.TryGetValue((t, name, withArg), out var m)) return m;
            for (var x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(mi => mi.Name == name && mi.GetParameters().Length == (withArg ? 1 : 0)).FirstOrDefault();
            return methods[(t, name, withArg)] = m;
        }
        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException ti && ti.InnerException != null) e = ti.InnerException;
            errors.Add(e);
            Debug.LogException(e);
        }
        // Calls a method by name (SendMessage/Invoke); true if the object has one.
        internal static bool Call(MonoBehaviour mb, string name, object arg)
        {
            var m = arg != null ? Find(mb.GetType(), name, true) : null;
            bool one = m != null;
            m ??= Find(mb.GetType(), name, false) ?? Find(mb.GetType(), name, true);
            if (m == null) return false;
            try
            {
                var r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { one ? arg : arg ?? Default(m.GetParameters()[0].ParameterType) } : null);
                if (r is IEnumerator e) StartCo(mb, e);
            }
            catch (Exception e) { Report(e); }
            return true;
        }
        static object Default(Type t) => t.IsValueType ? Activator.CreateInstance(t) : null;
        internal static void Magic(MonoBehaviour mb, string name)
        {
            mb.cache ??= new Dictionary<string, Action>();
            if (!mb.cache.TryGetValue(name, out var a))
            {
                var m = Find(mb.GetType(), name, false);
                // Any magic method that returns IEnumerator is run as a coroutine here, unlike
                // Unity, which allows that only for some of them, such as Start, and reports an
                // error for Update.
                if (m != null && m.ReturnType == typeof(void)) a = (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
                else if (m != null) a = () => { if (m.Invoke(mb, null) is IEnumerator e) StartCo(mb, e); };
                mb.cache[name] = a;
            }
            if (a == null) return;
            try { a(); } catch (Exception e) { Report(e); }
        }

        // --- activation ---
        internal static void UpdateRunning(MonoBehaviour b)
        {
            if (b.destroyed || loading) return;
            bool active = b.go != null && b.go.activeInHierarchy && b.go.comps.Contains(b);
            if (active && !b.awoken) { b.awoken = true; Magic(b, "Awake"); active = !b.destroyed && b.go.activeInHierarchy; }
            bool run = active && b.enabledF && b.awoken;
            if (run != b.running)
            {
                b.running = run;
                Magic(b, run ? "OnEnable" : "OnDisable");
            }
            // Coroutines end when the object goes inactive (not when only the behaviour is disabled).
            if (!b.destroyed && (b.go == null || !b.go.activeInHierarchy)) foreach (var c in coroutines) if (c.owner == b) c.done = true;
        }
        internal static void Refresh(GameObject g)
        {
            if (loading) return;
            foreach (var x in g.Tree(true).ToList())
                foreach (var mb in x.comps.OfType<MonoBehaviour>().ToList()) UpdateRunning(mb);
        }

        // --- destroy ---
        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject g)
            {
                var tree = g.Tree(true).ToList();
                var mbs = tree.SelectMany(x => x.comps.OfType<MonoBehaviour>()).ToList();
                foreach (var mb in mbs) if (mb.running) { mb.running = false; Magic(mb, "OnDisable"); }
                foreach (var mb in mbs) if (mb.awoken && !mb.destroyed) Magic(mb, "OnDestroy");
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
                foreach (var x in tree) { x.destroyed = true; foreach (var c in x.comps) Gone(c); }
                objects.RemoveAll(x => x.destroyed);
            }
            else if (o is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
                if (c is MonoBehaviour mb)
                {
                    if (mb.running) { mb.running = false; Magic(mb, "OnDisable"); }
                    if (mb.awoken) Magic(mb, "OnDestroy");
                }
                c.go?.comps.Remove(c);
                Gone(c);
            }
            else o.destroyed = true;
        }
        static void Gone(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                invokes.RemoveAll(i => i.mb == mb);
                foreach (var co in coroutines) if (co.owner == mb) co.done = true;
            }
            if (c is Rigidbody rb) bodies.Remove(rb);
        }

        // --- coroutines ---
        internal static Coroutine StartCo(MonoBehaviour mb, IEnumerator e)
        {
            if (e == null) return null;
            if (mb.go == null || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = mb, first = e };
            c.stack.Push(e);
            coroutines.Add(c);
            Step(c);
            return c;
        }
        static void Step(Coroutine c)
        {
            c.wait = null;
            while (!c.done)
            {
                if (c.stack.Count == 0) { c.done = true; return; }
                var e = c.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Report(ex); c.done = true; return; }
                if (c.done) return;
                if (!more) { c.stack.Pop(); continue; }
                var y = e.Current;
                if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
                c.wait = y; c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.until = Time.time + w.s;
                return;
            }
        }
        static bool Ready(Coroutine c, bool endOfFrame)
        {
            switch (c.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= c.until - 1e-5f && Time.frameCount > c.frame;
                case Coroutine other: return !endOfFrame && other.done;
                case AsyncOperation op: return !endOfFrame && op.isDone;
                default: return !endOfFrame && Time.frameCount > c.frame;
            }
        }
        static void RunCoroutines(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
                if (!c.done && Ready(c, endOfFrame)) Step(c);
            coroutines.RemoveAll(c => c.done);
        }

        // --- frame ---
        static IEnumerable<MonoBehaviour> Running() => behaviours.ToList().Where(b => b.running && !b.destroyed);
        static void RunStarts()
        {
            for (bool again = true; again;)
            {
                again = false;
                foreach (var b in Running().Where(b => !b.started).ToList())
                    if (b.running && !b.started) { b.started = true; again = true; Magic(b, "Start"); }
            }
        }
        static void Phase(string name)
        {
            RunStarts();
            foreach (var b in Running().ToList()) if (b.running && !b.destroyed && b.started) Magic(b, name);
        }
        internal static void Frame()
        {
            inFrame = true;
            try
            {
                Input.BeginFrame();
                Time.frameCount++;
                Time.deltaTime = Time.Step * Time.timeScale;
                Time.time += Time.deltaTime;
                Time.unscaledDeltaTime = Time.Step;
                Time.realtimeSinceStartup += Time.Step;
                RunStarts();
                if (Time.timeScale > 0)
                {
                    // FixedUpdate and the physics step run exactly once per frame here, with the
                    // frame's deltaTime, unlike Unity, which runs them zero or more times per
                    // frame at its own fixed timestep.
                    Phase("FixedUpdate");
                    foreach (var rb in bodies.ToList()) rb.Step(Time.deltaTime);
                }
                Phase("Update");
                foreach (var i in invokes.ToList())
                {
                    if (!invokes.Contains(i) || Time.time < i.due - 1e-5f || i.mb.destroyed) continue;
                    invokes.Remove(i);
                    if (!Call(i.mb, i.method, null)) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.method + " couldn't be called.");
                }
                RunCoroutines(false);
                Phase("LateUpdate");
                RunCoroutines(true);
                var due = destroyQueue.Where(d => d.t <= Time.time + 1e-5f).ToList();
                destroyQueue.RemoveAll(due.Contains);
                foreach (var d in due) DestroyNow(d.o);
                Input.EndFrame();
                // PlayerPrefs are written out at the end of any frame that changed them, unlike
                // Unity, which writes them only on Save or when the application quits.
                PlayerPrefs.SaveIfChanged();
            }
            finally { inFrame = false; }
            SceneManagement.SceneManager.RunPending();
        }

        internal static void Reset()
        {
            // OnDestroy may make new objects (a service's helper); they go too.
            while (Live().Any()) foreach (var g in Live().Where(g => g.transform.parentT == null).ToList()) DestroyNow(g);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); bodies.Clear(); errors.Clear();
            loading = false;
            Time.Reset();
            Random.Reset();
            Input.Reset();
        }
    }
}
