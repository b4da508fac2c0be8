/*
 * While the sibling State is active, gives pressHandler to pressListener, and when setNullOnExit
 * is true it clears the handler on exit.
 */
using UnityEngine;
using MStates;

public class EnterTurnOnPressHandle : MonoBehaviour
{
    [SerializeField]
    private PressListener pressListener;
    [SerializeField]
    private APressHandler pressHandler;
    [SerializeField]
    private bool setNullOnExit = true;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
        // setNullOnExit is read only here in Awake, so changing it later neither adds nor removes
        // the exit handler.
        if (setNullOnExit)
            state.OnExit += OnExit;
    }
    private void OnEnter()
    {
        pressListener.PressHandler = pressHandler;
    }
    private void OnExit()
    {
        pressListener.PressHandler = null;
    }
}
