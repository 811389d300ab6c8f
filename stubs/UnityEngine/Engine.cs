// Stand-in for the Unity engine's player loop: it plays the part of the engine that calls the scripts' messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy) by reflection, runs coroutines
// and Invoke timers, destroys objects at the frame's end and loads the scenes that the host registers.
// The host and the tests drive it through this class.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class Invocation
        {
            public readonly string method; public float time; public readonly float repeat;
            public Invocation(string method, float time, float repeat) { this.method = method; this.time = time; this.repeat = repeat; }
        }
        sealed class SceneEntry { public int index; public string name; public Action build; }

        static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<ScriptableObject> ScriptableObjects = new List<ScriptableObject>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Component> pendingAwake = new List<Component>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        static readonly List<SceneEntry> scenes = new List<SceneEntry>();
        static readonly Dictionary<string, Func<Object>> prefabBuilders = new Dictionary<string, Func<Object>>();
        internal static readonly Dictionary<string, Object> loadedAssets = new Dictionary<string, Object>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int suspend;
        internal static bool buildingAsset;
        static SceneEntry activeScene;
        static SceneEntry pendingScene;
        static readonly List<AsyncOperation> pendingOperations = new List<AsyncOperation>();

        /// <summary>Exceptions thrown by scripts' messages and coroutines (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Every Debug line, with its type.</summary>
        public static event Action<LogType, string> Logged;
        /// <summary>Length of one frame in seconds (unscaled); one FixedUpdate runs each frame.</summary>
        public static float FrameTime = 0.02f;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Raised by Reset, so the plug-in stand-ins forget their state too.</summary>
        internal static event Action Resetting;

        internal static void Log(LogType type, string text) { Logged?.Invoke(type, text); }

        // ---- setup ----
        /// <summary>Destroys every object (OnDisable and OnDestroy run, as when the player quits), then forgets the
        /// scenes, prefabs and the time; PlayerPrefs are reloaded from their file.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
            objects.Clear(); ScriptableObjects.Clear(); destroyQueue.Clear(); coroutines.Clear(); pendingAwake.Clear();
            started.Clear(); scenes.Clear(); prefabBuilders.Clear(); loadedAssets.Clear(); Exceptions.Clear();
            pendingOperations.Clear();
            suspend = 0; buildingAsset = false; activeScene = null; pendingScene = null; QuitRequested = false;
            Logged = null;
            Time.Reset(); Input.Reset(); PlayerPrefs.Reload();
            Resetting?.Invoke();
        }
        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes.RemoveAll(s => s.index == buildIndex);
            scenes.Add(new SceneEntry { index = buildIndex, name = name, build = build });
        }
        /// <summary>Registers a prefab (or other engine asset) that Resources.Load returns under this path.</summary>
        public static void RegisterPrefab(string path, Func<Object> build) { prefabBuilders[path] = build; loadedAssets.Remove(path); }
        internal static Object LoadPrefab(string path)
        {
            Object asset;
            if (loadedAssets.TryGetValue(path, out asset)) return asset;
            Func<Object> build;
            if (!prefabBuilders.TryGetValue(path, out build)) return null;
            bool was = buildingAsset;
            buildingAsset = true;
            try { asset = build(); } finally { buildingAsset = was; }
            loadedAssets[path] = asset;
            return asset;
        }
        /// <summary>Creates objects as a scene would: every Awake and OnEnable runs after the whole batch is built.</summary>
        public static void Build(Action build)
        {
            suspend++;
            try { build(); }
            finally
            {
                if (--suspend == 0)
                {
                    var list = pendingAwake.ToList();
                    pendingAwake.Clear();
                    foreach (Component c in list)
                        if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c);
                }
            }
        }
        public static void LoadFirstScene() { DoLoad(Scene(0)); }
        public static void Step(int frames = 1) { for (int i = 0; i < frames; i++) Frame(); }

        internal static int SceneCount { get { return scenes.Count; } }
        internal static Scene ActiveScene { get { return new Scene(activeScene == null ? "" : activeScene.name); } }
        static SceneEntry Scene(int index) { return scenes.FirstOrDefault(s => s.index == index); }
        internal static void RequestLoad(string name, int index, AsyncOperation op)
        {
            SceneEntry e = name != null ? scenes.FirstOrDefault(s => s.name == name) : Scene(index);
            if (e == null) { Debug.LogError("Scene '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pendingScene = e;
            if (op != null) pendingOperations.Add(op);
        }

        // ---- objects ----
        internal static void Register(GameObject go) { objects.Add(go); }
        internal static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (suspend > 0) pendingAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) Awaken(c);
        }
        static void Awaken(Component c)
        {
            if (c.awoken || !(c is MonoBehaviour)) { c.awoken = true; return; }
            c.awoken = true;
            CallMessage(c, "Awake", null);
            var b = (Behaviour)c;
            if (b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) CallMessage(c, "OnEnable", null);
        }
        static bool ChainActive(GameObject g, GameObject top)
        {
            for (GameObject x = g; x != top; x = x.transform.parent.gameObject) if (!x.activeSelf) return false;
            return true;
        }
        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool now = go.activeInHierarchy;
            if (go.isAsset || now == wasActive) return;
            foreach (GameObject g in go.SelfAndDescendants(true).ToList())
            {
                if (g != go && !ChainActive(g, go)) continue;
                foreach (Component c in g.components.ToList())
                {
                    if (c.destroyed) continue;
                    if (now)
                    {
                        if (suspend > 0) { if (!c.awoken) pendingAwake.Add(c); else if (c is MonoBehaviour && ((Behaviour)c).enabled) CallMessage(c, "OnEnable", null); }
                        else if (!c.awoken) Awaken(c);
                        else if (c is MonoBehaviour && ((Behaviour)c).enabled) CallMessage(c, "OnEnable", null);
                    }
                    else if (c is MonoBehaviour)
                    {
                        var mb = (MonoBehaviour)c;
                        mb.StopAllCoroutines();
                        if (c.awoken && mb.enabled) CallMessage(c, "OnDisable", null);
                    }
                }
            }
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour) || !b.awoken || b.gameObject.isAsset || !b.gameObject.activeInHierarchy) return;
            CallMessage(b, b.enabled ? "OnEnable" : "OnDisable", null);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            // A prefab asset is skipped silently here, whereas Unity refuses to destroy an asset
            // and logs an error.
            if (obj is GameObject && ((GameObject)obj).isAsset || destroyQueue.Any(p => ReferenceEquals(p.Key, obj))) return;
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                bool active = go.activeInHierarchy;
                var tree = go.SelfAndDescendants(true).ToList();
                foreach (GameObject g in tree)
                    foreach (Component c in g.components.ToList()) ShutDown(c, active && g.activeInHierarchy);
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in tree) { g.OnDestroyObject(); objects.Remove(g); }
                return;
            }
            var comp = obj as Component;
            if (comp != null)
            {
                // Skipped without a message here, whereas Unity logs an error telling the caller
                // to destroy the GameObject instead.
                if (comp is Transform) return;
                ShutDown(comp, comp.gameObject.activeInHierarchy);
                comp.gameObject.components.Remove(comp);
                comp.OnDestroyObject();
                return;
            }
            if (obj is ScriptableObject) { CallMessage(obj, "OnDisable", null); CallMessage(obj, "OnDestroy", null); ScriptableObjects.Remove((ScriptableObject)obj); }
            obj.OnDestroyObject();
        }
        static void ShutDown(Component c, bool active)
        {
            var mb = c as MonoBehaviour;
            if (mb == null || c.destroyed) return;
            mb.StopAllCoroutines();
            mb.CancelInvoke();
            if (c.awoken && active && mb.enabled) CallMessage(c, "OnDisable", null);
            if (c.awoken) CallMessage(c, "OnDestroy", null);
            started.Remove(mb);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            string key = type.FullName + ":" + name + ":" + args;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
            methods[key] = m;
            return m;
        }
        /// <summary>Calls a message method by name as Unity does; false when the object has none.</summary>
        internal static bool CallMessage(object target, string name, object arg)
        {
            MethodInfo m = arg == null ? FindMethod(target.GetType(), name, 0) : null;
            object[] args = null;
            if (m == null)
            {
                m = FindMethod(target.GetType(), name, 1);
                if (m == null) return false;
                args = new[] { arg };
            }
            try
            {
                object result = m.Invoke(target, args);
                var routine = result as IEnumerator;
                if (routine != null && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, routine);
            }
            catch (TargetInvocationException e) { Fail(e.InnerException); }
            catch (ArgumentException e) { Fail(e); }
            return true;
        }
        internal static void Fail(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                c.done = true;
                return c;
            }
            owner.coroutines.Add(c);
            coroutines.Add(c);
            c.Advance();
            return c;
        }
        enum Phase { Fixed, Update, EndOfFrame }
        static void StepCoroutines(Phase phase)
        {
            foreach (Coroutine c in coroutines.ToList())
            {
                if (c.done) { coroutines.Remove(c); continue; }
                if (Ready(c, phase)) c.Advance();
                if (c.done) coroutines.Remove(c);
            }
        }
        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.waitingOn;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update || c.startFrame == Time.frameCount) return false;
            if (w is WaitForSeconds) return Time.time >= c.resumeAt;
            if (w is WaitForSecondsRealtime) return Time.realtimeSinceStartup >= c.resumeAt;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        // ---- the frame ----
        static void Behaviours(Action<MonoBehaviour> act)
        {
            // Behaviours run in the order their objects were registered, then in component order,
            // and no script execution order setting is applied, unlike in Unity.
            foreach (GameObject go in objects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToList())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && mb.awoken && mb.enabled && go.activeInHierarchy) act(mb);
                }
            }
        }
        static void RunStarts()
        {
            Behaviours(mb =>
            {
                if (started.Add(mb)) CallMessage(mb, "Start", null);
            });
        }
        static void RunMessage(string name) { Behaviours(mb => { if (started.Contains(mb)) CallMessage(mb, name, null); }); }
        static void RunInvokes()
        {
            foreach (GameObject go in objects.ToList())
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                    foreach (Invocation inv in mb.invocations.ToList())
                    {
                        if (mb.destroyed || Time.time < inv.time || !mb.invocations.Contains(inv)) continue;
                        if (inv.repeat < 0f) mb.invocations.Remove(inv); else inv.time += Mathf.Max(inv.repeat, 0.0001f);
                        if (!CallMessage(mb, inv.method, null)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
                    }
        }
        static void Frame()
        {
            Time.Advance(FrameTime);
            RunStarts();
            if (Time.timeScale > 0f)
            {
                // fixedTime grows by fixedDeltaTime once per frame whatever FrameTime is, so the
                // two clocks drift apart when they differ; Unity instead runs zero or several
                // FixedUpdates a frame to keep fixedTime in step with time.
                Time.fixedTime += Time.fixedDeltaTime;
                RunMessage("FixedUpdate");
                StepCoroutines(Phase.Fixed);
            }
            RunStarts();
            RunMessage("Update");
            RunInvokes();
            StepCoroutines(Phase.Update);
            RunMessage("LateUpdate");
            StepCoroutines(Phase.EndOfFrame);
            foreach (var p in destroyQueue.ToList())
                if (Time.time >= p.Value) { destroyQueue.Remove(p); DestroyNow(p.Key); }
            if (pendingScene != null) { SceneEntry e = pendingScene; pendingScene = null; DoLoad(e); }
            Input.EndFrame();
        }
        static void DoLoad(SceneEntry e)
        {
            if (e == null) throw new InvalidOperationException("No scene is registered at that build index.");
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad && !g.destroyed).ToList()) DestroyNow(go);
            destroyQueue.RemoveAll(p => p.Key.destroyed);
            activeScene = e;
            Time.timeSinceLevelLoad = 0f;
            Build(e.build);
            // Every pending asynchronous load finishes here, at the end of the frame that asked
            // for it, whereas Unity spreads such a load over frames.
            foreach (AsyncOperation op in pendingOperations) op.Complete();
            pendingOperations.Clear();
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) { until = Time.realtimeSinceStartup + time; }
        public override bool keepWaiting { get { return Time.realtimeSinceStartup < until; } }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly IEnumerator Root;
        internal object waitingOn;
        internal float resumeAt;
        internal int startFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; Root = routine; stack.Push(routine); }
        internal void Stop() { done = true; owner.coroutines.Remove(this); }
        internal void Advance()
        {
            startFrame = Time.frameCount;
            while (!done)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Engine.Fail(e); Stop(); return; }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) { Stop(); return; }
                    continue;
                }
                if (top is CustomYieldInstruction) { waitingOn = null; return; }
                object current = top.Current;
                var nested = current as IEnumerator;
                if (nested != null) { stack.Push(nested); continue; }
                waitingOn = current;
                if (current is WaitForSeconds) resumeAt = Time.time + ((WaitForSeconds)current).seconds;
                return;
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        /// <summary>
        /// This reads 0.9 from the start until Complete, whereas Unity's progress climbs from 0.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0.9f; } }
        /// <summary>
        /// A handler added after Complete is never called here, whereas Unity calls a handler
        /// registered after completion at once.
        /// </summary>
        public event Action<AsyncOperation> completed;
        internal void Complete() { isDone = true; completed?.Invoke(this); }
    }
}
