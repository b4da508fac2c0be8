/*
 * Shows this screen and moves it to the last sibling so it draws above the others.
 */
using UnityEngine;

public class NoMissionsScreen : MonoBehaviour
{
	public void Show ()
	{
		gameObject.SetActive (true);
		transform.SetAsLastSibling ();
	}
}
