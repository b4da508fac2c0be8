/*
 * A State that drives a nested StateSwitcher. Entering raises OnEnter and then switches it to a
 * random entry of turnOnSubStates. Exiting raises OnExit and then, if pauseSubState is set,
 * switches to it.
 */
using UnityEngine;
using MStates;

namespace MStates
{
    public class SubState : State
    {
        [SerializeField]
        private StateSwitcher subStateSwitcher;
        [SerializeField]
        private State[] turnOnSubStates;
        [SerializeField]
        private State pauseSubState;

        public override void Enter()
        {
            RaiseOnEnter();
            // The int overload of Random.Range excludes its maximum, so the index runs from 0 to
            // Length-1, and the array needs at least one entry.
            subStateSwitcher.SetState(turnOnSubStates[Random.Range(0, turnOnSubStates.Length)]);
        }
        public override void Exit()
        {
            RaiseOnExit();
            if (pauseSubState)
                subStateSwitcher.SetState(pauseSubState);
        }
    }
}
