/*
 * On click, ends the mission of the linked tab's trading session UI through
 * TradingSessionController.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LeaveTradeGameButton : MonoBehaviour, IPointerClickHandler
{
	
	[SerializeField]
	private TradeGameMissionSelection.TabButton tabButton;

	public void OnPointerClick (PointerEventData pointerEventData)
	{
		TradingSessionController.Instance.EndMission(tabButton.TradingSessionUI.Mission);
	}
}
