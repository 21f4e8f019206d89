// Stand-in for the Unity engine (not Unity itself): the player loop. It wakes and starts
// behaviours, steps simulated time in fixed frames, runs coroutines and invokes, moves rigidbodies,
// destroys at the end of the frame and swaps scenes. The host program drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; internal set; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> routines = new List<Coroutine>();
        internal readonly List<Engine.Invocation> invocations = new List<Engine.Invocation>();

        /// <summary>
        /// Runs the routine at once up to its first yield; it then belongs to this behaviour.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(this, routine);
            routines.Add(coroutine);
            Engine.advance(coroutine);
            return coroutine;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in routines.Where(c => ReferenceEquals(c.root, routine)).ToList()) c.stop();
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in routines.ToList()) c.stop();
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            invocations.Add(new Engine.Invocation(this, methodName, Time.time + time, repeatRate));
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal int readyFrame;
        internal float readyTime;
        internal bool finished;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void stop()
        {
            finished = true;
            owner.routines.Remove(this);
        }

        internal bool ready
        {
            get
            {
                switch (waitingOn)
                {
                    case null: return Time.frameCount >= readyFrame;
                    case WaitForSeconds _: return Time.time >= readyTime;
                    case WaitForFixedUpdate _: return false;
                    case CustomYieldInstruction custom: return !custom.keepWaiting;
                    case AsyncOperation operation: return operation.isDone;
                    case Coroutine other: return other.finished;
                    default: return Time.frameCount >= readyFrame;
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    /// <summary>
    /// Counts unscaled simulated time, so it ends while the game is paused.
    /// </summary>
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float until;
        public WaitForSecondsRealtime(float time) => until = Time.realtimeSinceStartup + time;
        public override bool keepWaiting => Time.realtimeSinceStartup < until - 1e-4f;
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Only isDone is kept here, while Unity's AsyncOperation also has progress,
        /// allowSceneActivation and a completed event.
        /// </summary>
        public bool isDone { get; internal set; }
    }

    public static class Engine
    {
        /// <summary>
        /// Simulated seconds per frame; one fixed step runs per frame at a time scale of 1.
        /// </summary>
        public const float frameTime = 0.02f;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly HashSet<Object> toDestroy = new HashSet<Object>(ReferenceEqualityComparer.Instance);
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int deferAwake;
        static float fixedAccumulator;
        static string pendingScene;
        static AsyncOperation pendingOperation;

        /// <summary>
        /// Only three tags are known here, while Unity also defines Respawn, Finish, EditorOnly and
        /// GameController as built-in tags.
        /// </summary>
        public static readonly HashSet<string> tags = new HashSet<string> { "Untagged", "MainCamera", "Player" };
        public static readonly List<Exception> errors = new List<Exception>();

        public static string activeScene { get; private set; }

        /// <summary>
        /// Called after each physics step, for the host to deliver contacts.
        /// </summary>
        public static Action physicsStep;
        public static Action<string> sceneLoaded;
        public static Action<string> log;

        public static IEnumerable<GameObject> sceneObjects => objects.Where(o => !o.destroyed && !o.isPrefab);

        public static void registerScene(string name, Action build) => scenes[name] = build;

        /// <summary>
        /// Makes the object a prefab: it and its children stay templates for Instantiate.
        /// </summary>
        public static GameObject prefab(GameObject go)
        {
            go.prefabRoot = true;
            return go;
        }

        /// <summary>
        /// Forgets every object, scene and error and sets the clocks back to zero.
        /// </summary>
        public static void reset()
        {
            foreach (GameObject o in objects) markDestroyed(o);
            objects.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            errors.Clear();
            scenes.Clear();
            pendingScene = null;
            pendingOperation = null;
            activeScene = null;
            fixedAccumulator = 0;
            Time.time = Time.realtimeSinceStartup = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            Application.quitRequested = false;
            Input.reset();
        }

        public static void loadScene(string name)
        {
            pendingScene = name;
            doPendingLoad();
        }

        internal static AsyncOperation requestLoad(string name)
        {
            pendingScene = name;
            pendingOperation = new AsyncOperation();
            return pendingOperation;
        }

        public static void run(float seconds)
        {
            int frames = (int)Math.Round(seconds / frameTime);
            for (int i = 0; i < frames && !Application.quitRequested; i++) step();
        }

        /// <summary>
        /// One frame: starts, fixed steps with physics, updates, coroutines, invokes, particles and
        /// audio, then the end-of-frame destruction.
        /// </summary>
        public static void step()
        {
            doPendingLoad();
            Time.frameCount++;
            // Unscaled and real-time values advance by frameTime each frame here, so 50 frames
            // driven by the host always count exactly one second. In Unity, realtimeSinceStartup
            // and unscaledDeltaTime come from the wall clock.
            Time.unscaledDeltaTime = frameTime;
            Time.realtimeSinceStartup += frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;

            runStarts();
            fixedAccumulator += Time.deltaTime;
            // The number of fixed steps in one frame has no cap here, while Unity limits them
            // through Time.maximumDeltaTime. With a timeScale of 3, each frame adds 0.06, so the
            // accumulator goes 0.06, 0.04, 0.02, 0 and three steps run.
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                fixedStep();
            }
            Time.deltaTime = frameTime * Time.timeScale;

            runStarts();
            foreach (MonoBehaviour b in runnable()) call(b, "Update");
            foreach (Coroutine c in behaviours.SelectMany(b => b.routines).ToList())
            {
                if (!c.finished && !(c.waitingOn is WaitForFixedUpdate) && c.ready) advance(c);
            }
            runInvocations();
            foreach (GameObject o in sceneObjects.Where(o => o.activeInHierarchy).ToList())
            {
                foreach (Component c in o.components.ToList())
                {
                    if (c is ParticleSystem ps) ps.tick(Time.deltaTime);
                    else if (c is AudioSource source) source.tick(Time.unscaledDeltaTime);
                }
            }
            destroyPending();
            Input.endFrame();
        }

        static void fixedStep()
        {
            float saved = Time.deltaTime;
            // Time.time keeps the frame's value during FixedUpdate here, whereas Unity returns
            // Time.fixedTime inside FixedUpdate.
            Time.deltaTime = Time.fixedDeltaTime;
            foreach (MonoBehaviour b in runnable()) call(b, "FixedUpdate");
            foreach (GameObject o in sceneObjects.Where(o => o.activeInHierarchy).ToList())
            {
                o.GetComponent<Rigidbody>()?.integrate(Time.fixedDeltaTime);
            }
            physicsStep?.Invoke();
            foreach (Coroutine c in behaviours.SelectMany(b => b.routines).Where(c => c.waitingOn is WaitForFixedUpdate).ToList())
            {
                if (!c.finished) advance(c);
            }
            Time.deltaTime = saved;
        }

        static List<MonoBehaviour> runnable() =>
            behaviours.Where(b => !b.destroyed && b.started && b.enabled && b.gameObject.activeInHierarchy).ToList();

        static void runStarts()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.destroyed || b.started || !b.awoken || !b.enabled || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                call(b, "Start");
            }
        }

        static void runInvocations()
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.destroyed) continue;
                foreach (Invocation i in b.invocations.ToList())
                {
                    if (Time.time + 1e-5f < i.next) continue;
                    i.next += i.rate;
                    call(b, i.method);
                }
            }
        }

        internal sealed class Invocation
        {
            internal readonly string method;
            internal float next;
            internal readonly float rate;

            internal Invocation(MonoBehaviour owner, string method, float next, float rate)
            {
                if (find(owner.GetType(), method) == null) Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
                this.method = method;
                this.next = next;
                this.rate = rate;
            }
        }

        /// <summary>
        /// Runs a coroutine until it yields something to wait for, or ends.
        /// </summary>
        internal static void advance(Coroutine c)
        {
            while (!c.finished)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    report(e);
                    c.stop();
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.stop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested && !(current is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.waitingOn = current;
                c.readyFrame = Time.frameCount + 1;
                if (current is WaitForSeconds wait) c.readyTime = Time.time + wait.seconds - 1e-5f;
                return;
            }
        }

        internal static void register(GameObject go) => objects.Add(go);

        internal static void componentAdded(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            if (deferAwake == 0 && c.gameObject.live && c.gameObject.activeInHierarchy) enable(c);
        }

        /// <summary>
        /// Wakes a component when its object first becomes active, and starts particles and audio
        /// set to play on awake.
        /// </summary>
        static void enable(Component c)
        {
            // Only Awake is sent when a behaviour wakes. This stub never sends OnEnable or
            // OnDisable, which Unity sends as a behaviour or its object is enabled and disabled.
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                call(b, "Awake");
            }
            else if (c is ParticleSystem ps && ps.playOnAwake) ps.Play();
            else if (c is AudioSource source && source.playOnAwake) source.Play();
        }

        static void enableTree(GameObject go)
        {
            if (!go.activeInHierarchy || go.destroyed) return;
            foreach (Component c in go.components.ToList()) enable(c);
            foreach (Transform child in go.transform) enableTree(child.gameObject);
        }

        static void disableTree(GameObject go)
        {
            foreach (Component c in go.components)
            {
                if (c is MonoBehaviour b) b.StopAllCoroutines();
                else if (c is ParticleSystem ps) ps.Stop();
                else if (c is AudioSource source) source.Stop();
            }
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeSelf) disableTree(child.gameObject);
            }
        }

        internal static void activeChanged(GameObject go)
        {
            if (deferAwake > 0 || !go.live) return;
            if (go.activeInHierarchy) enableTree(go);
            else disableTree(go);
        }

        internal static GameObject instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            deferAwake++;
            GameObject copy;
            try
            {
                copy = cloneTree(original, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component source) copyFields(source, (Component)pair.Value, map);
                }
            }
            finally
            {
                deferAwake--;
            }
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            enableTree(copy);
            return copy;
        }

        static GameObject cloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            if (!source.activeSelf) copy.SetActive(false);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.attach(copy);
                copy.components.Add(clone);
                componentAdded(clone);
                map[c] = clone;
            }
            foreach (Transform child in source.transform) cloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        /// <summary>
        /// Copies the inspector state; references into the copied hierarchy point at the copies.
        /// </summary>
        static void copyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (source is Transform) return;
            if (source is Behaviour sb) ((Behaviour)target).enabled = sb.enabled;
            for (Type t = source.GetType(); t != typeof(Behaviour) && t != typeof(Component) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                // Every declared instance field is copied, including private and non-serialized
                // ones. Unity's Instantiate copies only serialized fields, so the others keep the
                // values a freshly built instance gets.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(target, remap(f.GetValue(source), map));
                }
            }
        }

        static object remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
            // Each UnityEvent becomes a new empty instance, so listeners set on the original are
            // lost. Unity's Instantiate copies the event's persistent listeners.
            if (value is Events.UnityEvent) return Activator.CreateInstance(value.GetType());
            if (value is IList list && value.GetType().IsGenericType && !(value is Array))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(remap(item, map));
                return copy;
            }
            // Only arrays of engine objects get their own copy here. Other arrays and instances of
            // plain serializable classes fall through to the shared reference below, whereas Unity
            // gives the clone its own copies of serialized arrays and classes.
            if (value is Array array && value.GetType().GetElementType().IsSubclassOf(typeof(Object)))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(remap(array.GetValue(i), map), i);
                return copy;
            }
            return value;
        }

        internal static void destroy(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            toDestroy.Add(obj);
        }

        static void destroyPending()
        {
            foreach (Object o in toDestroy.ToList())
            {
                if (o is GameObject go)
                {
                    go.transform.detach();
                    markDestroyed(go);
                }
                else if (o is Component c && !c.destroyed)
                {
                    c.gameObject.components.Remove(c);
                    markComponentDestroyed(c);
                }
            }
            toDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        static void markDestroyed(GameObject go)
        {
            if (go.destroyed) return;
            go.destroyed = true;
            foreach (Component c in go.components) markComponentDestroyed(c);
            foreach (Transform child in go.transform) markDestroyed(child.gameObject);
        }

        static void markComponentDestroyed(Component c)
        {
            // No OnDestroy message is sent here, while Unity calls OnDestroy on a destroyed
            // behaviour whose object had been active.
            c.destroyed = true;
            if (c is MonoBehaviour b)
            {
                b.StopAllCoroutines();
                b.invocations.Clear();
            }
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, builds the named scene, then wakes it.
        /// </summary>
        static void doPendingLoad()
        {
            if (pendingScene == null) return;
            string name = pendingScene;
            AsyncOperation operation = pendingOperation;
            pendingScene = null;
            pendingOperation = null;
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
            foreach (GameObject o in objects.Where(o => !o.destroyed && !o.transform.root.gameObject.persistent).ToList())
            {
                if (o.transform.parent == null) markDestroyed(o);
            }
            toDestroy.Clear();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            int first = objects.Count;
            deferAwake++;
            try
            {
                build();
            }
            finally
            {
                deferAwake--;
            }
            foreach (GameObject o in objects.Skip(first).Where(o => o.transform.parent == null && o.live).ToList()) enableTree(o);
            activeScene = name;
            if (operation != null) operation.isDone = true;
            sceneLoaded?.Invoke(name);
        }

        public static MethodInfo find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            }
            methods[(type, name)] = found;
            return found;
        }

        static void call(MonoBehaviour b, string method)
        {
            MethodInfo m = find(b.GetType(), method);
            if (m == null || m.GetParameters().Length != 0) return;
            try
            {
                object result = m.Invoke(b, null);
                if (result is IEnumerator routine) b.StartCoroutine(routine);
            }
            catch (TargetInvocationException e)
            {
                report(e.InnerException);
            }
        }

        /// <summary>
        /// Delivers a message as Unity does by name; a receiver without a parameter is still called.
        /// </summary>
        public static void message(MonoBehaviour b, string method, object value)
        {
            MethodInfo m = find(b.GetType(), method);
            if (m == null) return;
            try
            {
                m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                report(e.InnerException);
            }
        }

        /// <summary>
        /// Exceptions in scripts are logged and the frame goes on, as in Unity.
        /// </summary>
        internal static void report(Exception e)
        {
            errors.Add(e);
            log?.Invoke("exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }
    }
}
