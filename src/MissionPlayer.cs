/*
 * Owner for an opponent player. The stock IDs are taken as given, while the avatar and name stay
 * at their defaults until the profile request's callback fills them in.
 */
using System.Collections.Generic;

public class MissionPlayer : AMissionOwner
{

    public MissionPlayer(string opponentID, List<string> stockIDs)
    {
        this.stockIDs = stockIDs;
        OpponentsTradiProfilesController.Instance.Get(delegate (ShortProfileData shortProfileData)
        {
            avatarID = shortProfileData.AvatarIndex;
            fullName = shortProfileData.GameSparksUserName;
        }, opponentID, string.Empty, string.Empty, 10);
    }
}
