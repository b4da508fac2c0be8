// Stand-in for Vectrosity (VectorLine, LineType, Joins): lines keep their points and settings; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

namespace Vectrosity
{
    public enum LineType
    {
        Continuous,
        Discrete,
        Points
    }

    public enum Joins
    {
        Fill,
        Weld,
        None
    }

    /// <summary>
    /// The component on a line's GameObject that holds its line.
    /// </summary>
    public class VectorObject2D : MonoBehaviour
    {
        public VectorLine vectorLine;
    }

    /// <summary>
    /// A 2D line: its points list (the one passed in), width, settings and a GameObject with a
    /// RectTransform and a VectorObject2D under the shared "VectorCanvas" object.
    /// </summary>
    public class VectorLine
    {
        private static GameObject vectorCanvas;

        private List<Vector2> m_points2;
        private RectTransform m_rectTransform;
        private bool m_active = true;

        public VectorLine(string name, List<Vector2> points, float width)
            : this(name, points, null, width, LineType.Discrete, Joins.None)
        {
        }

        public VectorLine(string name, List<Vector2> points, Texture texture, float width)
            : this(name, points, texture, width, LineType.Discrete, Joins.None)
        {
        }

        public VectorLine(string name, List<Vector2> points, float width, LineType lineType, Joins joins)
            : this(name, points, null, width, lineType, joins)
        {
        }

        public VectorLine(string name, List<Vector2> points, Texture texture, float width, LineType lineType, Joins joins)
        {
            m_points2 = points;
            this.texture = texture;
            lineWidth = width;
            this.lineType = lineType;
            this.joins = joins;
            color = Color.white;
            textureScale = 1f;

            if (vectorCanvas == null)
            {
                vectorCanvas = new GameObject("VectorCanvas");
            }
            m_rectTransform = (RectTransform)new GameObject(name, typeof(RectTransform)).transform;
            m_rectTransform.SetParent(vectorCanvas.transform, false);
            m_rectTransform.gameObject.AddComponent<VectorObject2D>().vectorLine = this;
        }

        #region Settings
        public List<Vector2> points2 { get { return m_points2; } }
        public RectTransform rectTransform { get { return m_rectTransform; } }
        public Texture texture { get; set; }
        public float lineWidth { get; set; }
        public LineType lineType { get; set; }
        public Joins joins { get; set; }
        public Color color { get; set; }
        public Material material { get; set; }
        public float maxWeldDistance { get; set; }
        public float textureScale { get; set; }
        public float textureOffset { get; set; }
        public int drawEnd { get; set; }

        /// <summary>
        /// Shows or hides the line's GameObject.
        /// </summary>
        public bool active
        {
            get { return m_active; }
            set
            {
                m_active = value;
                if (m_rectTransform != null)
                {
                    m_rectTransform.gameObject.SetActive(value);
                }
            }
        }
        #endregion

        /// <summary>
        /// Nothing is rendered; the points and settings are what is read back.
        /// </summary>
        public void Draw()
        {
        }

        /// <summary>
        /// Cuts or pads (with zero points) the points list to newCount.
        /// </summary>
        public void Resize(int newCount)
        {
            if (newCount < m_points2.Count)
            {
                m_points2.RemoveRange(newCount, m_points2.Count - newCount);
            }
            while (m_points2.Count < newCount)
            {
                m_points2.Add(Vector2.zero);
            }
        }

        #region Destroy
        public static void Destroy(ref VectorLine line)
        {
            if (line != null)
            {
                if (line.m_rectTransform != null)
                {
                    Object.Destroy(line.m_rectTransform.gameObject);
                }
                line = null;
            }
        }

        public static void Destroy(VectorLine[] lines)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                Destroy(ref lines[i]);
            }
        }
        #endregion
    }
}
