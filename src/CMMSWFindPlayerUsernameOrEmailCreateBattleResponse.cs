/*
 * Shows one player found by search: their username, their avatar head, and a create-battle button.
 * The button is hidden when the profile is the local user or is already in the local list of
 * battle IDs. Show stores the profile that InputCreateBattle later reads, so Show must run first.
 * InputCreateBattle sends the request to the back end, records the invitation locally, and
 * refreshes the main screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CMMSWFindPlayerUsernameOrEmailCreateBattleResponse : MonoBehaviour {
	[SerializeField] private GameObject button = null;
	[SerializeField] private Text userNameText = null;
	[SerializeField] private RectTransform badgeHeadPivot = null;
	private TradeGameMissionSelection.BadgeHead badgeHead = null;
	
	private ShortProfileData shortProfileData;

	public void Show(ShortProfileData shortProfileData) {
		this.shortProfileData = shortProfileData;
		gameObject.SetActive(true);
		userNameText.text = shortProfileData.GameSparksUserName;
		List<string> gameSparksIDsOfBattlesImInvolvedWith = TradiBattlesController.Instance.GameSparksIDsOfBattlesImInvolvedWith;
		if ((shortProfileData.GameSparksID == UserDataController.Instance.Data.GameSparksID)
			|| (gameSparksIDsOfBattlesImInvolvedWith.Contains(shortProfileData.GameSparksID))
		) {
			button.SetActive(false);
		} else {
			button.SetActive(true);
		}
		//Hide badge head if exists
		if (badgeHead != null) {
			// Without this, repeated Show calls would leave the previous profile's head visible
			// beside the newly fetched one under the pivot.
			badgeHead.gameObject.SetActive(false);
		}
		badgeHead = AvatarHeadsController.Instance.Get(shortProfileData.AvatarIndex, badgeHeadPivot, Emotion.Happy);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	public void InputCreateBattle() {
		Debug.Log("InputCreateBattle: " + shortProfileData.GameSparksID);
		BackEndController.Instance.CreateTradiBattle(shortProfileData.GameSparksID);
		TradiBattlesController.Instance.AddToInvitationsToThem(shortProfileData.GameSparksID);
		CMMainScreen.Instance.FrontEndRefresh();
	}
}
