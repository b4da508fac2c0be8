/*
 * Calls speechBubble.Show with contentWindow each time the sibling State is entered, so
 * re-entering shows it again. This component has no exit handler.
 */
using UnityEngine;
using SpeechBubble;
using MStates;

public class EnterShowSpeechBubble : MonoBehaviour
{
    [SerializeField]
    private SpeechBubble.SpeechBubble speechBubble;
    [SerializeField]
    private ContentWindow contentWindow;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }
    private void OnEnter()
    {
        speechBubble.Show(contentWindow);
    }
}
