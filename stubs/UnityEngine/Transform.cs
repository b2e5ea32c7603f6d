// Part of the plain stand-in of the Unity engine: Transform (3D, real quaternions) and RectTransform.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Vector3 _localPosition = Vector3.zero;
        private Quaternion _localRotation = Quaternion.identity;
        private Vector3 _localScale = Vector3.one;
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
        public Quaternion localRotation { get => _localRotation; set => _localRotation = value.normalized; }
        public Vector3 localScale { get => _localScale; set => _localScale = value; }

        public Vector3 position
        {
            get => _parent == null ? _localPosition : _parent.TransformPoint(_localPosition);
            set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => _localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 lossyScale
        {
            get
            {
                var s = _localScale;
                // Multiplies local scales axis by axis and ignores parent rotations, so it matches
                // Unity's lossyScale only when the chain has no rotation or only uniform scales.
                for (var p = _parent; p != null; p = p._parent) s = Vector3.Scale(s, p._localScale);
                return s;
            }
        }

        /// <summary>Setting it turns the object so that its up axis points along the value.</summary>
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        /// <summary>
        /// Read-only here; Unity's forward can also be set.
        /// </summary>
        public Vector3 forward => rotation * Vector3.forward;

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
            return _parent == null ? v : _parent.TransformPoint(v);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null) p = _parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
        }

        private static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        /// <summary>Setting keeps the world pose, like SetParent(value, true).</summary>
        public Transform parent { get => _parent; set => SetParent(value, true); }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => _children.Count;
        public Transform GetChild(int index) => _children[index];
        public int GetSiblingIndex() => _parent == null ? gameObject.sceneData.roots.IndexOf(gameObject) : _parent._children.IndexOf(this);

        public void SetParent(Transform parent) => SetParent(parent, true);

        /// <summary>Moves the object into the parent's scene; activation changes send OnEnable/OnDisable.</summary>
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == _parent) return;
            var pos = position;
            var rot = rotation;
            var scale = lossyScale;
            SetParentRaw(parent);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                var ps = _parent == null ? Vector3.one : _parent.lossyScale;
                _localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Lifecycle.Refresh(gameObject);
        }

        internal void SetParentRaw(Transform parent)
        {
            if (_parent != null) _parent._children.Remove(this);
            else gameObject.sceneData?.roots.Remove(gameObject);
            _parent = parent;
            if (parent != null)
            {
                parent._children.Add(this);
                if (gameObject.sceneData != parent.gameObject.sceneData) gameObject.MoveToScene(parent.gameObject.sceneData);
            }
            else
            {
                gameObject.sceneData.roots.Add(gameObject);
            }
        }

        internal void Detach()
        {
            if (_parent != null) _parent._children.Remove(this);
            else gameObject.sceneData?.roots.Remove(gameObject);
        }

        internal void SetPoseRaw(Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
        {
            _localPosition = localPosition;
            _localRotation = localRotation;
            _localScale = localScale;
        }

        internal RectTransform ConvertToRect()
        {
            var rect = new RectTransform { m_GameObject = gameObject };
            rect.SetPoseRaw(_localPosition, _localRotation, _localScale);
            rect._parent = _parent;
            if (_parent != null) _parent._children[_parent._children.IndexOf(this)] = rect;
            foreach (var child in _children)
            {
                child._parent = rect;
                rect._children.Add(child);
            }
            gameObject.ReplaceTransform(rect);
            return rect;
        }

        /// <summary>A child by name, or a path of names ("a/b"); a trailing '/' is allowed.</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var child in t._children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        /// <summary>
        /// Enumerates a copy of the child list, so children moved during a foreach are neither
        /// skipped nor repeated; Unity walks the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();
    }

    public sealed class RectTransform : Transform
    {
        [SerializeField] private Vector2 m_SizeDelta = new Vector2(100f, 100f);

        /// <summary>The stand-in's UI has no anchors: the anchored position is the local x and y.</summary>
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }

        internal void CopyRect(RectTransform other) => m_SizeDelta = other.m_SizeDelta;
    }
}
