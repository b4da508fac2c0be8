using UnityEngine;

namespace MStates
{
    /// <summary>
    /// A state that moves its switcher on by itself when its step is done. The switcher is a scene
    /// reference, so a chain also advances while its objects are inactive.
    /// </summary>
    public class ChainState : State
    {
        [SerializeField] private StateSwitcher stateSwitcher;
        [SerializeField] private State[] statesToSwitchTo;

        /// <summary>
        /// Switches to one of StatesToSwitchTo, picked at random when there are several.
        /// </summary>
        protected void SwitchForward()
        {
            stateSwitcher.SetState(statesToSwitchTo[Random.Range(0, statesToSwitchTo.Length)]);
        }

        public State[] StatesToSwitchTo
        {
            get { return statesToSwitchTo; }
            set { statesToSwitchTo = value; }
        }
    }
}
