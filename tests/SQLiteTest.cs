/*
 * Tests the SQLite connector handed out by DBFactory against two small databases built at setup
 * from SQL scripts in a fresh temporary StreamingAssets folder. The constructor writes and builds
 * the scripts, points the engine's streaming and persistent paths at that folder and clears the
 * factory. Dispose clears the factory again before deleting the folder, so each test opens its
 * databases anew. The Engine collection keeps these tests from running alongside others that share
 * the engine's static paths.
 */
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
    /// <summary>
    /// A temp folder unique to this test instance, named by a GUID in N format (32 hex digits, no
    /// hyphens).
    /// </summary>
    private readonly string root;
    private readonly string persistent;

    public SQLiteTest()
    {
        root = Path.Combine(Path.GetTempPath(), "sqlitetest-" + Guid.NewGuid().ToString("N"));
        string streaming = Path.Combine(root, "StreamingAssets");
        persistent = Path.Combine(root, "persistent");
        Directory.CreateDirectory(streaming);
        // The oil row is NULL in every column but ID, so the tests see how NULL cells of each type
        // read back.
        File.WriteAllText(Path.Combine(streaming, "First.sql"),
            "CREATE TABLE Stock (ID TEXT PRIMARY KEY, Name TEXT, DefaultPrice REAL, Volume INTEGER);\n" +
            "INSERT INTO Stock VALUES ('el', 'Electric', 2.0, 30);\n" +
            "INSERT INTO Stock VALUES ('oil', NULL, NULL, NULL);\n");
        // Its Stock table holds one row against First's two, which lets a row count tell the
        // databases apart.
        File.WriteAllText(Path.Combine(streaming, "Second.sql"),
            "CREATE TABLE Stock (ID TEXT PRIMARY KEY);\n" +
            "INSERT INTO Stock VALUES ('second');\n");
        Host.StreamingAssetsBuilder.Build(streaming, streaming);

        UnityEngine.EngineHost.StreamingAssetsPath = streaming;
        UnityEngine.EngineHost.PersistentDataPath = persistent;
        // Drops connectors left by an earlier test, so the first GetConnector here opens the
        // database afresh.
        DBFactory.CleanUp();
    }

    public void Dispose()
    {
        // Releases the factory's connectors before their files are deleted with the folder.
        DBFactory.CleanUp();
        Directory.Delete(root, true);
    }

    /// <summary>
    /// Returns the only Stock row with this ID as column-name to text pairs; the test fails on zero
    /// or several matches.
    /// </summary>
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

        // Cells come back as text: the REAL 2.0 reads as 2, and the NULL cells below read as empty
        // strings whatever their type.
        Assert.Equal(new Dictionary<string, string> { { "ID", "el" }, { "Name", "Electric" }, { "DefaultPrice", "2" }, { "Volume", "30" } }, Row(db, "el"));
        Assert.Equal(new Dictionary<string, string> { { "ID", "oil" }, { "Name", "" }, { "DefaultPrice", "" }, { "Volume", "" } }, Row(db, "oil"));

        // A later Init with another name keeps the first database.
        Assert.True(db.Init("Second", false, false));
        Assert.Equal("First", db.DBName);
        // Two rows, so the connector still queries First's table.
        Assert.Equal(2, db.SendQuery("SELECT ID FROM Stock").Count);

        // The apostrophe in the value reads back intact.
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
        // Queries still work after Disconnect and see the update.
        Assert.Equal("Edited", Row(db, "el")["Name"]);

        DBFactory.CleanUp();
        // A new connector with the second flag false reopens the persistent copy and still sees
        // the edit.
        db = DBFactory.GetConnector(false, false, DBType.SQLite, "First");
        Assert.Equal("Edited", Row(db, "el")["Name"]);

        DBFactory.CleanUp();
        // With the second flag true the copy is rewritten from the built database, so the edit is
        // gone.
        db = DBFactory.GetConnector(false, true, DBType.SQLite, "First");
        Assert.Equal("Electric", Row(db, "el")["Name"]);
    }

    [Fact]
    public void TableRecordsWriteBackWhatTheyReadAndTakeDefaultsForMissingOrUnknownCells()
    {
        IDBConnector db = DBFactory.GetConnector(false, false, DBType.SQLite, "First");
        db.Execute("CREATE TABLE TechUnlock (ID INTEGER PRIMARY KEY, UnlockID INTEGER, TechUnlockName TEXT)");
        // A string row is parsed into a record whose ToRowInfo gives the typed cells that
        // InsertRow writes.
        TechUnlockTableData tech = TechUnlockTableData.StringDictionaryToTableData(new List<Dictionary<string, string>> { new Dictionary<string, string> { { "ID", "7" }, { "UnlockID", "3" }, { "TechUnlockName", "Paperboy" } } }, true)[0];
        db.InsertRow("TechUnlock", tech.ToRowInfo());
        TechUnlockTableData read = TechUnlockTableData.StringDictionaryToTableData(db.SendQuery("SELECT * FROM TechUnlock"), true)[0];
        Assert.Equal(7, read.techUnlockID);
        Assert.Equal(3, read.unlockID);

        // A row without its lists prints them empty; an unknown type leaves the first one, as a missing type does.
        List<UnlockTableData> unlocks = UnlockTableData.StringDictionaryToTableData(new List<Dictionary<string, string>> {
            new Dictionary<string, string> { { "ID", "2" }, { "Type", "Spaceship" } },
            new Dictionary<string, string> { { "ID", "3" }, { "PrevIDs", "2" }, { "Type", "floor" } } }, true);
        Assert.Equal("2\t\t-1\t-1\tnone\t-1\tItem\tnone\t-1", unlocks[0].ToString());
        // The lower-case floor still maps to Floor, so the type is matched without regard to case.
        Assert.Equal(UnlockType.Floor, unlocks[1].type);
        CustomerTableData customer = CustomerTableData.StringDictionaryToTableData(new List<Dictionary<string, string>> { new Dictionary<string, string> { { "ID", "4" }, { "FullName", "Mr. Smith" } } }, true)[0];
        // Absent cells print as none or -1, and the last field is empty.
        Assert.Equal("4\tMr. Smith\tnone\t-1\t-1\t-1\t-1\t-1\t", customer.ToString());
    }

    [Fact]
    public void MissingDatabaseIsNotInitialised()
    {
        IDBConnector db = DBFactory.GetConnector(false, false, DBType.SQLite, "Missing");
        Assert.False(db.IsInitialised());
        // Opening a missing database leaves no file behind in the persistent folder.
        Assert.False(File.Exists(Path.Combine(persistent, "Missing.db")));
    }
}
