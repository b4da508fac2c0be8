using System.Collections.Generic;
using GameSparks.Core;
using UnityEngine;

/// <summary>
/// State of the GameSparks test scene: the inputs typed in the inspector and what the server
/// returned. TestGameSparksController reads and fills it, TestGameSparksView shows it.
/// </summary>
public class TestGameSparksModel : MonoBehaviour
{
    #region Inputs
    [SerializeField]
    private string userName = string.Empty;
    [SerializeField]
    private string password = string.Empty;
    [SerializeField]
    private string email = string.Empty;
    [SerializeField]
    private string token = string.Empty;
    /// <summary>
    /// Another player's e-mail, for the recovery and battle-by-email calls.
    /// </summary>
    [SerializeField]
    private string emailOfInterest = string.Empty;
    /// <summary>
    /// Another player's user name, for the profile and battle-by-name calls.
    /// </summary>
    [SerializeField]
    private string userNameOfInterest = string.Empty;
    [SerializeField]
    private string uniqueFieldName = string.Empty;
    [SerializeField]
    private string uniqueFieldValue = string.Empty;
    #endregion

    #region Server results
    private string playerID = string.Empty;
    private List<GSData> friends;
    private List<GSData> battles;
    #endregion

    public string UserName
    {
        get { return userName; }
        set { userName = value; }
    }

    public string Password
    {
        get { return password; }
        set { password = value; }
    }

    public string Email
    {
        get { return email; }
        set { email = value; }
    }

    public string Token
    {
        get { return token; }
        set { token = value; }
    }

    public string EmailOfInterest
    {
        get { return emailOfInterest; }
        set { emailOfInterest = value; }
    }

    public string UserNameOfInterest
    {
        get { return userNameOfInterest; }
        set { userNameOfInterest = value; }
    }

    public string UniqueFieldName
    {
        get { return uniqueFieldName; }
        set { uniqueFieldName = value; }
    }

    public string UniqueFieldValue
    {
        get { return uniqueFieldValue; }
        set { uniqueFieldValue = value; }
    }

    /// <summary>
    /// The logged-in player's GameSparks id; empty when logged out.
    /// </summary>
    public string PlayerID
    {
        get { return playerID; }
        set { playerID = value; }
    }

    /// <summary>
    /// Last friends list from the server; null when none has arrived or the reply held none.
    /// </summary>
    public List<GSData> Friends
    {
        get { return friends; }
        set { friends = value; }
    }

    /// <summary>
    /// Last battles list from the server; null when none has arrived or the reply held none.
    /// </summary>
    public List<GSData> Battles
    {
        get { return battles; }
        set { battles = value; }
    }

    /// <summary>
    /// Forgets what the server returned, as at log-out; the typed inputs stay for the next login.
    /// </summary>
    public void Reset()
    {
        playerID = string.Empty;
        friends = null;
        battles = null;
    }
}
