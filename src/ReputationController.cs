using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;
using UnityEngine;

/// <summary>
/// Scene singleton for reputation changes, the counterpart of OfficeWorldDollarsController.
/// Reputation counts towards the next floor's ReputationToUnlock and is spent on reaching it;
/// ReputationNetWorth keeps everything ever earned.
/// </summary>
public class ReputationController : MonoBehaviour
{
    [SerializeField]
    private CurrentReputationO currentReputationO;
    [SerializeField]
    private CurrentLevelO currentLevelO;
    [SerializeField]
    private LevelUpScreen levelUpScreen;

    public static ReputationController Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Adds the change (negative lowers it) to the player's reputation and refreshes the meter;
    /// only positive changes raise the net worth.
    /// </summary>
    public void AddToReputation(int reputationChange, bool animateUI)
    {
        UserDataController.Instance.Data.Reputation += reputationChange;
        if (reputationChange > 0)
            UserDataController.Instance.Data.ReputationNetWorth += reputationChange;
        Refresh(animateUI);
    }

    /// <summary>
    /// Once the reputation reaches the ReputationToUnlock of the floor above the player's level,
    /// that much is spent, the level goes up, the meter fills and the level-up screen shows; its
    /// click refreshes again, which shows the new level's progress. Above the top floor there is
    /// no row and the meter stays full.
    /// </summary>
    public void Refresh(bool animateUI)
    {
        UserDataVersion1 data = UserDataController.Instance.Data;
        List<OfficeFloorTableData> nextFloor = OfficeFloorTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery("SELECT * FROM OfficeFloor WHERE ID == ?", (data.Level + 1).ToString()), true);

        if (nextFloor.Count == 0)
        {
            currentReputationO.Fill();
        }
        else if (data.Reputation >= nextFloor[0].reputationToUnlock)
        {
            data.Reputation -= nextFloor[0].reputationToUnlock;
            data.Level += 1;
            currentReputationO.Fill();
            levelUpScreen.Show();
        }
        else
        {
            currentReputationO.Refresh(nextFloor[0].reputationToUnlock);
        }

        currentLevelO.Refresh(animateUI);
    }
}
