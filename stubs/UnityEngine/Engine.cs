// Stand-in for the Unity engine (not Unity's code): the frame loop, coroutines, time, scenes, resources, prefs and log.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    // What Unity's player does each frame; the host calls Frame() and fills SceneBuilder.
    public static class EngineLoop
    {
        internal class Invocation
        {
            public string method;
            public float at;
            public float repeat;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static readonly List<(Object obj, float at)> toDestroy = new List<(Object, float)>();
        static string pendingScene;
        static float fixedTime;

        // Builds the named scene's root objects (the host's table of scenes).
        public static Action<string> SceneBuilder;

        public static string ResourcesRoot = FindResourcesRoot();

        public static string ActiveScene { get; internal set; } = "";

        static string FindResourcesRoot()
        {
            for (DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
            {
                string path = Path.Combine(d.FullName, "src", "Assets", "Resources");
                if (Directory.Exists(path))
                {
                    return path;
                }
            }
            return Path.Combine(Environment.CurrentDirectory, "src", "Assets", "Resources");
        }

        // Runs an action on the main thread at the start of the next frame.
        public static void Post(Action action)
        {
            posted.Enqueue(action);
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return roots.ToList().SelectMany(r => r.SelfAndDescendants(true));
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return roots.ToList(); }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            toDestroy.Add((obj, Time.time + delay));
        }

        public static void LoadScene(string name)
        {
            pendingScene = name;
        }

        // Builds a scene at once: the old scene's objects go, but those kept by DontDestroyOnLoad.
        public static void BuildScene(string name)
        {
            pendingScene = null;
            foreach (GameObject root in roots.ToList())
            {
                if (!root.keepOnLoad)
                {
                    root.DestroyNow();
                }
            }
            ActiveScene = name;
            SceneBuilder?.Invoke(name);
        }

        static List<MonoBehaviour> Live()
        {
            return AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        static void Each(List<MonoBehaviour> list, string method)
        {
            foreach (MonoBehaviour mb in list)
            {
                if (mb.isActiveAndEnabled && mb.started)
                {
                    mb.Call(method);
                }
            }
        }

        public static void Frame()
        {
            Time.Advance();
            while (posted.TryDequeue(out Action action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            List<MonoBehaviour> live = Live();
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    mb.Call("Start");
                }
            }
            for (fixedTime += Time.deltaTime; fixedTime >= Time.fixedDeltaTime && Time.timeScale > 0; fixedTime -= Time.fixedDeltaTime)
            {
                // Each FixedUpdate here reads the frame's own Time.deltaTime and Time.time, unlike
                // Unity, where Time.deltaTime read inside FixedUpdate gives Time.fixedDeltaTime.
                Each(live, "FixedUpdate");
                Physics2DTriggers.Step();
            }
            Each(live, "Update");
            foreach (MonoBehaviour mb in AllObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                RunInvokes(mb);
                if (mb.isActiveAndEnabled)
                {
                    foreach (Coroutine c in mb.coroutines.ToList())
                    {
                        c.Tick(false);
                    }
                }
            }
            foreach (Animator animator in AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Animator>()).Where(a => a.enabled).ToList())
            {
                animator.Step();
            }
            Each(Live(), "LateUpdate");
            foreach (MonoBehaviour mb in Live())
            {
                foreach (Coroutine c in mb.coroutines.ToList())
                {
                    c.Tick(true);
                }
            }
            foreach (var d in toDestroy.Where(d => d.at <= Time.time).ToList())
            {
                toDestroy.Remove(d);
                d.obj.DestroyNow();
            }
            if (pendingScene != null)
            {
                BuildScene(pendingScene);
            }
        }

        static void RunInvokes(MonoBehaviour mb)
        {
            foreach (Invocation inv in mb.invocations.ToList())
            {
                if (mb.destroyed || inv.at > Time.time || !mb.invocations.Contains(inv))
                {
                    continue;
                }
                if (inv.repeat > 0)
                {
                    inv.at += inv.repeat;
                }
                else
                {
                    mb.invocations.Remove(inv);
                }
                if (mb.isActiveAndEnabled || inv.repeat <= 0)
                {
                    mb.Call(inv.method);
                }
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// A new operation reports isDone true and progress 1 at once, though the scene is built
        /// only at the end of the next Frame, unlike Unity, where isDone stays false and progress
        /// rises until the load ends; allowSceneActivation is kept but nothing reads it, so setting
        /// it to false does not hold the scene back.
        /// </summary>
        public bool isDone { get; internal set; } = true;
        public float progress { get; internal set; } = 1f;
        public bool allowSceneActivation { get; set; } = true;
    }

    // A running coroutine: a stack of nested enumerators, resumed by the frame loop.
    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly string methodName;
        object waitingFor;
        float resumeAt;
        public bool done { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Runs(IEnumerator routine)
        {
            return stack.Contains(routine);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }

        bool Ready(bool endOfFrame)
        {
            switch (waitingFor)
            {
                case null:
                    return !endOfFrame;
                case WaitForEndOfFrame _:
                    return endOfFrame;
                case WaitForSeconds _:
                    return !endOfFrame && Time.time >= resumeAt;
                case Coroutine c:
                    return !endOfFrame && c.done;
                case AsyncOperation op:
                    return !endOfFrame && op.isDone;
                default:
                    // WaitForFixedUpdate also lands here, so a coroutine waiting for it resumes
                    // after the next Update as for a yield of null, unlike Unity, which resumes it
                    // after the next FixedUpdate.
                    return !endOfFrame;
            }
        }

        internal void Tick(bool endOfFrame)
        {
            if (!done && Ready(endOfFrame))
            {
                Step();
            }
        }

        internal void Step()
        {
            while (!done && stack.Count > 0)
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
                    continue;
                }
                waitingFor = top.Current;
                if (waitingFor is IEnumerator nested)
                {
                    stack.Push(nested);
                    waitingFor = null;
                    continue;
                }
                if (waitingFor is WaitForSeconds w)
                {
                    resumeAt = Time.time + w.seconds;
                }
                return;
            }
            Stop();
        }
    }

    public static class Time
    {
        static readonly System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        static double lastReal;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static int frameCount { get; private set; }

        public static float realtimeSinceStartup
        {
            get { return (float)clock.Elapsed.TotalSeconds; }
        }

        public static float timeSinceLevelLoad
        {
            // Counts from the first frame and is not reset when a scene is built, unlike Unity,
            // where it restarts at each level load.
            get { return time; }
        }

        internal static void Advance()
        {
            double now = clock.Elapsed.TotalSeconds;
            unscaledDeltaTime = (float)Math.Min(now - lastReal, maximumDeltaTime);
            lastReal = now;
            unscaledTime += unscaledDeltaTime;
            deltaTime = unscaledDeltaTime * timeScale;
            time += deltaTime;
            frameCount++;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16
    }

    public static class Application
    {
        static string dataPath;

        /// <summary>
        /// Unity gives persistentDataPath as a read-only path chosen by the platform; here it comes
        /// from the GAME_DATA environment variable or a .gamedata folder under the working
        /// directory, the host may set it, and the folder is created when the path is first read or
        /// set.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (dataPath == null)
                {
                    persistentDataPath = Environment.GetEnvironmentVariable("GAME_DATA") ?? Path.Combine(Environment.CurrentDirectory, ".gamedata");
                }
                return dataPath;
            }
            set
            {
                dataPath = value;
                Directory.CreateDirectory(value);
            }
        }

        public static RuntimePlatform platform
        {
            // A fixed value: Unity reports the platform the game runs on, but here every run
            // reports LinuxPlayer, and isEditor is always false.
            get { return RuntimePlatform.LinuxPlayer; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        /// <summary>
        /// Only stored, like runInBackground: frames come when the host calls Frame, whatever value
        /// is set, unlike Unity, which paces its frames by it.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static string loadedLevelName
        {
            get { return EngineLoop.ActiveScene; }
        }

        public static event Action quitting;

        public static void LoadLevel(string name)
        {
            EngineLoop.LoadScene(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            EngineLoop.LoadScene(name);
            return new AsyncOperation();
        }

        // Tells every object that the game ends (OnApplicationQuit), then the host stops.
        public static void Quit()
        {
            if (Quitting)
            {
                return;
            }
            Quitting = true;
            quitting?.Invoke();
            foreach (GameObject g in EngineLoop.AllObjects().ToList())
            {
                g.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
            }
        }

        // Set once the game asked to quit: the host stops.
        public static bool Quitting { get; private set; }

        public static void OpenURL(string url)
        {
            // Only logs the address, unlike Unity, which hands it to the system to open.
            Debug.Log("OpenURL " + url);
        }
    }

    namespace SceneManagement
    {
        public struct Scene
        {
            public string name { get; internal set; }
        }

        public static class SceneManager
        {
            public static void LoadScene(string name)
            {
                EngineLoop.LoadScene(name);
            }

            public static AsyncOperation LoadSceneAsync(string name)
            {
                EngineLoop.LoadScene(name);
                return new AsyncOperation();
            }

            public static Scene GetActiveScene()
            {
                return new Scene { name = EngineLoop.ActiveScene };
            }
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes { get; }

        public TextAsset(string text, byte[] bytes)
        {
            this.text = text;
            this.bytes = bytes;
        }
    }

    // Resources.Load: text assets from files under src/Assets/Resources, views from <path>.prefab.json.
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(EngineLoop.ResourcesRoot, path);
            if ((type == typeof(Object) || type == typeof(GameObject)) && File.Exists(file + ".prefab.json"))
            {
                if (!prefabs.TryGetValue(path, out GameObject prefab))
                {
                    prefab = Prefab.Load(file + ".prefab.json", path);
                    prefabs[path] = prefab;
                }
                return prefab;
            }
            if (type == typeof(Object) && File.Exists(file + ".asset.json"))
            {
                // An asset of a script type (e.g. a behaviour tree): {"type": "Full.TypeName"}, named after its file.
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file + ".asset.json"), new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }))
                {
                    Object asset = (Object)Activator.CreateInstance(Prefab.FindType(doc.RootElement.GetProperty("type").GetString()), true);
                    asset.name = Path.GetFileName(path);
                    return asset;
                }
            }
            if (type == typeof(Object) || type == typeof(TextAsset))
            {
                foreach (string ext in new[] { ".json", ".txt", ".bytes", ".xml", ".csv" })
                {
                    if (File.Exists(file + ext))
                    {
                        byte[] bytes = File.ReadAllBytes(file + ext);
                        return new TextAsset(System.Text.Encoding.UTF8.GetString(bytes), bytes) { name = Path.GetFileName(path) };
                    }
                }
                return null;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // Asking for a component type gives null even where a prefab exists, unlike Unity,
                // which returns that component of the prefab's root object.
                return null;
            }
            // Art and sound: a blank placeholder of the asked type.
            Object art = (Object)Activator.CreateInstance(type, true);
            art.name = Path.GetFileName(path);
            return art;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            // Always an empty array, unlike Unity, which returns every asset of the type found
            // under the path.
            return new T[0];
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Frees nothing and returns an operation that is already done.
            return new AsyncOperation();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, JsonElement> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(FilePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                        : new Dictionary<string, JsonElement>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = JsonSerializer.SerializeToElement(value);
            // Each Set writes the whole file at once, unlike Unity, which keeps changes in memory
            // until Save is called or the game quits.
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, value);
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? (int)v.GetDouble() : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out JsonElement v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }

        // Forgets what was read, so that the file is read again (a new start of the game).
        public static void Reload()
        {
            values = null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            // Writes to standard error and ignores any context object, unlike Unity, which sends
            // messages to its console and log and links them to the context.
            Console.Error.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Console.Error.WriteLine("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception e)
        {
            Console.Error.WriteLine("Exception: " + e);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            LogError(string.Format(format, args));
        }

        /// <summary>
        /// Draws nothing, unlike Unity, which draws the line in the editor's Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        /// <summary>
        /// Does nothing, unlike Unity, which pauses the editor.
        /// </summary>
        public static void Break()
        {
        }
    }
}
