/*
 * Hands out shared database connectors keyed by type and name, so repeated requests for the same
 * database reuse one initialised connector. CleanUp disconnects and forgets all of them, and
 * RequestScenarioDatabaseChange raises a static event for any subscriber.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
    public class DBFactory
    {
        // delegate
        public delegate void DatabaseChangeHandler();
        // event
        public static event DatabaseChangeHandler OnDatabaseChange;


        /// <summary>
        /// Keys join the enum name and the database name with a hyphen, e.g. "SQLite-TestSQLite".
        /// </summary>
        static Dictionary<string, IDBConnector> dbInstances = new Dictionary<string, IDBConnector>();

        public DBFactory() { }

        public static IDBConnector GetConnector(bool isUseSourceDB, bool isRewrite, DBType type, string name)
        {
            IDBConnector connector = null;

            //currently we only have connectors to sqlite, but we can easily extend this to have more
            switch (type)
            {
                case DBType.SQLite:
                    {
                        // Only the first request for a key initialises it; later calls ignore
                        // isUseSourceDB and isRewrite and return the existing connector, whatever
                        // its Init returned.
                        if (!dbInstances.ContainsKey(type + "-" + name))
                        {
                            dbInstances.Add(type + "-" + name, new SQLiteConnector(false));
                            dbInstances[type + "-" + name].Init(name, isUseSourceDB, isRewrite);
                        }
                        connector = dbInstances[type + "-" + name];
                        break;
                    }
                // Any other type returns null.
                default:
                    break;
            }
            return connector;
        }

        public static void CleanUp()
        {
            foreach (IDBConnector idc in dbInstances.Values)
            {
                idc.Disconnect();
            }
            dbInstances.Clear();
        }

        public static void RequestScenarioDatabaseChange()
        {
            if (OnDatabaseChange != null)
            {
                OnDatabaseChange();
            }
        }
    }
}
