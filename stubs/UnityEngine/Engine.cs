// Stand-in for Unity's player loop: life cycle messages, frames and both clocks, coroutines, scenes from the
// host's build list, and the host-facing driver (Engine). Not Unity API beyond what the game calls. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The host's driver: build list, layers, start, and one frame at a time.
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int activeScene = -1;
        internal static int requestedScene = -1;
        internal static bool building;
        private static float fixedAccumulator;
        private static Assembly gameAssembly;

        public static bool QuitRequested { get; internal set; }

        public static void AddScene(string name, Action build)
        {
            scenes.Add((name, build));
        }

        public static void SetLayer(int index, string name)
        {
            LayerMask.layerNames[index] = name;
        }

        public static void Seed(int seed)
        {
            Random.InitState(seed);
        }

        public static void Start(Assembly game, string sceneName = null)
        {
            gameAssembly = game;
            RunInitializers(RuntimeInitializeLoadType.BeforeSceneLoad);
            LoadNow(sceneName == null ? 0 : SceneManager.IndexOf(sceneName));
            RunInitializers(RuntimeInitializeLoadType.AfterSceneLoad);
        }

        static void RunInitializers(RuntimeInitializeLoadType when)
        {
            foreach (Type type in gameAssembly.GetTypes())
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var attribute = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (attribute != null && attribute.loadType == when)
                    {
                        Invoke(null, m, null);
                    }
                }
            }
        }

        /// <summary>
        /// One frame: Start calls, fixed steps, Update, coroutines, LateUpdate, destroys, a requested load.
        /// </summary>
        public static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            Time.frameDeltaTime = FrameTime * Time.timeScale;
            Time.time += Time.frameDeltaTime;
            Time.inFixedStep = false;
            Input.BeginFrame();

            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.live && !mb.started)
                {
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }

            fixedAccumulator += Time.frameDeltaTime;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Broadcast("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            Broadcast("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                if (!c.done && c.Ready())
                {
                    c.Run();
                }
            }
            coroutines.RemoveAll(c => c.done);
            Broadcast("LateUpdate");

            foreach (var entry in destroyQueue.ToList())
            {
                if (entry.time <= Time.time)
                {
                    destroyQueue.Remove(entry);
                    DestroyNow(entry.obj);
                }
            }

            if (requestedScene >= 0)
            {
                int index = requestedScene;
                requestedScene = -1;
                LoadNow(index);
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
            {
                if (mb.live && mb.started)
                {
                    Call(mb, message, null);
                }
            }
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in AllObjects(false))
            {
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour mb && mb.live && !mb.destroyed)
                    {
                        list.Add(mb);
                    }
                }
            }
            return list;
        }

        internal static void LoadNow(int index)
        {
            foreach (GameObject go in roots.ToList())
            {
                if (!go.keptOnLoad)
                {
                    DestroyNow(go);
                }
            }
            destroyQueue.RemoveAll(e => Object.IsNull(e.obj));
            activeScene = index;
            building = true;
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in roots.ToList())
            {
                if (go.activeInHierarchy)
                {
                    WakeTree(go);
                }
            }
        }

        /// <summary>
        /// Active objects (or all, with includeInactive) in hierarchy order: roots in creation order, depth first.
        /// </summary>
        internal static List<GameObject> AllObjects(bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (GameObject root in roots.ToList())
            {
                list.AddRange(Tree(root, includeInactive));
            }
            return list;
        }

        internal static List<GameObject> Tree(GameObject top, bool includeInactive)
        {
            var list = new List<GameObject>();
            Collect(top, includeInactive, list);
            return list;
        }

        static void Collect(GameObject go, bool includeInactive, List<GameObject> list)
        {
            if (go.destroyed || (!includeInactive && !go.activeInHierarchy))
            {
                return;
            }
            list.Add(go);
            foreach (Transform child in go.transform.children.ToList())
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        internal static void WakeTree(GameObject top)
        {
            foreach (GameObject go in Tree(top, false))
            {
                foreach (Component c in go.components.ToList())
                {
                    if (go.activeInHierarchy)
                    {
                        Wake(c);
                    }
                }
            }
        }

        /// <summary>
        /// Awake once, then OnEnable when enabled; nothing while a scene is being built.
        /// </summary>
        internal static void Wake(Component c)
        {
            if (building || !(c is MonoBehaviour mb) || mb.destroyed)
            {
                return;
            }
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null);
            }
            if (mb.enabled && !mb.live && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.live = true;
                Call(mb, "OnEnable", null);
            }
        }

        static void Sleep(GameObject top)
        {
            foreach (GameObject go in Tree(top, true))
            {
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    mb.StopAllCoroutines();
                    if (mb.live)
                    {
                        mb.live = false;
                        Call(mb, "OnDisable", null);
                    }
                }
            }
        }

        internal static void ActivationChanged(GameObject go, bool was)
        {
            if (building)
            {
                return;
            }
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                WakeTree(go);
            }
            else if (was && !now)
            {
                Sleep(go);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (building || !(b is MonoBehaviour mb) || !mb.awoken || !mb.gameObject.activeInHierarchy)
            {
                return;
            }
            if (mb.enabled)
            {
                Wake(mb);
            }
            else if (mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable", null);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Sleep(go);
                }
                foreach (GameObject part in Tree(go, true))
                {
                    foreach (Component c in part.components.ToList())
                    {
                        DestroyComponent(c);
                    }
                    part.destroyed = true;
                }
                if (go.transform.parent != null)
                {
                    go.transform.parent.children.Remove(go.transform);
                }
                roots.Remove(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform)
                {
                    DestroyNow(c.gameObject);
                    return;
                }
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                if (mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable", null);
                }
                if (mb.awoken)
                {
                    Call(mb, "OnDestroy", null);
                }
            }
            c.destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMessage(Type type, string name)
        {
            if (!messageCache.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract);
                }
                messageCache[(type, name)] = found;
            }
            return found;
        }

        /// <summary>
        /// Calls a message by name, private ones too; an exception is logged and the game goes on.
        /// </summary>
        internal static void Call(MonoBehaviour mb, string message, object argument)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m == null)
            {
                return;
            }
            object result = Invoke(mb, m, m.GetParameters().Length == 1 ? new[] { argument } : null);
            if (result is IEnumerator routine && mb.gameObject.activeInHierarchy)
            {
                mb.StartCoroutine(routine);
            }
        }

        static object Invoke(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class WaitForFixedUpdate : YieldInstruction
    {
    }

    /// <summary>
    /// A running IEnumerator with its nested IEnumerators; it resumes when what it yielded is ready.
    /// </summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator root;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private bool running;
        private int lastFrame;
        private float resumeScaled;
        private float resumeRealtime;
        private Coroutine waitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            root = routine;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        internal bool Ready()
        {
            if (running || Time.frameCount <= lastFrame)
            {
                return false;
            }
            if (waitFor != null)
            {
                return waitFor.done;
            }
            return Time.time >= resumeScaled && Time.realtimeSinceStartup >= resumeRealtime - 1e-5f;
        }

        internal void Run()
        {
            running = true;
            try
            {
                while (!done)
                {
                    IEnumerator top = stack.Peek();
                    bool more;
                    try
                    {
                        more = top.MoveNext();
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                        Stop();
                        return;
                    }
                    if (done)
                    {
                        return;
                    }
                    if (!more)
                    {
                        stack.Pop();
                        if (stack.Count == 0)
                        {
                            Stop();
                            return;
                        }
                        continue;
                    }
                    object yielded = top.Current;
                    if (yielded is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    Wait(yielded);
                    return;
                }
            }
            finally
            {
                running = false;
            }
        }

        void Wait(object yielded)
        {
            lastFrame = Time.frameCount;
            waitFor = yielded as Coroutine;
            resumeScaled = yielded is WaitForSeconds w ? Time.time + w.seconds - 1e-5f : 0f;
            resumeRealtime = yielded is WaitForSecondsRealtime r ? Time.realtimeSinceStartup + r.seconds : 0f;
            if (waitFor != null && waitFor.done)
            {
                waitFor = null;
            }
        }
    }

    public static class Time
    {
        internal static float frameDeltaTime;
        internal static bool inFixedStep;
        private static float timeScaleValue = 1f;

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; }
        }

        public static float timeScale
        {
            get { return timeScaleValue; }
            set { timeScaleValue = Mathf.Max(0f, value); }
        }

        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Escape,
        Space,
        Return,
        Backspace
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static int touchCount { get; private set; }
        public static Vector3 acceleration { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && touchCount > 0;
        }

        /// <summary>
        /// Host: GetKeyDown is true for the key during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            pending.Add(key);
        }

        /// <summary>
        /// Host: how many pointers are down (touchCount, GetMouseButton(0)).
        /// </summary>
        public static void SetPointersDown(int count)
        {
            touchCount = count;
        }

        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pending);
            pending.Clear();
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class SystemInfo
    {
        public static bool supportsAccelerometer { get; set; }
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
        Hungarian = 18
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static string persistentDataPath { get; set; } = System.IO.Path.GetFullPath("data");
        public static string identifier { get; set; } = "com.example.game";
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; }

        public static void Quit()
        {
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[url] " + url);
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            try
            {
                logMessageReceived?.Invoke(message, stackTrace, type);
            }
            catch (Exception e)
            {
                Console.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message);
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write("[log] ", message, LogType.Log, string.Empty);
        }

        public static void LogError(object message)
        {
            Write("[error] ", message, LogType.Error, string.Empty);
        }

        public static void LogException(Exception exception)
        {
            string where = (exception.StackTrace ?? string.Empty).Split('\n').FirstOrDefault()?.Trim();
            Console.WriteLine("[exception] " + exception.GetType().Name + ": " + exception.Message + " " + where);
            Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? string.Empty, LogType.Exception);
        }

        static void Write(string prefix, object message, LogType type, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(prefix + text);
            Application.Log(text, stackTrace, type);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TextAreaAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        public ContextMenu(string itemName)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }

    public enum RuntimeInitializeLoadType
    {
        AfterSceneLoad,
        BeforeSceneLoad
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
        public RuntimeInitializeLoadType loadType { get; }

        public RuntimeInitializeOnLoadMethodAttribute()
        {
        }

        public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType)
        {
            this.loadType = loadType;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings
        {
            get { return Engine.scenes.Count; }
        }

        public static Scene GetActiveScene()
        {
            int index = Engine.activeScene;
            return new Scene { buildIndex = index, name = index >= 0 ? Engine.scenes[index].name : string.Empty };
        }

        /// <summary>
        /// Takes effect at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count)
            {
                Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded because it is not in the build settings");
                return;
            }
            Engine.requestedScene = sceneBuildIndex;
        }

        public static void LoadScene(string sceneName)
        {
            int index = IndexOf(sceneName);
            if (index < 0)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the build settings");
                return;
            }
            LoadScene(index);
        }

        internal static int IndexOf(string sceneName)
        {
            return Engine.scenes.FindIndex(s => s.name == sceneName);
        }
    }
}
