/*
 * On entering the sibling State, turns mirroring to face transformTarget by comparing the world x
 * positions of transformLooking and transformTarget.
 */
using UnityEngine;
using MStates;

public class EnterSetMirroringTowardsTarget : MonoBehaviour
{
    [SerializeField]
    private ImageAnimation.Mirroring mirroring;

    [SerializeField]
    private RectTransform transformLooking;
    [SerializeField]
    private RectTransform transformTarget;

    public RectTransform TransformTarget { set { transformTarget = value; } }

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }
    private void OnEnter()
    {
        // Only a target strictly to the right gives Right, while an equal x or a target to the
        // left gives Left.
        if (transformLooking.position.x < transformTarget.position.x)
            mirroring.SetMirroring(Direction.Right);
        else
            mirroring.SetMirroring(Direction.Left);
    }
}
