/*
 * Plays one fixed animation sequence on the assigned player each time the State on this GameObject
 * is entered.
 */
using MStates;
using UnityEngine;

public class EnterPlayAnimation : MonoBehaviour
{
    [SerializeField] private ImageAnimation.Sequence sequence;
    [SerializeField] private ImageAnimation.Player player;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }

    private void OnEnter()
    {
        player.Play(sequence);
    }
}
