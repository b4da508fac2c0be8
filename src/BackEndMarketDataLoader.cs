/*
 * Pulls market data from the GameSparks backend and rebuilds four tables in the local
 * "MarketState" SQLite database: Price, RaisedNews, WeltezaMission and WeltezaReward. Load and
 * DoLoad send a MarketData log event, and the response's "responseData" carries one list of
 * comma-separated rows per table. Load calls made while a request is in flight only set a flag, so
 * they fold into one follow-up load instead of overlapping. Each table writer deletes all rows,
 * then inserts one row per line that has enough fields, escaping quotes through EscapeSql. After
 * the four tables are written, BackEndMarketDataSaver.Instance.Save runs; Start must have opened
 * the connector before any Load.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using dk.Taltalio.Welteza.DB;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using UnityEngine;
using dk.Taltalio.WeltezaServers;

public class BackEndMarketDataLoader : MonoBehaviour
{
    [SerializeField] bool debug = false;

    /// <summary>
    /// Set in Start and in WaitForCopy, cleared in OnDestroy; it stays null until Start has run.
    /// </summary>
    public static BackEndMarketDataLoader Instance
    {
        get;
        private set;
    }

    /// <summary>
    /// True from the first Load until a successful response arrives with no follow-up pending; on
    /// backend errors it stays true through the retries.
    /// </summary>
    bool isLoading;
    /// <summary>
    /// Any number of Load calls during one request set this once, so they produce a single extra
    /// DoLoad.
    /// </summary>
    bool shouldLoadAgainAfterThisLoad;
    /// <summary>
    /// The one connection used by all four table writers; every statement goes through it.
    /// </summary>
    protected IDBConnector dbConnectorMarket;

    // Use this for initialization
    void Start()
    {
        Instance = this;    
        dbConnectorMarket = DBFactory.GetConnector(false, false, DBType.SQLite, "MarketState");    
    }

    /// <summary>
    /// Repeats Start's setup after a 0.3 second wait and replaces dbConnectorMarket with a newly
    /// obtained connector.
    /// </summary>
    IEnumerator WaitForCopy()
    {
        yield return new WaitForSeconds(0.3f);
        Instance = this;    
        dbConnectorMarket = DBFactory.GetConnector(false, false, DBType.SQLite, "MarketState");
        yield break;
    }

    void OnDestroy()
    {
        Instance = null;
        dbConnectorMarket.Disconnect();
    }
    
    /// <summary>
    /// Starts a load only when none is running; otherwise it marks a follow-up, so a single DoLoad
    /// callback chain exists at any time.
    /// </summary>
    public void Load()
    {
        if (isLoading)
        {
            shouldLoadAgainAfterThisLoad = true;
            return;
        }

        isLoading = true;
        DoLoad();
    }

    /// <summary>
    /// Each response runs the callback once. Success writes the tables and then either chains the
    /// follow-up or clears isLoading, while an error calls DoLoad again at once.
    /// </summary>
    void DoLoad()
    {
        new LogEventRequest().SetEventKey(EGameSparksLogEvent.MarketData.ToString()).Send((response) =>
        {
            if (!response.HasErrors)
            {
                if (debug)
                {
                    Debug.Log("Data received from backend!");
                }

                // When ScriptData or responseData is missing, nothing is written, but the load still
                // ends here, so later Loads are not blocked.
                if (response.ScriptData != null)
                {
                    // Each of the four string lists read below holds table rows, one
                    // comma-separated line per row.
                    GSData scriptData = response.ScriptData.GetGSData("responseData");

                    if (scriptData != null)
                    {
                        // A null or empty list still empties its table, because each writer
                        // deletes its rows before it looks at the list.
                        PricesQuery(scriptData.GetStringList("price"));
                        RaisedNewsQuery(scriptData.GetStringList("raisedNews"));
                        WeltezaMissionQuery(scriptData.GetStringList("weltezaMission"));
                        WeltezaRewardQuery(scriptData.GetStringList("weltezaReward"));

                        // Save data from queries now
                        BackEndMarketDataSaver.Instance.Save();
                    }
                }

                // The follow-up starts before isLoading is cleared, so Load calls made now still
                // fold into it.
                if (shouldLoadAgainAfterThisLoad)
                {
                    shouldLoadAgainAfterThisLoad = false;
                    DoLoad();
                }
                else
                {
                    isLoading = false;
                }
            }
            else
            {
                // A failed request is re-sent with isLoading still true, so Load calls during
                // retries only set the follow-up flag.
                DoLoad();
            }
        });
    }

    /// Escapes a value for use inside a single-quoted SQL string literal.
    static string EscapeSql(string value)
    {
        // Doubles single quotes, e.g. O'Brien becomes O''Brien. Null comes back as null, which
        // concatenates as empty, giving ''.
        return value == null ? null : value.Replace("'", "''");
    }

    /// <summary>
    /// Maps each line "stock,time,opening" to StockID, Time and OpeningPrice under the current
    /// player's SessionID. For example, "S1,10:00,12.5" gives ('sid','S1','10:00','12.5','0','').
    /// </summary>
    void PricesQuery(List<string> insertQuery)
    {
        if (debug)
        {
            Debug.Log("INSERT PRICES");
        }

        // First delete previous price values
        string qry = "DELETE FROM Price";
        // The delete runs before the UserDataController check, so without a controller the Price
        // table is left empty.
        this.dbConnectorMarket.Execute(qry);

        if (UserDataController.Instance != null)
        {
            if (insertQuery != null && insertQuery.Count > 0)
            {
                foreach (string line in insertQuery)
                {
                    string[] values = line.Split(',');
                    // Lines with fewer than three fields are skipped without a log, and fields
                    // after the third are ignored.
                    if (values.Length >= 3)
                    {
                        qry = "INSERT INTO Price (SessionID, StockID, Time, OpeningPrice, TargetPrice, Patterns) VALUES ";
                        qry += "(";
                        qry += "'" + EscapeSql(UserDataController.Instance.Data.SessionID) + "', ";
                        qry += "'" + EscapeSql(values[0]) + "', ";
                        qry += "'" + EscapeSql(values[1]) + "', ";
                        qry += "'" + EscapeSql(values[2]) + "', ";
                        qry += "'0', "; // Target Price = 0
                        qry += "''"; // Patterns are blank in the pricetable as they are saved in the patterntable
                        qry += ");";

                        this.dbConnectorMarket.Execute(qry);

                        if (debug)
                        {
                            Debug.Log("Query " + qry);
                        }
                    }

                }
            }
        }
        else
        {
            Debug.LogWarning("Can not load data to GS, UserDataController is null");
        }
    }

    /// <summary>
    /// Takes all nine columns from the line in order, including SessionID, unlike Price, which uses
    /// the player's session.
    /// </summary>
    void RaisedNewsQuery(List<string> insertQuery)
    {
        if (debug)
        {
            Debug.Log("INSERT RAISED NEWS");
        }

        // First delete previous values
        string qry = "DELETE FROM RaisedNews";
        this.dbConnectorMarket.Execute(qry);

        if (insertQuery != null && insertQuery.Count > 0)
        {
            foreach (string line in insertQuery)
            {
                string[] values = line.Split(',');
                // A free-text value containing a raw comma shifts every later field, because the
                // split is a plain comma split.
                if (values.Length >= 9)
                {
                    qry = "INSERT INTO RaisedNews (SessionID, StockID, GroupID, Type, InfluenceTime, RaisedTime, Volume, DurationH, Function) VALUES ";
                    qry += "(";
                    qry += "'" + EscapeSql(values[0]) + "', ";
                    qry += "'" + EscapeSql(values[1]) + "', ";
                    qry += "'" + EscapeSql(values[2]) + "', ";
                    qry += "'" + EscapeSql(values[3]) + "', ";
                    qry += "'" + EscapeSql(values[4]) + "', ";
                    qry += "'" + EscapeSql(values[5]) + "', ";
                    qry += "'" + EscapeSql(values[6]) + "', ";
                    qry += "'" + EscapeSql(values[7]) + "', ";
                    qry += "'" + EscapeSql(values[8]) + "'";
                    qry += ");";

                    this.dbConnectorMarket.Execute(qry);

                    if (debug)
                    {
                        Debug.Log("Query " + qry);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each line is "ID,LogoURL,Title,Description,Expires", and lines with fewer than five fields
    /// are dropped.
    /// </summary>
    void WeltezaMissionQuery(List<string> insertQuery)
    {
        if (debug)
        {
            Debug.Log("INSERT WELTEZA MISSIONS");
        }

        // First delete previous values
        string qry = "DELETE FROM WeltezaMission";
        this.dbConnectorMarket.Execute(qry);

        if (insertQuery != null && insertQuery.Count > 0)
        {
            foreach (string line in insertQuery)
            {
                string[] values = line.Split(',');
                // Needs 5 fields: ID, LogoURL, Title, Description, Expires. The saver escapes the
                // free-text title and description (Uri.EscapeDataString), so their commas don't
                // split them; they are unescaped here.
                if (values.Length >= 5)
                {
                    qry = "INSERT INTO WeltezaMission (ID, LogoURL, Title, Description, Expires) VALUES ";
                    qry += "(";
                    qry += "'" + EscapeSql(values[0]) + "', ";
                    qry += "'" + EscapeSql(values[1]) + "', ";
                    // For example, "Buy%2C%20hold" unescapes to "Buy, hold" and then goes through
                    // quote escaping.
                    qry += "'" + EscapeSql(System.Uri.UnescapeDataString(values[2])) + "', ";
                    qry += "'" + EscapeSql(System.Uri.UnescapeDataString(values[3])) + "', ";
                    qry += "'" + EscapeSql(values[4]) + "'";
                    qry += ");";

                    this.dbConnectorMarket.Execute(qry);

                    if (debug)
                    {
                        Debug.Log("Query " + qry);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each line is "MissionID,Type,Amount", and Amount is inserted as a quoted string like the
    /// other columns.
    /// </summary>
    void WeltezaRewardQuery(List<string> insertQuery)
    {
        if (debug)
        {
            Debug.Log("INSERT WELTEZA REWARDS");
        }

        // First delete previous values
        string qry = "DELETE FROM WeltezaReward";
        this.dbConnectorMarket.Execute(qry);

        if (insertQuery != null && insertQuery.Count > 0)
        {
            foreach (string line in insertQuery)
            {
                string[] values = line.Split(',');
                if (values.Length >= 3)
                {
                    qry = "INSERT INTO WeltezaReward (MissionID, Type, Amount) VALUES ";
                    qry += "(";
                    qry += "'" + EscapeSql(values[0]) + "', ";
                    qry += "'" + EscapeSql(values[1]) + "', ";
                    qry += "'" + EscapeSql(values[2]) + "'";
                    qry += ");";

                    this.dbConnectorMarket.Execute(qry);

                    if (debug)
                    {
                        Debug.Log("Query " + qry);
                    }
                }
            }
        }
    }
}
