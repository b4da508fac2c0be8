/*
 * Owns the list of floors and switches the office between normal and shopping mode. Initialize
 * registers the singleton and starts a coroutine that initializes each floor's unlockables one
 * frame apart while advancing the title screen's progress. Entering shopping mode notifies
 * listeners, clears the selection, shows shop buttons on floors the player's level has reached and
 * hides customers. Exiting reverses this and, while the intro tutorial is unfinished, moves it on
 * and opens the market.
 */
using dk.Taltalio.Welteza.DB;
using OfficeWorld.Unlockable;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace OfficeWorld
{
    public class FloorsController : MonoBehaviour
    {
        [SerializeField] private List<Floor> floors;
        [SerializeField] private SelectionController officeWorldSelectionController;

        public delegate void OnEnterShoppingModeDelegate();
        public event OnEnterShoppingModeDelegate OnEnterShoppingMode;
        public delegate void OnExitShoppingModeDelegate();
        public event OnExitShoppingModeDelegate OnExitShoppingMode;

        public List<Floor> Floors
        {
            get
            {
                return floors;
            }
        }

        private static FloorsController instance;
        public static FloorsController Instance
        {
            get
            {
                return instance;
            }
        }

        public void Initialize()
        {
            instance = this;

            StartCoroutine(InitializeAllUnlockables());
        }
        public void EnterShoppingMode()
        {
            // The null check skips the call when no handler is subscribed, since invoking an empty
            // event would throw.
            if (OnEnterShoppingMode != null)
            {
                OnEnterShoppingMode.Invoke();
            }

            officeWorldSelectionController.EmptyCurrentlySelected();

            ActivateItemEmployeeShopButtons();

            foreach (OfficeWorldCustomer customer in OfficeWorldCustomersController.Instance.OfficeWorldCustomers)
            {
                customer.Hide();
            }

            TutorialController.Instance.FinishAndEnterNext(9);
        }
        public void ActivateItemEmployeeShopButtons()
        {
            // Every level returned must have a Floor with that Level in the list, because Find
            // returns null otherwise and the call on it throws.
            string query = "SELECT * FROM OfficeFloor" +
                " WHERE ID <= " + UserDataController.Instance.Data.Level;

            List<OfficeFloorTableData> officeFloorTableData = OfficeFloorTableData.StringDictionaryToTableData(DBController.Instance.DBConnectorWorld.SendQuery(query), true);

            foreach (OfficeFloorTableData officeFloor in officeFloorTableData)
            {
                floors.Find(f => f.Level == officeFloor.level).ShowEnterItemEmployeeShopButton();
            }

            // While the tutorial is on and not completed, the level 0 floor's button is hidden
            // again after being shown.
            if (!TutorialController.Instance.IsCompleted && TutorialController.Instance.IsOn)
            {
                floors.Find(f => f.Level == 0).HideEnterItemEmployeeShopButton();
            }
        }
        public void ExitShoppingMode()
        {
            if (OnExitShoppingMode != null)
            {
                OnExitShoppingMode.Invoke();
            }

            DeactivateItemEmployeeShopButtons();

            foreach (OfficeWorldCustomer customer in OfficeWorldCustomersController.Instance.OfficeWorldCustomers)
            {
                customer.Show();
            }
            // This branch runs until IntroTutorial15 has been taken, closing step 14 and opening
            // the market.
            if (!TutorialController.Instance.HasTutorialBeenTaken("IntroTutorial15"))
            {
                TutorialController.Instance.FinishTutorial("IntroTutorial14");
                TutorialController.Instance.EnterTutorialIfNotAlreadyTaken("IntroTutorial15");
                LittleTradersGame.Instance.OpenMarket();
            }
        }
        public void DeactivateItemEmployeeShopButtons()
        {
            foreach (Floor floor in floors)
            {
                floor.HideEnterItemEmployeeShopButton();
            }
        }
        public IEnumerator InitializeAllUnlockables()
        {
            // Waiting one frame first, then one per floor, spreads the database work across
            // frames; Progress is called once more than the floor count.
            yield return null;
            TitleScreenController.Instance.Progress();
            foreach (Floor floor in floors)
            {
                floor.InitializeUnlockables();
                TitleScreenController.Instance.Progress();
                yield return null;
            }
        }
    }
}
