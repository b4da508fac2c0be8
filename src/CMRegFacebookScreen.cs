/*
 * Registers a player whose name and e-mail come from Data rather than from input fields, and only
 * the password is typed. OnEnable copies name and e-mail into playerName and email and shows both
 * in a text, reading once more after 0.1 seconds when either is null. InputSubmit sends the user
 * registration and then stores the e-mail and avatar index. RegisterResponse chains the e-mail
 * registration on success, and RegisterResponseAvatar moves the flow to RegDone.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CMRegFacebookScreen : CMScreen
{
	[SerializeField] private Text NameEmail;


	[SerializeField] private GameObject nameEmptyWarning = default;

	[SerializeField] private GameObject nameInUseWarning = default;



	[SerializeField] private InputField passwordInputField = default;

	[SerializeField] private GameObject passwordEmptyWarning = default;

	[SerializeField] private GameObject passwordToShortWarning = default;



	private StoppableDelayCoroutine passwordDelay = default;

	private const float passwordDelayDuration = 2;




	[SerializeField] private GameObject emailEmptyWarning = default;

	[SerializeField] private GameObject invalidEmailWarning = default;

	[SerializeField] private GameObject emailInUseWarning = default;



	private StoppableDelayCoroutine emailDelay = default;

	private const float emailDelayDuration = 2;


	[SerializeField] private Picker.PickerScrollRect avatarPicker = default;

	[SerializeField] private Picker.PickerItem defaultPickerItem = default;


	[SerializeField] private GameObject connectionError = default;

	[SerializeField] private GameObject genericError = default;


	/// <summary>
	/// Filled from Data in OnEnable or CheckUpdateData, which overwrites any value set in the
	/// Inspector.
	/// </summary>
	[SerializeField] private string playerName;
	[SerializeField] private string email;


	private void Awake()
	{
		passwordDelay = gameObject.AddComponent<StoppableDelayCoroutine>();

		emailDelay = gameObject.AddComponent<StoppableDelayCoroutine>();

	}

	private void ValidateName()
	{
		if (IsNameValid() == false)
		{
			return;
		}

		BackEndController.Instance.IsNameAlreadyInUse(playerName, OngoingIsNameAlreadyInUseCheck, 10);
	}

	private bool IsNameValid()
	{
		// IsNullOrEmpty is used because the social login may give no name.
		if (string.IsNullOrEmpty(playerName))
		{
			nameEmptyWarning.SetActive(true);
			return false;
		}
		
		nameEmptyWarning.SetActive(false);
		return true;
	}

	private void OngoingIsNameAlreadyInUseCheck(bool? value)
	{
		if (IsNameValid() == false)
		{
			return;
		}

		IsNameAlreadyInUse(value);
	}

	private bool IsNameAlreadyInUse(bool? value)
	{
		const bool inUseValue = true;

		nameInUseWarning.SetActive(false);
		connectionError.SetActive(false);

		if (value == null)
		{
			connectionError.SetActive(true);
			return false;
		}
		else if (value != inUseValue)
		{
			nameInUseWarning.SetActive(true);
			return false;
		}

		return true;
	}

	public void PasswordFieldUpdated()
	{
		PasswordFieldReplaceIllegalCharacters();

		passwordEmptyWarning.SetActive(false);
		passwordToShortWarning.SetActive(false);

		// Each change hides the password warnings and schedules ValidatePassword after
		// passwordDelayDuration (2) seconds; leaving the field schedules it with 0.
		passwordDelay.Delay(passwordDelayDuration, ValidatePassword);
	}

	public void PasswordFieldExited()
	{
		PasswordFieldReplaceIllegalCharacters();

		passwordDelay.Delay(0, ValidatePassword);
	}

	private void PasswordFieldReplaceIllegalCharacters()
	{
		passwordInputField.text = InputStringValidator.ReplaceIllegalCharactersInPassword(passwordInputField.text);
	}

	private void ValidatePassword()
	{
		IsPasswordValid();
	}

	private bool IsPasswordValid()
	{
		passwordEmptyWarning.SetActive(false);
		passwordToShortWarning.SetActive(false);



		// Six characters is the minimum: "abcde" shows the too-short warning, "abcdef" passes.
		if (passwordInputField.text.Length == 0)
		{
			passwordEmptyWarning.SetActive(true);
			return false;
		}
		else if (passwordInputField.text.Length < 6)
		{
			passwordToShortWarning.SetActive(true);
			return false;
		}

		return true;
	}

	public void InputSubmit()
	{
		connectionError.SetActive(false);
		genericError.SetActive(false);

		// Name is checked before password; because of ||, a missing name returns before the
		// password warnings are refreshed.
		if (IsNameValid() == false || IsPasswordValid() == false)
		{
			return;
		}
		
		LoadingOverlay.Instance.Enter();
		UserDataController.Instance.Data.GameSparksUserName = playerName;
		// Only the encrypted form of the password is kept, in LocalOnlyData.
		UserDataController.Instance.LocalOnlyData.GameSparksPassword = Encryption.Get(passwordInputField.text);
		
		// The e-mail is registered from RegisterResponse, once the user registration has
		// succeeded.
		BackEndController.Instance.RegisterUser(RegisterResponse, 10);
		
		///EMAIL

		Debug.Log("Sumbit!");


		emailInUseWarning.SetActive(false);
		connectionError.SetActive(false);
		genericError.SetActive(false);

		if (IsEmailValid() == false)
		{
			return;
		}


		UserDataController.Instance.Data.GameSparksEmail = email;

		// The selected picker item's name is parsed as the avatar index, and a non-numeric name
		// stores 0.
		int.TryParse(avatarPicker.GetSelectedPickerItem().name, out int result);
		UserDataController.Instance.Data.AvatarIndex = result;
		
	}

	private bool IsEmailValid()
	{
		emailEmptyWarning.SetActive(false);
		invalidEmailWarning.SetActive(false);

		// IsNullOrEmpty also covers an e-mail that was still null after CheckUpdateData.
		if (string.IsNullOrEmpty(email))
		{
			emailEmptyWarning.SetActive(true);
			return false;
		}
		else if (InputStringValidator.IsEmailValid(email) == false)
		{
			invalidEmailWarning.SetActive(true);
			return false;
		}

		return true;
	}

	private void RegisterResponse(bool success, List<string> errors)
	{
		LoadingOverlay.Instance.Exit(success);
		if (success == true)
		{
			UserDataController.Instance.Data.StepReachedInGameSparksRegistration = StepReachedInGameSparksRegistration.UserNameAndPasswordRegistred;

			// The e-mail, when InputSubmit found it valid, is registered now that the user is; the
			// loading overlay is entered again for it.
			if (IsEmailValid() == true)
			{
				LoadingOverlay.Instance.Enter();
				BackEndController.Instance.RegisterEmail(RegisterResponseAvatar, 10);
			}
		}
		else
		{
			DebugCollection.List(errors, "RESPONSE succuss: " + success);
			// A "TAKEN" error marks the name as used; any other failure shows the generic error.
			// In both cases the e-mail request is not sent.
			if (errors.Exists(e => e.Contains("TAKEN")) == true)
			{
				nameInUseWarning.SetActive(true);
			}
			else
			{
				genericError.SetActive(true);
			}
		}
	}


	private void RegisterResponseAvatar(bool success, List<string> errors)
	{
		LoadingOverlay.Instance.Exit(success);

		if (success == true)
		{
			UserDataController.Instance.Data.StepReachedInGameSparksRegistration = StepReachedInGameSparksRegistration.WaitingForEmailConfirmation;
			CMScreensController.Instance.SwitchScreen("RegDone");
		}
		else
		{
			DebugCollection.List(errors, "RESPONSE succuss: " + success);
			// First match wins: a non-unique e-mail is reported before a timeout, and anything
			// else shows the generic error.
			if (errors.Exists(e => e.Contains("Email is not unique!")) == true)
			{
				emailInUseWarning.SetActive(true);
			}
			else if (errors.Exists(e => e.Contains("timeout")) == true)
			{
				connectionError.SetActive(true);
			}
			else
			{
				genericError.SetActive(true);

				
			}
		}
	}

	IEnumerator CheckUpdateData()
	{
		// Waits 0.1 seconds and reads Data once more; values that are still null concatenate as
		// empty text in NameEmail.
		yield return new WaitForSeconds(0.1f);
		

		email = UserDataController.Instance.Data.FBemail;
		playerName = UserDataController.Instance.Data.Name;
		NameEmail.text = "username: " + playerName + "\r\n" + "email: " + email;

	}


	private void OnEnable()
	{
		string tempEmail = UserDataController.Instance.Data.FBemail;
		string tempName = UserDataController.Instance.Data.Name;

		// Both values must be non-null to be used at once; an empty string still passes here and
		// is caught later by IsNameValid or IsEmailValid.
		if (tempEmail != null && tempName != null)
		{
			email = tempEmail;
			playerName = tempName;
			NameEmail.text = "username: " + playerName + "\r\n" + "email: " + email;
		}
		else
		{
			// Each enable with a missing value starts a new one-shot read.
			StartCoroutine(CheckUpdateData());
			
		}

	}
}
