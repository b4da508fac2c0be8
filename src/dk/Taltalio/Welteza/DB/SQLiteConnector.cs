/*
 * Wraps a SqliteDatabase behind IDBConnector. Init opens the named .db once, and SendQuery turns
 * each result row into a column-to-text dictionary. InsertRow, InsertRows, Execute, Delete and
 * DeleteAll run statements with no result. Insert statements are built as text: each value is
 * converted to its RowInfo type, dates are formatted with SessionData.dateFormat, and other values
 * have their quotes escaped. InsertRow, InsertRows, Delete and, when asked, DeleteAll raise
 * DatabaseAction with the executed SQL in DBArgs.
 */
using UnityEngine;
using System;
using System.Data;
using System.Collections.Generic;
using dk.Taltalio.Welteza.DB;

namespace dk.Taltalio.Welteza.DB
{
    //helper class to hold information on type of a field
    public class RowInfo
    {
        /// <summary>
        /// The target type for Convert.ChangeType at insert time; the value text must parse as this
        /// type, e.g. "4" as int.
        /// </summary>
        public Type type;
        public string value;

        public RowInfo(Type type, string value)
        {
            this.type = type;
            this.value = value;
        }
    }

    public class SQLiteConnector : IDBConnector
    {
        private SqliteDatabase sqliteDatabase;
        private bool isInitialised = false;
        private bool isInDebugMode = false;

        private string dbName;
        public string DBName
        {
            get { return dbName; }
        }

        public event EventHandler DatabaseAction;

        public SQLiteConnector(bool isInDebugMode)
        {
            this.isInDebugMode = isInDebugMode;
        }

        public bool IsInitialised()
        {
            return isInitialised;
        }

        public bool Init(string dbName, bool isUseSourceDB, bool isRewrite)
        {
            if( isInDebugMode ) Debug.Log("Initialising sqlite database connection " + dbName);

            // A connector opens only once; a second Init returns the earlier result without
            // looking at the new arguments. If the database reports it is not initialised, the
            // flag stays false and the next Init tries again with a new SqliteDatabase.
            if (!isInitialised)
            {
                // The extension is appended, so "TestSQLite" opens "TestSQLite.db".
                sqliteDatabase = new SqliteDatabase(dbName + ".db", isUseSourceDB, isRewrite);
                this.dbName = dbName;
                isInitialised = sqliteDatabase.IsInitialised;
            }
            return isInitialised;
        }

        public List<Dictionary<string,string>> SendQuery( string query, params string[] values )
        {
            if( isInDebugMode ) Debug.Log("Querying database: " + query);

            List<Dictionary<string, string>> results = new List<Dictionary<string, string>>();

            DataTable queryTable = sqliteDatabase.ExecuteQuery(query, values);

            // A null table yields an empty list, so callers can iterate the result without a null
            // check.
            if (queryTable != null && queryTable.Rows != null )
            {
                for (int i = 0; i < queryTable.Rows.Count; i++)
                {
                    results.Add(new Dictionary<string, string>());

                    for (int j = 0; j < queryTable.Columns.Count; j++)
                    {
                        object value = queryTable.Rows[i][queryTable.Columns[j]];
                        // Each cell is stored with ToString(), so every type arrives as text, e.g.
                        // an integer 4 becomes "4".
                        results[results.Count - 1].Add(queryTable.Columns[j], value.ToString());
                    }
                }
            }
            return results;
        }

