/*
 * On entering its State, moves one RectTransform to the sibling index just before another's.
 */
using MStates;
using UnityEngine;

public class EnterPutBehind : MonoBehaviour
{
    [SerializeField] private RectTransform rectTransformToPut;
    [SerializeField] private RectTransform rectTransformToBePuttenBehind;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }

    private void OnEnter()
    {
        // In a UI canvas, lower sibling indices draw first, so a smaller index places
        // rectTransformToPut behind the target.
        rectTransformToPut.SetSiblingIndex(rectTransformToBePuttenBehind.GetSiblingIndex() - 1);
    }
}
