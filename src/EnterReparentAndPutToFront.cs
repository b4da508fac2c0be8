/*
 * When the sibling State is entered, moves target under parent and makes it the last sibling,
 * which draws it above its siblings in a UI hierarchy. Other code can change the destination
 * through Parent before entry.
 */
using UnityEngine;
using MStates;

public class EnterReparentAndPutToFront : MonoBehaviour
{
    [SerializeField]
    private Transform target;
    [SerializeField]
    private Transform parent;

    public Transform Parent
    {
        set { parent = value; }
    }

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnEnter += OnEnter;
    }

    private void OnEnter()
    {
        target.SetParent(parent);
        target.SetAsLastSibling();
    }
}
