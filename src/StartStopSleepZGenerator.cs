/*
 * Starts sleepZGenerator when the sibling State is entered and stops it on exit, so it generates
 * while the state is active.
 */
using UnityEngine;
using MStates;

public class StartStopSleepZGenerator : MonoBehaviour
{
    [SerializeField]
    private SleepZGenerator sleepZGenerator;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
        state.OnExit += OnExit;
    }
    private void OnEnter()
    {
        sleepZGenerator.StartGenerating();
    }
    private void OnExit()
    {
        sleepZGenerator.StopGenerating();
    }
}
