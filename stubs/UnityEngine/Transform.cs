// Stands in for Unity's engine: Transform and RectTransform (local/world pose through the parent chain, hierarchy).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;

        public virtual Vector3 localPosition { get => m_localPosition; set => m_localPosition = value; }
        public Quaternion localRotation { get => m_localRotation; set => m_localRotation = Quaternion.Normalize(value); }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_parent is null ? localPosition : m_parent.TransformPoint(localPosition);
            set => localPosition = m_parent is null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_parent is null ? localRotation : m_parent.rotation * localRotation;
            set => localRotation = m_parent is null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies scales axis by axis and ignores rotations, whereas Unity's lossyScale comes
        /// from the world matrix: for a child turned 90 degrees about z under a parent scaled
        /// (2,1,1), Unity gives about (1,2,1) and this gives (2,1,1).
        /// </summary>
        public Vector3 lossyScale => m_parent is null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale);

        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = localPosition + localRotation * Vector3.Scale(localScale, p);
            return m_parent is null ? q : m_parent.TransformPoint(q);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = m_parent is null ? p : m_parent.InverseTransformPoint(p);
            q = Quaternion.Inverse(localRotation) * (q - localPosition);
            return Div(q, localScale);
        }
        public Vector3 TransformVector(Vector3 v)
        {
            Vector3 q = localRotation * Vector3.Scale(localScale, v);
            return m_parent is null ? q : m_parent.TransformVector(q);
        }
        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 q = m_parent is null ? v : m_parent.InverseTransformVector(v);
            return Div(Quaternion.Inverse(localRotation) * q, localScale);
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        static Vector3 Div(Vector3 a, Vector3 s) => new Vector3(s.x != 0 ? a.x / s.x : 0, s.y != 0 ? a.y / s.y : 0, s.z != 0 ? a.z / s.z : 0);

        public void Rotate(Vector3 eulers, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }
        public void Rotate(float x, float y, float z, Space relativeTo = Space.Self) => Rotate(new Vector3(x, y, z), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
            else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
        }

        public void Translate(Vector3 t, Space relativeTo = Space.Self) => position += relativeTo == Space.Self ? TransformDirection(t) : t;
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
        }

        /// <summary>
        /// Read-only here, whereas Unity's parent property also has a setter that reparents as
        /// SetParent(p) does.
        /// </summary>
        public Transform parent => m_parent;
        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p is not null && p.destroyed) p = null;
            if (ReferenceEquals(p, m_parent)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            List<GameObject> wasActive = gameObject.ActiveList();
            m_parent?.children.Remove(this);
            m_parent = p;
            p?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = p is null ? scale : Div(scale, p.lossyScale);
            }
            gameObject.AfterActivityChange(wasActive);
        }

        // A direct child by name, or a path of names through children; inactive ones too.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if (t is null) return null;
            }
            return t;
        }

        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform d in c.Subtree()) yield return d;
        }

        internal virtual void CopyPose(Transform src)
        {
            m_localPosition = src.m_localPosition;
            m_localRotation = src.m_localRotation;
            localScale = src.localScale;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        Vector2 ParentSize => parent is RectTransform p ? p.rect.size : Vector2.zero;
        // where anchoredPosition 0 lies in the parent's local space
        Vector2 AnchorReference => parent is RectTransform p
            ? p.rect.min + Vector2.Scale(p.rect.size, anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot))
            : Vector2.zero;

        public override Vector3 localPosition
        {
            get { Vector2 r = AnchorReference + anchoredPosition; return new Vector3(r.x, r.y, m_localPosition.z); }
            set { anchoredPosition = (Vector2)value - AnchorReference; m_localPosition.z = value.z; }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = sizeDelta + Vector2.Scale(anchorMax - anchorMin, ParentSize);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }

        public Vector2 offsetMin
        {
            get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
            set
            {
                Vector2 d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += Vector2.Scale(d, Vector2.one - pivot);
            }
        }
        public Vector2 offsetMax
        {
            get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
            set
            {
                Vector2 d = value - offsetMax;
                sizeDelta += d;
                anchoredPosition += Vector2.Scale(d, pivot);
            }
        }

        internal override void CopyPose(Transform src)
        {
            base.CopyPose(src);
            if (src is RectTransform r)
            {
                anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot;
                anchoredPosition = r.anchoredPosition; sizeDelta = r.sizeDelta;
            }
        }
    }
}
