/*
 * Looks up a player from one text field holding either a username or an email. Each edit strips
 * illegal characters; leaving the field hides every response panel and error area, cleans the text
 * as an email when it contains '@' or otherwise as a username, and then either matches the
 * player's own account case-insensitively or asks OpponentsTradiProfilesController for the
 * profile. A reply goes to SuccessfulResponse, which shows the create-battle panel, or to
 * ErrorResponse, which picks the invite panel, the invited panel or one named error area from the
 * error text. SwitchFromInviteToInvited lets the invite flow hand over to the invited panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class CMMSWFindPlayerUsernameOrEmail : MonoBehaviour
{
    [SerializeField] private InputField nameOrEmailInputField;
    /// <summary>
    /// ErrorResponse finds these by GameObject name, ignoring case, so the scene objects must be
    /// named UserDoesntExistsError, ConnectionErrorArea and GenericErrorArea.
    /// </summary>
    [SerializeField] private List<GameObject> errorUIs = new List<GameObject>();

    [SerializeField] private CMMSWFindPlayerUsernameOrEmailCreateBattleResponse cmMSWFindPlayerUsernameOrEmailCreateBattleResponse;
    [SerializeField] private CMMSWFindPlayerUsernameOrEmailInviteResponse cmMSWFindPlayerUsernameOrEmailInviteResponse;
    [SerializeField] private CMMSWFindPlayerUsernameOrEmailInvitedResponse cmMSWFindPlayerUsernameOrEmailInvitedResponse;

    public static CMMSWFindPlayerUsernameOrEmail Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Only the create-battle panel is hidden here; the invite and invited panels are hidden in
    /// NameOrEmailFieldExited.
    /// </summary>
    public void Clear()
    {
        nameOrEmailInputField.text = string.Empty;

        foreach (GameObject ui in errorUIs)
        {
            ui.SetActive(false);
        }

        cmMSWFindPlayerUsernameOrEmailCreateBattleResponse.Hide();
    }

    public void NameOrEmailFieldUpdated()
    {
        // Runs on every edit and writes the cleaned text back into the field.
        nameOrEmailInputField.text = InputStringValidator.ReplaceIllegalCharactersInUserNameOrEmail(nameOrEmailInputField.text);
    }

    public void NameOrEmailFieldExited()
    {
        foreach (GameObject ui in errorUIs)
        {
            ui.SetActive(false);
        }
        cmMSWFindPlayerUsernameOrEmailCreateBattleResponse.Hide();
        cmMSWFindPlayerUsernameOrEmailInviteResponse.Hide();
        cmMSWFindPlayerUsernameOrEmailInvitedResponse.Hide();

        // Empty or whitespace-only input stops after the panels are hidden, so no request is sent.
        if (string.IsNullOrEmpty(nameOrEmailInputField.text.Trim()))
        {
            return;
        }

        if (nameOrEmailInputField.text.Contains("@"))
        {
            nameOrEmailInputField.text = InputStringValidator.ReplaceIllegalCharactersInEmail(nameOrEmailInputField.text);

            // Entering the player's own email, in any case, shows ShortProfileData.You without a
            // backend request.
            if (string.Equals(nameOrEmailInputField.text, UserDataController.Instance.Data.GameSparksEmail, System.StringComparison.OrdinalIgnoreCase))
            {
                SuccessfulResponse(ShortProfileData.You);
            }
            else
            {
                OpponentsTradiProfilesController.Instance.Get(SuccessfulResponse, ErrorResponse, email: nameOrEmailInputField.text);
            }
        }
        else
        {
            nameOrEmailInputField.text = InputStringValidator.ReplaceIllegalCharactersInUserName(nameOrEmailInputField.text);

            if (string.Equals(nameOrEmailInputField.text, UserDataController.Instance.Data.GameSparksUserName, System.StringComparison.OrdinalIgnoreCase))
            {
                SuccessfulResponse(ShortProfileData.You);
            }
            else
            {
                OpponentsTradiProfilesController.Instance.Get(SuccessfulResponse, ErrorResponse, userName: nameOrEmailInputField.text);
            }
        }
    }

    private void SuccessfulResponse(ShortProfileData shortProfileData)
    {
        Debug.Log("RESPONSE succuss!");
        cmMSWFindPlayerUsernameOrEmailCreateBattleResponse.Show(shortProfileData);
    }

    private void ErrorResponse(List<string> errors)
    {
        DebugCollection.List(errors, "RESPONSE error!");

        // Checks run in this order and the first matching substring wins, case-sensitively: errors
        // holding both "Email not found" and "timeout" show the invite panel, and text that
        // matches none of the checks shows the generic error.
        if (errors.Exists(e => e.Contains("Email not found")))
        {
            // Uses the field text as cleaned in NameOrEmailFieldExited.
            cmMSWFindPlayerUsernameOrEmailInviteResponse.Show(nameOrEmailInputField.text);
        }
        else if (errors.Exists(e => e.Contains("Player(-s) invited!")))
        {
            cmMSWFindPlayerUsernameOrEmailInvitedResponse.Show(nameOrEmailInputField.text);
        }
        else if (errors.Exists(e => e.Contains("Player(-s) not found!")))
        {
            errorUIs.Find(c => string.Equals(c.name, "UserDoesntExistsError", System.StringComparison.OrdinalIgnoreCase)).SetActive(true);
        }
        else if (errors.Exists(e => e.Contains("timeout")))
        {
            errorUIs.Find(c => string.Equals(c.name, "ConnectionErrorArea", System.StringComparison.OrdinalIgnoreCase)).SetActive(true);
        }
        else
        {
            errorUIs.Find(c => string.Equals(c.name, "GenericErrorArea", System.StringComparison.OrdinalIgnoreCase)).SetActive(true);
        }
    }

    public void SwitchFromInviteToInvited(string email)
    {
        // The invite panel is hidden first so only the invited panel stays visible.
        cmMSWFindPlayerUsernameOrEmailInviteResponse.Hide();
        cmMSWFindPlayerUsernameOrEmailInvitedResponse.Show(email);
    }
}
