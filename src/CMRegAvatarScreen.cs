/*
 * Collects the e-mail and avatar choice for registration. The e-mail is filtered as it is typed
 * and format-checked after a pause, or at once on leaving the field, and then checked with the
 * backend, whose answer updates the in-use or connection warnings. InputSubmit writes the e-mail
 * and avatar index into Data and sends a registration request that takes neither as an argument. A
 * success moves the flow to the RegDone screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CMRegAvatarScreen : CMScreen
{
	[SerializeField] private InputField emailInputField = default;

	[SerializeField] private GameObject emailEmptyWarning = default;

	[SerializeField] private GameObject invalidEmailWarning = default;

	[SerializeField] private GameObject emailInUseWarning = default;



	/// <summary>
	/// Added to this object in Awake; ValidateEmail runs only through its Delay calls.
	/// </summary>
	private StoppableDelayCoroutine emailDelay = default;

	private const float emailDelayDuration = 2;


	[SerializeField] private Picker.PickerScrollRect avatarPicker = default;

	[SerializeField] private Picker.PickerItem defaultPickerItem = default;


	[SerializeField] private GameObject connectionError = default;

	[SerializeField] private GameObject genericError = default;

	

	private void Awake()
	{
		emailDelay = gameObject.AddComponent<StoppableDelayCoroutine>();
	}

	protected override void Enter()
	{
		emailInputField.text = UserDataController.Instance.Data.GameSparksEmail;
	    // The picker is snapped to item 0 first; 0.1 seconds later Scroll moves it to the default
	    // item.
	    avatarPicker.ScrollTo(0, true);
	    StartCoroutine(Scroll());
	}

	IEnumerator Scroll()
	{
	    yield return new WaitForSeconds(0.1f);
	    avatarPicker.ScrollTo(defaultPickerItem);
	}

	public void EmailFieldUpdated()
	{
		emailInputField.text = InputStringValidator.ReplaceIllegalCharactersInEmail(emailInputField.text);

		emailEmptyWarning.SetActive(false);
		invalidEmailWarning.SetActive(false);
		emailInUseWarning.SetActive(false);

		// Each change hides the warnings and schedules validation after emailDelayDuration (2)
		// seconds; leaving the field passes 0 instead.
		emailDelay.Delay(emailDelayDuration, ValidateEmail);
	}

	public void EmailFieldExited()
	{
		emailInputField.text = InputStringValidator.ReplaceIllegalCharactersInEmail(emailInputField.text);

		emailDelay.Delay(0, ValidateEmail);

		// Saving on exit keeps the typed e-mail in Data even when the form is never submitted.
		UserDataController.Instance.Data.GameSparksEmail = emailInputField.text;
	}
	
	private void ValidateEmail()
	{
		if (IsEmailValid() == false)
		{
			return;
		}

		BackEndController.Instance.IsEmailAlreadyInUse(emailInputField.text, OngoingIsEmailAlreadyInUseCheck, 10);
	}

	private bool IsEmailValid()
	{
		emailEmptyWarning.SetActive(false);
		invalidEmailWarning.SetActive(false);

		// Empty is tested first, so the format validator only sees non-empty text and at most one
		// warning is shown.
		if (emailInputField.text.Length == 0)
		{
			emailEmptyWarning.SetActive(true);
			return false;
		}
		else if (InputStringValidator.IsEmailValid(emailInputField.text) == false)
		{
			invalidEmailWarning.SetActive(true);
			return false;
		}

		return true;
	}

	private void OngoingIsEmailAlreadyInUseCheck(bool? value)
	{
		// Validity is checked again when the answer arrives, since the field may have changed
		// while the request was pending.
		if (IsEmailValid() == false)
		{
			return;
		}

		IsEmailAlreadyInUse(value);
	}

	private bool IsEmailAlreadyInUse(bool? value)
	{
		const bool inUseValue = true;

		emailInUseWarning.SetActive(false);
		connectionError.SetActive(false);

		if (value == null)
		{
			connectionError.SetActive(true);
			return false;
		}
		else if (value != inUseValue)
		{
			emailInUseWarning.SetActive(true);
			return false;
		}

		return true;
	}

	public void InputSubmit()
	{
		Debug.Log("Sumbit!");
		

		emailInUseWarning.SetActive(false);
		connectionError.SetActive(false);
		genericError.SetActive(false);
		
		if (IsEmailValid() == false)
		{
			return;
		}

		
		LoadingOverlay.Instance.Enter();
		UserDataController.Instance.Data.GameSparksEmail = emailInputField.text;
            
		// The selected item's name is parsed as the avatar index: "7" gives 7, while a non-numeric
		// name fails the parse and stores 0.
		int.TryParse(avatarPicker.GetSelectedPickerItem().name, out int result);
		UserDataController.Instance.Data.AvatarIndex = result;
		

		BackEndController.Instance.RegisterEmail(RegisterResponse, 10);
	}

	private void RegisterResponse(bool success, List<string> errors)
	{
		LoadingOverlay.Instance.Exit(success);

		if (success == true)
		{
			Debug.Log("REG SUCCESS: Email: " + emailInputField.text + " AvatarIndex: " + UserDataController.Instance.Data.AvatarIndex);

			UserDataController.Instance.Data.StepReachedInGameSparksRegistration = StepReachedInGameSparksRegistration.WaitingForEmailConfirmation;
			CMScreensController.Instance.SwitchScreen("RegDone");
		}
		else
		{
			DebugCollection.List(errors, "RESPONSE succuss: " + success);
			// First match wins: a non-unique e-mail is reported before a timeout, and any other
			// error shows the generic one.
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
}
