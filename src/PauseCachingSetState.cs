using MStates;
using UnityEngine;

/// <summary>
/// Sets states on a sub-machine that can be paused. While the switcher sits in its pause state the
/// wanted state is not set but cached as the state the resume state returns to.
/// </summary>
public class PauseCachingSetState : MonoBehaviour
{
    [SerializeField] private StateSwitcher stateSwitcher;
    [SerializeField] private State pauseState;
    [SerializeField] private Resume resumeState;

    public void SetState(State state)
    {
        if (stateSwitcher.CurrentlyActiveState != null && stateSwitcher.CurrentlyActiveState == pauseState)
        {
            resumeState.StateToResumeTo = state;
            return;
        }

        stateSwitcher.SetState(state);
    }
}
