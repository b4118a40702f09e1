// Stand-in for the Unity engine's player loop: the host and the tests drive frames through this
// class. Contract (other stub files rely on these members).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<Action> fixedQueue = new List<Action>();
        static readonly List<Action> updateQueue = new List<Action>();
        static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly LoopContext context = new LoopContext();
        static string pendingScene;
        static bool building;

        /// <summary>Called with the newly selected UI object whenever the selection changes.</summary>
        public static Action<GameObject> SelectionChanged;

        /// <summary>Registers the builder that makes a scene's objects when it is loaded.</summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>Name of the scene now running (null before the first load).</summary>
        public static string ActiveSceneName { get; private set; }

        /// <summary>Every Debug.Log line and every logged error, in order.</summary>
        public static List<string> Logs { get; } = new List<string>();
        public static List<string> Errors { get; } = new List<string>();

        /// <summary>Every object of the running scene (inactive ones too), in hierarchy order.</summary>
        public static IEnumerable<GameObject> SceneObjects() => roots.ToArray().SelectMany(r => Tree(r));

        static IEnumerable<GameObject> Tree(GameObject g)
        {
            yield return g;
            foreach (Transform c in g.transform.children.ToArray())
            {
                foreach (GameObject d in Tree(c.gameObject))
                {
                    yield return d;
                }
            }
        }

        /// <summary>Makes a template object that is not in the scene (not found, not updated, no Awake).</summary>
        public static GameObject CreatePrefab(string name) => new GameObject(name, false);

        /// <summary>Runs one frame, as laid out in DESIGN.md: input; Start, also of what a Start made; FixedUpdate and its queue;
        /// coroutines and tickers; Update, the UI input module, the Update queue; continuations posted
        /// to the loop's SynchronizationContext (installed during Step) up to this point; Destroy;
        /// a requested scene load; time advances 1/60 s.</summary>
        public static void Step()
        {
            var prev = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(context);
            try
            {
                if (pendingScene != null)
                {
                    LoadPending();
                }
                Input.BeginFrame();
                // Behaviours made by a Start get theirs in the same phase.
                for (bool more = true; more; )
                {
                    more = false;
                    foreach (MonoBehaviour mb in Behaviours())
                    {
                        if (mb.awoken && mb.enableCalled && !mb.started && !mb.destroyed)
                        {
                            mb.started = more = true;
                            if (SendMessage(mb, "Start") is IEnumerator e)
                            {
                                StartCoroutine(mb, e);
                            }
                        }
                    }
                }
                Action[] due = TakeAll(fixedQueue);
                // FixedUpdate messages go out exactly once per frame here; Unity sends them zero
                // or more times a frame, once for each fixed time step that has come due.
                SendToStarted("FixedUpdate");
                RunAll(due);
                // Coroutines and tickers advance before the Update messages in this stub, whereas
                // in Unity a coroutine that yielded null or a custom yield instruction resumes
                // after all Update calls of the frame.
                foreach (Coroutine co in coroutines.ToArray())
                {
                    if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                    {
                        co.done = true;
                        coroutines.Remove(co);
                    }
                    else if (co.lastFrame != Time.frameCount)
                    {
                        Advance(co);
                    }
                }
                foreach (Func<bool> tick in tickers.ToArray())
                {
                    bool more = false;
                    try
                    {
                        more = tick();
                    }
                    catch (Exception ex)
                    {
                        LogException(ex);
                    }
                    if (!more)
                    {
                        tickers.Remove(tick);
                    }
                }
                due = TakeAll(updateQueue);
                SendToStarted("Update");
                EventSystem.current?.Process();
                RunAll(due);
                context.Run();
                DestroyPending();
                if (pendingScene != null)
                {
                    LoadPending();
                }
                Time.frameCount++;
                Time.time = Time.frameCount * Time.deltaTime;
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(prev);
            }
        }

        /// <summary>Clears the scene, input, logs, queues and time; registered scenes are kept.</summary>
        public static void Reset()
        {
            foreach (GameObject r in roots.ToArray())
            {
                MarkDestroyed(r);
            }
            roots.Clear();
            fixedQueue.Clear();
            updateQueue.Clear();
            tickers.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            context.Clear();
            Logs.Clear();
            Errors.Clear();
            Input.Clear();
            pendingScene = null;
            building = false;
            ActiveSceneName = null;
            EventSystem.current = null;
            Camera.main = null;
            Time.frameCount = 0;
            Time.time = 0;
        }

        /// <summary>Runs once, right after this frame's (or, when past it, the next frame's) FixedUpdate messages.
        /// Called during FixedUpdate messages it runs next frame.</summary>
        public static void OnNextFixedUpdate(Action action)
        {
            fixedQueue.Add(action);
        }

        /// <summary>Runs once, right after the next Update messages (next frame's when called during them).</summary>
        public static void OnNextUpdate(Action action)
        {
            updateQueue.Add(action);
        }

        /// <summary>Called each frame in the coroutine and tween phase until it returns false.</summary>
        public static void AddTicker(Func<bool> tick)
        {
            tickers.Add(tick);
        }

        internal static void RequestScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("No scene named '" + name + "' is registered with the host.");
                return;
            }
            pendingScene = name;
        }

        static void LoadPending()
        {
            string name = pendingScene;
            pendingScene = null;
            // Objects of the previous scene are only marked destroyed. They get no OnDisable or
            // OnDestroy, which Unity sends when it unloads a scene.
            foreach (GameObject r in roots.ToArray())
            {
                MarkDestroyed(r);
            }
            roots.Clear();
            toDestroy.Clear();
            ActiveSceneName = name;
            EventSystem.current = new EventSystem();
            var cam = new GameObject("Main Camera");
            cam.transform.position = new Vector3(0, 1, -10);
            Camera.main = cam.AddComponent<Camera>();
            building = true;
            try
            {
                scenes[name]();
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            building = false;
            foreach (GameObject r in roots.ToArray())
            {
                if (r.active)
                {
                    Activate(r, true);
                }
            }
        }

        internal static void AddRoot(GameObject g)
        {
            g.sceneRoot = true;
            roots.Add(g);
        }

        internal static void RemoveRoot(GameObject g)
        {
            g.sceneRoot = false;
            roots.Remove(g);
        }

        internal static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/', 2);
            foreach (GameObject g in name.StartsWith("/") ? roots.ToArray() : SceneObjects())
            {
                if (g.name == parts[0] && g.activeInHierarchy)
                {
                    if (parts.Length == 1)
                    {
                        return g;
                    }
                    Transform t = g.transform.Find(parts[1]);
                    if (t != null && t.gameObject.activeInHierarchy)
                    {
                        return t.gameObject;
                    }
                }
            }
            return null;
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void SendToStarted(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && mb.enableCalled && !mb.destroyed)
                {
                    SendMessage(mb, message);
                }
            }
        }

        // A queue's actions added during its messages or its run wait for the next frame.
        static Action[] TakeAll(List<Action> queue)
        {
            Action[] items = queue.ToArray();
            queue.Clear();
            return items;
        }

        static void RunAll(Action[] items)
        {
            foreach (Action a in items)
            {
                try
                {
                    a();
                }
                catch (Exception ex)
                {
                    LogException(ex);
                }
            }
        }

        // Awake and OnEnable, in hierarchy order, for the active behaviours under g that need them.
        internal static void Activate(GameObject g, bool becameActive)
        {
            if (building || !g.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in g.components.ToArray())
            {
                if (becameActive)
                {
                    c.OnActivated();
                }
                if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy)
                {
                    if (!mb.awoken)
                    {
                        mb.awoken = true;
                        SendMessage(mb, "Awake");
                    }
                    if (mb.enabled && !mb.enableCalled && g.activeInHierarchy)
                    {
                        mb.enableCalled = true;
                        SendMessage(mb, "OnEnable");
                    }
                }
            }
            foreach (Transform t in g.transform.children.ToArray())
            {
                Activate(t.gameObject, becameActive);
            }
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.enableCalled)
                {
                    mb.enableCalled = false;
                    SendMessage(mb, "OnDisable");
                }
            }
            foreach (Transform t in g.transform.children.ToArray())
            {
                Deactivate(t.gameObject);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj is not null && !toDestroy.Contains(obj))
            {
                toDestroy.Add(obj);
            }
        }

        static void DestroyPending()
        {
            Object[] items = toDestroy.ToArray();
            toDestroy.Clear();
            foreach (Object o in items)
            {
                if (o.destroyed)
                {
                    continue;
                }
                // No OnDestroy message is sent for a destroyed object or component here, whereas
                // Unity calls OnDestroy on behaviours whose object had been active.
                if (o is GameObject g)
                {
                    if (g.InScene)
                    {
                        Deactivate(g);
                    }
                    g.transform.Attach(null);
                    RemoveRoot(g);
                    MarkDestroyed(g);
                }
                else if (o is Component c && o is not Transform)
                {
                    if (c is MonoBehaviour mb && mb.enableCalled)
                    {
                        mb.enableCalled = false;
                        SendMessage(mb, "OnDisable");
                    }
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else
                {
                    o.destroyed = true;
                }
            }
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Component c in g.components)
            {
                c.destroyed = true;
            }
            foreach (Transform t in g.transform.children)
            {
                MarkDestroyed(t.gameObject);
            }
        }

        // A message method declared on the type or a base class below MonoBehaviour/ScriptableObject.
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null && t.Assembly != typeof(EngineLoop).Assembly; t = t.BaseType)
                {
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, name)] = m;
            }
            return m;
        }

        internal static object SendMessage(Object target, string name)
        {
            MethodInfo m = FindMessage(target.GetType(), name);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, null);
            }
            catch (Exception ex)
            {
                LogException(ex);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy || !owner.gameObject.InScene)
            {
                Debug.LogError("StartCoroutine on '" + owner.name + "', which is inactive: nothing runs.");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines)
            {
                co.done |= co.owner == owner;
            }
        }

        // Runs the coroutine until it waits; a yielded IEnumerator runs nested, a YieldInstruction
        // is checked again from the next frame on, anything else waits one frame.
        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (true)
            {
                if (co.wait != null)
                {
                    if (co.wait.keepWaiting)
                    {
                        return;
                    }
                    co.wait = null;
                }
                if (co.stack.Count == 0)
                {
                    co.done = true;
                    return;
                }
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception ex)
                {
                    LogException(ex);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is YieldInstruction y)
                {
                    co.wait = y;
                    return;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                return;
            }
        }

        internal static void LogException(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            Errors.Add(ex.ToString());
            Logs.Add("Error: " + ex.Message);
            Console.WriteLine("Error: " + ex);
        }

        sealed class LoopContext : SynchronizationContext
        {
            readonly List<(SendOrPostCallback, object)> posted = new List<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state)
            {
                lock (posted)
                {
                    posted.Add((d, state));
                }
            }

            /// <summary>
            /// Runs the callback at once on whatever thread calls it. Unity's context does that
            /// only on the main thread; from other threads it queues the callback and blocks until
            /// the main thread has run it.
            /// </summary>
            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            internal void Clear()
            {
                lock (posted)
                {
                    posted.Clear();
                }
            }

            internal void Run()
            {
                (SendOrPostCallback, object)[] items;
                lock (posted)
                {
                    items = posted.ToArray();
                    posted.Clear();
                }
                foreach (var (d, state) in items)
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception ex)
                    {
                        LogException(ex);
                    }
                }
            }
        }
    }
}
