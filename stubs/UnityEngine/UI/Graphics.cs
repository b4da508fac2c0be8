// Stands in for the Unity engine: UnityEngine.UI graphics (Graphic, MaskableGraphic, Image, RawImage, Text) and LayoutElement.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Something the UI draws: a color and whether it catches the pointer; nothing is drawn.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField]
        private Color m_Color = Color.white;
        [SerializeField]
        private bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        /// <summary>Sizes the rect to the content; the blank content has no size of its own, so nothing changes.</summary>
        public virtual void SetNativeSize()
        {
        }
    }

    /// <summary>A graphic that masks can clip.</summary>
    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>Shows a sprite, filled to fillAmount.</summary>
    public class Image : MaskableGraphic
    {
        [SerializeField]
        private Sprite m_Sprite;
        [SerializeField]
        private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    /// <summary>Shows a texture.</summary>
    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    /// <summary>Shows a string.</summary>
    public class Text : MaskableGraphic
    {
        [SerializeField]
        private string m_Text = "";
        [SerializeField]
        private TextAnchor m_Alignment;
        [SerializeField]
        private int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }

        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    /// <summary>Layout sizes of a UI element (-1: not set).</summary>
    public class LayoutElement : UIBehaviour
    {
        [SerializeField]
        private float m_MinWidth = -1f;
        [SerializeField]
        private float m_MinHeight = -1f;

        public float minWidth { get { return m_MinWidth; } set { m_MinWidth = value; } }

        public float minHeight { get { return m_MinHeight; } set { m_MinHeight = value; } }
    }
}
