/*
 * Shows this screen above its siblings and pauses game time.
 */
using UnityEngine;

public class OutOfTimeScreen : MonoBehaviour
{

	public void Show ()
	{
		gameObject.SetActive (true);
		transform.SetAsLastSibling ();
		TimeController.Instance.SetRealTimeUpdateDuration (RealTimeUpdateDuration.Paused);
	}
}
