/*
 * Loads the device contact list, keeps each distinct valid email address, asks the backend which
 * of them are already invited or friends, and shows one pooled line for each remaining address.
 * Control runs from InputLoadContacts to Contacts.LoadContactList, then to OnContactLoadSuccess or
 * OnContactLoadFailed; a non-empty result goes on to the backend, whose callbacks end in
 * RefreshUI. The emails to show live in UserDataController.Instance.Data.EmailsOnUsersToInvite,
 * which RefreshUI reads, so the success and backend paths write that list before refreshing.
 * Profiles of contacts who have accounts are handed to CMMSWNewBattleContact, and their IDs are
 * stored in user data, which that screen reads when it refreshes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CMMSWFindPlayerContactList : MonoBehaviour
{
    [SerializeField] private GameObject cmUILineUserToInvitePrefab;
    private Pool<CMUILineUserToInvite> cmUILineUserToInvitesPool;

    [SerializeField] private GameObject allContactsAlreadyInvitedMess;

    [SerializeField] private GameObject couldLoadError;
    [SerializeField] private GameObject connectionError;

    public static CMMSWFindPlayerContactList Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        // Lines are parented under this object and reused on every RefreshUI, not created anew.
        cmUILineUserToInvitesPool = new Pool<CMUILineUserToInvite>(cmUILineUserToInvitePrefab, transform);
    }

    public void InputLoadContacts()
    {
        Debug.Log("InputLoadContacts()");

        // Clear all three messages first so a message from an earlier attempt does not stay
        // visible during the new load.
        couldLoadError.SetActive(false);
        connectionError.SetActive(false);
        allContactsAlreadyInvitedMess.SetActive(false);
        Contacts.LoadContactList(OnContactLoadSuccess, OnContactLoadFailed);
    }

    private void OnContactLoadFailed(string reason)
    {
        // RefreshUI turns the error objects off, so it must run before the error is shown; in the
        // other order the message would be hidden at once.
        RefreshUI();
        couldLoadError.SetActive(true);
        Debug.Log("ERROR: " + reason);
    }

    private void OnContactLoadSuccess()
    {
        List<string> emails = new List<string>();

        foreach (var contact in Contacts.ContactsList)
        {
            foreach (var email in contact.Emails)
            {
                // remove duplicates
                if (emails.Contains(email.Address) == false)
                {
                    if (InputStringValidator.IsEmailValid(email.Address))
                    {
                        emails.Add(email.Address);
                    }
                }
            }
        }

        DebugCollection.List(emails, "emails");

        // Stored before the backend call because the success callback filters this stored list,
        // not the local one.
        UserDataController.Instance.Data.EmailsOnUsersToInvite = emails;

        // With no emails the backend is not called and RefreshUI wakes no lines.
        if (emails.Count == 0)
        {
            RefreshUI();
        }
        else
        {
            BackEndController.Instance.GetSentInvitationsAndFriends(EmailsAsString(emails), OnSuccessGetSentInvitationsAndFriends, OnErrorGetSentInvitationsAndFriends);
        }
    }

    /// <summary>
    /// Joins with single spaces and no trailing space: ["a","b","c"] gives "a b c", one item gives
    /// "a", and an empty list gives an empty string.
    /// </summary>
    private string EmailsAsString(List<string> emails)
    {
        string s = string.Empty;
        for (int i = 0; i < emails.Count; i++)
        {
            if (i < emails.Count - 1)
            {
                s += emails[i] + " ";
            }
            else
            {
                s += emails[i];
            }
        }

        return s;
    }

    private void OnSuccessGetSentInvitationsAndFriends(List<string> invitationsAndFriendsEmails, List<ShortProfileData> shortProfileDatasOnRegUsers)
    {
        // remove sorted emails that have been already invited
        invitationsAndFriendsEmails.Sort();

        // Except drops every stored email that appears exactly, with case, in the server list, and
        // also collapses repeats: stored ["a","b","c"] minus ["b"] gives ["a","c"], but "B" would
        // not remove "b".
        UserDataController.Instance.Data.EmailsOnUsersToInvite = UserDataController.Instance.Data.EmailsOnUsersToInvite.Except(invitationsAndFriendsEmails).ToList();

        // save opponent profiles (that have an account)
        CMMSWNewBattleContact.Instance.OpponentProfileDatas = shortProfileDatasOnRegUsers;

        // save opponent IDs (this is to keep the registred users in memory, if user gets suddendly closed game)
        List<string> gameSparksIDsOnRegistredUsers = new List<string>();

        // IDs are kept in the same order as the profiles they come from.
        foreach (var o in shortProfileDatasOnRegUsers)
        {
            gameSparksIDsOnRegistredUsers.Add(o.GameSparksID);
        }

        UserDataController.Instance.Data.GameSparksIDsOnRegistredUsersFromContactList = gameSparksIDsOnRegistredUsers;

        if (UserDataController.Instance.Data.EmailsOnUsersToInvite.Count == 0)
        {
            allContactsAlreadyInvitedMess.SetActive(true);
        }
        else
        {
            allContactsAlreadyInvitedMess.SetActive(false);
        }
        // The contact screen's Refresh reads the ID list set above, so both assignments must come
        // before this call.
        RefreshUI();
        CMMSWNewBattleContact.Instance.Refresh();
    }

    private void OnErrorGetSentInvitationsAndFriends(List<string> errors)
    {
        // On error the list is emptied, so the following RefreshUI shows no lines before the
        // connection error is turned on.
        UserDataController.Instance.Data.EmailsOnUsersToInvite = new List<string>();
        RefreshUI();
        connectionError.SetActive(true);
    }

    public void RefreshUI()
    {
        couldLoadError.SetActive(false);
        connectionError.SetActive(false);

        Debug.Log("EMAILS Invites: " + UserDataController.Instance.Data.EmailsOnUsersToInvite.Count);
        DebugCollection.List(UserDataController.Instance.Data.EmailsOnUsersToInvite, "UserDataController.Instance.Data.EmailsOnUsersToInvite");

        // Every line goes back to sleep, then one is woken per email with its position i, so lines
        // left from a longer earlier list stay hidden.
        cmUILineUserToInvitesPool.PutAllToSleep();
        for (int i = 0; i < UserDataController.Instance.Data.EmailsOnUsersToInvite.Count; i++)
        {
            cmUILineUserToInvitesPool.WakeUpNext().WakeUp(UserDataController.Instance.Data.EmailsOnUsersToInvite[i], i);
        }
    }
}
