/*
 * Drives the office-world customer flow for the session's available missions as coroutines.
 * Arrivals sends each mission's customer to a floor chosen from the owner's avatar ID, with random
 * pauses between customers. Departures sends them away one by one. From Start until destroy it
 * listens for database changes and then refreshes each customer's text a frame later. Every lookup
 * goes through other singletons, so those must exist before these coroutines run.
 */
using dk.Taltalio.Welteza.DB;
using OfficeWorld;
using System.Collections;
using UnityEngine;

namespace OfficeWorld
{
    public class CustomerSpawner : MonoBehaviour
    {
        /// <summary>
        /// flag for if customer animations are playing, there can only be one animation at a time, this is a bit hacky.
        /// </summary>
        private bool animationsPlaying;
        private static CustomerSpawner instance;

        public static CustomerSpawner Instance
        {
            get { return instance; }
        }

        private float arrivalIntervalMin = 0.5f;
        private float arrivalIntervalMax = 2.0f;
        // Use this for initialization
        private void Awake()
        {
            instance = this;
        }

        // Use this for initialization
        void Start()
        {
            DBFactory.OnDatabaseChange += OnDatabaseChange;
        }

        private void OnDestroy()
        {
            instance = null;
            DBFactory.OnDatabaseChange -= OnDatabaseChange;
        }

        public IEnumerator Arrivals()
        {
            // A one-second pause comes before the first customer arrives.
            yield return new WaitForSeconds(1.0f);

            // The loop walks a copy, so changes to the available missions during the waits do not
            // break it, and missions added meanwhile are not seen.
            foreach (AMission m in new System.Collections.Generic.List<AMission>(MissionController.Instance.AvailableMissions(UserDataController.Instance.Data.SessionID)))
            {
                // A mission without a customer is skipped, so the later customers still arrive.
                if(m.Owner == null)
                {
                    Debug.LogError("NO CUSTOMER ON MISSION: " + m.Id + " (someone please fix it, it's so shamefull!!!)");
                    continue;
                }

                Floor floor;
                // A fixed table from avatar ID to floor level: 0 goes to level -1, 1 to 1, and so
                // on up to 11 to 16. Any other ID also goes to -1. Find gives the default value
                // when no floor has the level.
                switch (m.Owner.AvatarID)
                {
                    case 0: floor = FloorsController.Instance.Floors.Find(f => f.Level == -1); break;
                    case 1: floor = FloorsController.Instance.Floors.Find(f => f.Level == 1); break;
                    case 2: floor = FloorsController.Instance.Floors.Find(f => f.Level == 3); break;
                    case 3: floor = FloorsController.Instance.Floors.Find(f => f.Level == 4); break;
                    case 4: floor = FloorsController.Instance.Floors.Find(f => f.Level == 6); break;
                    case 5: floor = FloorsController.Instance.Floors.Find(f => f.Level == 7); break;
                    case 6: floor = FloorsController.Instance.Floors.Find(f => f.Level == 8); break;
                    case 7: floor = FloorsController.Instance.Floors.Find(f => f.Level == 10); break;
                    case 8: floor = FloorsController.Instance.Floors.Find(f => f.Level == 11); break;
                    case 9: floor = FloorsController.Instance.Floors.Find(f => f.Level == 13); break;
                    case 10: floor = FloorsController.Instance.Floors.Find(f => f.Level == 15); break;
                    case 11: floor = FloorsController.Instance.Floors.Find(f => f.Level == 16); break;
                    default: floor = FloorsController.Instance.Floors.Find(f => f.Level == -1); break;
                }
                // Customers are indexed by avatar ID, so every ID in use needs an entry in the
                // customers collection.
                OfficeWorldCustomersController.Instance.OfficeWorldCustomers[m.Owner.AvatarID].Arrive(floor, m);
                // Waits between 0.5 and 2 seconds before the next customer.
                yield return new WaitForSeconds(Random.Range(arrivalIntervalMin, arrivalIntervalMax));
            }

            yield return null;
        }

        public IEnumerator Departures()
        {
            // Unlike Arrivals, this loop walks the live collection, and each departure waits the
            // minimum interval of 0.5 seconds.
            foreach (AMission m in MissionController.Instance.AvailableMissions(UserDataController.Instance.Data.SessionID))
            {
                OfficeWorldCustomer officeWorldCustomer = OfficeWorldCustomersController.Instance.OfficeWorldCustomers[m.Owner.AvatarID];
                GoToSleepButton.Instance.DepartWithoutTrading(officeWorldCustomer);
                officeWorldCustomer.Depart();
                yield return new WaitForSeconds(arrivalIntervalMin);
            }

            yield return null;
        }

        private void OnDatabaseChange()
        {
            // The refresh runs in a coroutine rather than inside the change event.
            StartCoroutine("UpdateText");
        }

        private IEnumerator UpdateText()
        {
            // Waiting one frame makes the text update run after the change event has finished.
            yield return null;
            // Before the day's missions exist (a language set at the first start) there is no list.
            if (MissionController.Instance.AvailableMissions(UserDataController.Instance.Data.SessionID) == null)
                yield break;
            foreach (AMission m in MissionController.Instance.AvailableMissions(UserDataController.Instance.Data.SessionID))
            {
                OfficeWorldCustomersController.Instance.OfficeWorldCustomers[m.Owner.AvatarID].UpdateText(m);
            }
        }
    }
}
