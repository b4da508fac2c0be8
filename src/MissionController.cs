/*
 * Keeps per-session lists of available missions behind a MonoBehaviour singleton. The current
 * session's list is rebuilt from story missions in the English scenario database plus generated
 * generic missions for the player's known customers. Challenge missions are added per battle seed
 * whenever the battle controller updates. EvaluateUI keeps a cool-down counter in user data that
 * holds story missions back until enough generic missions have been played. Missions dropped when
 * a list is rebuilt are released, and all of them are released on destroy.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

public class MissionController : MonoBehaviour
{
    [SerializeField] private bool debug = false;

    /// <summary>
    /// Keyed by session ID for the player's own session and by battle seed for challenge missions.
    /// </summary>
    private Dictionary<string, List<AMission>> availableMissions = new Dictionary<string, List<AMission>>();

    [SerializeField]
    private int maxAvailableMissions = 40;
    [SerializeField]
    private float storyMissionCoolDown = 3;
    /// <summary>
    /// -1 means story missions may be offered; 0 up to storyMissionCoolDown counts the generic
    /// missions played since the last story mission.
    /// </summary>
    private int missionsStarted = -1;
    private IDBConnector dbConnector;

    private ProceduralGenericMissionGenerator genericMissionGenerator;

    private static MissionController instance;

    public static MissionController Instance
    {
        get { return instance; }
    }

    public void Awake()
    {
        instance = this;
        // Story missions are always read from the English scenario database, whatever the user's
        // language.
        dbConnector = DBFactory.GetConnector(false, true, DBType.SQLite, SessionData.scenarioID + "_" + Language.English);
        genericMissionGenerator = new ProceduralGenericMissionGenerator();
    }

	void Start()
	{
		// Subscribed in Start, so TradiBattlesController.Instance must already be set; OnDestroy
		// removes the handler.
		TradiBattlesController.Instance.OnUpdated += CalculateAvailableChallengeMissions;
	}

	public void OnDestroy()
	{
		TradiBattlesController.Instance.OnUpdated -= CalculateAvailableChallengeMissions;
        dbConnector.Disconnect();
		foreach (List<AMission> _missions in availableMissions.Values)
			_missions.ForEach(m => m.Release());
		availableMissions.Clear();
		genericMissionGenerator = null;
        instance = null;
    }

    public void CalculateAvailableChallengeMissions()
    {
		Debug.Log("CalculateAvailableChallengeMissions");
        foreach (TradiBattleResponseData _event in TradiBattlesController.Instance.YourTurn)
        {
            // A seed that is already present keeps its mission, so repeated updates do not
            // duplicate challenges. The seed also serves as the mission's session ID.
            if (!availableMissions.ContainsKey(_event.Seed))
            {
                availableMissions.Add(_event.Seed, new List<AMission>());
                availableMissions[_event.Seed].Add(new ChallengeMission(0, _event.Seed, _event.BattleData.Bet, _event.BattleData.Bet, _event.OpponentID, _event.BattleData.Stocks));
            }
        }
    }

    public void CalculateAvailableMissions()
    {
        // The current session's list is rebuilt from scratch on every call; the missions it drops
        // are released.
        if (!availableMissions.ContainsKey(UserDataController.Instance.Data.SessionID))
            availableMissions.Add(UserDataController.Instance.Data.SessionID, new List<AMission>());
        availableMissions[UserDataController.Instance.Data.SessionID].ForEach(m => m.Release());
        availableMissions[UserDataController.Instance.Data.SessionID].Clear();

        // Loaded from user data so the cool-down survives restarts. Story missions are only
        // queried while it is negative.
        missionsStarted = UserDataController.Instance.Data.GenericMissionsSinceLastStoryMission;

        List<int> _unlocks = UserDataController.Instance.Data.UnlockIDs;

        List<int> _playedMissions = UserDataController.Instance.Data.StoryMissionIDs;
        if (debug)
        {
            foreach (int _missionID in _playedMissions)
            {
                Debug.Log("Previously played story mission with id " + _missionID);
            }
        }
        List<StoryMissionTableData> _storyMissions = new List<StoryMissionTableData>();
        if (missionsStarted < 0)
        {
            _storyMissions = ParseAvailableStoryMissionsFromDB(_unlocks, _playedMissions);
            if (debug)
            {
                Debug.Log("Received available story missions " + _storyMissions.Count);
                foreach (StoryMissionTableData _mission in _storyMissions)
                {
                    Debug.Log("Received available story mission with ID " + _mission.id + " for customer with ID " + _mission.customerID);
                }
            }
        }
        else if (debug)
        {
            Debug.Log("Cool down for story mission is in progress " + missionsStarted + " - " + storyMissionCoolDown + " " + (missionsStarted >= storyMissionCoolDown));
        }
        List<int> _customers = new List<int>();
        // Ensure story missions are added
        foreach (StoryMissionTableData _mission in _storyMissions)
        {
            // Allows at most one story mission per customer, up to maxAvailableMissions missions in
            // the session.
            if (!_customers.Contains(_mission.customerID)
                && availableMissions[UserDataController.Instance.Data.SessionID].Count < maxAvailableMissions)
            {
                // The story customer is added to the player's known customers, so it also counts
                // toward the loop limit below.
                availableMissions[UserDataController.Instance.Data.SessionID].Add(new StoryMission(_mission.id, UserDataController.Instance.Data.SessionID));
                _customers.Add(_mission.customerID);
                if (!UserDataController.Instance.Data.CustomersIDs.Contains(_mission.customerID))
                {
                    UserDataController.Instance.Data.CustomersIDs.Add(_mission.customerID);
                }
            }
        }
        // Fill the rest with generated missions
        // 1. take all the customers we know
        // 2. take from the list of the customers the ones that we don't have a story mission for
        // 3. pick at random one of the remaining customers and create a generic mission
        while (availableMissions[UserDataController.Instance.Data.SessionID].Count < maxAvailableMissions
            && _customers.Count < UserDataController.Instance.Data.CustomersIDs.Count)
        {
            // Each pass uses a customer not used yet. The loop ends when every known customer has
            // a mission or the list reaches maxAvailableMissions, and with no known customers no
            // generic missions are made.
            var _remainingCandidates = UserDataController.Instance.Data.CustomersIDs.Except(_customers).ToList();

            // Integer Random.Range excludes its upper bound, so any remaining index can be drawn.
            // With two story missions in the list, generic IDs run -2, -3 and so on; with none,
            // the first is 0.
            int _randomCustomer = _remainingCandidates[UnityEngine.Random.Range(0, _remainingCandidates.Count)];
            // Generic missions get non-positive IDs based on the session's current mission count.
            availableMissions[UserDataController.Instance.Data.SessionID].Add(genericMissionGenerator.GenerateMission(-(availableMissions[UserDataController.Instance.Data.SessionID].Count), _randomCustomer));
            _customers.Add(_randomCustomer);
        }
        if (debug)
        {
            foreach (AMission _mission in AvailableMissions(UserDataController.Instance.Data.SessionID))
            {
                Debug.Log("Available mission " + _mission.Type + " customer: " + _mission.Owner.FullName + _mission.Owner.AvatarID);
            }
        }
        Debug.Log("end calculete mission");
    }

    private List<StoryMissionTableData> ParseAvailableStoryMissionsFromDB(List<int> unlocks, List<int> playedMissions)
    {
        // Joins three groups with AND: exclude played IDs; require empty UnlockIDs or a LIKE match
        // on any owned unlock; require empty PrevMessionsIDs or a LIKE match on any played
        // mission. Played [3, 7] starts the clause as "( ID != '3' AND  ID != '7') AND ...".
        string _query = "SELECT ID, CustomerID, UnlockIDs, PrevMessionsIDs FROM StoryMission WHERE ";
        if (playedMissions != null && playedMissions.Count != 0)
        {
            _query += "(";
            foreach (int _playedMissionID in playedMissions)
            {
                _query += " ID != '" + _playedMissionID + "' AND ";
            }
            // Drops the trailing " AND " (five characters) left by the last exclusion.
            _query = _query.Substring(0, _query.Length - 5);
            _query += ") AND ";
        }

        _query += "((UnlockIDs IS NULL OR LTRIM(RTRIM(UnlockIDs)) == '') ";
        if (unlocks != null && unlocks.Count != 0)
        {
            foreach (int _unlockID in unlocks)
            {
                // LIKE matches substrings, so '%2%' also matches a list holding 12. The query only
                // narrows the rows, and RefineQueryResult does the exact check.
                _query += " OR (UnlockIDs LIKE '%" + _unlockID + "%') ";
            }
        }
        _query += ") AND ";
        _query += "((PrevMessionsIDs IS NULL OR LTRIM(RTRIM(PrevMessionsIDs)) == '') ";
        if (playedMissions != null && playedMissions.Count != 0)
        {
            foreach (int _playedMissionID in playedMissions)
            {
                _query += " OR (PrevMessionsIDs LIKE '%" + _playedMissionID + "%') ";
            }
        }
        _query += ") ";
        // Because the order is random, which story mission a customer gets in
        // CalculateAvailableMissions can vary between calls.
        _query += "ORDER BY RANDOM() ";
        if (debug)
            Debug.Log(_query);

        return RefineQueryResult(StoryMissionTableData.StringDictionaryToTableData(dbConnector.SendQuery(_query), false), unlocks, playedMissions);
    }


    /// <summary>
    /// Keeps a mission only if every unlock ID it lists is owned and every previous mission it
    /// lists has been played. Lists [2, 5] with owned [2] is removed, and a null requiredMissions
    /// skips the second check. Removal waits until after the loop because the list is being
    /// enumerated.
    /// </summary>
    private List<StoryMissionTableData> RefineQueryResult(List<StoryMissionTableData> missions, List<int> unlocks, List<int> requiredMissions)
    {        
        List<StoryMissionTableData> _toRemove = new List<StoryMissionTableData>();
        foreach (StoryMissionTableData _mission in missions)
        {
            bool _shouldPass = true;
            foreach (int _unlockID in _mission.unlockIDs)
            {
                if (!unlocks.Contains(_unlockID))
                {
                    _shouldPass = false;
                    _toRemove.Add(_mission);
                    break;
                }
            }
            if (_shouldPass && requiredMissions != null)
            {
                foreach (int _missionID in _mission.previousMissions)
                {
                    if (!requiredMissions.Contains(_missionID))
                    {
                        _shouldPass = false;
                        _toRemove.Add(_mission);
                        break;
                    } 
                }
            }
        }
        foreach (StoryMissionTableData _toRemoveMission in _toRemove)
        {
            missions.Remove(_toRemoveMission);
        }        
        return missions;
    }

    private string SessionIDFromMission(AMission mission)
    {
        // Returns the key of the first list holding this exact instance, or "UNKOWN" when none
        // does.
        foreach (var item in availableMissions)
        {
            if (item.Value.Exists(x => x == mission)) { return item.Key; }
        }
        return "UNKOWN";
    }

    public void EvaluateUI(OutcomeType outcomeType, AMission mission)
    {        
        bool _startCoolDown = false;
        bool _isGeneric = false;
        // Challenge outcomes return early and never touch the cool-down counter.
        if (mission.Type == "Generic")
        {
            _isGeneric = true;
        }
        else if (mission.Type == "Story")
        {
            _startCoolDown = true;
            UserDataController.Instance.Data.StoryMissionIDs.Add(mission.Id);
        }
        else if (mission.Type == "Challenge")
        {
            // A challenge's session ID is its seed key, found by searching the lists.
            string _sessionID = SessionIDFromMission(mission);
            ActiveChallengeData _data = ActiveChallengeController.Instance.ActiveChallengeData(_sessionID);
            if (_data == null)
            {
                Debug.LogError("Challenge data not found. Session ID - " + _sessionID + ", mission ID - " + mission.Id);
            }
            return;
        }

		// With storyMissionCoolDown 3, a story mission sets the counter to 0 and generic missions
		// raise it to 1, 2, 3. Reaching 3 sets it to -1 so story missions are queried again; a
		// cool-down of 0 goes straight to -1.
		if (_startCoolDown)
		{
			missionsStarted = 0;
			if (storyMissionCoolDown == 0)
				missionsStarted = -1;
		}
		else if (_isGeneric)
		{
			// A counter of -1 is left as it is, so generic missions played while story missions
			// are open do not start a new cool-down.
			if (missionsStarted < storyMissionCoolDown && missionsStarted >= 0)
				missionsStarted += 1;

			if (missionsStarted >= storyMissionCoolDown)
				missionsStarted = -1;
		}
		// Story, generic and any other non-challenge type get here; other types write the counter
		// back unchanged.
		UserDataController.Instance.Data.GenericMissionsSinceLastStoryMission = missionsStarted;
	}


    public List<StockTableData> GetStocksFromAvailableMissions(string sessionID)
    {
        // Null when the market has no stock dictionary for the session. Otherwise it holds the
        // stocks of the session's available missions, each once, skipping IDs for which GetStock
        // returns null.
        StockDictionary _stocksDictionary = MarketController.Instance.StockDictionary(sessionID);
        if (_stocksDictionary == null)
            return null;

        List<StockTableData> _stocks = new List<StockTableData>();
        // A session without a list gives an empty result rather than null.
        foreach (AMission _mission in AvailableMissions(sessionID) ?? new List<AMission>())
        {
			foreach (string _stockID in _mission.Owner.StockIDs)
			{
                StockTableData _stock = _stocksDictionary.GetStock(_stockID);
				if (!_stocks.Contains(_stock) && _stock != null)
				{
					_stocks.Add(_stock);
				}
			}
        }
        return _stocks;
    }

    public List<StockTableData> GetStocksFromAllMissions(string sessionID)
    {
        StockDictionary _stocksDictionary = MarketController.Instance.StockDictionary(sessionID);
        if (_stocksDictionary == null)
            return null;

        List<StockTableData> _stocks = new List<StockTableData>();
        // Active missions come first, then available ones. Stocks are deduplicated with Contains
        // and kept in first-seen order.
        List<AMission> _missions = new List<AMission>(ActiveMissionsController.Instance.CurrentlyActiveMissions(sessionID));
        List<AMission> _availableMissions = AvailableMissions(sessionID);
        if (_availableMissions != null && _availableMissions.Count > 0)
            _missions.AddRange(_availableMissions);
        foreach (AMission _mission in _missions)
        {
            foreach (string _stockID in _mission.Owner.StockIDs)
            {
                StockTableData _stock = _stocksDictionary.GetStock(_stockID);
                if (!_stocks.Contains(_stock))
                {
                    _stocks.Add(_stock);
                }
            }
        }
        return _stocks;
    }

    /// <summary>
    /// Returns the available missions for the given session.
    /// </summary>
    /// <returns>Returns the available missions of the session defined by <b><c>sessionID</c></b>. If no available missions are found it returns <b><c>null</c></b>.</returns>
    public List<AMission> AvailableMissions(string sessionID)
    {
        if (availableMissions.ContainsKey(sessionID))
            return availableMissions[sessionID];
        return null;
    }

    /// <summary>
    /// Null when the session has no list or an empty one.
    /// </summary>
    public AMission FirstAvailableMission(string sessionID)
    {
        if (availableMissions.ContainsKey(sessionID) && availableMissions[sessionID].Count > 0)
            return availableMissions[sessionID][0];
        return null;
    }

    public List<AMission> AvailableChallengeModeMissions()
    {
        List<AMission> _availableMissions = new List<AMission>();
        foreach (var _item in availableMissions)
        {
            // Every list except the current session's is returned, which covers the challenge
            // missions keyed by battle seed.
            if (_item.Key != UserDataController.Instance.Data.SessionID)
                _availableMissions.AddRange(_item.Value);
        }
        return _availableMissions;
    }
}
