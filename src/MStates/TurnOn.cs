/*
 * A ChainState that activates target, raises OnEnter and then switches forward to the next state
 * straight away.
 */
using UnityEngine;
using MStates;

namespace MStates
{
    public class TurnOn : ChainState
    {
        [SerializeField]
        private GameObject target;


        public override void Enter()
        {
            // Activating first means OnEnter listeners already find target active.
            target.SetActive(true);
            RaiseOnEnter();
            SwitchForward();
        }
    }
}
