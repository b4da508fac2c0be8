/*
 * In Awake, parents the assigned transform to the named scene object, keeping its local placement.
 */
using UnityEngine;

public class ReparentOnAwake : MonoBehaviour
{
	[SerializeField] string parentGameObjectName;
	[SerializeField] Transform gameObjectToReparent;

	void Awake()
	{
		gameObjectToReparent.SetParent(GameObject.Find(parentGameObjectName).GetComponent<Transform>(), false);
	}
}
