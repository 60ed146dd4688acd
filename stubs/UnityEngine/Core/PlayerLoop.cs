// Stand-in for the Unity engine: the player loop. A program or a test runs it frame by frame with
// its own clock; it calls the MonoBehaviour messages in Unity's order and steps the coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public Coroutine handle;
            public IEnumerator root;
            public string methodName;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waitingOn;
            public float resumeTime;
            public bool endOfFrame;
        }

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        internal static int buildingAsset;
        static readonly HashSet<Component> awoken = new HashSet<Component>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methodCache = new Dictionary<string, MethodInfo>();
        static readonly List<Action> frameActions = new List<Action>();

        /// <summary>Seconds a frame lasts when none is given.</summary>
        public static float defaultDeltaTime = 1f / 30f;

        /// <summary>Raised at the start of every frame, before Update (the Player and scene loads use it).</summary>
        public static event Action BeforeUpdate;

        /// <summary>Objects created inside this scope are assets (prefabs): no lifecycle until instantiated.</summary>
        public static IDisposable AssetScope() { buildingAsset++; return new Scope(() => buildingAsset--); }

        class Scope : IDisposable
        {
            readonly Action onDispose;
            public Scope(Action a) { onDispose = a; }
            public void Dispose() { onDispose(); }
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void Frame(float deltaTime = -1f)
        {
            if (deltaTime < 0f) deltaTime = defaultDeltaTime;
            Time.Advance(deltaTime);
            BeforeUpdate?.Invoke();
            SceneManagement.SceneManager.ProcessPending();
            RunStarts();
            // FixedUpdate runs exactly once per frame, whatever the frame length and
            // Time.fixedDeltaTime; Unity runs it zero or more times a frame, stepping the fixed
            // clock by fixedDeltaTime.
            foreach (var mb in Behaviours()) if (Live(mb)) CallMessage(mb, "FixedUpdate", null);
            TriggerContacts.Step();
            RunStarts();
            foreach (var mb in Behaviours()) if (Live(mb)) CallMessage(mb, "Update", null);
            RunInvocations();
            StepRoutines(false);
            foreach (var mb in Behaviours()) if (Live(mb)) CallMessage(mb, "LateUpdate", null);
            StepRoutines(true);
            foreach (var a in TakeFrameActions()) a();
            RunDestroys();
        }

        /// <summary>Runs frames until the clock has advanced by the given seconds.</summary>
        public static void RunFor(float seconds, float deltaTime = -1f)
        {
            if (deltaTime < 0f) deltaTime = defaultDeltaTime;
            float end = Time.unscaledTime + seconds;
            do Frame(deltaTime); while (Time.unscaledTime < end - 1e-4f);
        }

        /// <summary>Runs frames until the condition holds; false if it did not within the given seconds.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds = 10f, float deltaTime = -1f)
        {
            if (deltaTime < 0f) deltaTime = defaultDeltaTime;
            float end = Time.unscaledTime + maxSeconds;
            while (!condition())
            {
                if (Time.unscaledTime >= end) return false;
                Frame(deltaTime);
                System.Threading.Thread.Sleep(1);
            }
            return true;
        }

        /// <summary>Queues an action to run at the end of the current (or next) frame.</summary>
        public static void AtEndOfFrame(Action action) { lock (frameActions) frameActions.Add(action); }

        static List<Action> TakeFrameActions()
        {
            lock (frameActions) { var list = frameActions.ToList(); frameActions.Clear(); return list; }
        }

        /// <summary>Destroys every object and forgets all state: a fresh player, for tests.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.live.ToList()) go.DestroyNow();
            GameObject.live.Clear();
            ScriptableObject.live.Clear();
            awoken.Clear(); pendingStart.Clear(); started.Clear(); routines.Clear(); invocations.Clear(); destroyQueue.Clear();
            lock (frameActions) frameActions.Clear();
            BeforeUpdate = null;
            Time.Reset();
            SceneManagement.SceneManager.Reset();
            Resources.Reset();
        }

        /// <summary>Calls OnApplicationQuit on every live behaviour.</summary>
        public static void Quit()
        {
            foreach (var mb in Behaviours()) CallMessage(mb, "OnApplicationQuit", null);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (var go in GameObject.live.ToList())
                if (go.activeInHierarchy)
                    foreach (var c in go.components) if (c is MonoBehaviour mb && mb.enabled && !mb.destroyed) list.Add(mb);
            return list;
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.isActiveAndEnabled && started.Contains(mb); }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                var batch = pendingStart.ToList();
                pendingStart.Clear();
                foreach (var mb in batch)
                {
                    if (mb.destroyed || started.Contains(mb)) continue;
                    if (!mb.isActiveAndEnabled) continue;
                    started.Add(mb);
                    var result = CallMessage(mb, "Start", null);
                    if (result is IEnumerator e) StartCoroutine(mb, e, null);
                }
            }
        }

        internal static void OnComponentActivated(Component c)
        {
            if (!awoken.Contains(c))
            {
                awoken.Add(c);
                if (c is MonoBehaviour mbA)
                {
                    CallMessage(mbA, "Awake", null);
                    if (c.destroyed || !c.gameObject.activeInHierarchy) return;
                }
            }
            if (c is Behaviour b && b.enabled) OnBehaviourEnabled(b);
        }

        internal static void OnBehaviourEnabled(Behaviour b)
        {
            if (b is MonoBehaviour mb)
            {
                CallMessage(mb, "OnEnable", null);
                if (!started.Contains(mb) && !pendingStart.Contains(mb)) pendingStart.Add(mb);
            }
            (b as IEngineBehaviour)?.OnEngineEnable();
        }

        internal static void OnBehaviourDisabled(Behaviour b)
        {
            if (b is MonoBehaviour mb) CallMessage(mb, "OnDisable", null);
            (b as IEngineBehaviour)?.OnEngineDisable();
        }

        internal static void OnComponentDeactivated(Component c)
        {
            if (c is Behaviour b && b.enabled && awoken.Contains(c)) OnBehaviourDisabled(b);
            if (c is MonoBehaviour mb) { StopAllCoroutines(mb); CancelInvoke(mb, null); }
        }

        internal static void OnComponentDestroyed(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (awoken.Contains(c)) CallMessage(mb, "OnDestroy", null);
                StopAllCoroutines(mb); CancelInvoke(mb, null);
                started.Remove(mb); pendingStart.Remove(mb);
            }
            awoken.Remove(c);
        }

        /// <summary>Calls a message method found by name (private ones too); returns what it returned.</summary>
        public static object CallMessage(MonoBehaviour target, string name, object arg)
        {
            var type = target.GetType();
            string key = type.FullName + "::" + name;
            MethodInfo m;
            if (!methodCache.TryGetValue(key, out m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition)
                        .OrderBy(x => x.GetParameters().Length == (arg == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
                methodCache[key] = m;
            }
            if (m == null) return null;
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var r = new Routine { owner = owner, root = routine, methodName = methodName, handle = new Coroutine() };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine handle)
        {
            foreach (var r in routines.Where(x => x.owner == owner && x.handle == handle).ToList()) Finish(r);
        }
        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var r in routines.Where(x => x.owner == owner && (x.root == routine || x.stack.Contains(routine))).ToList()) Finish(r);
        }
        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (var r in routines.Where(x => x.owner == owner && x.methodName == methodName).ToList()) Finish(r);
        }
        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (var r in routines.Where(x => x.owner == owner).ToList()) Finish(r);
        }

        static void Finish(Routine r)
        {
            routines.Remove(r);
            r.handle.isDone = true;
        }

        static void StepRoutines(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r) || r.endOfFrame != endOfFrame) continue;
                if (r.owner.destroyed) { Finish(r); continue; }
                if (!Ready(r)) continue;
                Step(r);
            }
        }

        static bool Ready(Routine r)
        {
            var w = r.waitingOn;
            if (w == null) return true;
            if (w is WaitForSeconds ws) return Time.time >= r.resumeTime;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= r.resumeTime;
            if (w is CustomYieldInstruction cy) return !cy.keepWaiting;
            if (w is Coroutine co) return co.isDone;
            if (w is AsyncOperation ao) return ao.isDone;
            return true;
        }

        static void Step(Routine r)
        {
            r.waitingOn = null; r.endOfFrame = false;
            while (r.stack.Count > 0)
            {
                var top = r.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(r);
                    return;
                }
                if (!routines.Contains(r)) return;
                if (!more) { r.stack.Pop(); continue; }
                var y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.waitingOn = y;
                if (y is WaitForSeconds ws) r.resumeTime = Time.time + ws.seconds;
                else if (y is WaitForSecondsRealtime wr) r.resumeTime = Time.realtimeSinceStartup + wr.waitTime;
                else if (y is WaitForEndOfFrame) { r.endOfFrame = true; r.waitingOn = null; }
                else if (y is CustomYieldInstruction cy && !cy.keepWaiting) { }
                return;
            }
            Finish(r);
        }

        // ---- Invoke ----
        internal static void Invoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            invocations.Add(new Invocation { owner = owner, method = method, time = Time.time + time, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            invocations.RemoveAll(i => i.owner == owner && (method == null || i.method == method));
        }
        internal static bool IsInvoking(MonoBehaviour owner, string method)
        {
            return invocations.Any(i => i.owner == owner && (method == null || i.method == method));
        }
        static void RunInvocations()
        {
            foreach (var inv in invocations.ToList())
            {
                if (!invocations.Contains(inv) || Time.time < inv.time) continue;
                if (inv.repeat > 0f) inv.time += inv.repeat; else invocations.Remove(inv);
                if (!inv.owner.destroyed) CallMessage(inv.owner, inv.method, null);
            }
        }

        // ---- Destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            obj.destroyPending = true;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }
        static void RunDestroys()
        {
            foreach (var d in destroyQueue.ToList())
            {
                if (Time.time + 1e-6f < d.Value) continue;
                destroyQueue.Remove(d);
                if (d.Key is ScriptableObject so) ScriptableObject.live.Remove(so);
                d.Key.DestroyNow();
            }
        }
    }

    /// <summary>Engine components (UI controls) that react to being enabled or disabled.</summary>
    public interface IEngineBehaviour
    {
        void OnEngineEnable();
        void OnEngineDisable();
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool isDone;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Nothing here waits for a fixed step: a routine yielding this is treated like any
    /// unrecognised yield and resumes at the coroutine step after Update, while Unity resumes it
    /// after the next FixedUpdate.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0f) until = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < until;
                if (!wait) until = -1f;
                return wait;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        bool done;
        public bool isDone { get { return done; } }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        public event Action<AsyncOperation> completed;
        internal void Complete()
        {
            if (done) return;
            done = true; progress = 1f;
            completed?.Invoke(this);
        }
    }

    public static partial class Time
    {
        static float now, unscaledNow, delta, unscaledDelta;
        static int frames;
        public static float timeScale { get; set; } = 1f;
        public static float time { get { return now; } }
        public static float deltaTime { get { return delta; } }
        public static float unscaledTime { get { return unscaledNow; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        /// <summary>
        /// This is the frame clock advanced by Frame, not wall time, so it stands still between
        /// frames; in Unity it keeps running in real time.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledNow; } }
        public static float timeSinceLevelLoad { get { return now - levelLoadTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// fixedTime equals time here, while Unity's advances in steps of fixedDeltaTime.
        /// </summary>
        public static float fixedTime { get { return now; } }
        /// <summary>
        /// No smoothing is applied, unlike Unity, which averages deltaTime over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return delta; } }
        public static int frameCount { get { return frames; } }
        internal static float levelLoadTime;

        internal static void Advance(float dt)
        {
            unscaledDelta = dt; unscaledNow += dt;
            // deltaTime is not capped here; Unity limits it to Time.maximumDeltaTime.
            delta = dt * timeScale; now += delta;
            frames++;
        }
        internal static void Reset() { now = unscaledNow = delta = unscaledDelta = 0f; frames = 0; timeScale = 1f; levelLoadTime = 0f; }
    }
}
