/*
 * Represents one office floor: its pivots, level, unlockable objects, shop button and trader.
 * InitializeUnlockables loads the Unlock rows for this floor's level from the world database. It
 * initializes each matching unlockable as unlocked or locked depending on whether the row's id is
 * in the player's saved UnlockIDs.
 */
using dk.Taltalio.Welteza.DB;
using OfficeWorld.Unlockable;
using Shop;
using System.Collections.Generic;
using UnityEngine;

namespace OfficeWorld
{
    public class Floor : MonoBehaviour
    {
        [SerializeField] private FloorPivots floorPivots;
        [SerializeField] private int level;
        [SerializeField] private List<AUnlockable> unlockables;
        [SerializeField] private EnterItemEmployeeShopButton enterItemEmployeeShopButton;
        [SerializeField] private Trader trader;

        public FloorPivots FloorPivots
        {
            get
            {
                return floorPivots;
            }
        }

        public int Level
        {
            get
            {
                return level;
            }
        }

        public List<AUnlockable> Unlockables
        {
            get
            {
                return unlockables;
            }
        }

        public Trader Trader
        {
            get
            {
                return trader;
            }
        }

        /// <summary>
        /// Shown and hidden by FloorsController when entering and leaving shopping mode.
        /// </summary>
        public void ShowEnterItemEmployeeShopButton()
        {
            enterItemEmployeeShopButton.ShowButton();
        }
        public void HideEnterItemEmployeeShopButton()
        {
            enterItemEmployeeShopButton.HideButton();
        }
        /// <summary>
        /// Unlockables whose Index matches no row are never initialized here.
        /// </summary>
        public void InitializeUnlockables()
        {
            string query = "SELECT * FROM Unlock " +
                "WHERE FloorIndex == " + Level;

            List<UnlockTableData> unlockTableData = UnlockTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery(query), true);

            List<int> unlockedIDs = UserDataController.Instance.Data.UnlockIDs;
            foreach (UnlockTableData utd in unlockTableData)
            {
                if (unlockedIDs.Contains(utd.id))
                {
                    // Every unlockable sharing the row's visualIndex is initialized, not just the
                    // first match.
                    foreach (AUnlockable unlockable in unlockables.FindAll(u => u.Index == utd.visualIndex))
                    {
                        unlockable.Initialize(true, this);
                    }
                }
                else
                {
                    // The missing-object warning is only logged for locked rows; an unlocked row
                    // with no matching object is skipped silently.
                    if (unlockables.FindAll(u => u.Index == utd.visualIndex).Count == 0)
                    {
                        Debug.LogWarning("Unlockable: " + utd.name + " (visualIndex: " + utd.visualIndex + ", floor: " + utd.floorIndex + ") doesn't exist! This is by no means good.");
                    }
                    foreach (AUnlockable unlockable in unlockables.FindAll(u => u.Index == utd.visualIndex))
                    {
                        unlockable.Initialize(false, this);
                    }
                }

            }
        }
    }
}
