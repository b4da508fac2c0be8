/*
 * Holds Inspector-assigned references for a customer's look: head and body images, head sequences
 * with and without a badge, body pose sequences, and three lobby state components. It declares no
 * methods of its own.
 */
using MStates;
using UnityEngine;
using UnityEngine.UI;

namespace OfficeWorld
{
    public class CustomerSpriteSetup : MonoBehaviour
    {
        [SerializeField] private ImageAnimation.Sequence[] headSequences;
        [SerializeField] private ImageAnimation.Sequence[] badgeHeadSequences;
        [SerializeField] private ImageAnimation.Sequence neutral;
        [SerializeField] private ImageAnimation.Sequence sitting;
        [SerializeField] private ImageAnimation.Sequence walking;
        [SerializeField] private ImageAnimation.Sequence goldRainPose;
        [SerializeField] private Image head;
        [SerializeField] private Image body;
        [SerializeField] private EnterSetParent lobbyTurnOnEnterSetParent;
        [SerializeField] private EnterSetPosition lobbyTurnOnEnterSetPosition;
        [SerializeField] private WalkToRange lobbyDoorWalkingWalkToRange;
    }
}
