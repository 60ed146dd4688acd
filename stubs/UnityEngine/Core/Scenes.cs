// Stand-in for the Unity engine: scenes, built from builders that the Player (or a test) registers
// under the scene's name, and Resources, which returns what is registered under a path.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public partial struct Scene : IEquatable<Scene>
    {
        internal int handle;
        internal Scene(int handle) { this.handle = handle; }
        public string name { get { return SceneManager.Info(handle)?.name; } }
        public int buildIndex { get { return SceneManager.Info(handle)?.buildIndex ?? -1; } }
        /// <summary>
        /// Gives the scene's name; Unity gives its asset path, ending in .unity.
        /// </summary>
        public string path { get { return name; } }
        public bool isLoaded { get { return SceneManager.Info(handle)?.loaded ?? false; } }
        public bool IsValid() { return SceneManager.Info(handle) != null; }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects()
        {
            int h = handle;
            return GameObject.Roots().Where(g => g.scene.handle == h).ToArray();
        }
        public bool Equals(Scene o) { return handle == o.handle; }
        public override bool Equals(object o) { return o is Scene && Equals((Scene)o); }
        public override int GetHashCode() { return handle; }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
    }

    public static partial class SceneManager
    {
        internal class SceneInfo
        {
            public string name;
            public int buildIndex;
            public bool loaded;
        }

        class PendingLoad
        {
            public string name;
            public LoadSceneMode mode;
            public AsyncOperation operation;
            public int framesLeft;
        }

        static readonly Dictionary<int, SceneInfo> scenes = new Dictionary<int, SceneInfo>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly List<string> buildList = new List<string>();
        static readonly List<PendingLoad> pending = new List<PendingLoad>();
        static int nextHandle = 2;
        static Scene active;
        internal static Scene? sceneBeingBuilt;
        internal static readonly Scene dontDestroyScene = new Scene(1);

        static SceneManager() { Reset(); }

        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;

        internal static SceneInfo Info(int handle) { SceneInfo i; return scenes.TryGetValue(handle, out i) ? i : null; }

        /// <summary>Registers the code that builds a scene's objects under the scene's name.</summary>
        public static void RegisterBuilder(string sceneName, Action build) { builders[sceneName] = build; }

        /// <summary>The scenes of the build, in build-index order.</summary>
        public static void SetBuildList(params string[] names) { buildList.Clear(); buildList.AddRange(names); }

        public static int sceneCount { get { return scenes.Values.Count(s => s.loaded) - 1; } }
        public static int sceneCountInBuildSettings { get { return buildList.Count; } }

        internal static void Reset()
        {
            scenes.Clear(); pending.Clear(); builders.Clear(); buildList.Clear();
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
            scenes[1] = new SceneInfo { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true };
            scenes[nextHandle] = new SceneInfo { name = "", buildIndex = -1, loaded = true };
            active = new Scene(nextHandle++);
            sceneBeingBuilt = null;
        }

        public static Scene GetActiveScene() { return active; }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            var old = active; active = scene;
            activeSceneChanged?.Invoke(old, scene);
            return true;
        }
        public static Scene GetSceneByName(string name)
        {
            var pair = scenes.FirstOrDefault(p => p.Value.loaded && p.Value.name == name && p.Key != 1);
            return new Scene(pair.Value == null ? 0 : pair.Key);
        }
        public static Scene GetSceneAt(int index) { return new Scene(scenes.Where(p => p.Value.loaded && p.Key != 1).ElementAt(index).Key); }
        public static Scene GetSceneByBuildIndex(int index) { return index >= 0 && index < buildList.Count ? GetSceneByName(buildList[index]) : new Scene(0); }

        static string NameOf(int buildIndex)
        {
            if (buildIndex < 0 || buildIndex >= buildList.Count) throw new ArgumentException("Scene with build index " + buildIndex + " is not in the build list");
            return buildList[buildIndex];
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode, 0); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }
        /// <summary>
        /// Asynchronous loads always take a fixed number of frames: progress reaches 0.45, then
        /// 0.9, and the scene is built in the third frame's ProcessPending; in Unity the timing
        /// depends on what is loaded.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) { return Queue(sceneName, mode, 2); }

        static AsyncOperation Queue(string name, LoadSceneMode mode, int frames)
        {
            if (!builders.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new AsyncOperation();
            pending.Add(new PendingLoad { name = name, mode = mode, operation = op, framesLeft = frames });
            return op;
        }

        /// <summary>Called by the player loop at the start of each frame: finishes the loads that are due.</summary>
        internal static void ProcessPending()
        {
            foreach (var p in pending.ToList())
            {
                if (p.framesLeft > 0)
                {
                    p.framesLeft--;
                    p.operation.progress = Math.Min(0.9f, p.operation.progress + 0.45f);
                    continue;
                }
                if (!p.operation.allowSceneActivation) { p.operation.progress = 0.9f; continue; }
                pending.Remove(p);
                Build(p.name, p.mode);
                p.operation.Complete();
            }
        }

        static void Build(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in GameObject.Roots().Where(g => g.scene.handle != 1)) root.DestroyNow();
                foreach (var pair in scenes.Where(p => p.Key != 1 && p.Value.loaded).ToList())
                {
                    pair.Value.loaded = false;
                    sceneUnloaded?.Invoke(new Scene(pair.Key));
                }
            }
            int handle = nextHandle++;
            scenes[handle] = new SceneInfo { name = name, buildIndex = buildList.IndexOf(name), loaded = true };
            var scene = new Scene(handle);
            if (mode == LoadSceneMode.Single) { var old = active; active = scene; activeSceneChanged?.Invoke(old, scene); Time.levelLoadTime = Time.time; }
            var previous = sceneBeingBuilt;
            sceneBeingBuilt = scene;
            try { builders[name](); }
            finally { sceneBeingBuilt = previous; }
            sceneLoaded?.Invoke(scene, mode);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            var op = new AsyncOperation();
            if (!scene.isLoaded) return null;
            // As in Unity, the scene goes at the end of the frame: what runs until then keeps its objects
            // (a coroutine started on them in this frame still gets its end-of-frame step).
            PlayerLoop.AtEndOfFrame(() =>
            {
                if (!scene.isLoaded) { op.Complete(); return; }
                foreach (var root in scene.GetRootGameObjects()) root.DestroyNow();
                scenes[scene.handle].loaded = false;
                if (active == scene)
                {
                    var next = scenes.FirstOrDefault(p => p.Key != 1 && p.Value.loaded);
                    active = new Scene(next.Value == null ? 0 : next.Key);
                }
                sceneUnloaded?.Invoke(scene);
                op.Complete();
            });
            return op;
        }
        public static bool UnloadScene(string sceneName) { return UnloadSceneAsync(sceneName) != null; }
    }
}

