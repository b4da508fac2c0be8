/*
 * Destroys the target GameObject when the sibling State is exited, and Destroy takes effect at the
 * end of the current frame.
 */
using UnityEngine;
using MStates;

public class ExitDestroyGameObject : MonoBehaviour
{
    [SerializeField]
    private GameObject target;

    private void Awake()
    {
        State state = GetComponent<State>();
        state.OnExit += OnExit;
    }

    private void OnExit()
    {
        Destroy(target);
    }
}
