/*
 * Hides the assigned speech bubble each time the State on the same GameObject is entered.
 */
using MStates;
using SpeechBubble;
using UnityEngine;

public class EnterHideSpeechBubble : MonoBehaviour
{
    [SerializeField] private SpeechBubble.SpeechBubble speechBubble;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }

    private void OnEnter()
    {
        speechBubble.Hide();
    }
}
