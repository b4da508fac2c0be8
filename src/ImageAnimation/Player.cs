namespace ImageAnimation
{
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Plays a Sequence on an Image over game time. Once, Loop and RandomLoop end holding the last
    /// frame; Forever runs until Stop or the next Play.
    /// </summary>
    public class Player : MonoBehaviour
    {
        [SerializeField]
        private Image image;

        /// <summary>
        /// The sequence Play() runs; Play(sequence) replaces it.
        /// </summary>
        [SerializeField]
        private Sequence sequence;

        private bool isPlaying;
        private float elapsed;
        private int passes;

        public void Play(Sequence sequence)
        {
            this.sequence = sequence;
            Play();
        }

        /// <summary>
        /// Starts from the first frame. Playback runs in Update, so a player on an inactive object
        /// carries on once the object is active.
        /// </summary>
        public void Play()
        {
            elapsed = 0.0f;

            switch (sequence.WrapMode)
            {
                case WrapMode.Loop:
                    passes = sequence.LoopCount;
                    break;
                case WrapMode.RandomLoop:
                    passes = Random.Range(1, sequence.LoopCount + 1);
                    break;
                default:
                    passes = 1;
                    break;
            }

            isPlaying = true;
            image.enabled = true;
            ShowFrame(0);
        }

        /// <summary>
        /// Stops and hides the image, e.g. an overlay that is done.
        /// </summary>
        public void Stop()
        {
            isPlaying = false;
            image.enabled = false;
        }

        private void Update()
        {
            if (!isPlaying)
            {
                return;
            }

            elapsed += Time.deltaTime;

            int frame = Mathf.FloorToInt(elapsed / sequence.FrameDuration);

            if (sequence.WrapMode != WrapMode.Forever && frame >= passes * sequence.Sprites.Length)
            {
                ShowFrame(sequence.Sprites.Length - 1);
                isPlaying = false;
                return;
            }

            ShowFrame(frame % sequence.Sprites.Length);
        }

        private void ShowFrame(int index)
        {
            image.sprite = sequence.Sprites[index];
        }
    }
}
