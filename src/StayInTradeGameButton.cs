/*
 * On click, deactivates the assigned object and changes nothing else.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class StayInTradeGameButton : MonoBehaviour, IPointerClickHandler
{

	[SerializeField] private GameObject gameObjectToHide;

	public void OnPointerClick (PointerEventData pointerEventData)
	{
			gameObjectToHide.SetActive (false);
	}
}
