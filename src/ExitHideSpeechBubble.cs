/*
 * Calls speechBubble.Hide when the sibling State is exited, and does nothing on entry.
 */
using UnityEngine;
using SpeechBubble;
using MStates;

public class ExitHideSpeechBubble : MonoBehaviour
{
    [SerializeField]
    private SpeechBubble.SpeechBubble speechBubble;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnExit += OnExit;
    }
    private void OnExit()
    {
        speechBubble.Hide();
    }
}
