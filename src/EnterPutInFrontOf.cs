using MStates;
using UnityEngine;

/// <summary>
/// Places one element at the other's sibling index, so it draws over it.
/// </summary>
public class EnterPutInFrontOf : MonoBehaviour
{
    [SerializeField] private RectTransform rectTransformToPut;
    [SerializeField] private RectTransform rectTransformToBePuttenInFrontOf;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }

    private void OnEnter()
    {
        // From before the target, its index is the place right after it (the target moves up one);
        // from after it, the place right after it is one more.
        int targetIndex = rectTransformToBePuttenInFrontOf.GetSiblingIndex();
        rectTransformToPut.SetSiblingIndex(rectTransformToPut.GetSiblingIndex() < targetIndex ? targetIndex : targetIndex + 1);
    }
}
