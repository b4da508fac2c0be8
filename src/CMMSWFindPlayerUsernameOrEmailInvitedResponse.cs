/*
 * Shows an invitation-sent message with the stored email address put into the text's placeholder
 * token. FillIn runs on Show and on every OnUpdateText, so the address is put back after text
 * refreshes.
 */
using UnityEngine;
using UnityEngine.UI;

public class CMMSWFindPlayerUsernameOrEmailInvitedResponse : MonoBehaviour {
	private string emailAddress;
	[SerializeField] private Text text = null;
	[SerializeField] private UITextElement uiTextElement = null;

	private void Awake() {
		uiTextElement.OnUpdateText += FillIn;
	}

	private void FillIn() {
		// After one replacement the token is gone, so repeat calls change nothing; an empty
		// address leaves the token showing.
		if ((text.text.Contains("[*[emailaddress]*]")) && (!string.IsNullOrEmpty(emailAddress))) {
			text.text = text.text.Replace("[*[emailaddress]*]", emailAddress);
		}
	}

	public void Show(string email) {
		gameObject.SetActive(true);
		emailAddress = email;
		FillIn();
	}

	public void Hide() {
		gameObject.SetActive(false);
	}
}
