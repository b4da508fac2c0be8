/*
 * Waits a random whole number of seconds as a step of a state chain, then moves forward. Enter
 * raises its event and starts the wait; Exit raises its event and stops the pending wait, so a
 * state left early never advances the chain.
 */
using System.Collections;
using UnityEngine;

namespace MStates
{
    public class RandomDuration : ChainState
    {
        [SerializeField] private int minDuration = 1;
        [SerializeField] private int maxDuration = 5;

        private IEnumerator runCoroutine;

        public override void Enter()
        {
            RaiseOnEnter();

            runCoroutine = Run();

            StartCoroutine(runCoroutine);
        }

        private IEnumerator Run()
        {
            // Unity's integer Random.Range excludes its maximum, so the defaults 1 and 5 give a
            // wait of 1, 2, 3 or 4 seconds.
            yield return new WaitForSeconds(Random.Range(minDuration, maxDuration));

            SwitchForward();
        }

        public override void Exit()
        {
            RaiseOnExit();

            if (runCoroutine != null)
            {
                // Stops only this component's kept wait, not other coroutines on the object.
                StopCoroutine(runCoroutine);
            }
        }
    }
}
