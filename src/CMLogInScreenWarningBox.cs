/*
 * Shows a warning panel, and each input hides it before handing control to the registration screen
 * flow or to the log-in screen's log-in.
 */
using UnityEngine;

public class CMLogInScreenWarningBox : MonoBehaviour 
{
    public CMLogInScreenWarningBox()
    {
    }

    public void Enter()
	{
        gameObject.SetActive(true);
	}

    private void Exit()
    {
        gameObject.SetActive(false);
    }

    public void InputSwitchToRegistrer()
    {
        Exit();
        CMScreensController.Instance.SelectScreenInRegistrationFlow();
    }

    public void InputLogIn()
    {
        Exit();
        CMLogInScreen.Instance.LogIn();
    }
}
