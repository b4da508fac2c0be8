/*
 * Calls FrontTransform.Instance.PutBack when the sibling State is exited. It has no serialized
 * settings.
 */
using UnityEngine;
using MStates;

public class ExitPutBackFromFrontTransform : MonoBehaviour
{

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnExit += OnExit;
    }
    private void OnExit()
    {
        FrontTransform.Instance.PutBack();
    }

}
