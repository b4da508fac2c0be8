/* Script to backup the frequently updated market data from Sqlite to the backend.
 * Currently this script backs up the Price, RaisedNews, WeltezaMission and WeltezaReward tables.
 * - Rows are read in chunks of 50 entries at a time until an empty chunk is received
 * - The tables are compacted by running VACUUM before they are read
 * - Specific columns from the rows are joined in order into a comma separated string
 * - Datetime is turned into a string using the session date format
 */

using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;
using GameSparks.Api.Requests;
using dk.Taltalio.WeltezaServers;

/// <summary>
/// Backs up the session's market tables to the backend as lists of comma separated strings, one
/// string per row, sent in a single log event.
/// </summary>
public class BackEndMarketDataSaver : MonoBehaviour
{
    [SerializeField] private bool debug = false;  

    private bool isSaving             = false;
    /// <summary>
    /// Set when Save is called during an upload, so one more full save runs after the current one
    /// succeeds instead of running two uploads at once.
    /// </summary>
    private bool shouldSaveAgainAfterThisSave = false;

    /// <summary>
    /// Seconds to wait before a save that the backend answered with an error is sent again.
    /// </summary>
    private const float retryDelay = 10;

    protected IDBConnector dbConnectorMarket;

    // Use this for initialization
    void Awake()
    {
        Instance                      = this;
        dbConnectorMarket             = DBFactory.GetConnector(false, false, DBType.SQLite, "MarketState");
    }

    void OnDestroy()
    {
        Instance                      = null;
        dbConnectorMarket.Disconnect();
    }

    public static BackEndMarketDataSaver Instance { get; private set; }

    /// <summary>
    /// Calls made while an upload is in flight are folded into a single follow-up save, however
    /// many arrive.
    /// </summary>
    public void Save()
    { 
        if (isSaving)
        {
            shouldSaveAgainAfterThisSave = true;
            return;
        }

        isSaving = true;
        DoSave();
    }


    /// <summary>
    /// Does nothing unless the user is registered and logged in; isSaving is cleared in that case
    /// so later saves are not blocked.
    /// </summary>
    private void DoSave()
    {
        if (!UserDataController.Instance.IsUserRegistered || !UserDataController.Instance.IsUserLoggedIn)
        {
            isSaving = false;
            return;
        }

        // All four tables are read before the request is built, so one request holds a consistent
        // snapshot of what was in the database at this moment.
        var stockQueries = PricesToString();
        var newsQuery = RaisedNewsToString();
        var missionQueries = WeltezaMissionString();
        var rewardQueries = WeltezaRewardString();

        GameSparks.Core.GSRequestData requestData = new GameSparks.Core.GSRequestData();
        requestData.AddString("gameSparksID", UserDataController.Instance.Data.GameSparksID);
        requestData.AddStringList("price", stockQueries);
        requestData.AddStringList("raisedNews", newsQuery);
        requestData.AddStringList("weltezaMission", missionQueries);
        requestData.AddStringList("weltezaReward", rewardQueries);

        new LogEventRequest().SetEventKey(EGameSparksLogEvent.SaveMarketData.ToString()).SetEventAttribute("marketData", requestData.JSON).Send((response) =>
            {
                if (!response.HasErrors)
                {
                    if (debug)
                        Debug.Log("Data saved successfully to backend!");

                    // The follow-up save re-reads the tables, so it picks up any rows written
                    // while the previous upload was running.
                    if (shouldSaveAgainAfterThisSave)
                    {
                        shouldSaveAgainAfterThisSave = false;
                        DoSave();
                    }
                    else
                    {
                        isSaving = false;
                    }
                }
                else
                {
                    // On error the save is retried with freshly read data after retryDelay, and
                    // isSaving stays true meanwhile; there is no retry limit.
                    StartCoroutine(SaveAgainAfterDelay());
                }
            });
    }

    private IEnumerator SaveAgainAfterDelay()
    {
        yield return new WaitForSeconds(retryDelay);
        DoSave();
    }


