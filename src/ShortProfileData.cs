/*
 * A compact profile of one player (backend id, user name, avatar index and whether they are a
 * friend) with a text form for logging and a way to build the same record for the current user.
 */
using System;
using UnityEngine;

[Serializable]
public class ShortProfileData
{
    [SerializeField] private string gameSparksUserName;
    [SerializeField] private bool isFriend;
    /// <summary>
    /// The constructor overwrites these initializer values whenever an instance is created with
    /// new.
    /// </summary>
    [SerializeField] private string gameSparksID = "notset";
    [SerializeField] private int avatarIndex = -1;
    
    public ShortProfileData(string gameSparksID, string gameSparksUserName, int avatarIndex, bool isFriend)
    {
        this.gameSparksID = gameSparksID;
        this.gameSparksUserName = gameSparksUserName;
        this.avatarIndex = avatarIndex;
        this.isFriend = isFriend;
    }

    public string GameSparksID => gameSparksID;
    public string GameSparksUserName => gameSparksUserName;
    public int AvatarIndex => avatarIndex;
    public bool IsFriend => isFriend;

    public override string ToString()
    {
        var information = Utilities.Stringify("gameSparksID", gameSparksID);
        information += Utilities.Stringify("gameSparksUserName", gameSparksUserName);
        information += Utilities.Stringify("avatarIndex", avatarIndex);
        information += Utilities.Stringify("isFriend", isFriend);

        return information;
    }
    
    /// <summary>
    /// Built anew on each access from the current UserDataController data, so it reflects later
    /// changes; isFriend is always false for yourself.
    /// </summary>
    public static ShortProfileData You => new ShortProfileData(UserDataController.Instance.Data.GameSparksID,
                                                               UserDataController.Instance.Data.GameSparksUserName,
                                                               UserDataController.Instance.Data.AvatarIndex,
                                                               false);
}
