// Stands in for the Unity engine: immediate-mode GUI (GUI, GUIStyle, GUIStyleState, TextAnchor).
namespace UnityEngine
{
    /// <summary>Where text sits in its box.</summary>
    public enum TextAnchor
    {
        UpperLeft = 0,
        UpperCenter = 1,
        UpperRight = 2,
        MiddleLeft = 3,
        MiddleCenter = 4,
        MiddleRight = 5,
        LowerLeft = 6,
        LowerCenter = 7,
        LowerRight = 8
    }

    /// <summary>How a GUI style looks in one state.</summary>
    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    /// <summary>The look of an immediate-mode GUI element.</summary>
    public class GUIStyle
    {
        GUIStyleState normalState = new GUIStyleState();

        public GUIStyleState normal
        {
            get { return normalState; }
            set { normalState = value; }
        }
    }

    /// <summary>Immediate-mode GUI. There is no screen, so it draws nothing.</summary>
    public class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
