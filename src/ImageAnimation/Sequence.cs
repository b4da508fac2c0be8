namespace ImageAnimation
{
    using UnityEngine;

    /// <summary>
    /// The frames of one image animation and how a Player runs through them.
    /// </summary>
    public class Sequence : ScriptableObject
    {
        [SerializeField]
        private Sprite[] sprites;

        /// <summary>
        /// Seconds each frame is shown, in game time.
        /// </summary>
        [SerializeField]
        private float frameDuration = 0.1f;

        [SerializeField]
        private WrapMode wrapMode;

        /// <summary>
        /// Passes played with Loop; with RandomLoop a pass count from 1 up to this is picked.
        /// </summary>
        [SerializeField]
        private int loopCount = 1;

        public Sprite[] Sprites
        {
            get { return sprites; }
        }

        public float FrameDuration
        {
            get { return frameDuration; }
        }

        public WrapMode WrapMode
        {
            get { return wrapMode; }
        }

        public int LoopCount
        {
            get { return loopCount; }
        }
    }
}
