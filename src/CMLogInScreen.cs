/*
 * Drives the log-in form, whose name field takes either a user name or an e-mail; an e-mail is
 * first resolved to a user name through the backend, then the same log-in request is sent.
 * InputLogIn may stop at a warning box instead. LogIn hides the error objects and shows the
 * loading overlay. Every later exit path leaves the overlay and, on failure, activates one error
 * object picked by name from errorUIs. A blank password falls back to the stored encrypted one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CMLogInScreen : CMScreen
{
	public static CMLogInScreen Instance { get; private set; }
	
	[SerializeField] private InputField nameInputField = default;

	[SerializeField] private InputField passwordInputField = default;

	[SerializeField] private CMLogInScreenWarningBox warningBox = default;
	
	/// <summary>
	/// Error objects are looked up by exact name (UserDoesntExistsError, PasswordError,
	/// LockedError, GenericErrorArea). List.Find returns null when nothing matches, so every name
	/// used below must be present here.
	/// </summary>
	[SerializeField] private List<GameObject> errorUIs = new List<GameObject>();

	private void Awake()
	{
		Instance = this;
	}

	protected override void Enter()
	{
		if (UserDataController.Instance.IsUserRegistered == true)
		{
			nameInputField.text = UserDataController.Instance.Data.GameSparksUserName;
		}
	}

	/// <summary>
	/// While typing, one filter covers both forms, since the text may not yet show whether it is an
	/// e-mail; the narrower filter is chosen on exit.
	/// </summary>
	public void NameOrEmailFieldUpdated()
	{
		nameInputField.text = InputStringValidator.ReplaceIllegalCharactersInUserNameOrEmail(nameInputField.text);
	}

	public void NameOrEmailFieldExited()
	{
		// Only the presence of '@' picks the kind: "player@x" gets the e-mail filter, "player" the
		// user-name filter.
		if (nameInputField.text.Contains("@") == true)
		{
			nameInputField.text = InputStringValidator.ReplaceIllegalCharactersInEmail(nameInputField.text);
		}
		else
		{
			nameInputField.text = InputStringValidator.ReplaceIllegalCharactersInUserName(nameInputField.text);
		}
	}

	public void PasswordFieldUpdated()
	{
		passwordInputField.text = InputStringValidator.ReplaceIllegalCharactersInPassword(passwordInputField.text);
	}

	public void PasswordFieldExited()
	{
		passwordInputField.text = InputStringValidator.ReplaceIllegalCharactersInPassword(passwordInputField.text);
	}

	public void InputLogIn()
	{
		// With enough progress only the warning box is entered and no request is sent here; LogIn
		// itself is public and skips this check.
		if (UserDataController.Instance.UserHasPutSignificantEffortIntoTheGame == true)
		{
			Debug.Log("TryLogIn -> Warning!");
			
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ChallengeLogIn:LogIn:Warning");
			
			warningBox.Enter();
		}
		else
		{
			Debug.Log("TryLogIn!");
			
			GameAnalyticsSDK.GameAnalytics.NewDesignEvent("ChallengeLogIn:LogIn:TryLogIn");
			
			LogIn();
		}
	}

	public void LogIn()
	{
		// The overlay is entered before any check, so every early return below must exit it again.
		LoadingOverlay.Instance.Enter();
		foreach (GameObject c in errorUIs)
		{
			c.SetActive(false);
		}

		if (nameInputField.text.Contains("@") == true)
		{
			nameInputField.text = InputStringValidator.ReplaceIllegalCharactersInEmail(nameInputField.text);
			
			nameInputField.text = nameInputField.text.Trim();

			// An empty name is answered here as a name no player has, since no request is sent.
			if (string.IsNullOrEmpty(nameInputField.text.Trim()) == true)
			{
				LoadingOverlay.Instance.Exit(false);
				errorUIs.Find(c => string.Equals(c.name, "UserDoesntExistsError", System.StringComparison.Ordinal)).SetActive(true);
				return;
			}
			
			// The log-in request takes only a user name, so an e-mail goes through
			// GetUserNameResponse first.
			BackEndController.Instance.GetUserNameFromEmail(nameInputField.text, GetUserNameResponse, 10);
		}
		else
		{
			nameInputField.text = InputStringValidator.ReplaceIllegalCharactersInUserName(nameInputField.text);
			
			nameInputField.text = nameInputField.text.Trim();
			
			if (string.IsNullOrEmpty(nameInputField.text.Trim()) == true)
			{
				LoadingOverlay.Instance.Exit(false);
				errorUIs.Find(c => string.Equals(c.name, "UserDoesntExistsError", System.StringComparison.Ordinal)).SetActive(true);
				return;
			}
			
			SendLogInRequestToBackend(nameInputField.text);
		}
	}

	private void GetUserNameResponse(string userName)
	{
		// A null or empty answer is shown as an unknown user, whatever made the lookup fail.
		if (string.IsNullOrEmpty(userName) == true)
		{
			LoadingOverlay.Instance.Exit(false);

			Debug.Log("GetUserNameResponse: ERROR");

			errorUIs.Find(c => string.Equals(c.name, "UserDoesntExistsError", System.StringComparison.Ordinal)).SetActive(true);
		}
		else
		{
			SendLogInRequestToBackend(userName);
		}
	}

	private void SendLogInRequestToBackend(string userName)
	{
		string encryptedPassword;
				
		// A blank field reuses the encrypted password kept in LocalOnlyData, so the field may be
		// left empty when one is stored.
		if (string.IsNullOrEmpty(passwordInputField.text) == true)
		{
			encryptedPassword = UserDataController.Instance.LocalOnlyData.GameSparksPassword;
		}
		else if (passwordInputField.text.Length < 5)
		{
			// Encryption.Get needs 5 characters, and no account has a shorter password (registration
			// asks for 6), so it is answered here as a wrong password.
			LoadingOverlay.Instance.Exit(false);
			errorUIs.Find(c => string.Equals(c.name, "PasswordError", System.StringComparison.Ordinal)).SetActive(true);
			return;
		}
		else
		{
			encryptedPassword = Encryption.Get(passwordInputField.text);
		}

		BackEndController.Instance.ManualLogIn(userName, encryptedPassword, LoginResponse, 10);
	}

	private void LoginResponse(bool success, List<string> errors)
	{
		LoadingOverlay.Instance.Exit(success);
		
		if (success == true)
		{
			Debug.Log("RESPONSE succuss: " + success);
			CMScreensController.Instance.Exit();
		}
		else
		{
			
			DebugCollection.List(errors, "RESPONSE succuss: " + success);
			// Checks run in order and the first match wins: a list holding both "Player not
			// found!" and "LOCKED" shows only the unknown-user error. UNRECOGNISED and REQUIRED
			// both map to the password error.
			if (errors.Exists(e => e.Contains("Player not found!")) == true)
			{
				errorUIs.Find(c => string.Equals(c.name, "UserDoesntExistsError", System.StringComparison.Ordinal)).SetActive(true);
			}
			else if (errors.Exists(e => e.Contains("UNRECOGNISED")) == true)
			{
				errorUIs.Find(c => string.Equals(c.name, "PasswordError", System.StringComparison.Ordinal)).SetActive(true);
			}
			else if (errors.Exists(e => e.Contains("REQUIRED")) == true)
			{
				errorUIs.Find(c => string.Equals(c.name, "PasswordError", System.StringComparison.Ordinal)).SetActive(true);
			}
			else if (errors.Exists(e => e.Contains("LOCKED")) == true)
			{
				errorUIs.Find(c => string.Equals(c.name, "LockedError", System.StringComparison.Ordinal)).SetActive(true);
			}
			else
			{
				errorUIs.Find(c => string.Equals(c.name, "GenericErrorArea", System.StringComparison.Ordinal)).SetActive(true);
			}
		}
	}
}
