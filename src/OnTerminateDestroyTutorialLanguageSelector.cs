/*
 * When this object's Tutorial raises OnTerminate, destroys the active scene object named
 * TutorialLanguageSelector.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnTerminateDestroyTutorialLanguageSelector : MonoBehaviour
{
	void Awake()
	{
		GetComponent<Tutorial>().OnTerminate += OnTerminate;
	}

	void OnTerminate()
	{
		Destroy(GameObject.Find("TutorialLanguageSelector"));
	}
}
