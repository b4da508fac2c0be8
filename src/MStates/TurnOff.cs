/*
 * A State that raises OnEnter and then deactivates target. It does not switch onward by itself.
 */
using UnityEngine;
using MStates;

namespace MStates
{
    public class TurnOff : State
    {
        [SerializeField]
        private GameObject target;

        public override void Enter()
        {
            RaiseOnEnter();
            target.SetActive(false);
        }
    }
}
