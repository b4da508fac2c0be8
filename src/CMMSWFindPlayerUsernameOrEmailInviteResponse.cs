/*
 * Offers an email invite: Show stores the address, and InputSendInvite sends it to the back end,
 * then has the parent panel switch to its invited view.
 */
using UnityEngine;

public class CMMSWFindPlayerUsernameOrEmailInviteResponse : MonoBehaviour {
	[SerializeField] private CMMSWFindPlayerUsernameOrEmail cmMSWFindPlayerUsernameOrEmail = null;
	private string email;

	public void Show(string email) {
		this.email = email;
		gameObject.SetActive(true);
	}

	public void Hide() {
		gameObject.SetActive(false);
	}

	public void InputSendInvite() {
		Debug.Log("InputSendInvite: " + email);
		BackEndController.Instance.InviteNewUserByEmail(email);
		cmMSWFindPlayerUsernameOrEmail.SwitchFromInviteToInvited(email);
	}
}
