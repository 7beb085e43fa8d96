// Stand-in for the Unity player loop: the world of scene objects, fixed 1/60 s frames, lifecycle
// messages, Invoke timers, deferred destroys and scene loads. The host and tests drive it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Timers and destroys allow this tolerance, because a due time made by adding floats can
        /// land a hair above frame × Dt and would otherwise wait one extra frame.
        /// </summary>
        internal const float Epsilon = 1e-5f;
        /// <summary>
        /// Time moves by exactly this step each frame (Time.time = frame × Dt, so frame 60 reads 1
        /// s), unlike Unity, where the frame time follows the real clock.
        /// </summary>
        internal const float Dt = 1f / 60f;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        class Timer
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float due;
            internal float repeat;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<GameObject> assets = new List<GameObject>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<Timer> timers = new List<Timer>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        static List<MethodInfo> initializers;
        static int frame;
        static bool building;
        static string pendingScene;
        static AsyncOperation pendingLoad;

        /// <summary>Scene name -> the code that creates that scene's objects (what its scene file would hold).</summary>
        public static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();

        /// <summary>Every line written through Debug, in order.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>Raised by Reset, so other stand-ins clear their static state.</summary>
        internal static event Action Resetting;

        /// <summary>Raised once a frame in the Update phase, after Update, coroutines and Invoke timers.</summary>
        internal static event Action Updating;

        internal static int FrameCount
        {
            get { return frame; }
        }

        internal static string ActiveScene { get; private set; } = "";

        /// <summary>A fresh world: no objects, no registered resources, time 0, PlayerPrefs read again.</summary>
        public static void Reset()
        {
            foreach (GameObject go in scene.Concat(assets))
            {
                MarkDestroyed(go);
            }
            scene.Clear();
            assets.Clear();
            resources.Clear();
            destroys.Clear();
            timers.Clear();
            Coroutines.Clear();
            frame = 0;
            Time.time = 0f;
            building = false;
            pendingScene = null;
            pendingLoad = null;
            ActiveScene = "";
            Log.Clear();
            Input.Clear();
            PlayerPrefs.Unload();
            Resources.Clear();
            Resetting?.Invoke();
            RunInitializers();
        }

        /// <summary>One fixed frame of 1/60 s.</summary>
        public static void Frame()
        {
            if (pendingScene != null)
            {
                LoadPendingScene();
            }
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (!mb.started && IsLive(mb))
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            }
            // FixedUpdate and the physics step run exactly once per frame here, while Unity runs
            // them zero, one or several times per frame to keep pace with the fixed timestep.
            Phase("FixedUpdate");
            PhysicsWorld.Step(Time.fixedDeltaTime);
            Phase("Update");
            Coroutines.Resume();
            RunTimers();
            Updating?.Invoke();
            Phase("LateUpdate");
            // OnGUI goes out once per frame here, whereas Unity calls it several times per frame,
            // once for each GUI event such as layout and repaint.
            Phase("OnGUI");
            GUI.EndPass();
            RunDestroys();
            Input.EndFrame();
            frame++;
            Time.time = frame * Dt;
        }

        public static void RunFrames(int n)
        {
            for (int i = 0; i < n; i++)
            {
                Frame();
                Settle();
            }
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Round(seconds / Dt));
        }

        /// <summary>Runs frames until cond holds (true) or maxSeconds of game time have passed (false).</summary>
        public static bool RunUntil(Func<bool> cond, float maxSeconds)
        {
            int n = (int)Math.Round(maxSeconds / Dt);
            for (int i = 0; i < n; i++)
            {
                if (cond())
                {
                    return true;
                }
                Frame();
                Settle();
            }
            return cond();
        }

        // While a coroutine waits for a web request, give the answer a little real time to arrive.
        static void Settle()
        {
            if (Coroutines.WaitingOnAsync())
            {
                SpinWait.SpinUntil(() => !Coroutines.WaitingOnAsync(), 20);
            }
        }

        /// <summary>
        /// An asset or prefab: an object outside the scene, with no lifecycle messages. Objects parented
        /// under it become part of it (add their components after parenting).
        /// </summary>
        public static GameObject NewAsset(string name)
        {
            GameObject go = new GameObject(name, true);
            assets.Add(go);
            return go;
        }

        /// <summary>Resources.Load answers this object for that path.</summary>
        public static void RegisterResource(string path, Object obj)
        {
            resources[path] = obj;
        }

        internal static Object Resource(string path)
        {
            return resources.TryGetValue(path, out Object obj) ? obj : null;
        }

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                Send(mb, "OnApplicationPause", paused);
            }
        }

        public static void Quit()
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                Send(mb, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        // ---- the world ----

        internal static List<GameObject> SceneObjects()
        {
            return scene;
        }

        internal static void AddSceneObject(GameObject go)
        {
            scene.Add(go);
        }

        /// <summary>Components of that type on active scene objects (Behaviours only when enabled).</summary>
        internal static IEnumerable<T> Live<T>() where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in scene)
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    foreach (Component c in go.components)
                    {
                        if (c is T t && !c.destroyed && (c is not Behaviour b || b.enabled))
                        {
                            list.Add(t);
                        }
                    }
                }
            }
            return list;
        }

        static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
            {
                if (mb.awoken)
                {
                    list.Add(mb);
                }
            }
            return list;
        }

        static bool IsLive(MonoBehaviour mb)
        {
            return !mb.destroyed && mb.enabled && !mb.gameObject.asset && mb.gameObject.activeInHierarchy;
        }

        static void Phase(string message)
        {
            foreach (MonoBehaviour mb in Behaviours())
            {
                if (mb.started && IsLive(mb))
                {
                    Send(mb, message);
                }
            }
        }

        // ---- lifecycle ----

        /// <summary>Awake (once) and OnEnable for a component of an active scene object.</summary>
        internal static void Wake(Component c)
        {
            if (building || c is not MonoBehaviour mb || mb.destroyed)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                Enable(mb);
            }
        }

        static void Enable(MonoBehaviour mb)
        {
            if (!mb.onEnabled)
            {
                mb.onEnabled = true;
                Send(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (mb.onEnabled)
            {
                mb.onEnabled = false;
                Send(mb, "OnDisable");
            }
        }

        static void WakeTree(GameObject go)
        {
            if (go.asset || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                Wake(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                WakeTree(child.gameObject);
            }
        }

        static void SleepTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    Coroutines.StopAll(mb);
                    Disable(mb);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    SleepTree(child.gameObject);
                }
            }
        }

        /// <summary>The object's activeInHierarchy changed (SetActive or a new parent).</summary>
        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (go.asset)
            {
                return;
            }
            if (nowActive)
            {
                WakeTree(go);
            }
            else
            {
                SleepTree(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b is not MonoBehaviour mb || mb.gameObject is null || !mb.awoken || !IsLiveObject(mb.gameObject))
            {
                return;
            }
            if (mb.enabled)
            {
                Enable(mb);
            }
            else
            {
                Disable(mb);
            }
        }

        static bool IsLiveObject(GameObject go)
        {
            return !go.destroyed && !go.asset && go.activeInHierarchy;
        }

        /// <summary>Moves an object tree into the scene (waking it) or out of it, into an asset.</summary>
        internal static void SetAsset(GameObject go, bool asset)
        {
            if (go.asset == asset)
            {
                return;
            }
            List<GameObject> tree = Tree(go);
            foreach (GameObject g in tree)
            {
                g.asset = asset;
                if (asset)
                {
                    scene.Remove(g);
                }
                else
                {
                    scene.Add(g);
                }
            }
            if (!asset)
            {
                WakeTree(go);
            }
        }

        static List<GameObject> Tree(GameObject go)
        {
            List<GameObject> list = new List<GameObject> { go };
            for (int i = 0; i < list.Count; i++)
            {
                foreach (Transform child in list[i].transform.children)
                {
                    list.Add(child.gameObject);
                }
            }
            return list;
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, int maxParams)
        {
            var key = (type, name, maxParams);
            if (!methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; t != null && found == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(Declared))
                    {
                        if (m.Name == name && m.GetParameters().Length <= maxParams && !m.IsGenericMethodDefinition)
                        {
                            found = m;
                            break;
                        }
                    }
                }
                methods[key] = found;
            }
            return found;
        }

        static void Call(object target, MethodInfo m, object arg)
        {
            try
            {
                // A message returning IEnumerator (Start) runs as a coroutine, as in Unity.
                if (m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg }) is System.Collections.IEnumerator routine)
                {
                    ((MonoBehaviour)target).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        /// <summary>
        /// Sends a message (a method found by name, public or not) to a MonoBehaviour or ScriptableObject,
        /// or to every awake MonoBehaviour of a GameObject. A method without parameters takes it too.
        /// </summary>
        internal static void Send(Object target, string message, object arg = null)
        {
            if (target is GameObject go)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
                    {
                        Send(mb, message, arg);
                    }
                }
                return;
            }
            MethodInfo m = FindMethod(target.GetType(), message, 1);
            if (m != null)
            {
                Call(target, m, arg);
            }
        }

        /// <summary>Unity logs an exception thrown by a script and goes on with the frame.</summary>
        internal static void LogException(Exception e)
        {
            // Only the exception's type, message and top stack line reach the log, as one error
            // line; Unity's console keeps the full stack trace of the exception.
            string where = (e.StackTrace ?? "").Split('\n')[0].Trim();
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + where);
        }

        // ---- Invoke timers ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
        {
            timers.Add(new Timer { owner = owner, method = method, due = Time.time + time, repeat = repeat });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method = null)
        {
            timers.RemoveAll(t => t.owner == (object)owner && (method == null || t.method == method));
        }

        static void RunTimers()
        {
            foreach (Timer t in timers.ToArray())
            {
                if (!timers.Contains(t) || t.owner.destroyed || Time.time + Epsilon < t.due)
                {
                    continue;
                }
                if (t.repeat > 0f)
                {
                    t.due += t.repeat;
                }
                else
                {
                    timers.Remove(t);
                }
                MethodInfo m = FindMethod(t.owner.GetType(), t.method, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + t.owner.GetType().Name + "." + t.method + " couldn't be called.");
                }
                else
                {
                    Call(t.owner, m, null);
                }
            }
            timers.RemoveAll(t => t.owner.destroyed);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj)
            {
                destroys.Add((obj, Time.time + t));
            }
        }

        static void RunDestroys()
        {
            while (true)
            {
                int i = destroys.FindIndex(d => Time.time + Epsilon >= d.due);
                if (i < 0)
                {
                    break;
                }
                Object obj = destroys[i].obj;
                destroys.RemoveAt(i);
                DestroyNow(obj);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                if (IsLiveObject(go))
                {
                    SleepTree(go);
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                    {
                        EndBehaviour(c);
                    }
                }
                go.transform.Detach();
                foreach (GameObject g in tree)
                {
                    MarkDestroyed(g);
                }
                scene.RemoveAll(g => g.destroyed);
                assets.RemoveAll(g => g.destroyed);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                }
                EndBehaviour(c);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
        }

        static void EndBehaviour(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                CancelInvokes(mb);
                if (mb.awoken)
                {
                    Send(mb, "OnDestroy");
                }
            }
        }

        // ---- scenes ----

        internal static void RequestScene(string name, AsyncOperation load)
        {
            pendingScene = name;
            pendingLoad = load;
        }

        /// <summary>
        /// Every scene object not kept by DontDestroyOnLoad goes; the builder creates the new scene's
        /// objects, which wake together once all of them (and their references) are in place.
        /// </summary>
        static void LoadPendingScene()
        {
            string name = pendingScene;
            AsyncOperation load = pendingLoad;
            pendingScene = null;
            pendingLoad = null;
            foreach (GameObject go in scene.ToArray())
            {
                if (!go.destroyed && go.transform.parent is null && !go.keep)
                {
                    DestroyNow(go);
                }
            }
            ActiveScene = name;
            // A scene with no builder still clears the old scene and becomes the active scene,
            // left empty; in Unity, loading a scene that is not in the build only logs an error
            // and leaves the current scene as it was.
            if (SceneBuilders.TryGetValue(name, out Action build))
            {
                building = true;
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
                finally
                {
                    building = false;
                }
                foreach (GameObject go in scene.ToArray())
                {
                    if (!go.destroyed)
                    {
                        WakeTree(go);
                    }
                }
            }
            else
            {
                Debug.LogWarning("Scene '" + name + "' has no builder in the host; it stays empty.");
            }
            if (load != null)
            {
                load.done = true;
            }
        }

        // [RuntimeInitializeOnLoadMethod] static methods of the game run when the engine starts.
        static void RunInitializers()
        {
            if (initializers == null)
            {
                initializers = new List<MethodInfo>();
                try
                {
                    Assembly.Load("Game");
                }
                catch (Exception)
                {
                }
                foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (!a.GetReferencedAssemblies().Any(n => n.Name == "Stubs"))
                    {
                        continue;
                    }
                    Type[] types;
                    try
                    {
                        types = a.GetTypes();
                    }
                    catch (ReflectionTypeLoadException e)
                    {
                        types = e.Types.Where(t => t != null).ToArray();
                    }
                    foreach (Type t in types)
                    {
                        foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false))
                            {
                                initializers.Add(m);
                            }
                        }
                    }
                }
            }
            // Every method found is called again on each Reset, while Unity runs such methods once
            // per session; the attribute's load type is not read, so all of them run at this one
            // point.
            foreach (MethodInfo m in initializers)
            {
                Call(null, m, null);
            }
        }
    }
}
