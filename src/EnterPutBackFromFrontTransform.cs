/*
 * Calls PutBack on the shared FrontTransform instance whenever the State on this GameObject is
 * entered.
 */
using MStates;
using UnityEngine;

public class EnterPutBackFromFrontTransform : MonoBehaviour
{
    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }

    private void OnEnter()
    {
        FrontTransform.Instance.PutBack();
    }
}
