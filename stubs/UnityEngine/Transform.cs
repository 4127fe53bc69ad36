// Stand-in for the game engine (UnityEngine): position, rotation, scale and the parent/child tree.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized]
        private Transform m_Parent;
        [NonSerialized]
        private List<Transform> m_Children = new List<Transform>();

        [NonSerialized]
        private Vector3 m_LocalPosition = Vector3.zero;
        [NonSerialized]
        private Quaternion m_LocalRotation = Quaternion.identity;
        [NonSerialized]
        private Vector3 m_LocalScale = Vector3.one;

        protected internal Transform()
        {
        }

        public override Transform transform
        {
            get { return this; }
        }

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 local = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
        }

        /// <summary>
        /// This moves along world axes, while Unity's one-argument Translate moves along the
        /// transform's own axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return m_Parent == null ? this : m_Parent.root; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public int GetSiblingIndex()
        {
            // A root gives 0 here, whereas Unity gives its index among the scene's root objects.
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetAsLastSibling()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent.m_Children.Add(this);
            }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>Re-parents, keeping the world position when worldPositionStays is true; activation follows the new parent.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            bool wasActive = gameObject.activeInHierarchy;
            // Only the world position is kept, while Unity also keeps world rotation and scale
            // when worldPositionStays is true.
            Vector3 world = position;
            SetParentInternal(p, false);
            if (worldPositionStays)
            {
                position = world;
            }
            if (p == null)
            {
                Engine.AddRoot(gameObject);
            }
            else
            {
                Engine.RemoveRoot(gameObject);
            }
            if (gameObject.inScene)
            {
                if (!wasActive && gameObject.activeInHierarchy) Engine.ActivateHierarchy(gameObject);
                else if (wasActive && !gameObject.activeInHierarchy) Engine.DeactivateHierarchy(gameObject);
            }
        }

        internal void SetParentInternal(Transform p, bool keepWorld)
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
            }
            m_Parent = p;
            if (p != null)
            {
                p.m_Children.Add(this);
            }
        }

        /// <summary>Finds a descendant by a path of child names such as "List/InputField".</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_Children)
                {
                    if (child.gameObject.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(m_Children).GetEnumerator();
        }

        /// <summary>Swaps this transform for another type (a RectTransform) in place.</summary>
        internal void ReplaceWith(Transform t)
        {
            t.gameObject = gameObject;
            t.m_LocalPosition = m_LocalPosition;
            t.m_LocalRotation = m_LocalRotation;
            t.m_LocalScale = m_LocalScale;
            t.m_Parent = m_Parent;
            if (m_Parent != null)
            {
                m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = t;
            }
            foreach (Transform child in m_Children)
            {
                child.m_Parent = t;
            }
            t.m_Children = m_Children;
            gameObject.ReplaceTransform(t);
        }

        internal List<Transform> ChildrenInternal()
        {
            return m_Children;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// sizeDelta, offsetMin and offsetMax are separate fields here, whereas in Unity they are
        /// linked, with sizeDelta equal to offsetMax minus offsetMin.
        /// </summary>
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 offsetMin;
        public Vector2 offsetMax;

        public RectTransform()
        {
        }

        public Vector2 anchoredPosition
        {
            // This copies the x and y of localPosition and ignores anchors and pivot, which Unity
            // measures anchoredPosition from.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
