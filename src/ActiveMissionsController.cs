/*
 * Tracks which missions are in progress in each trading session, keyed by session ID, and moves
 * each newly active mission out of MissionController's available list for that session. Other code
 * reaches it through the static Instance, which each Awake sets to the newest component. A
 * session's list is created on its first add, so a lookup for an unseen session returns null.
 * Clearing one session empties its list but keeps the key.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActiveMissionsController : MonoBehaviour
{
    [SerializeField]
    private bool debug = default;

    private static ActiveMissionsController instance;
    private Dictionary<string, List<AMission>> currentlyActiveMissions = new Dictionary<string, List<AMission>>();

    public static ActiveMissionsController Instance { get { return instance; } }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// A duplicate add only logs a warning and keeps a single entry. The removal from the available
    /// list below still runs, so a second call warns from both checks.
    /// </summary>
    public void AddMissionToCurrentlyActiveMissions(string sessionID, AMission mission)
    {
        if(!currentlyActiveMissions.ContainsKey(sessionID))
        {
            currentlyActiveMissions.Add(sessionID, new List<AMission>());
        }
        if (!currentlyActiveMissions[sessionID].Contains(mission))
        {
            currentlyActiveMissions[sessionID].Add(mission);            
        }
        else
        {
            Debug.LogWarning("Trying to add currently active mission again!");
        }

        if (MissionController.Instance.AvailableMissions(sessionID).Contains(mission))
        {
            MissionController.Instance.AvailableMissions(sessionID).Remove(mission);           
        }
        else
        {
            Debug.LogWarning("Trying to remove mission " + mission.Id + " from availableMissions, but it's not there!");
        }

        if (debug)
        {
            string message = mission.Id + " (" + mission.Owner.FullName + ") added to ActiveMissions. So now it's: ";
            foreach (var missionInActiveMissions in currentlyActiveMissions[sessionID])
            {
                message += missionInActiveMissions.Id + " (" + missionInActiveMissions.Owner.FullName + "), ";
            }
            Debug.Log(message);

        }
    }

    /// <summary>
    /// The list is looked up by the mission's own SessionID. If that session never had a mission
    /// added, the call does nothing, not even log.
    /// </summary>
    public void RemoveMissionFromCurrentlyActiveMissions(AMission mission)
    {
        if (currentlyActiveMissions.ContainsKey(mission.SessionID))
        {
            if (currentlyActiveMissions[mission.SessionID].Contains(mission))
            {
                currentlyActiveMissions[mission.SessionID].Remove(mission);
            }
            else
            {
                Debug.LogWarning("Trying to remove mission " + mission.Id + " from currently active missions, but it's not there!");
            }

            if (debug)
            {
                string message = mission.Id + " (" + mission.Owner.FullName + ") removed freom ActiveMissions. So now it's: ";
                foreach (var missionInActiveMissions in currentlyActiveMissions[mission.SessionID])
                {
                    message += missionInActiveMissions.Id + " (" + missionInActiveMissions.Owner.FullName + "), ";
                }
                Debug.Log(message);
            }
        }
    }

    public void ClearCurrentlyActiveMissions()
    {
        currentlyActiveMissions.Clear();

        if (debug)
        {
            Debug.Log("ActiveMissions cleared");
        }
    }

    public void ClearCurrentlyActiveMissions(string sessionID)
    {
        if (currentlyActiveMissions.ContainsKey(sessionID))
        {
            currentlyActiveMissions[sessionID].Clear();

            if (debug)
            {
                Debug.Log("ActiveMissions cleared");
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself, not a copy, so callers that add or remove items change the
    /// tracked state.
    /// </summary>
    public List<AMission> CurrentlyActiveMissions(string sessionID)
    {
        if (currentlyActiveMissions.ContainsKey(sessionID))
        {
            return currentlyActiveMissions[sessionID];
        }

        return null;
    }

    /// <summary>
    /// Builds a new list holding every session's missions. Changing it does not touch the stored
    /// lists.
    /// </summary>
    public List<AMission> CurrentlyActiveMissions()
    {
        List<AMission> rtn = new List<AMission>();
        foreach (var x in currentlyActiveMissions)
        {
            rtn.AddRange(x.Value);
        }

        return rtn;
    }
}
