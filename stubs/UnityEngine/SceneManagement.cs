// Part of the plain stand-in of the Unity engine: scenes built by registered builders, SceneManager, Scene.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A loaded scene: its name and its root objects in creation order.</summary>
    internal class SceneData
    {
        internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> loaded = new List<SceneData>();
        internal static SceneData active;
        private static SceneData _dontDestroy, _prefabs;
        private static readonly List<Action> _pending = new List<Action>();
        private static int _nextHandle;

        internal readonly string name;
        internal readonly int handle = ++_nextHandle;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool isLoaded = true;
        internal bool isPrefabs;

        private SceneData(string name, bool isPrefabs = false)
        {
            this.name = name;
            this.isPrefabs = isPrefabs;
            if (isPrefabs) isLoaded = false;
            else loaded.Add(this);
        }

        internal static void Reset()
        {
            foreach (var scene in loaded)
                foreach (var root in scene.roots) MarkDestroyed(root);
            if (_prefabs != null)
                foreach (var root in _prefabs.roots) MarkDestroyed(root);
            _prefabs = null;
            builders.Clear();
            loaded.Clear();
            _pending.Clear();
            active = null;
            _dontDestroy = null;
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform) MarkDestroyed(child.gameObject);
        }

        /// <summary>Where a new object goes: the active scene (an untitled one is made when none is loaded).</summary>
        internal static SceneData ActiveForNew() => active ??= new SceneData("Untitled");

        internal static SceneData DontDestroyScene() => _dontDestroy ??= new SceneData("DontDestroyOnLoad");

        /// <summary>The holder of prefab assets: no scene, never loaded.</summary>
        internal static SceneData Prefabs() => _prefabs ??= new SceneData("Prefabs", true);

        internal static IEnumerable<GameObject> AllActiveObjects()
        {
            foreach (var scene in loaded.ToArray())
                foreach (var root in scene.roots.ToArray())
                    foreach (var go in Walk(root))
                        yield return go;
        }

        private static IEnumerable<GameObject> Walk(GameObject go)
        {
            if (!go.activeInHierarchy) yield break;
            yield return go;
            foreach (Transform child in go.transform)
                foreach (var g in Walk(child.gameObject))
                    yield return g;
        }

        /// <summary>Builds the scene (active while it builds), then wakes its objects root by root, depth first (then any the build put elsewhere).</summary>
        internal static SceneData Load(string name, LoadSceneMode mode)
        {
            // This stub throws, on the frame the queued load runs, unlike Unity, which logs this
            // as an error and loads nothing.
            if (!builders.TryGetValue(name, out var build))
                throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been registered with EngineHost.RegisterScene.");
            if (mode == LoadSceneMode.Single)
                foreach (var s in loaded.ToArray())
                    if (s != _dontDestroy) Unload(s);
            var previous = active;
            var scene = new SceneData(name);
            active = scene;
            using (Lifecycle.Defer()) build();
            if (mode == LoadSceneMode.Additive && previous != null && previous.isLoaded) active = previous;
            foreach (var root in scene.roots.ToArray()) Lifecycle.Refresh(root);
            foreach (var other in loaded.ToArray())
                if (other != scene)
                    foreach (var root in other.roots.ToArray()) Lifecycle.Refresh(root);
            return scene;
        }

        internal static void Unload(SceneData scene)
        {
            if (!scene.isLoaded) return;
            foreach (var root in scene.roots.ToArray()) Lifecycle.DestroyNow(root);
            scene.isLoaded = false;
            loaded.Remove(scene);
            if (active == scene) active = loaded.Find(s => s != _dontDestroy);
        }

        internal static AsyncOperation Later(Action action)
        {
            var op = new AsyncOperation();
            _pending.Add(() => { action(); op.Finish(); });
            return op;
        }

        internal static void RunPending()
        {
            var now = _pending.ToArray();
            _pending.Clear();
            foreach (var a in now) a();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData data;

        internal Scene(SceneData data) { this.data = data; }

        public string name => data?.name;
        public int handle => data?.handle ?? 0;
        public bool isLoaded => data != null && data.isLoaded;
        public GameObject[] GetRootGameObjects() => data == null ? new GameObject[0] : data.roots.ToArray();

        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => handle;
    }

    public static class SceneManager
    {
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            SceneData.active = scene.data;
            return true;
        }

        /// <summary>The first loaded scene of that name, or an invalid Scene.</summary>
        public static Scene GetSceneByName(string name) => new Scene(SceneData.loaded.Find(s => s.name == name));

        /// <summary>Loads on the next frame.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => SceneData.Later(() => SceneData.Load(sceneName, mode));

        /// <summary>The scene is built on the next frame, when the operation is done.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => SceneData.Later(() => SceneData.Load(sceneName, mode));

        /// <summary>Its objects are destroyed (OnDisable, OnDestroy) on the next frame.</summary>
        public static AsyncOperation UnloadSceneAsync(Scene scene) => SceneData.Later(() => { if (scene.data != null) SceneData.Unload(scene.data); });

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
    }
}
