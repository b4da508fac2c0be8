using System;
using System.Collections.Generic;

namespace dk.Taltalio.Welteza.DB
{
  public interface IDBConnector
  {
    event EventHandler DatabaseAction;
    string DBName { get; }

    bool IsInitialised ();
    /// <summary>
    /// Returns whether setup succeeded; run it before queries or inserts.
    /// </summary>
    bool Init (string dbName, bool isUseSourceDB, bool isRewrite);
    /// <summary>
    /// Every row maps column names to values kept as strings; values are bound to the query's ?
    /// parameters in order.
    /// </summary>
    List<Dictionary<string, string>> SendQuery (string query, params string[] values);

    void InsertRow (string tableName, Dictionary<string, RowInfo> row);
    void InsertRows (string tableName, Dictionary<string, List<RowInfo>> rows);
    void Execute (string cmd);
    void Delete (string cmd);
    void DeleteAll (string tableName, bool log);
    void Disconnect ();
  }
}
