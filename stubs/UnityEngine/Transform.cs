// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy and local/world position, rotation, scale.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Vector3 localEulerAngles
        {
            get => localRotation.eulerAngles;
            set => localRotation = Quaternion.Euler(value);
        }

        public Vector3 position
        {
            get => m_Parent == null ? localPosition : m_Parent.localToWorldMatrix.MultiplyPoint3x4(localPosition);
            set => localPosition = m_Parent == null ? value : m_Parent.localToWorldMatrix.inverse.MultiplyPoint3x4(value);
        }

        public Quaternion rotation
        {
            get => m_Parent == null ? localRotation : m_Parent.rotation * localRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 local = Matrix4x4.TRS(localPosition, localRotation, localScale);
                return m_Parent == null ? local : m_Parent.localToWorldMatrix * local;
            }
        }

        internal Vector3 LossyScale()
        {
            // The local scales are multiplied axis by axis up the chain, ignoring rotation; Unity
            // derives lossyScale from the world matrix, so with a rotated parent and non-uniform
            // scale the two can differ.
            Vector3 s = localScale, p = m_Parent == null ? Vector3.one : m_Parent.LossyScale();
            return new Vector3(s.x * p.x, s.y * p.y, s.z * p.z);
        }

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            if (p == m_Parent) return;
            Vector3 pos = position, scale = LossyScale();
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            Link(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.LossyScale();
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (was != gameObject.activeInHierarchy) EngineLoop.Refresh(gameObject);
        }

        static float Div(float a, float b) => b == 0f ? a : a / b;

        // Re-parents keeping the local values, with no lifecycle calls.
        internal void Link(Transform p)
        {
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
        }

        // Unity turns an object's Transform into a RectTransform when a UI component is added to it.
        internal RectTransform ToRect()
        {
            var r = new RectTransform { m_GameObject = m_GameObject };
            r.CopyFrom(this);
            r.m_Parent = m_Parent;
            if (m_Parent != null) m_Parent.children[m_Parent.children.IndexOf(this)] = r;
            foreach (Transform c in children)
            {
                c.m_Parent = r;
                r.children.Add(c);
            }
            return r;
        }

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here; in Unity the index orders it among the scene's
            // root objects.
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.children;
            list.Remove(this);
            list.Insert(index < 0 ? 0 : index > list.Count ? list.Count : index, this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        // "a/b" paths; on a placeholder a missing child is made blank.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = t.children.Find(c => c.name == part);
                if (next == null)
                {
                    if (!t.gameObject.isPlaceholder) return null;
                    next = Placeholders.NewChild(t.gameObject, part).transform;
                }
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchoredPosition
        {
            // This is the local position, which matches Unity only when the anchors meet at the
            // parent's pivot, since Unity measures anchoredPosition from the anchor reference
            // point.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector3 anchoredPosition3D
        {
            get => localPosition;
            set => localPosition = value;
        }

        // Pivot at the centre.
        public Rect rect => new Rect(-sizeDelta.x / 2f, -sizeDelta.y / 2f, sizeDelta.x, sizeDelta.y);

        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r) sizeDelta = r.sizeDelta;
        }
    }
}
