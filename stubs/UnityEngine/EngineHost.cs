// Part of the plain stand-in of the Unity engine: the host API, the frame loop, the script lifecycle, Time and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>What the start and the tests use to play the engine's part.</summary>
    public static class EngineHost
    {
        /// <summary>build() creates the scene's root objects; the scene is active while it builds, and Awake/OnEnable run after it returns.</summary>
        public static void RegisterScene(string name, Action build) => SceneData.builders[name] = build;

        /// <summary>
        /// Makes root (and its hierarchy) a prefab asset: out of every scene, never woken, updated, found or trigger-tested
        /// (inactive in hierarchy). Instantiate(prefab) gives a normal clone in the active scene.
        /// </summary>
        public static GameObject Prefab(GameObject root)
        {
            if (root.transform.parent != null) root.transform.SetParentRaw(null);
            root.MoveToScene(SceneData.Prefabs());
            return root;
        }

        /// <summary>Raised at the start of Reset, for other stand-ins to clear their static state.</summary>
        public static event Action Resetting;

        /// <summary>Loads synchronously as the only scene (objects kept by DontDestroyOnLoad stay).</summary>
        public static void LoadScene(string name) => SceneData.Load(name, LoadSceneMode.Single);

        /// <summary>One frame of 1/60 s: scene loads, Start, Update, invokes, coroutines, LateUpdate, FixedUpdate, 2D triggers, end-of-frame coroutines, destroys.</summary>
        public static void Step()
        {
            Time.frameCount++;
            Time.time = (float)(Time.frameCount * (double)Time.deltaTime);
            Input.NextFrame();
            SceneData.RunPending();
            Lifecycle.StartPhase();
            Lifecycle.CallAll("Update");
            Invokes.Run();
            Coroutines.Run(false);
            Lifecycle.CallAll("LateUpdate");
            Lifecycle.CallAll("FixedUpdate");
            Physics2D.Run();
            Coroutines.Run(true);
            Lifecycle.RunDestroys();
        }

        public static void Run(float seconds)
        {
            var frames = (int)Math.Round(seconds / Time.deltaTime);
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>Mouse button 0: held, and down or up on the next frame when it changes.</summary>
        public static void SetMouseButton(bool held) => Input.held = held;

        /// <summary>OnApplicationPause(paused) to every MonoBehaviour on an active object.</summary>
        public static void SetApplicationPause(bool paused)
        {
            foreach (var mb in Lifecycle.behaviours.ToArray())
                if (!mb.destroyed && mb.awoken && mb.gameObject.activeInHierarchy)
                    Lifecycle.Call(mb, "OnApplicationPause", paused);
        }

        /// <summary>Drops every scene and object without callbacks and puts all engine state back to its start.</summary>
        public static void Reset()
        {
            Resetting?.Invoke();
            foreach (var mb in Lifecycle.behaviours) mb.destroyed = true;
            SceneData.Reset();
            Lifecycle.Reset();
            Coroutines.Reset();
            Invokes.Reset();
            Physics2D.Reset();
            Time.frameCount = 0;
            Time.time = 0f;
            Input.Reset();
            Random.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
            Application.Reset();
            Screen.Reset();
            AudioListener.volume = 1f;
            EventSystems.EventSystem.current = null;
        }

        /// <summary>The root objects of every loaded scene, scene by scene (hidden ones left out).</summary>
        public static IEnumerable<GameObject> AllRootObjects()
        {
            foreach (var scene in SceneData.loaded.ToArray())
                foreach (var go in scene.roots.ToArray())
                    if ((go.hideFlags & HideFlags.HideInHierarchy) == 0) yield return go;
        }
    }

    /// <summary>Finds and calls the script messages (private ones too; the most derived declaration, once).</summary>
    internal static class Lifecycle
    {
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> _methods = new Dictionary<(Type, string, Type), MethodInfo>();
        private static readonly List<KeyValuePair<Object, float>> _destroys = new List<KeyValuePair<Object, float>>();
        private static int _defer;

        private sealed class Undefer : IDisposable
        {
            public void Dispose() => _defer--;
        }

        /// <summary>While deferred (a scene building, a clone being made), Awake and OnEnable wait for Refresh.</summary>
        internal static IDisposable Defer()
        {
            _defer++;
            return new Undefer();
        }

        internal static void Reset()
        {
            behaviours.Clear();
            _destroys.Clear();
            _defer = 0;
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Add(mb);
            else if (c is Collider2D col) Physics2D.colliders.Add(col);
        }

        internal static MethodInfo Find(Type type, string name, Type arg)
        {
            var key = (type, name, arg);
            if (_methods.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    var ps = m.GetParameters();
                    if (arg == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(arg)) { found = m; break; }
                }
            }
            _methods[key] = found;
            return found;
        }

        /// <summary>Calls the message if the script has it; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static object Call(Object target, string name, object arg = null, Type argType = null)
        {
            var m = Find(target.GetType(), name, arg == null ? argType : arg.GetType());
            if (m == null) return null;
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Brings every script of go and its children in line with its activation: Awake once, OnEnable/OnDisable on changes.</summary>
        internal static void Refresh(GameObject go)
        {
            if (_defer > 0) return;
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all)
                foreach (var c in g.components.ToArray())
                    RefreshComponent(c);
        }

        private static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (Transform child in go.transform) Collect(child.gameObject, all);
        }

        internal static void RefreshComponent(Component c)
        {
            if (_defer > 0 || c.destroyed || c is not MonoBehaviour mb) return;
            if (!mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool active = !mb.destroyed && mb.gameObject.activeInHierarchy;
            bool enable = active && mb.awoken && mb.enabled;
            if (enable && !mb.enabledSent)
            {
                mb.enabledSent = true;
                Call(mb, "OnEnable");
            }
            else if (!enable && mb.enabledSent)
            {
                mb.enabledSent = false;
                Call(mb, "OnDisable");
            }
            if (!active) Coroutines.StopAll(mb);
        }

        /// <summary>Start (or a Start coroutine) before the first Update of each enabled script.</summary>
        internal static void StartPhase()
        {
            foreach (var mb in behaviours.ToArray())
            {
                if (mb.destroyed || mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                if (Call(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
        }

        internal static void CallAll(string name)
        {
            behaviours.RemoveAll(b => b.destroyed);
            foreach (var mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled && Find(mb.GetType(), name, null) != null)
                    Call(mb, name);
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            obj.destroyPending = true;
            _destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void RunDestroys()
        {
            var due = _destroys.FindAll(d => d.Value <= Time.time + 1e-4f);
            _destroys.RemoveAll(d => d.Value <= Time.time + 1e-4f);
            foreach (var d in due)
                if (!d.Key.destroyed) DestroyNow(d.Key);
        }

        /// <summary>OnDisable, then OnDestroy of scripts that woke; the object and its children then equal null.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var all = new List<GameObject>();
                Collect(go, all);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        Disable(c);
                foreach (var g in all)
                    foreach (var c in g.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                go.transform.Detach();
                foreach (var g in all)
                {
                    g.destroyed = true;
                    foreach (var c in g.components) c.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is Transform) return;
                Disable(c);
                if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                if (obj is ScriptableObject) Call(obj, "OnDestroy");
                obj.destroyed = true;
            }
        }

        private static void Disable(Component c)
        {
            if (c is not MonoBehaviour mb) return;
            Coroutines.StopAll(mb);
            Invokes.Cancel(mb, null);
            if (mb.enabledSent)
            {
                mb.enabledSent = false;
                Call(mb, "OnDisable");
            }
        }
    }

    /// <summary>MonoBehaviour.Invoke: a method called by name after a delay.</summary>
    internal static class Invokes
    {
        private class Entry
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        private static readonly List<Entry> _entries = new List<Entry>();

        internal static void Reset() => _entries.Clear();

        internal static void Add(MonoBehaviour owner, string method, float delay) =>
            _entries.Add(new Entry { owner = owner, method = method, time = Time.time + delay });

        internal static void Cancel(MonoBehaviour owner, string method) =>
            _entries.RemoveAll(e => ReferenceEquals(e.owner, owner) && (method == null || e.method == method));

        internal static void Run()
        {
            foreach (var e in _entries.ToArray())
            {
                if (e.time > Time.time + 1e-4f || !_entries.Remove(e)) continue;
                if (e.owner.destroyed) continue;
                if (Lifecycle.Find(e.owner.GetType(), e.method, null) == null)
                    Debug.LogError($"Trying to Invoke method: {e.owner.GetType().Name}.{e.method} couldn't be called.");
                else
                    Lifecycle.Call(e.owner, e.method);
            }
        }
    }

    /// <summary>Frames are a fixed 1/60 s, stepped by the host.</summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 1f / 60f;
        public static int frameCount { get; internal set; }
    }

    /// <summary>Mouse button 0 as set by EngineHost.SetMouseButton.</summary>
    public static class Input
    {
        internal static bool held;
        private static bool _now, _up;

        internal static void NextFrame()
        {
            _up = !held && _now;
            _now = held;
        }

        internal static void Reset() => held = _now = _up = false;

        public static bool GetMouseButton(int button) => button == 0 && _now;
        public static bool GetMouseButtonUp(int button) => button == 0 && _up;
    }
}
