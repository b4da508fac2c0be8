/*
 * On entering the sibling State, reparents rectTransformToSet under parentRectTransform, which
 * code can replace beforehand.
 */
using UnityEngine;
using MStates;

public class EnterSetParent : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransformToSet;
    [SerializeField]
    private RectTransform parentRectTransform;

    public RectTransform ParentRectTransform { set { parentRectTransform = value; } }

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }
    private void OnEnter()
    {
        // Passing false keeps local position, rotation and scale, so the rect lands at the same
        // offset inside the new parent instead of keeping its screen spot.
        rectTransformToSet.SetParent(parentRectTransform, false);
    }
}
