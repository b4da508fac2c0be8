/*
 * Show activates the object before calling Enter, and Hide deactivates it before calling Exit, so
 * subclasses can add their own steps.
 */
using UnityEngine;

public class CMScreen : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
        Enter();
    }

    protected virtual void Enter()
    {
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        Exit();
    }

    protected virtual void Exit()
    {
    }
}
