// Stand-in for Unity's player loop, Time, scenes (UnityEngine.SceneManagement) and AsyncOperation.
//
// The player (static class UnityEngine.Player):
//   Player.Step(frames, deltaTime)  runs that many frames with a fixed deltaTime (tests);
//   Player.RunFor(seconds)          runs frames in real time, paced at Application.targetFrameRate (60 when unset);
//   Player.Post(Action)             queues an action from any thread; it runs on the main thread at the start of
//                                   the next frame (the main-thread hook for BestHTTP and other stand-ins);
//   Player.HasQuit                  true after Application.Quit has ended the player (OnApplicationQuit sent,
//                                   objects destroyed, PlayerPrefs saved).
// A frame: posted actions, a pending scene load, time, WaitForFixedUpdate coroutines, pending
// Start, Update, coroutines waiting for a frame / seconds / an AsyncOperation / another coroutine, InvokeRepeating,
// LateUpdate, OnGUI, WaitForEndOfFrame coroutines, then the pending destroys.
// Scenes: SceneManager.RegisterScene(name, build) registers (or replaces) a scene's builder; LoadScene and
// LoadSceneAsync load it at the next frame: the objects of the old scene, except DontDestroyOnLoad ones, are
// destroyed and then the builder runs.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        class InvokeTimer { public MonoBehaviour owner; public string method; public float next, rate; public bool cancelled; }

        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
        static readonly List<Object> destroys = new List<Object>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static bool inFrame, quitRequested;
        static int pendingScene = -1;
        static AsyncOperation pendingOperation;

        public static bool HasQuit { get; private set; }

        public static void Post(Action action) { posted.Enqueue(action); }

        public static void Step(int frames, float deltaTime = 1f / 30f)
        {
            for (int i = 0; i < frames && !HasQuit; i++) Frame(deltaTime);
        }

        public static void RunFor(float seconds)
        {
            var clock = Stopwatch.StartNew();
            double last = 0;
            while (!HasQuit && clock.Elapsed.TotalSeconds < seconds)
            {
                double interval = 1.0 / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
                double now = clock.Elapsed.TotalSeconds;
                Frame((float)Math.Max(now - last, interval));
                last = now;
                double wait = Math.Min(last + interval, seconds) - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        static void Frame(float unscaledDelta)
        {
            inFrame = true;
            try
            {
                while (posted.TryDequeue(out Action action)) Safe(action);
                if (pendingScene >= 0) LoadPendingScene();

                Time.Advance(unscaledDelta);
                behaviours.RemoveAll(b => b.isDestroyed);

                // The stub has no fixed-timestep loop and never sends FixedUpdate, so
                // WaitForFixedUpdate coroutines resume here once a frame. Unity runs FixedUpdate
                // and these coroutines once per physics step, which can be zero or several times
                // in a frame.
                Resume(c => c.wait == Coroutine.Wait.Fixed && c.waitFrame < Time.frameCount);

                for (int pass = 0; pendingStart.Count > 0 && pass < 10; pass++)
                {
                    MonoBehaviour[] starting = pendingStart.ToArray();
                    pendingStart.Clear();
                    foreach (MonoBehaviour b in starting)
                    {
                        if (b.started || !b.isActiveAndEnabled) continue;
                        b.started = true;
                        Messages.Send(b, "Start");
                    }
                }

                foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled) Messages.Send(b, "Update");
                Resume(c => c.ReadyAfterUpdate());

                foreach (InvokeTimer t in invokes.ToArray())
                {
                    if (t.cancelled || Time.time < t.next) continue;
                    if (t.owner.isDestroyed) { t.cancelled = true; continue; }
                    t.next = t.rate > 0 ? t.next + t.rate * (float)Math.Max(1, Math.Floor((Time.time - t.next) / t.rate) + 1) : t.next;
                    if (t.rate <= 0) t.cancelled = true;
                    if (!Messages.Send(t.owner, t.method)) Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                }
                invokes.RemoveAll(t => t.cancelled);

                foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled) Messages.Send(b, "LateUpdate");
                // OnGUI is sent once a frame in the stub, while Unity sends it once per GUI event,
                // so it gets at least a layout call and a repaint call each frame.
                foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.isActiveAndEnabled) Messages.Send(b, "OnGUI");
                Resume(c => c.wait == Coroutine.Wait.EndOfFrame);

                Object[] due = destroys.ToArray();
                destroys.Clear();
                foreach (Object o in due) DestroyNow(o);
                coroutines.RemoveAll(c => c.done);
                Input.EndFrame();
            }
            finally { inFrame = false; }
            if (quitRequested) Shutdown();
        }

        static void Resume(Func<Coroutine, bool> ready)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && ready(c)) c.Step();
        }

        static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        internal static void Register(MonoBehaviour b) { behaviours.Add(b); }

        internal static void QueueStart(MonoBehaviour b) { if (!pendingStart.Contains(b)) pendingStart.Add(b); }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine(owner, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner) c.done = true;
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            invokes.Add(new InvokeTimer { owner = owner, method = method, next = Time.time + time, rate = rate });
        }

        internal static void CancelInvokes(MonoBehaviour owner)
        {
            foreach (InvokeTimer t in invokes) if (t.owner == (object)owner) t.cancelled = true;
        }

        internal static void DestroyLater(Object obj)
        {
            if (obj is null || obj.isDestroyed) return;
            destroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) go.ActivationChanged(false);
                Transform t = go.m_transform;
                if (t.m_parent != null) { t.m_parent.children.Remove(t); t.m_parent = null; }
                GameObject.SetRoot(go, false);
                var all = new List<GameObject>(go.Subtree());
                foreach (GameObject g in all)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Messages.Send(mb, "OnDestroy");
                foreach (GameObject g in all)
                {
                    foreach (Component c in g.components) c.isDestroyed = true;
                    g.isDestroyed = true;
                }
            }
            else if (obj is Transform)
                Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Messages.Send(mb, "OnDisable");
                    StopCoroutines(mb);
                    Messages.Send(mb, "OnDestroy");
                }
                c.isDestroyed = true;
                c.m_gameObject.components.Remove(c);
            }
            else obj.isDestroyed = true;
        }

        internal static void RequestQuit()
        {
            if (inFrame) quitRequested = true;
            else Shutdown();
        }

        // Ends the player as Unity does on quit: OnApplicationQuit, then every object is destroyed; PlayerPrefs saved.
        static void Shutdown()
        {
            if (HasQuit) return;
            HasQuit = true;
            foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.isDestroyed) Messages.Send(b, "OnApplicationQuit");
            foreach (GameObject root in GameObject.SceneRoots()) DestroyNow(root);
            PlayerPrefs.Save();
        }

        internal static void RequestScene(int index, AsyncOperation operation)
        {
            pendingScene = index;
            pendingOperation = operation;
        }

        static void LoadPendingScene()
        {
            AsyncOperation op = pendingOperation;
            int index = pendingScene;
            pendingScene = -1;
            pendingOperation = null;
            foreach (GameObject root in GameObject.SceneRoots())
                if (!root.dontDestroyOnLoad) DestroyNow(root);
            SceneManager.Activate(index);
            if (op != null) op.isDone = true;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This only moves when a frame advances time, and under Player.Step it follows the fixed
        /// deltaTime. Unity's realtimeSinceStartup is wall-clock time and keeps rising within a
        /// frame.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float unscaledDelta)
        {
            unscaledDeltaTime = unscaledDelta;
            deltaTime = Math.Min(unscaledDelta, 1f / 3f) * timeScale;
            time += deltaTime;
            unscaledTime += unscaledDelta;
            frameCount++;
        }
    }

    /// <summary>
    /// The stub carries only isDone, while Unity's AsyncOperation also has progress,
    /// allowSceneActivation, priority and a completed event.
    /// </summary>
    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();

        // Registers (or replaces) the builder of a scene.
        public static void RegisterScene(string name, Action build)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i >= 0) scenes[i] = (name, build);
            else scenes.Add((name, build));
        }

        public static void LoadScene(string sceneName) { int i = IndexOf(sceneName); if (i >= 0) Player.RequestScene(i, null); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            int i = IndexOf(sceneName);
            if (i < 0) return null;
            var op = new AsyncOperation();
            Player.RequestScene(i, op);
            return op;
        }

        static int IndexOf(string name)
        {
            int i = scenes.FindIndex(s => s.name == name);
            if (i < 0) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }

        internal static void Activate(int index)
        {
            try { scenes[index].build(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
