// Stands in for the Unity engine: UnityEngine.RectTransform.
namespace UnityEngine
{
    /// <summary>
    /// A UI rectangle: anchors in the parent's rect, pivot, anchored position and size delta, as Unity defines them.
    /// A root Canvas's rect is the screen.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        [SerializeField]
        private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField]
        private Vector2 m_AnchoredPosition;
        [SerializeField]
        private Vector2 m_SizeDelta = new Vector2(100f, 100f);
        [SerializeField]
        private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        /// <summary>A root object with a Canvas fills the screen.</summary>
        private bool IsRootCanvas
        {
            get { return m_Parent == null && gameObject != null && gameObject.GetComponent<Canvas>() != null; }
        }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        public Vector2 anchoredPosition
        {
            get { return IsRootCanvas ? new Vector2(Screen.width * 0.5f, Screen.height * 0.5f) : m_AnchoredPosition; }
            set { m_AnchoredPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return IsRootCanvas ? new Vector2(Screen.width, Screen.height) : m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        /// <summary>The rectangle in local space, relative to the pivot.</summary>
        public Rect rect
        {
            get
            {
                Vector2 size = Size;
                return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
            }
        }

        private Vector2 ParentSize
        {
            get
            {
                RectTransform parentRect = m_Parent as RectTransform;
                return parentRect == null ? Vector2.zero : parentRect.Size;
            }
        }

        private Vector2 Size
        {
            get
            {
                Vector2 parentSize = ParentSize;
                Vector2 delta = sizeDelta;
                return new Vector2(delta.x + parentSize.x * (m_AnchorMax.x - m_AnchorMin.x), delta.y + parentSize.y * (m_AnchorMax.y - m_AnchorMin.y));
            }
        }

        /// <summary>The point in the parent's space the anchored position is measured from.</summary>
        private Vector2 AnchorReference
        {
            get
            {
                RectTransform parentRect = m_Parent as RectTransform;
                if (parentRect == null)
                {
                    return Vector2.zero;
                }
                Rect r = parentRect.rect;
                return new Vector2(
                    r.x + r.width * Mathf.Lerp(m_AnchorMin.x, m_AnchorMax.x, m_Pivot.x),
                    r.y + r.height * Mathf.Lerp(m_AnchorMin.y, m_AnchorMax.y, m_Pivot.y));
            }
        }

        public override Vector3 localPosition
        {
            get
            {
                Vector2 reference = AnchorReference;
                Vector2 anchored = anchoredPosition;
                return new Vector3(reference.x + anchored.x, reference.y + anchored.y, base.localPosition.z);
            }
            set
            {
                Vector2 reference = AnchorReference;
                m_AnchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
                base.localPosition = new Vector3(0f, 0f, value.z);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Mul(sizeDelta, m_Pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_SizeDelta -= offset;
                m_AnchoredPosition += Mul(offset, new Vector2(1f - m_Pivot.x, 1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Mul(sizeDelta, new Vector2(1f - m_Pivot.x, 1f - m_Pivot.y)); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_SizeDelta += offset;
                m_AnchoredPosition += Mul(offset, m_Pivot);
            }
        }

        private static Vector2 Mul(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x * b.x, a.y * b.y);
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Vector2 parentSize = ParentSize;
            if (axis == Axis.Horizontal)
            {
                m_SizeDelta.x = size - parentSize.x * (m_AnchorMax.x - m_AnchorMin.x);
            }
            else
            {
                m_SizeDelta.y = size - parentSize.y * (m_AnchorMax.y - m_AnchorMin.y);
            }
        }

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in world space.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null array or one with fewer than four elements throws here, unlike Unity, which
            // logs an error and returns without writing anything.
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }

        /// <summary>Takes the values of the Transform it replaces (AddComponent&lt;RectTransform&gt;).</summary>
        internal void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localRotation = t.localRotation;
            localScale = t.localScale;
        }
    }
}
