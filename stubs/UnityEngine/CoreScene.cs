// Stand-in for Unity's UnityEngine.SceneManagement. Scene files are not written: the scene named N
// holds one root object carrying the game's MonoBehaviour class named NScene or N. Loads and
// unloads finish on the next frame; a Single load destroys what is not DontDestroyOnLoad.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1,
    }

    internal sealed class SceneData
    {
        private static int nextHandle;
        internal readonly int handle = ++nextHandle;
        internal string name;
        internal bool isLoaded;
        internal readonly List<GameObject> roots = new List<GameObject>();
    }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name { get { return this.data?.name; } }

        public bool isLoaded { get { return this.data != null && this.data.isLoaded; } }

        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }

        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }

        public override bool Equals(object obj) { return obj is Scene s && s == this; }

        public override int GetHashCode() { return this.data == null ? 0 : this.data.handle; }
    }

    public static class SceneManager
    {
        private sealed class Pending
        {
            internal string name;
            internal bool unload;
            internal LoadSceneMode mode;
            internal AsyncOperation operation;
            internal SceneData scene;
        }

        private static readonly List<SceneData> scenes = new List<SceneData>();
        private static readonly List<Pending> pending = new List<Pending>();
        private static SceneData active;
        private static SceneData dontDestroyOnLoad;

        /// <summary>Told each scene that finished loading, with its mode.</summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>Told each scene that finished unloading.</summary>
        public static event Action<Scene> sceneUnloaded;

        public static int sceneCount { get { return scenes.Count; } }

        public static Scene GetSceneAt(int index) { return new Scene(scenes[index]); }

        public static Scene GetActiveScene() { return new Scene(Active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            active = scene.data;
            return true;
        }

        public static Scene GetSceneByName(string name)
        {
            return new Scene(scenes.FirstOrDefault(s => s.name == name));
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadSceneAsync(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (FindSceneClass(sceneName) == null)
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return null;
            }
            var scene = new SceneData { name = sceneName };
            scenes.Add(scene);
            var request = new Pending { name = sceneName, mode = mode, operation = new AsyncOperation(), scene = scene };
            pending.Add(request);
            return request.operation;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        private static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Unlike Unity, which refuses to unload the last loaded scene and gives null, this
            // stub queues that unload too.
            if (!scene.isLoaded) return null;
            var request = new Pending { name = scene.name, unload = true, operation = new AsyncOperation(), scene = scene.data };
            pending.Add(request);
            return request.operation;
        }

        private static SceneData Active
        {
            get
            {
                if (active == null || !scenes.Contains(active))
                {
                    active = scenes.FirstOrDefault(s => s.isLoaded);
                    if (active == null)
                    {
                        active = new SceneData { name = "", isLoaded = true };
                        scenes.Add(active);
                    }
                }
                return active;
            }
        }

        /// <summary>The game's class for a scene name: NScene, else N.</summary>
        internal static Type FindSceneClass(string sceneName)
        {
            return Resources.FindGameType(sceneName + "Scene", typeof(MonoBehaviour))
                ?? Resources.FindGameType(sceneName, typeof(MonoBehaviour));
        }

        internal static void FinishPending()
        {
            var requests = pending.ToArray();
            pending.Clear();
            foreach (var request in requests)
            {
                if (request.unload) Unload(request.scene);
                else Load(request);
                request.operation.Complete();
            }
        }

        private static void Load(Pending request)
        {
            if (request.mode == LoadSceneMode.Single)
            {
                foreach (var other in scenes.Where(s => s != request.scene).ToArray()) Unload(other);
            }
            var scene = request.scene;
            scene.isLoaded = true;
            if (request.mode == LoadSceneMode.Single || active == null || !active.isLoaded) active = scene;
            var type = FindSceneClass(request.name);
            Lifecycle.Suspend();
            GameObject root;
            try
            {
                root = new GameObject(request.name);
                RemoveRoot(root);
                scene.roots.Add(root);
                root.sceneData = scene;
                var component = root.AddComponent(type);
                ContentFiller.Fill(component, 0);
            }
            finally
            {
                Lifecycle.Resume();
            }
            Lifecycle.Activate(root);
            sceneLoaded?.Invoke(new Scene(scene), request.mode);
        }

        private static void Unload(SceneData scene)
        {
            if (!scenes.Contains(scene)) return;
            foreach (var root in scene.roots.ToArray()) Lifecycle.DestroyNow(root);
            scene.isLoaded = false;
            scenes.Remove(scene);
            if (active == scene) active = null;
            sceneUnloaded?.Invoke(new Scene(scene));
        }

        internal static void AddRoot(GameObject go)
        {
            if (go.sceneData != null || go.isPrefabAsset || Resources.buildingPrefab) return;
            var scene = Active;
            go.sceneData = scene;
            scene.roots.Add(go);
        }

        internal static void RemoveRoot(GameObject go)
        {
            go.sceneData?.roots.Remove(go);
            go.sceneData = null;
        }

        internal static void MoveToDontDestroyOnLoad(GameObject go)
        {
            if (dontDestroyOnLoad == null) dontDestroyOnLoad = new SceneData { name = "DontDestroyOnLoad", isLoaded = true };
            if (go.sceneData == dontDestroyOnLoad) return;
            RemoveRoot(go);
            go.sceneData = dontDestroyOnLoad;
            dontDestroyOnLoad.roots.Add(go);
        }

        internal static IEnumerable<GameObject> AllRoots()
        {
            var all = scenes.SelectMany(s => s.roots);
            if (dontDestroyOnLoad != null) all = all.Concat(dontDestroyOnLoad.roots);
            return all.ToArray();
        }

        internal static void Reset()
        {
            scenes.Clear();
            pending.Clear();
            active = null;
            dontDestroyOnLoad = null;
        }
    }
}
