/*
 * Runs a fixed sequence against the SQLite connector on start-up. It opens a debug-mode connection
 * to the TestSQLite database, logs the whole Test table, and logs the rows whose Name is 'A'. It
 * then inserts or replaces one row and logs the whole table again, so the insert can be seen. Each
 * query returns a list of column-to-text dictionaries, logged one row per line with a running
 * index.
 */
using System.Collections.Generic;
using UnityEngine;
using dk.Taltalio.Welteza.DB;

public class TestSQLite : MonoBehaviour
{
    IDBConnector connector;

    // Use this for initialization
    void Start ()
	{
        Connect();

        SimpleQuery();

        WhereQuery();

        SimpleInsert();

        SimpleQuery();
    }
	

    void Connect()
    {
        // Built directly rather than through DBFactory.GetConnector, so it is not shared and
        // DBFactory.CleanUp never disconnects it.
        connector = new SQLiteConnector(true);
        connector.Init("TestSQLite", false, true);
    }

    void SimpleQuery()
    {
        int index = 0;
        string query = "SELECT * FROM Test";
        List< Dictionary< string, string>> resultList = connector.SendQuery(query);

        Debug.Log("QUERY RESULT:");
        foreach( Dictionary<string, string> result in resultList )
        {
            string returnString = string.Empty;
            foreach (KeyValuePair<string, string> column in result)
            {
                returnString += " " + column.Key + "=" + column.Value + " ";
            }
            Debug.Log( index + " : " + returnString);
            index++;
        }
    }

    void SimpleInsert()
    {
        Dictionary<string, RowInfo> row = new Dictionary<string, RowInfo>();
        // InsertRow converts each value to its given type, and the Date text is parsed and then
        // reformatted with SessionData.dateFormat.
        row.Add("ID", new RowInfo(typeof(int), "4"));
        row.Add("Name", new RowInfo(typeof(string), "blah"));
        row.Add("Date", new RowInfo(typeof(System.DateTime), "2010-01-01 09:00:00"));
        connector.InsertRow("Test", row);
        Debug.Log("INSERT: ");
    }

    void WhereQuery()
    {
        int index = 0;
        string query = "SELECT * FROM Test WHERE Name == 'A'";
        List<Dictionary<string, string>> resultList = connector.SendQuery(query);

        Debug.Log("QUERY RESULT:");
        foreach (Dictionary<string, string> result in resultList)
        {
            string returnString = string.Empty;
            foreach (KeyValuePair<string, string> column in result)
            {
                returnString += " " + column.Key + "=" + column.Value + " ";
            }
            Debug.Log(index + " : " + returnString);
            index++;
        }
    }
    
}
