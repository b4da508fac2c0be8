/*
 * Shows contentWindow in speechBubble each time the sibling State is entered. Nothing here hides
 * it on exit.
 */
using UnityEngine;
using SpeechBubble;
using MStates;

public class EnterShowContentWindow : MonoBehaviour
{
	[SerializeField]
	private ContentWindow contentWindow;
	[SerializeField]
	private SpeechBubble.SpeechBubble speechBubble;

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