    private List<String> PricesToString()
    {
        if (debug)
            Debug.Log("MAKE PRICE QUERIES");

        List<String> queries = new List<String>();

        // Without the user controller no session ID is known, so an empty price list is sent.
        if (UserDataController.Instance != null)
        {
           dbConnectorMarket.Execute("VACUUM");

            // Paging starts at 1 because the first query already returned rows 0 to 49; with
            // offset 1 the next query is "LIMIT 50, 50", with offset 2 it is "LIMIT 100, 50".
            int offset = 1;
            // Only the prices at a single timestamp are backed up, the earliest kept day as found
            // by GetEarliestPriceTimeInDB.
            DateTime earliestTime = GetEarliestPriceTimeInDB();
            Debug.Log("EARLIEST DATE " + earliestTime);

            // Returns a chunck of 50 entries from the db
            var data = PriceTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery("SELECT * FROM Price WHERE SessionID == '" + EscapeSqlValue(UserDataController.Instance.Data.SessionID) + "' AND Time == '" + earliestTime.ToString(SessionData.dateFormat) + "' ORDER BY Time ASC LIMIT " + 50), true);

            while (data != null && data.Count > 0)
                // While the data buffer is not empty, proceed with this loop.
            {
                foreach (var entry in data)
                {
                    string query;
                    // Row format is stockID,time,openingPrice, with the time in the session date
                    // format.
                    query = entry.stockID + ",";
                    query += entry.time.ToString(SessionData.dateFormat) + ",";
                    query += entry.openingPrice;

                    if (debug)
                        Debug.Log("Query " + query);

                    queries.Add(query);
                }

                // Returns a chunck of 50 entries from the db, offset by 50*offset, where offset increments for every loop
                data = PriceTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery("SELECT * FROM Price WHERE SessionID == '" + EscapeSqlValue(UserDataController.Instance.Data.SessionID) + "' AND Time == '" + earliestTime.ToString(SessionData.dateFormat) +"' ORDER BY Time ASC LIMIT " + (offset * 50) + ", " + 50), true);
                offset++;
            }
        }
        else
            Debug.LogWarning("Can not save data to GS, UserDataController is null");

        return queries;
    }

    private List<String> RaisedNewsToString()
    {
        if (debug)
            Debug.Log("MAKE RAISED EVENTS QUERIES");
        
        List<String> queries = new List<String>();

        dbConnectorMarket.Execute("VACUUM");

        // Same paging scheme as the price loop: the first chunk is rows 0 to 49, and each later
        // query skips offset * 50 rows.
        int offset = 1;

        //Returns a chuck of 50 entries from the db, starts from 0 every time.
        var data = RaisedNewsTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery("SELECT * FROM RaisedNews ORDER BY InfluenceTime ASC LIMIT " + 50), true);

        while (data != null && data.Count > 0)
        // While the data buffer is not empty, proceed with this loop.
        {
            foreach (var entry in data)
            {                
                string query;
                // Row format is
                // sessionID,stockID,groupID,type,influenceTime,raisedTime,volume,durationH,function.
                // Values are joined as they are, so a comma inside any value shifts the fields on
                // the receiving side.
                query  = entry.sessionID + ",";
                query += entry.stockID + ",";
                query += entry.groupID + ",";
                query += entry.type + ",";
                query += entry.influenceTime.ToString(SessionData.dateFormat) + ",";
                query += entry.raisedTime.ToString(SessionData.dateFormat) + ",";
                query += entry.volume + ",";
                query += entry.durationH + ",";
                query += entry.function;

                if (debug)
                    Debug.Log("Query " + query);

                queries.Add(query);

            }

            // Returns a chunck of 50 entries from the db
            data = RaisedNewsTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery("SELECT * FROM RaisedNews ORDER BY InfluenceTime ASC LIMIT " + (offset * 50) + ", " + 50), true);
            offset++;
        }

        return queries;
    }

    private List<String> WeltezaMissionString()
    {
        if (debug)
            Debug.Log("MAKE WELTEZA MISSION QUERIES");

        List<String> queries = new List<String>();

        dbConnectorMarket.Execute("VACUUM");

        // Paging through missions, ordered by ID so the row order stays the same between chunks.
        int offset = 1;

        //Returns a chuck of 50 entries from the db, starts from 0 every time.
        var data = WeltezaMissionTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery("SELECT * FROM WeltezaMission ORDER BY ID ASC LIMIT " + 50), true);

        while (data != null && data.Count > 0)
        // While the data buffer is not empty, proceed with this loop.
        {
            foreach (var entry in data)
            {
                string query;
                // Row format is id,logo,title,description,expires; title and description are free
                // text, so they are escaped (Uri.EscapeDataString) to keep their commas in one field.
                query = entry.id + ",";
                query += entry.logo + ",";
                query += Uri.EscapeDataString(entry.title) + ",";
                query += Uri.EscapeDataString(entry.description) + ",";
                query += entry.expires;


                if (debug)
                    Debug.Log("Query " + query);

                queries.Add(query);

            }

            // Returns a chunck of 50 entries from the db
            data = WeltezaMissionTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery("SELECT * FROM WeltezaMission ORDER BY ID ASC LIMIT " + (offset * 50) + ", " + 50), true);
            offset++;
        }

        return queries;
    }

    private List<String> WeltezaRewardString()
    {
        if (debug)
            Debug.Log("MAKE WELTEZA REWARD QUERIES");

        List<String> queries = new List<String>();

        dbConnectorMarket.Execute("VACUUM");

        // Paging through rewards, ordered by MissionID.
        int offset = 1;

        //Returns a chuck of 50 entries from the db, starts from 0 every time.
        var data = WeltezaRewardTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery("SELECT * FROM WeltezaReward ORDER BY MissionID ASC LIMIT " + 50), true);

        while (data != null && data.Count > 0)
        // While the data buffer is not empty, proceed with this loop.
        {
            foreach (var entry in data)
            {
                string query;
                // Row format is missionID,type,amount.
                query = entry.missionID + ",";
                query += entry.type + ",";
                query += entry.amount;


                if (debug)
                    Debug.Log("Query " + query);

                queries.Add(query);

            }

            // Returns a chunck of 50 entries from the db
            data = WeltezaRewardTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery("SELECT * FROM WeltezaReward ORDER BY MissionID ASC LIMIT " + (offset * 50) + ", " + 50), true);
            offset++;
        }

        return queries;
    }

    /// <summary>
    /// Starts at 08:00 on the day persistNumberOfDays before the user's current date, then steps
    /// forward one day at a time, persistNumberOfDays + 1 checks in all, until a stored price time
    /// matches exactly. For example, with the current date the 10th and 3 days kept, it tries 08:00
    /// on the 7th, 8th, 9th and 10th.
    /// </summary>
    private DateTime GetEarliestPriceTimeInDB()
    {
        DateTime earliestTime = UserDataController.Instance.Data.DateTime.AddDays(-SessionData.persistNumberOfDays);
        earliestTime = new DateTime(earliestTime.Year, earliestTime.Month, earliestTime.Day, 8, 0, 0, 0);

        List<PriceTableData> result = PriceTableData.StringDictionaryToTableData(dbConnectorMarket.SendQuery("SELECT DISTINCT Time FROM Price WHERE SessionID == '" + EscapeSqlValue(UserDataController.Instance.Data.SessionID) + "' ORDER BY Time DESC "), false);
        if (result != null && result.Count > 0)
        {
            for (int i = 0; i <= SessionData.persistNumberOfDays; i++)
            {
                // The match compares the full DateTime, so only prices stored at exactly 08:00
                // count.
                if (result.Exists(x => x.time == earliestTime))
                {
                    return earliestTime;
                }
                earliestTime = earliestTime.AddDays(1);
            }
        }
        // If nothing matches, or the table is empty, the last date tried is returned, which is one
        // day past the final check.
        return earliestTime;
    }

    private static string EscapeSqlValue(string value)
    {
        // Doubles single quotes so a value can sit inside a quoted SQL string literal.
        return value == null ? null : value.Replace("'", "''");
    }



}
