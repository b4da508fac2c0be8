/*
 * Gives outside code one entry point for setting the head's emotion or mouth state. Each call
 * makes sure the StateSwitcher has a state, then forwards the request to the active HeadState,
 * which picks the matching variant.
 */
using UnityEngine;

namespace MStates
{
    public class HeadStateSwitcher : MonoBehaviour
    {
        [SerializeField] private StateSwitcher stateSwitcher;
        [SerializeField] private State awakeState;

        public void SetEmotion(Emotion emotion)
        {
            // A null history is taken to mean no state was ever set, so awakeState is applied
            // first and there is a current state to cast.
            if (stateSwitcher.StateHistory == null)
            {
                stateSwitcher.SetState(awakeState);
            }
            ((HeadState)stateSwitcher.CurrentlyActiveState).SetEmotionalState(emotion);
        }

        public void SetTalking(bool shouldTalk)
        {
            if (stateSwitcher.StateHistory == null)
            {
                stateSwitcher.SetState(awakeState);
            }
            ((HeadState)stateSwitcher.CurrentlyActiveState).SetMouthState(shouldTalk);
        }
    }
}
