/*
 * Exposes a serialized Direction setting together with the anchored position of this object's
 * RectTransform, read through shortcut properties.
 */
using UnityEngine;

namespace OfficeWorld
{
    public class DirectionalPivot : MonoBehaviour
    {
        [SerializeField]
        private Direction direction;

        private RectTransform rectTransform;

        private void Awake()
        {
            // The RectTransform is cached only here, so the position properties fail if they are
            // read before Awake runs or if the object has no RectTransform.
            rectTransform = GetComponent<RectTransform>();
        }

        public Direction Direction
        {
            get { return direction; }
        }

        public RectTransform RectTransform
        {
            get { return rectTransform; }
        }

        public Vector2 AnchoredPosition
        {
            get { return rectTransform.anchoredPosition; }
        }

        public float X
        {
            get { return rectTransform.anchoredPosition.x; }
        }

        public float Y
        {
            get { return rectTransform.anchoredPosition.y; }
        }
    }
}
