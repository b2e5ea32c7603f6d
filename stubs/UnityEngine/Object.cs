// Part of the plain stand-in of the Unity engine: Object (identity, Instantiate, Destroy) and the script attributes.
#pragma warning disable SYSLIB0050 // [Serializable] and [NonSerialized] are read as the engine's serializer reads them
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    public class Object
    {
        private static int _nextId;
        /// <summary>
        /// IDs count up from 1 in creation order for every object here, while Unity gives objects
        /// created at runtime negative instance IDs, so code that tests the sign behaves
        /// differently.
        /// </summary>
        private readonly int _id = ++_nextId;
        private string _name = string.Empty;
        internal bool destroyed;
        internal bool destroyPending;

        public HideFlags hideFlags { get; set; }

        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => _name;
        internal virtual void SetName(string value) => _name = value;

        public int GetInstanceID() => _id;

        public override string ToString() => $"{name} ({GetType().FullName})";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => _id;

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = (T)Cloner.Clone(original, null, false, position, rotation);
            return clone;
        }

        /// <summary>Destroyed at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj) || obj.destroyPending) return;
            Lifecycle.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            // For a child, the whole hierarchy from its root is moved to the don't-destroy scene,
            // whereas Unity only accepts root GameObjects or components on them and otherwise logs
            // a warning and leaves the object where it is.
            go.transform.root.gameObject.MoveToScene(SceneData.DontDestroyScene());
        }
    }

    /// <summary>Deep copy of a hierarchy as the engine's serializer does it for Instantiate.</summary>
    internal static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position = null, Quaternion? rotation = null)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                var copy = ScriptableObject.Construct(so.GetType());
                CopyFields(so, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                copy.name = so.name + "(Clone)";
                ScriptableObject.Wake(copy);
                return copy;
            }
            if (original is not GameObject && original is not Component)
            {
                // Only fields from Serialization.Fields are copied, and readonly fields are never
                // among them, so a TextAsset cloned here keeps the empty text of its parameterless
                // constructor, while Unity's clone of a TextAsset has the original's text.
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance));
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var srcGo = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject clone;
            using (Lifecycle.Defer())
            {
                clone = CloneObject(srcGo, map);
                foreach (var pair in map)
                    if (pair.Key is Component src && src is not Transform)
                        CopyFields(src, pair.Value, map);
                clone.name = srcGo.name + "(Clone)";
                var t = clone.transform;
                if (parent != null)
                {
                    if (worldPositionStays)
                    {
                        t.localPosition = srcGo.transform.position;
                        t.localRotation = srcGo.transform.rotation;
                        t.SetParent(parent, true);
                    }
                    else
                    {
                        t.SetParent(parent, false);
                    }
                }
                else
                {
                    t.localPosition = position ?? srcGo.transform.position;
                    t.localRotation = rotation ?? srcGo.transform.rotation;
                }
            }
            Lifecycle.Refresh(clone);
            return map[original];
        }

        private static GameObject CloneObject(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Array.Empty<Type>());
            map[src] = go;
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            go.SetActiveRaw(src.activeSelf);
            var t = go.transform;
            map[src.transform] = t;
            t.SetPoseRaw(src.transform.localPosition, src.transform.localRotation, src.transform.localScale);
            if (src.transform is RectTransform srt) ((RectTransform)t).CopyRect(srt);
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                map[c] = go.AttachNew(c.GetType());
            }
            foreach (Transform child in src.transform)
            {
                var childClone = CloneObject(child.gameObject, map);
                childClone.transform.SetParentRaw(t);
            }
            return go;
        }

        /// <summary>Copies public and [SerializeField] fields; references into the original are pointed at the clone's own.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Serialization.Fields(src.GetType()))
                f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map));
        }

        private static object CopyValue(object v, Type type, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is string || v is Delegate || type.IsPrimitive || type.IsEnum) return v;
            if (v is Array arr)
            {
                var et = arr.GetType().GetElementType();
                var copy = Array.CreateInstance(et, arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), et, map), i);
                return copy;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var et = vt.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(vt);
                foreach (var item in (IList)v) list.Add(CopyValue(item, et, map));
                return list;
            }
            if (vt.Namespace == "UnityEngine" && vt.IsValueType) return v;
            if (Serialization.IsSerializableClass(vt))
            {
                var copy = vt.IsValueType ? v : Activator.CreateInstance(vt, true);
                foreach (var f in Serialization.Fields(vt))
                    f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, map));
                return copy;
            }
            return v;
        }
    }

    /// <summary>Which fields the engine's serializer keeps, and the non-null defaults it gives them.</summary>
    internal static class Serialization
    {
        private static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

        internal static List<FieldInfo> Fields(Type type)
        {
            lock (_fields)
            {
                if (_fields.TryGetValue(type, out var list)) return list;
                list = new List<FieldInfo>();
                for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) continue;
                        if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                        if (!IsSerializableType(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                _fields[type] = list;
                return list;
            }
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        private static bool IsSerializableElement(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Namespace == "UnityEngine") return true;
            // Delegate fields typed from UnityEngine.Events count as serialized here, and
            // CopyValue hands the same delegate to the clone; Unity's serializer keeps no
            // delegates, so such a field is not copied to a Unity clone.
            if (typeof(Delegate).IsAssignableFrom(t)) return t.Namespace == "UnityEngine.Events";
            return IsSerializableClass(t);
        }

        internal static bool IsSerializableClass(Type t) =>
            !t.IsArray && !t.IsAbstract && !t.IsInterface && !typeof(Delegate).IsAssignableFrom(t) && !typeof(Object).IsAssignableFrom(t)
            && (t.Attributes & TypeAttributes.Serializable) != 0 && !t.IsPrimitive && !t.IsEnum && (t.Namespace == null || !t.Namespace.StartsWith("System"));

        /// <summary>Serialized fields of serializable classes, arrays, lists and strings are never null, as after the engine loads a scene.</summary>
        internal static void FillDefaults(object obj, int depth = 0)
        {
            // Nested serializable classes are filled eight levels down (depth 0 to 7), while
            // Unity's serializer stops at a depth limit of 10.
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var ft = f.FieldType;
                var v = f.GetValue(obj);
                if (v == null)
                {
                    if (ft == typeof(string)) v = string.Empty;
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) v = Activator.CreateInstance(ft);
                    else if (IsSerializableClass(ft) && ft.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                    {
                        v = Activator.CreateInstance(ft, true);
                        FillDefaults(v, depth + 1);
                    }
                    if (v != null) f.SetValue(obj, v);
                }
                else if (ft.IsValueType && ft.Namespace != "UnityEngine" && IsSerializableClass(ft))
                {
                    FillDefaults(v, depth + 1);
                    f.SetValue(obj, v);
                }
            }
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min, max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public readonly string tooltip;
        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { componentMenu = menuName; }
        public AddComponentMenu(string menuName, int order) { componentMenu = menuName; componentOrder = order; }
        public string componentMenu { get; }
        public int componentOrder { get; }
    }

    /// <summary>AddComponent adds the required components first when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
}
