/*
 * Registers a typed user name and password. The name is filtered as it is typed, validated after a
 * pause or at once on leaving the field, and checked against the backend. The password is filtered
 * and checked for emptiness and a six-character minimum. InputSubmit stores the name in Data and
 * the encrypted password in LocalOnlyData before sending the registration. A success marks the
 * registration step and lets CMScreensController select the next screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CMRegUserScreen : CMScreen
{
	[SerializeField] private InputField nameInputField = default;

	[SerializeField] private GameObject nameEmptyWarning = default;
	
	[SerializeField] private GameObject nameInUseWarning = default;

	private StoppableDelayCoroutine nameDelay = default;
	
	private const float nameDelayDuration = 2;

	
	
	[SerializeField] private InputField passwordInputField = default;

	[SerializeField] private GameObject passwordEmptyWarning = default;

	[SerializeField] private GameObject passwordToShortWarning = default;

	private StoppableDelayCoroutine passwordDelay = default;

	private const float passwordDelayDuration = 2;

	
	[SerializeField] private GameObject connectionError = default;

	[SerializeField] private GameObject genericError = default;


	
	
	private void Awake()
	{
		nameDelay = gameObject.AddComponent<StoppableDelayCoroutine>();

		passwordDelay = gameObject.AddComponent<StoppableDelayCoroutine>();
	}

	protected override void Enter()
	{
		// A name saved earlier in Data, for example on leaving the field, is restored; a null or
		// empty one leaves the field as it is.
		if (string.IsNullOrEmpty(UserDataController.Instance.Data.GameSparksUserName) == false)
		{
			nameInputField.text = UserDataController.Instance.Data.GameSparksUserName;
		}
	}
	
	public void NameFieldUpdated()
	{
		nameInputField.text = InputStringValidator.ReplaceIllegalCharactersInUserName(nameInputField.text);

		nameEmptyWarning.SetActive(false);
		nameInUseWarning.SetActive(false);

		// Each change hides the warnings and schedules validation after nameDelayDuration (2)
		// seconds; leaving the field passes 0.
		nameDelay.Delay(nameDelayDuration, ValidateName);
	}

	public void NameFieldExited()
	{
		nameInputField.text = InputStringValidator.ReplaceIllegalCharactersInUserName(nameInputField.text);
		// Trimming happens only on exit, so "  name " becomes "name" before it is validated and
		// saved to Data.
		nameInputField.text = nameInputField.text.Trim();
		
		nameDelay.Delay(0, ValidateName);

		UserDataController.Instance.Data.GameSparksUserName = nameInputField.text;
	}
	
	private void ValidateName()
	{
		if (IsNameValid() == false)
		{
			return;
		}

		BackEndController.Instance.IsNameAlreadyInUse(nameInputField.text, OngoingIsNameAlreadyInUseCheck, 10);
	}

	private bool IsNameValid()
	{
		if (nameInputField.text.Length == 0)
		{
			nameEmptyWarning.SetActive(true);
			return false;
		}
		
		nameEmptyWarning.SetActive(false);
		return true;
	}

	private void OngoingIsNameAlreadyInUseCheck(bool? value)
	{
		// The name is validated again when the answer arrives, since the field may have changed
		// while the check was pending.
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



		// Six characters is the minimum: "abcde" (5) shows the too-short warning, while "abcdef"
		// passes.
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
		Debug.Log("Sumbit!" + !IsNameValid() + "   "+ !IsPasswordValid() + " --- " + (!IsNameValid() || !IsPasswordValid()));


		nameInUseWarning.SetActive(false);
		connectionError.SetActive(false);
		genericError.SetActive(false);

		// Name is checked before password; because of ||, an empty name returns before the
		// password warnings are refreshed.
		if (IsNameValid() == false || IsPasswordValid() == false)
		{
			return;
		}
		

		LoadingOverlay.Instance.Enter();
		UserDataController.Instance.Data.GameSparksUserName = nameInputField.text;
		// Only the encrypted password is stored, and it is written before the request is sent.
		UserDataController.Instance.LocalOnlyData.GameSparksPassword = Encryption.Get(passwordInputField.text);
		
		
		BackEndController.Instance.RegisterUser(RegisterResponse, 10);
		Debug.Log("InputSubmitDone");
	}

		
	private void RegisterResponse(bool success, List<string> errors)
	{
		Debug.Log("This RegisterResponse");

		LoadingOverlay.Instance.Exit(success);
		if (success == true)
		{
			Debug.Log("success");
			Debug.Log("REG SUCCESS: TradiName: " + nameInputField.text);
			// Marks the step as user name and password registered before CMScreensController is
			// asked to select the next registration screen.
			UserDataController.Instance.Data.StepReachedInGameSparksRegistration = StepReachedInGameSparksRegistration.UserNameAndPasswordRegistred;
			CMScreensController.Instance.SelectScreenInRegistrationFlow();
		}
		else
		{
			Debug.Log("Nosuccess");
			DebugCollection.List(errors, "RESPONSE succuss: " + success);
			// A "TAKEN" error marks the name as used; every other failure shows the generic error.
			if (errors.Exists(e => e.Contains("TAKEN")) == true)
			{
				nameInUseWarning.SetActive(true);
				Debug.Log("taken this name");
			}
			else
			{
				genericError.SetActive(true);
				Debug.Log("Generic error");
			}
		}
	}
}
