/*
 * On entering the sibling State, tells trader to Listen. If the trader's GameObject is inactive in
 * the hierarchy, it logs an error and skips the call instead. Code can swap Trader before entry.
 */
using UnityEngine;
using OfficeWorld;
using OfficeWorld.Unlockable;
using MStates;

namespace MStates
{
    public class EnterTraderListen : MonoBehaviour
    {
        [SerializeField]
        private Trader trader;

        public Trader Trader { set { trader = value; } }

        private void Awake()
        {
            State state = GetComponent<State>();
            state.OnEnter += OnEnter;
        }
        private void OnEnter()
        {
            if (!trader.gameObject.activeInHierarchy)
            {
                Debug.LogError("No Trader!");
                return;
            }
            trader.Listen();
        }
    }
}
