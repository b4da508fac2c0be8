/*
 * A singleton that grants unlocks. AddUnlockID stores the unlock ID in user data and finds the
 * TechUnlock rows tied to it. For each one, it records the tech ID, optionally shows the
 * feature-unlocked screen with its name, and turns on and loads the matching chart or trading
 * option. UnlockAllIfThatIsTheCase grants every Unlock row without screens and sets level 16, but
 * only when the inspector flag is on. Each lookup reads the whole TechUnlock table from the world
 * database and filters it in memory.
 */
using UnityEngine;
using dk.Taltalio.Welteza.DB;
using System.Collections.Generic;
using dk.Taltalio.Welteza.Enums;

public class UnlocksController : MonoBehaviour
{
    [SerializeField] FeatureUnlockedScreen featureUnlockedScreen;

    // Used during testing
    [SerializeField] bool unlockAllOnPlay;

	public static UnlocksController Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    // Should only be used if not in tutorial
    public void UnlockAllIfThatIsTheCase()
    {
        if(unlockAllOnPlay)
        {
            string sql = "SELECT * FROM Unlock";
            // Every unlock is granted with showHurrahScreen false, so no screen pops up during the
            // bulk grant.
            List<UnlockTableData> allUnlockIDs = UnlockTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery(sql), true);

            foreach(UnlockTableData utbl in allUnlockIDs)
            {
                AddUnlockID(utbl.id, false);
            }

            UserDataController.Instance.Data.Level = 16;
        }
    }
	
    /**
     * This is the only place unlocked UnlockIDs should be added to LocalUserData
     * This handles everything that goes along with getting a new unlock, including techunlocking.
     * */
    public void AddUnlockID(int id, bool showHurrahScreen)
    {
        // The ID is stored before the tech lookup, so it is recorded even when no tech unlock is
        // tied to it.
        UserDataController.Instance.Data.UnlockIDs.Add(id);

        List<int> techIDs;
        if(ShouldUnlockTechUnlock(id, out techIDs))
        {
            foreach(int techID in techIDs)
            {
                UserDataController.Instance.Data.TechUnlockIDs.Add(techID);

                if(showHurrahScreen)
                {
                    // The full TechUnlock table is queried again for each tech ID shown, only to
                    // find its display name.
                    List<TechUnlockTableData> techUnlocks = 
                    TechUnlockTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery(
                    "SELECT * FROM TechUnlock"), true);
                    
                    // techID came from this same table, so Find returns a matching row.
                    featureUnlockedScreen.Show(techUnlocks.Find(t=>t.techUnlockID == techID).name);
                }

                // Tech IDs outside these four cases are recorded but enable no option.
                switch (techID)
                {
                    case (int)TechUnlockType.candleStick:
                        OptionsController.Instance.SetActive(OptionType.Candlesticks, true);
                        OptionsController.Instance.LoadOptionStatus(OptionType.Candlesticks, true);
                        break;
                    case (int)TechUnlockType.movingAverageIndicator:
                        OptionsController.Instance.SetActive(OptionType.MovingAverage, true);
                        OptionsController.Instance.LoadOptionStatus(OptionType.MovingAverage, true);
                        break;
                    case (int)TechUnlockType.rsi:
                        OptionsController.Instance.SetActive(OptionType.RelavtiveStrengthIndex, true);
                        OptionsController.Instance.LoadOptionStatus(OptionType.RelavtiveStrengthIndex, true);
                        break;
                    case (int)TechUnlockType.shorting:
                        OptionsController.Instance.SetActive(OptionType.Shorting, true);
                        OptionsController.Instance.LoadOptionStatus(OptionType.Shorting, true);
                        break;

                }
            }
        }
    }

    //Returns true if the given id has a techunlock asociated with it
    public bool ShouldUnlockTechUnlock(int unlockID, out List<int> techUnlockID)
    {
        // The out list is always created, so callers get an empty list, not null, when nothing
        // matches.
        techUnlockID = new List<int>();
        List<TechUnlockTableData> techUnlocks = TechUnlockTableDataForUnlockID(unlockID);
        if(techUnlocks != null)
        {
            foreach(TechUnlockTableData tech in techUnlocks)
            {
                techUnlockID.Add(tech.techUnlockID);
            }
            
            // Returns true only when at least one TechUnlock row has this unlockID.
            if(techUnlockID != null && techUnlockID.Count > 0)
            {
                return true;
            }
        }
        
        return false;
    }

    public List<TechUnlockTableData> TechUnlockTableDataForUnlockID(int unlockID)
    {
        List<TechUnlockTableData> techUnlocks = new List<TechUnlockTableData>();

        // Rows are matched on their unlockID column. For example, unlock 7 collects every
        // TechUnlock row whose unlockID is 7.
        List<TechUnlockTableData> allTechUnlocks = TechUnlockTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery("SELECT * FROM TechUnlock"), true);
        foreach(TechUnlockTableData utbl in allTechUnlocks)
        {
            if(utbl.unlockID == unlockID)
            {
                techUnlocks.Add(utbl);
            }
        }
        return techUnlocks;
    }
}
