using System;
using System.Collections.Generic;
using System.IO;
using dk.Taltalio.Welteza.DB;
using Xunit;

/// <summary>
/// SqliteDatabase under the game's DBFactory/SQLiteConnector, on databases built from SQL text.
/// </summary>
[Collection("Engine")]
public class SQLiteTest : IDisposable
{
    private readonly string root;
    private readonly string persistent;

    public SQLiteTest()
    {
        root = Path.Combine(Path.GetTempPath(), "sqlitetest-" + Guid.NewGuid().ToString("N"));
        string streaming = Path.Combine(root, "StreamingAssets");
        persistent = Path.Combine(root, "persistent");
        Directory.CreateDirectory(streaming);
        File.WriteAllText(Path.Combine(streaming, "First.sql"),
            "CREATE TABLE Stock (ID TEXT PRIMARY KEY, Name TEXT, DefaultPrice REAL, Volume INTEGER);\n" +
            "INSERT INTO Stock VALUES ('el', 'Electric', 2.0, 30);\n" +
            "INSERT INTO Stock VALUES ('oil', NULL, NULL, NULL);\n");
        File.WriteAllText(Path.Combine(streaming, "Second.sql"),
            "CREATE TABLE Stock (ID TEXT PRIMARY KEY);\n" +
            "INSERT INTO Stock VALUES ('second');\n");
        Host.StreamingAssetsBuilder.Build(streaming, streaming);

        UnityEngine.EngineHost.StreamingAssetsPath = streaming;
        UnityEngine.EngineHost.PersistentDataPath = persistent;
        DBFactory.CleanUp();
    }

    public void Dispose()
    {
        DBFactory.CleanUp();
        Directory.Delete(root, true);
    }

    private static Dictionary<string, string> Row(IDBConnector db, string id)
    {
        List<Dictionary<string, string>> rows = db.SendQuery("SELECT * FROM Stock WHERE ID = '" + id + "'");
        Assert.Single(rows);
        return rows[0];
    }

    [Fact]
    public void ConnectorReadsAndWritesTheFirstDatabaseItOpened()
    {
        IDBConnector db = DBFactory.GetConnector(false, false, DBType.SQLite, "First");
        Assert.True(db.IsInitialised());

        Assert.Equal(new Dictionary<string, string> { { "ID", "el" }, { "Name", "Electric" }, { "DefaultPrice", "2" }, { "Volume", "30" } }, Row(db, "el"));
        Assert.Equal(new Dictionary<string, string> { { "ID", "oil" }, { "Name", "" }, { "DefaultPrice", "" }, { "Volume", "" } }, Row(db, "oil"));

        // A later Init with another name keeps the first database.
        Assert.True(db.Init("Second", false, false));
        Assert.Equal("First", db.DBName);
        Assert.Equal(2, db.SendQuery("SELECT ID FROM Stock").Count);

        db.InsertRow("Stock", new Dictionary<string, RowInfo> { { "ID", new RowInfo(typeof(string), "gold") }, { "Name", new RowInfo(typeof(string), "Gold's") } });
        Assert.Equal("Gold's", Row(db, "gold")["Name"]);

        SqliteException error = Assert.Throws<SqliteException>(() => db.SendQuery("SELECT * FROM Missing"));
        Assert.Contains("no such table", error.Message);
    }

    [Fact]
    public void PersistentCopyIsKeptUntilRewriteAndSurvivesDisconnect()
    {
        IDBConnector db = DBFactory.GetConnector(false, false, DBType.SQLite, "First");
        db.Execute("UPDATE Stock SET Name = 'Edited' WHERE ID = 'el'");
        db.Disconnect();
        Assert.Equal("Edited", Row(db, "el")["Name"]);

        DBFactory.CleanUp();
        db = DBFactory.GetConnector(false, false, DBType.SQLite, "First");
        Assert.Equal("Edited", Row(db, "el")["Name"]);

        DBFactory.CleanUp();
        db = DBFactory.GetConnector(false, true, DBType.SQLite, "First");
        Assert.Equal("Electric", Row(db, "el")["Name"]);
    }

    [Fact]
    public void MissingDatabaseIsNotInitialised()
    {
        IDBConnector db = DBFactory.GetConnector(false, false, DBType.SQLite, "Missing");
        Assert.False(db.IsInitialised());
        Assert.False(File.Exists(Path.Combine(persistent, "Missing.db")));
    }
}
