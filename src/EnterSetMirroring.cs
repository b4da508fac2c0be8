/*
 * When the sibling State is entered, applies direction to mirroring. Code can change Direction
 * before entry, and the latest value is used each time.
 */
using UnityEngine;
using MStates;

public class EnterSetMirroring : MonoBehaviour
{
    [SerializeField]
    private ImageAnimation.Mirroring mirroring;
    [SerializeField]
    private Direction direction;

    public Direction Direction { set { direction = value; } }

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }
    private void OnEnter()
    {
        mirroring.SetMirroring(direction);
    }
}
