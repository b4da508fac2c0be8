/*
 * Plays sequence on player when the sibling State is exited. Nothing happens on entry, so the
 * animation marks the leaving of the state.
 */
using UnityEngine;
using MStates;

public class ExitPlayAnimation : MonoBehaviour
{
    [SerializeField]
    private ImageAnimation.Sequence sequence;
    [SerializeField]
    private ImageAnimation.Player player;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnExit += OnExit;
    }

    private void OnExit()
    {
        player.Play(sequence);
    }
}
