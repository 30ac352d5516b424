// Stand-in for UnityEngine's Transform: the hierarchy and local position, rotation and scale (world
// values through the parents). Find/FindChild make a missing child along the asked path on demand, and
// GetChild one at a missing index.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        Vector3 LossyScale { get { return (object)parentT == null ? localScale : Vector3.Scale(parentT.LossyScale, localScale); } }

        public Vector3 position
        {
            get { return (object)parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
            set { localPosition = (object)parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)parentT == null ? localRotation : parentT.rotation * localRotation; }
            set { localRotation = (object)parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(LossyScale, p); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position), s = LossyScale;
            return new Vector3(s.x != 0f ? v.x / s.x : 0f, s.y != 0f ? v.y / s.y : 0f, s.z != 0f ? v.z / s.z : 0f);
        }

        // Turns about the axis given in local space, by degrees.
        public void Rotate(Vector3 axis, float angle)
        {
            Vector3 n = axis.normalized;
            float s = Mathf.Sin(angle * Mathf.PI / 360f);
            localRotation = localRotation * new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(angle * Mathf.PI / 360f));
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = LossyScale;
            Quaternion rot = rotation;
            Attach(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = (object)parentT == null ? Vector3.one : parentT.LossyScale;
                localScale = new Vector3(ps.x != 0f ? scale.x / ps.x : 0f, ps.y != 0f ? scale.y / ps.y : 0f, ps.z != 0f ? scale.z / ps.z : 0f);
            }
            EngineHost.Refresh(gameObject);
        }

        internal void Attach(Transform p)
        {
            if ((object)parentT != null) parentT.children.Remove(this);
            parentT = p;
            if ((object)p != null) p.children.Add(this);
        }

        public int childCount { get { return children.Count; } }

        // A child that a prefab would hold at that index is made on demand, as Find makes one by name.
        public Transform GetChild(int index)
        {
            while (index >= 0 && children.Count <= index) new GameObject("Child").transform.Attach(this);
            return children[index];
        }

        // Each name along the path finds a child, inactive ones too; a missing one is made.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if ((object)next == null)
                {
                    next = new GameObject(part).transform;
                    next.Attach(t);
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string path) { return Find(path); }
    }
}
