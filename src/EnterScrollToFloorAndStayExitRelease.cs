/*
 * On entering the sibling State, scrolls ScrollController to floorLevel over scrollDuration
 * seconds. On exit it calls EnableScrolling(true). FloorLevel can be set before entry, and the
 * value held at entry time is the one used.
 */
using UnityEngine;
using MStates;

public class EnterScrollToFloorAndStayExitRelease : MonoBehaviour
{
    [SerializeField]
    private int floorLevel;
    [SerializeField]
    private float scrollDuration = 0.3f;

    public int FloorLevel { set { floorLevel = value; } }

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
        state.OnExit += OnExit;
    }
    private void OnEnter()
    {
        ScrollController.Instance.ScrollTo(floorLevel, scrollDuration, false);
    }
    private void OnExit()
    {
        ScrollController.Instance.EnableScrolling(true);
    }
}
