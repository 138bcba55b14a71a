// Stand-in for Unity's engine (UnityEngine): Transform and RectTransform, parent/child with full
// position, rotation and scale. Every game object here carries a RectTransform, so UI and world
// objects are built the same way.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Quaternion m_localRotation = Quaternion.identity;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        internal Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; }
        }

        internal Vector3 localEulerAngles
        {
            get { return m_localRotation.eulerAngles; }
            set { m_localRotation = Quaternion.Euler(value); }
        }

        internal Vector3 lossyScale
        {
            get { return m_parent == null ? m_localScale : Vector3.Mul(m_parent.lossyScale, m_localScale); }
        }

        public Vector3 position
        {
            get { return m_parent == null ? m_localPosition : m_parent.TransformPoint(m_localPosition); }
            set { m_localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_parent == null ? m_localRotation : Quaternion.Mul(m_parent.rotation, m_localRotation); }
            set { m_localRotation = m_parent == null ? value : Quaternion.Mul(m_parent.rotation.Inverse(), value); }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        internal Vector3 TransformPoint(Vector3 local)
        {
            return position + rotation.Rotate(Vector3.Mul(lossyScale, local));
        }

        internal Vector3 InverseTransformPoint(Vector3 world)
        {
            return Vector3.Div(rotation.Inverse().Rotate(Vector3.Sub(world, position)), lossyScale);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            List<GameObject> before = Engine.LiveSubtree(gameObject);
            Siblings.Remove(this);
            m_parent = parent;
            Siblings.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                m_localScale = parent == null ? worldScale : Vector3.Div(worldScale, parent.lossyScale);
            }
            Engine.ActivationChanged(before, Engine.LiveSubtree(gameObject));
        }

        internal List<Transform> Siblings
        {
            get { return m_parent == null ? Engine.roots : m_parent.children; }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws ArgumentOutOfRangeException from the list; Unity throws
            // a UnityException.
            return children[index];
        }

        public int GetSiblingIndex()
        {
            return Siblings.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(System.Math.Clamp(index, 0, siblings.Count), this);
        }

        public void Translate(float x, float y, float z)
        {
            position = position + rotation.Rotate(new Vector3(x, y, z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            m_localRotation = Quaternion.Mul(m_localRotation, Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle)));
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 sizeDelta { get; set; }

        /// <summary>
        /// A plain value here; in Unity, setting offsetMin changes sizeDelta and anchoredPosition,
        /// and reading it derives from them.
        /// </summary>
        public Vector2 offsetMin { get; set; }
    }
}
