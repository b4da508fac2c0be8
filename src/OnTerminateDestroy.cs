/*
 * Destroys the assigned object once the Tutorial component on this object raises OnTerminate.
 */
using UnityEngine;

public class OnTerminateDestroy : MonoBehaviour
{
	[SerializeField] GameObject gameObjectToDestroy;

	void Awake()
	{
		GetComponent<Tutorial>().OnTerminate += OnTerminate;
	}

	void OnTerminate()
	{
		Destroy(gameObjectToDestroy);
	}
}