        public void InsertRow(string tableName, Dictionary<string, RowInfo> row)
        {
            //Creating query
            string query = "INSERT OR REPLACE INTO " + tableName + " (";

            // Adding columns
            foreach (string column in row.Keys)
            {
                query += column + ",";
            }

            query = query.Remove(query.LastIndexOf(",")) + ") VALUES ('";

            //Adding values
            foreach (RowInfo info in row.Values)
            {
                if( info.type == typeof(DateTime))
                {
                    // Dates are parsed from their text and rewritten with SessionData.dateFormat,
                    // so every stored date shares one format. The text range filter in
                    // SupplyDemandInfluencer compares against that format. Every value is quoted,
                    // so SQLite receives only text literals.
                    query += ((DateTime)Convert.ChangeType(info.value, info.type)).ToString( SessionData.dateFormat ) + "','";
                }
                else
                {
                    // Other values are converted and then have their single quotes doubled, e.g.
                    // it's becomes it''s.
                    query += EscapeValue(Convert.ChangeType(info.value, info.type)) + "','";
                }
            }

            // Cutting at the last comma drops the dangling "','". For ID 4 and Name blah, this
            // gives INSERT OR REPLACE INTO Test (ID,Name) VALUES ('4','blah').
            query = query.Remove(query.LastIndexOf(",")) + ")";

            sqliteDatabase.ExecuteNonQuery(query);
            if (DatabaseAction != null)
            {
                DBArgs args = new DBArgs();
                args.query = query;
                DatabaseAction(this, args);
            }
        }

        /// <summary>
        /// Each dictionary entry holds one column's values, indexed by row. One statement writes as
        /// many rows as the shortest list. For example, ID [1,2,3] and Name [a,b] give VALUES
        /// ('1','a'), ('2','b'), and the third ID is ignored.
        /// </summary>
        public void InsertRows(string tableName, Dictionary<string, List<RowInfo>> rows)
        {
            //Creating query
            string query = "INSERT OR REPLACE INTO " + tableName + " (";

            //Adding Columns
            int shortest = -1;
            foreach (string column in rows.Keys)
            {
                query += column + ",";
                // The shortest == -1 check treats -1 as unset, so an empty column list pins the
                // count at 0 even if a later one is longer.
                if (shortest > rows[column].Count || shortest == -1)
                {
                    shortest = rows[column].Count;
                }
            }

            // An empty column list leaves no row to write.
            if (shortest == 0)
            {
                return;
            }

            query = query.Remove(query.LastIndexOf(",")) + ") VALUES";

            //Adding Values
            for (int i = 0; i < shortest; i++)
            {
                query += " ('";
                // Iterates the same unmodified dictionary as the column list above, so the values
                // line up with their columns.
                foreach (string column in rows.Keys)
                {
                    if (rows[column][i].type == typeof(DateTime))
                    {
                        query += ((DateTime)Convert.ChangeType(rows[column][i].value, rows[column][i].type)).ToString(SessionData.dateFormat) + "','";
                    }
                    else
                    {
                        query += EscapeValue(Convert.ChangeType(rows[column][i].value, rows[column][i].type)) + "','";
                    }
                }
                query = query.Remove(query.LastIndexOf(",")) + "),";
            }
            query = query.Remove(query.LastIndexOf(","));

            sqliteDatabase.ExecuteNonQuery(query);
            if (DatabaseAction != null)
            {
                DBArgs args = new DBArgs();
                args.query = query;
                DatabaseAction(this, args);
            }
        }

        /// <summary>
        /// Unlike Delete, this raises no DatabaseAction.
        /// </summary>
        public void Execute( string cmd )
        {
            sqliteDatabase.ExecuteNonQuery(cmd);
        }

        public void Delete( string cmd )
        {
            sqliteDatabase.ExecuteNonQuery(cmd);
            if (DatabaseAction != null)
            {
                DBArgs args = new DBArgs();
                args.query = cmd;
                DatabaseAction(this, args);
            }
        }

        /// <summary>
        /// The statement always runs; log only decides whether DatabaseAction is raised.
        /// </summary>
        public void DeleteAll( string tableName, bool log )
        {
            sqliteDatabase.ExecuteNonQuery("DELETE FROM " + tableName);
            if (DatabaseAction != null && log )
            {
                DBArgs args = new DBArgs();
                args.query = "DELETE FROM " + tableName;
                DatabaseAction(this, args);
            }
        }

        public void Disconnect()
        {
            sqliteDatabase.Close();
        }

        /// <summary>
        /// Null becomes an empty string; only single quotes are escaped.
        /// </summary>
        private static string EscapeValue(object value)
        {
            return value == null ? string.Empty : value.ToString().Replace("'", "''");
        }

    }

    public class DBArgs : EventArgs
    {
        public string query;
    }
}
