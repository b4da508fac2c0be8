/*
 * Unity component that shows its GameObject by activating it when Show is called.
 */
using UnityEngine;

public class LoggedInOnOtherDeviceError : MonoBehaviour {

	public void Show(){
		// The object stays hidden if any parent GameObject is inactive.
		this.gameObject.SetActive (true);
	}
}
