// Stand-in for Unity's Transform (UnityEngine): parent and children, local and world position,
// rotation and scale, Translate in self space, Find, child enumeration. Setting the parent
// keeps the world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 _localPosition = Vector3.zero;
        internal Quaternion _localRotation = Quaternion.identity;
        internal Vector3 _localScale = Vector3.one;

        internal Transform()
        {
        }

        internal static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f)
                return Quaternion.identity;
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (ReferenceEquals(value, _parent))
                    return;
                Vector3 p = position;
                Quaternion r = rotation;
                Vector3 s = lossyScale;
                bool wasActive = gameObject.activeInHierarchy;
                bool wasPrefab = Engine.IsPrefabPart(gameObject);
                if (!ReferenceEquals(_parent, null))
                    _parent.children.Remove(this);
                _parent = value;
                if (!ReferenceEquals(value, null))
                    value.children.Add(this);
                position = p;
                rotation = r;
                if (ReferenceEquals(value, null))
                    _localScale = s;
                else
                {
                    Vector3 ps = value.lossyScale;
                    _localScale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
                }
                Engine.HierarchyChanged(gameObject, wasActive, wasPrefab);
            }
        }

        public Transform root
        {
            get { return ReferenceEquals(_parent, null) ? this : _parent.root; }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform found = null;
                foreach (Transform child in current.children)
                    if (child.gameObject.name == part)
                    {
                        found = child;
                        break;
                    }
                if (found == null)
                    return null;
                current = found;
            }
            return current;
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; !ReferenceEquals(t, null); t = t._parent)
                if (ReferenceEquals(t, other))
                    return true;
            return false;
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        public Vector3 position
        {
            get { return ReferenceEquals(_parent, null) ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = ReferenceEquals(_parent, null) ? value : _parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return ReferenceEquals(_parent, null) ? _localRotation : _parent.rotation * _localRotation; }
            set { _localRotation = ReferenceEquals(_parent, null) ? value : Inverse(_parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                if (ReferenceEquals(_parent, null))
                    return _localScale;
                return Vector3.Scale(_parent.lossyScale, _localScale);
            }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = _localPosition + _localRotation * Vector3.Scale(_localScale, point);
            return ReferenceEquals(_parent, null) ? p : _parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = ReferenceEquals(_parent, null) ? point : _parent.InverseTransformPoint(point);
            Vector3 q = Inverse(_localRotation) * (p - _localPosition);
            return new Vector3(Div(q.x, _localScale.x), Div(q.y, _localScale.y), Div(q.z, _localScale.z));
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        // Space.Self, as Unity's default: the step follows the object's rotation (not its scale).
        public void Translate(Vector3 translation)
        {
            position += TransformDirection(translation);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }
    }
}
