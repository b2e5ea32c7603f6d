// Part of the plain stand-in of the Unity engine: GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject, TextAsset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneData sceneData;
        private bool _activeSelf = true;
        private Transform _transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Array.Empty<Type>()) { }

        /// <summary>A new object is a root of the active scene; with typeof(RectTransform) its transform is a RectTransform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            _transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            _transform.m_GameObject = this;
            this.components.Add(_transform);
            sceneData = SceneData.ActiveForNew();
            sceneData.roots.Add(this);
            foreach (var t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        public Transform transform => _transform;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is stored here, whereas Unity throws when the tag has not been defined in its
        /// tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is kept here, while Unity refuses a layer outside 0 to 31 and logs an error.
        /// </summary>
        public int layer { get; set; }
        public Scene scene => new Scene(sceneData);
        public bool activeSelf => _activeSelf;
        /// <summary>
        /// A destroyed object just reads as inactive here; in Unity, reading this property on a
        /// destroyed GameObject throws a MissingReferenceException.
        /// </summary>
        public bool activeInHierarchy => !destroyed && _activeSelf && !sceneData.isPrefabs && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Lifecycle.Refresh(this);
        }

        internal void SetActiveRaw(bool value) => _activeSelf = value;
        internal void ReplaceTransform(RectTransform rect) { components[components.IndexOf(_transform)] = rect; _transform = rect; }

        internal void MoveToScene(SceneData scene)
        {
            if (_transform.parent == null)
            {
                sceneData?.roots.Remove(this);
                scene.roots.Add(this);
            }
            sceneData = scene;
            foreach (Transform child in _transform) child.gameObject.MoveToScene(scene);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Required components first; Awake and OnEnable run at once when the object is active.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            if (type == typeof(Transform)) return _transform;
            if (type == typeof(RectTransform)) return _transform as RectTransform ?? _transform.ConvertToRect();
            var c = AttachNew(type);
            Lifecycle.RefreshComponent(c);
            return c;
        }

        internal Component AttachNew(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_GameObject = this;
            components.Add(c);
            Serialization.FillDefaults(c);
            Lifecycle.Register(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in components)
                if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components)
                if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        /// <summary>This object and its descendants, depth first; inactive ones only with includeInactive.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.components)
                if (c is T t) list.Add(t);
            foreach (Transform child in go.transform) Collect(child.gameObject, includeInactive, list);
        }

        /// <summary>An active object by name, or by path ("a/b/c"; a leading '/' means a root).</summary>
        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                bool rootOnly = name.StartsWith("/");
                var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (var go in SceneData.AllActiveObjects())
                {
                    if (go.name != parts[0] || (rootOnly && go.transform.parent != null)) continue;
                    var found = parts.Length > 1 && parts[1].Length > 0 ? go.transform.Find(parts[1]) : go.transform;
                    if (found != null && found.gameObject.activeInHierarchy) return found.gameObject;
                }
                return null;
            }
            foreach (var go in SceneData.AllActiveObjects())
                if (go.name == name) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }
        internal override string GetName() => m_GameObject.name;
        internal override void SetName(string value) => m_GameObject.name = value;

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool m_Enabled = true;

        /// <summary>Changing it sends OnEnable/OnDisable when the object is active.</summary>
        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Lifecycle.RefreshComponent(this);
            }
        }

        public bool isActiveAndEnabled => m_Enabled && !destroyed && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledSent, started;

        /// <summary>Runs the routine to its first yield now; it dies with the object's deactivation.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine);
        }

        /// <summary>Calls the method of that name (private too) after time seconds.</summary>
        public void Invoke(string methodName, float time) => Invokes.Add(this, methodName, time);
    }

    public class ScriptableObject : Object
    {
        /// <summary>Made even through a private constructor (field initialisers run); Awake and OnEnable follow.</summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            var so = Construct(type);
            Wake(so);
            return so;
        }

        internal static ScriptableObject Construct(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillDefaults(so);
            return so;
        }

        internal static void Wake(ScriptableObject so)
        {
            Lifecycle.Call(so, "Awake");
            Lifecycle.Call(so, "OnEnable");
        }
    }

    public class TextAsset : Object
    {
        private readonly string _text;

        public TextAsset() : this(string.Empty) { }
        public TextAsset(string text) { _text = text; }

        public string text => _text;
        public override string ToString() => _text;
    }
}
