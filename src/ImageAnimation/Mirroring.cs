/*
 * Flips a UI element by rotating its RectTransform 180 degrees about Y for any direction other
 * than Left, and resetting rotation for Left.
 */
namespace ImageAnimation
{
    using UnityEngine;

    public class Mirroring : MonoBehaviour
    {
        private RectTransform rectTransform;

        private Direction direction;

        private void Awake()
        {
            this.rectTransform = GetComponent<RectTransform>();
        }

        public void SetMirroring(Direction direction)
        {
            // The field starts at the enum's default value, so a first call with that value
            // returns early and leaves the authored rotation untouched.
            if (this.direction == direction)
            {
                return;
            }

            this.direction = direction;

            if (direction == Direction.Left)
            {
                this.rectTransform.localEulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
            }
            else
            {
                this.rectTransform.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
            }
        }
    }
}
