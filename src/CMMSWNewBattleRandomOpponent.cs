/*
 * Asks the backend for a battle with a random opponent and shows one of three error messages when
 * that fails. On success a non-null challenger ID is recorded as an invitation and the main screen
 * is refreshed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CMMSWNewBattleRandomOpponent : MonoBehaviour
{
    [SerializeField] private GameObject noAvailableError;

    [SerializeField] private GameObject connectionError;
    [SerializeField] private GameObject genericError;

    public static CMMSWNewBattleRandomOpponent Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Only clears the messages; no request is made here.
    /// </summary>
    public void Refresh()
    {
        noAvailableError.SetActive(false);

        connectionError.SetActive(false);
        genericError.SetActive(false);
    }

    public void InputRandomOpponent()
    {
        noAvailableError.SetActive(false);
        connectionError.SetActive(false);
        genericError.SetActive(false);
        BackEndController.Instance.CreateTradiBattleRandom(OnSuccess, OnError);
    }

    private void OnSuccess(string challengerID)
    {
        // A null ID skips recording the invitation, but the main screen is still refreshed.
        if (challengerID != null)
        {
            TradiBattlesController.Instance.AddToInvitationsToThem(challengerID);
        }
        CMMainScreen.Instance.FrontEndRefresh();
    }

    private void OnError(List<string> errors)
    {
        // "No available players!" is checked before "timeout", so errors holding both show the
        // no-available message; anything else shows the generic error.
        if (errors.Exists(e => e.Contains("No available players!")))
        {
            noAvailableError.SetActive(true);
        }
        else if (errors.Exists(e => e.Contains("timeout")))
        {
            connectionError.SetActive(true);
        }
        else
        {
            genericError.SetActive(true);
        }
    }
}
