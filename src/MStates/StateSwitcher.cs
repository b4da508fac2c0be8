using System.Collections.Generic;
using UnityEngine;

namespace MStates
{
    /// <summary>
    /// Holds one active state at a time. Setting a state exits the current one and enters the new
    /// one, also when it is the same state again.
    /// </summary>
    public class StateSwitcher : MonoBehaviour
    {
        private State currentlyActiveState;
        private State previousState;

        /// <summary>
        /// Null until the first SetState, so callers can tell that nothing has been set yet.
        /// </summary>
        private List<State> stateHistory;

        public void SetState(State state)
        {
            if (stateHistory == null)
            {
                stateHistory = new List<State>();
            }

            if (currentlyActiveState != null)
            {
                currentlyActiveState.Exit();
            }

            // Recorded before Enter, so the new state can read which state it interrupted.
            previousState = currentlyActiveState;
            currentlyActiveState = state;
            stateHistory.Add(state);

            // Enter may set another state in turn (chains, Resume); that nested call then exits
            // this one.
            state.Enter();
        }

        public State CurrentlyActiveState
        {
            get { return currentlyActiveState; }
        }

        public State PreviousState
        {
            get { return previousState; }
        }

        public List<State> StateHistory
        {
            get { return stateHistory; }
        }
    }
}
