/*
 * On entering the sibling State, places rectTransformToMove at a random x inside the horizontal
 * span of position, at position's y.
 */
using UnityEngine;
using MStates;

public class EnterSetPosition : MonoBehaviour
{
    [SerializeField]
    private RectTransform rectTransformToMove;
    [SerializeField]
    private RectTransform position;

    public RectTransform Position { set { position = value; } }

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }
    private void OnEnter()
    {
        // Rect xMin and xMax are relative to the pivot, so they are shifted by the anchored x. For
        // example, anchored x 100 with xMin -50 and xMax 50 gives an x between 50 and 150.
        rectTransformToMove.anchoredPosition = new Vector2(Random.Range(position.anchoredPosition.x + position.rect.xMin, position.anchoredPosition.x + position.rect.xMax), position.anchoredPosition.y);
    }
}
