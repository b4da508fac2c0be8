/*
 * On exiting the sibling State, passes shouldTalk to headStateSwitcher.SetTalking. Together with
 * EnterSetTalking on entry, it can keep talking on for the span of one state.
 */
using UnityEngine;
using MStates;

namespace MStates
{
    public class ExitSetTalking : MonoBehaviour
    {
        [SerializeField]
        private HeadStateSwitcher headStateSwitcher;
        [SerializeField]
        private bool shouldTalk;

        private void Awake()
        {
            State state = GetComponent<State>();
            state.OnExit += OnExit;
        }
        private void OnExit()
        {
            headStateSwitcher.SetTalking(shouldTalk);
        }
    }
}
