/*
 * Exposes the office world canvas's RectTransform through a static Instance set in Awake, so it is
 * null before Awake and the last instance to wake wins.
 */
using UnityEngine;

namespace OfficeWorld
{
    public class OfficeWorldCanvas : MonoBehaviour
    {
        [SerializeField] private RectTransform rectTransform;

        public RectTransform RectTransform
        {
            get
            {
                return rectTransform;
            }
        }

        private static OfficeWorldCanvas instance;
        public static OfficeWorldCanvas Instance
        {
            get
            {
                return instance;
            }
        }

        private void Awake()
        {
            instance = this;
        }
    }
}
