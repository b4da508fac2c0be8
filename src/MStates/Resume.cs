/*
 * On entry, switches its StateSwitcher to a stored state, which can be set in the inspector or by
 * ResumablePause at runtime.
 */
using UnityEngine;

namespace MStates
{
    public class Resume : State
    {
        [SerializeField] private StateSwitcher stateSwitcher;
        [SerializeField] private State stateToResumeTo;

        public override void Enter()
        {
            RaiseOnEnter();

            // Entering this state switches away at once, so it acts as a jump to stateToResumeTo.
            stateSwitcher.SetState(stateToResumeTo);
        }

        public State StateToResumeTo
        {
            get { return stateToResumeTo; }
            set { stateToResumeTo = value; }
        }
    }
}
