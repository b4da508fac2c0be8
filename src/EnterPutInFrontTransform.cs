/*
 * Moves targetTransform in front through FrontTransform.Instance.PutInFront when the sibling State
 * is entered, passing along its current parent.
 */
using UnityEngine;
using MStates;

public class EnterPutInFrontTransform : MonoBehaviour
{
    [SerializeField]
    private Transform targetTransform;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }
    private void OnEnter()
    {
        FrontTransform.Instance.PutInFront(targetTransform, targetTransform.parent, true);
    }

}
