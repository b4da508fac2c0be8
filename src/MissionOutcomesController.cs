using GameAnalyticsSDK;
using System.Collections.Generic;
using UnityEngine;

public class MissionOutcomesController : MonoBehaviour
{
    [SerializeField]
    private bool debug;

    private static MissionOutcomesController instance;
    /// <summary>
    /// Keyed by mission instance. Each mission can be held only once until Evaluate removes it.
    /// </summary>
    private Dictionary<AMission, Outcome> missionOutcomes = new Dictionary<AMission, Outcome>();

    public static MissionOutcomesController Instance
    {
        get { return instance; }
    }

    // Use this for initialization
    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Adds a mission and the mission's outcome to the dictionary missionOutcomes that is later evaluated in the method Evaluate()
    /// </summary>
    /// <param name="mission">AMission</param>
    /// <param name="outcome">Outcome</param>
    public void AddMissionOutcome(AMission mission, Outcome outcome)
    {
        missionOutcomes.Add(mission, outcome);
        MissionController.Instance.EvaluateUI(outcome.OutcomeType, mission);

        if (debug)
        {
            string message = mission.Id + " (" + mission.Owner.FullName + ") added to MissionOutcomes. So now it's: ";
            foreach (AMission missionInOutcomes in missionOutcomes.Keys)
            {
                message += missionInOutcomes.Id + " (" + missionInOutcomes.Owner.FullName + "), ";
            }
            Debug.Log(message);
        }
    }

    /// <summary>
    /// Evaluate the outcome of the mission, adds office world dollars and reputation change to the user and removes mission form the missionOutcomes Dictionary
    /// </summary>
    /// <param name="mission">AMission</param>
    public void Evaluate(AMission mission)
    {
        int officeWorldDollars = missionOutcomes[mission].OfficeWorldDollarsChange;
        int reputation = missionOutcomes[mission].ReputationChange;

        // GameAnalytics Office World Dollars Tracking
        if (officeWorldDollars > 0)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "tradicoins", officeWorldDollars, "mission", mission.Id.ToString());
        }

        // GameAnalytics reputation Tracking
        if (reputation > 0)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "reputation", reputation, "mission", mission.Id.ToString());
        }
        // Negative reputation is reported as a sink with its signed value.
        if (reputation < 0)
        {
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "reputation", reputation, "mission", mission.Id.ToString());
        }

        // Both controllers are called even when the change is zero.
        OfficeWorldDollarsController.Instance.AddToOfficeWorldDollars(officeWorldDollars, true);
        ReputationController.Instance.AddToReputation(reputation, true);

        missionOutcomes.Remove(mission);
        mission.Release();

        if (debug)
        {
            string message = mission.Id + " (" + mission.Owner.FullName + ") removed from MissionOutcomes. So now it's: ";
            foreach (AMission missionInOutcomes in missionOutcomes.Keys)
            {
                message += missionInOutcomes.Id + " (" + missionInOutcomes.Owner.FullName + "), ";
            }
            Debug.Log(message);
        }
    }

    public Dictionary<AMission, Outcome> MissionOutcomes
    {
        get { return missionOutcomes; }
    }
}
