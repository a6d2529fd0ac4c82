// Stand-in for the Unity engine (not Unity's code): the transform tree. Scale is kept but does not
// take part in world positions.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Transform m_parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);

        public Transform parent { get { return m_parent; } }

        public Vector3 position
        {
            get { return m_parent == null ? localPosition : m_parent.position + m_parent.rotation * localPosition; }
            set { localPosition = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * (value - m_parent.position); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? localRotation : m_parent.rotation * localRotation; }
            set { localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * new Vector3(0f, 0f, 1f); } }

        /// <summary>Moves this object under another (null: a root of the scene); local values stay.</summary>
        public void SetParent(Transform parent)
        {
            if (m_parent == null) EngineLoop.roots.Remove(gameObject);
            else m_parent.children.Remove(this);
            if (parent == null) EngineLoop.roots.Add(gameObject);
            Adopt(parent);
        }

        internal void Adopt(Transform parent)
        {
            m_parent = parent;
            if (parent != null) parent.children.Add(this);
        }

        internal override Component Clone()
        {
            Transform copy = (Transform)base.Clone();
            copy.m_parent = null;
            copy.children = new List<Transform>();
            return copy;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }
    }
}
