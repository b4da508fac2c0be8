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
        // Taking that index pushes the target one place later, which puts it after the moved
        // element.
        rectTransformToPut.SetSiblingIndex(rectTransformToBePuttenInFrontOf.GetSiblingIndex());
    }
}
