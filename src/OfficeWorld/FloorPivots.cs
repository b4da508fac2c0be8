/*
 * Groups the scene reference points of a floor, the door and customer-chair pivots and the walking
 * range rectangle, and exposes them read-only; Floor hands this object out through its FloorPivots
 * property.
 */
using UnityEngine;

namespace OfficeWorld
{
    public class FloorPivots : MonoBehaviour
    {
        [SerializeField] private DirectionalPivot door;
        [SerializeField] private RectTransform walkingRange;
        [SerializeField] private DirectionalPivot customerChair;

        public DirectionalPivot Door
        {
            get
            {
                return door;
            }
        }

        public RectTransform WalkingRange
        {
            get
            {
                return walkingRange;
            }
        }

        public DirectionalPivot CustomerChair
        {
            get
            {
                return customerChair;
            }
        }
    }
}
