/*
 * On entry, records the switcher's previous state in a Resume state, so entering that Resume
 * returns to it.
 */
using UnityEngine;

namespace MStates
{
    public class ResumablePause : State
    {
        [SerializeField] private StateSwitcher stateSwitcher;
        [SerializeField] private Resume resumeState;

        public override void Enter()
        {
            RaiseOnEnter();

            // Overwritten on each entry, so only the state before the latest pause is remembered.
            resumeState.StateToResumeTo = stateSwitcher.PreviousState;
        }
    }
}
