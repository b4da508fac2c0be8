// Stands in for the Unity engine: UnityEngine.Input, Touch and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keys come from the host: a pressed key is down for one frame and up the frame after. There are no touches.
    /// </summary>
    public static class Input
    {
        private static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key)
        {
            return s_Down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return s_Up.Contains(key);
        }

        public static int touchCount { get { return 0; } }

        public static Touch[] touches { get { return new Touch[0]; } }

        internal static void Press(KeyCode key)
        {
            s_Pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            s_Up.Clear();
            s_Up.UnionWith(s_Down);
            s_Down.Clear();
            s_Down.UnionWith(s_Pressed);
            s_Pressed.Clear();
        }

        internal static void Reset()
        {
            s_Pressed.Clear();
            s_Down.Clear();
            s_Up.Clear();
        }
    }

    /// <summary>A finger on the screen.</summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public int tapCount { get; set; }
    }

    /// <summary>Keyboard keys (Unity's values).</summary>
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Dollar = 36,
        Alpha8 = 56,
        A = 97,
        Z = 122
    }
}