namespace UnityEngine
{
    public static partial class Resources
    {
        static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        /// <summary>Registers what Resources.Load returns under a path; built once, on first load, as an asset.</summary>
        public static void Register(string path, Func<Object> build) { registered[path] = build; loaded.Remove(path); }

        internal static void Reset() { registered.Clear(); loaded.Clear(); }

        public static Object Load(string path)
        {
            Object obj;
            if (loaded.TryGetValue(path, out obj) && obj != null) return obj;
            Func<Object> build;
            if (!registered.TryGetValue(path, out build)) return null;
            using (PlayerLoop.AssetScope()) obj = build();
            loaded[path] = obj;
            return obj;
        }
        public static T Load<T>(string path) where T : Object
        {
            var obj = Load(path);
            if (obj is T t) return t;
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return go.GetComponent<T>();
            return null;
        }
        public static Object Load(string path, Type type)
        {
            var obj = Load(path);
            if (obj != null && type.IsInstanceOfType(obj)) return obj;
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(type)) return go.GetComponent(type);
            return null;
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            return registered.Keys.Where(k => k == path || k.StartsWith(path.TrimEnd('/') + "/")).ToList()
                .Select(k => Load<T>(k)).Where(o => o != null).ToArray();
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // The asset is loaded synchronously and the request is already done when it is
            // returned; in Unity it completes in a later frame.
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Complete();
            return r;
        }
        /// <summary>
        /// Nothing is unloaded and the operation is already done; Unity releases assets that are no
        /// longer referenced, asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        /// <summary>
        /// Empty body: Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public partial class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> live = new List<ScriptableObject>();

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            live.Add(so);
            if (PlayerLoop.buildingAsset == 0) so.Wake();
            return so;
        }
        internal void Wake()
        {
            foreach (var n in new[] { "Awake", "OnEnable" })
            {
                var m = GetType().GetMethod(n, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                m?.Invoke(this, null);
            }
        }
    }
}
