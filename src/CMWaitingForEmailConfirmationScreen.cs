/*
 * Lets the player request the confirmation e-mail again. The resend button is hidden while a
 * request is pending and shown again only on failure. A timeout error then shows the connection
 * warning, and any other error the generic one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CMWaitingForEmailConfirmationScreen : CMScreen
{
	[SerializeField] private GameObject resendEmailButton = default;

	[SerializeField] private GameObject emailResentMessage = default;



	[SerializeField] private GameObject connectionError = default;

	[SerializeField] private GameObject genericError = default;
	
	
	protected override void Enter()
	{
		resendEmailButton.SetActive(true);
		emailResentMessage.SetActive(false);

		connectionError.SetActive(false);
		genericError.SetActive(false);
	}
	
	public void InputResendEmail()
	{
		Debug.Log("ResendEmail!");

		GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ChallengeReg:WaitingForEmail:ResendEmail");
		
		resendEmailButton.SetActive(false);
		connectionError.SetActive(false);
		genericError.SetActive(false);

		BackEndController.Instance.ResendConfirmationEmail(Response, 4);
	}

	private void Response(bool success, List<string> errors)
	{
		// On success the button stays hidden, so the e-mail can be resent once per Enter.
		if (success == true)
		{
			emailResentMessage.SetActive(true);
		}
		else
		{
			resendEmailButton.SetActive(true);
			
			if (errors.Exists(e => e.Contains("timeout")) == true)
			{
				connectionError.SetActive(true);
			}
			else
			{
				genericError.SetActive(true);
			}
		}
	}
}
