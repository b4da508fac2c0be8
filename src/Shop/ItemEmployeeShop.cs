using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;
using OfficeWorld;
using OfficeWorld.Unlockable;
using UnityEngine;

namespace Shop
{
    /// <summary>
    /// The item and employee shop of one floor, opened by the floor's EnterItemEmployeeShopButton in shopping mode:
    /// a row for each of the floor's unlocks with its status, and the purchase of a buyable one.
    /// </summary>
    public class ItemEmployeeShop : MonoBehaviour
    {
        [SerializeField]
        private GameObject window;
        [SerializeField]
        private GameObject rowPrefab;
        [SerializeField]
        private Transform rows;

        private Pool<ItemEmployeeShopRow> rowPool;
        private Floor floor;

        public static ItemEmployeeShop Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
            rowPool = new Pool<ItemEmployeeShopRow>(rowPrefab, rows);
        }

        /// <summary>
        /// Opens the floor's shop (again after a purchase): its Unlock rows with their status.
        /// </summary>
        public void Show(Floor floor)
        {
            this.floor = floor;
            window.SetActive(true);
            rowPool.PutAllToSleep();
            UserDataVersion1 data = UserDataController.Instance.Data;
            foreach (UnlockTableData unlock in UnlockTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery("SELECT * FROM Unlock WHERE FloorIndex == ?", floor.Level.ToString()), true))
            {
                rowPool.WakeUpNext().Fill(unlock, Status(unlock, data.UnlockIDs, data.OfficeWorldDollars));
            }
        }

        public void Hide()
        {
            window.SetActive(false);
        }

        /// <summary>
        /// Owned; else Unavailable until all its PrevIDs are owned; else Unaffordable when the price is above the dollars.
        /// </summary>
        public static EntityStatus Status(UnlockTableData unlock, List<int> ownedIDs, int dollars)
        {
            if (ownedIDs.Contains(unlock.id))
            {
                return EntityStatus.AlreadyOwned;
            }
            if (!unlock.prevIDs.TrueForAll(ownedIDs.Contains))
            {
                return EntityStatus.Unavailable;
            }
            return unlock.price > dollars ? EntityStatus.Unaffordable : EntityStatus.Buyable;
        }

        /// <summary>
        /// Buys the unlock if it is buyable (otherwise nothing happens): it is granted with its tech unlocks, its
        /// unlockables on the floor turn on, and the price is paid, whose setter saves the profile with the unlock.
        /// </summary>
        public void Buy(int unlockID)
        {
            Unlock unlockRow = new Unlock(unlockID);
            UnlockTableData unlock = unlockRow.UnlockData;
            unlockRow.Release();
            UserDataVersion1 data = UserDataController.Instance.Data;
            if (Status(unlock, data.UnlockIDs, data.OfficeWorldDollars) != EntityStatus.Buyable)
            {
                return;
            }

            UnlocksController.Instance.AddUnlockID(unlockID, true);
            foreach (AUnlockable unlockable in floor.Unlockables.FindAll(u => u.Index == unlock.visualIndex))
            {
                unlockable.Unlock(true);
            }
            OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(-unlock.price);
            Show(floor);
        }
    }
}
