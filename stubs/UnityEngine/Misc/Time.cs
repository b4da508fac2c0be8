// Stands in for the Unity engine: UnityEngine.Time.
namespace UnityEngine
{
    /// <summary>
    /// Game time: every frame lasts EngineHost.FrameTime.
    /// </summary>
    public static class Time
    {
        /// <summary>Seconds at the start of this frame.</summary>
        public static float time { get { return (float)Engine.s_Time; } }

        public static float deltaTime { get { return Engine.s_FrameTime; } }

        public static int frameCount { get { return Engine.s_FrameCount; } }
    }
}
