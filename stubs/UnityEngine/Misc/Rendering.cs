// Stands in for the Unity engine: Camera, Canvas, CanvasGroup, Renderer, LineRenderer, Material, Sprite, Texture, Texture2D, RectTransformUtility.
namespace UnityEngine
{
    /// <summary>A camera; nothing is drawn.</summary>
    public sealed class Camera : Behaviour
    {
    }

    /// <summary>The root of a UI; a root canvas's rect is the screen.</summary>
    public sealed class Canvas : Behaviour
    {
    }

    /// <summary>Alpha and raycast/interaction switches of a UI subtree.</summary>
    public sealed class CanvasGroup : Component
    {
        [SerializeField]
        private float m_Alpha = 1f;
        [SerializeField]
        private bool m_Interactable = true;
        [SerializeField]
        private bool m_BlocksRaycasts = true;

        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public bool blocksRaycasts { get { return m_BlocksRaycasts; } set { m_BlocksRaycasts = value; } }
    }

    /// <summary>Something drawn with a material; nothing is drawn.</summary>
    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private Material m_Material;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material material { get { return m_Material; } set { m_Material = value; } }
    }

    /// <summary>A polyline; keeps its points, colors and widths.</summary>
    public sealed class LineRenderer : Renderer
    {
        [SerializeField]
        private Vector3[] m_Positions = new Vector3[0];
        [SerializeField]
        private Color m_StartColor = Color.white;
        [SerializeField]
        private Color m_EndColor = Color.white;
        [SerializeField]
        private float m_StartWidth = 1f;
        [SerializeField]
        private float m_EndWidth = 1f;

        public int positionCount { get { return m_Positions.Length; } }
        public Color startColor { get { return m_StartColor; } }
        public Color endColor { get { return m_EndColor; } }
        public float startWidth { get { return m_StartWidth; } }
        public float endWidth { get { return m_EndWidth; } }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        public void SetColors(Color start, Color end)
        {
            m_StartColor = start;
            m_EndColor = end;
        }

        public void SetWidth(float start, float end)
        {
            m_StartWidth = start;
            m_EndWidth = end;
        }

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref m_Positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= m_Positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            m_Positions[index] = position;
        }
    }

    /// <summary>A material (no shader).</summary>
    public class Material : Object
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    /// <summary>A blank picture.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A blank image of some size.</summary>
    public class Texture : Object
    {
        [SerializeField]
        private int m_Width;
        [SerializeField]
        private int m_Height;

        public int width { get { return m_Width; } }

        public int height { get { return m_Height; } }

        internal void SetSize(int width, int height)
        {
            m_Width = width;
            m_Height = height;
        }
    }

    /// <summary>A blank texture of some size.</summary>
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            SetSize(width, height);
        }
    }

    /// <summary>Screen to UI conversions, for an overlay canvas (screen and world coincide).</summary>
    public static class RectTransformUtility
    {
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            return true;
        }
    }
}
