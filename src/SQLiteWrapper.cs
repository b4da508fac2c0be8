/// <summary>
/// Wraps the native SQLite library behind a small in-memory table model. SqliteDatabase opens its
/// file on demand, compiles one statement from UTF-8 bytes, binds string parameters as text, and
/// steps through the result rows. ReadValue turns each column into a managed value, and
/// DataTable.AddRow stores those values in a DataRow keyed by the column names. Failures reported
/// by sqlite surface as SqliteException with the library's own message. The statement is finalized
/// in a finally block whether stepping succeeds or throws, and only Close, or a failed open,
/// releases the connection handle.
/// </summary>
public class DataRow : System.Collections.Generic.Dictionary<string, object>
{

    public DataRow()
    {

    }

    /// <summary>
    /// Hides the Dictionary indexer. Reading an absent column gives null instead of throwing, and
    /// setting one adds it. A SQL NULL, by contrast, is stored as DBNull.Value, so null here means
    /// the column is not in the row.
    /// </summary>
    public new object this[string column]
    {
        get
        {
            if (this.ContainsKey(column))
            {
                return base[column];
            }

            return null;
        }
        set
        {
            if (this.ContainsKey(column))
            {
                base[column] = value;
            }
            else
            {
                this.Add(column, value);
            }
        }
    }
}






/// <summary>
/// Columns fixes the order that AddRow uses to match values to names, so it must be filled before
/// any row is added.
/// </summary>
public class DataTable
{
    public System.Collections.Generic.List<string> Columns { get; set; }
    public System.Collections.Generic.List<DataRow> Rows { get; set; }

    public DataTable()
    {
        Columns = new System.Collections.Generic.List<string>();
        Rows = new System.Collections.Generic.List<DataRow>();
    }

    public DataRow this[int row]
    {
        get { return Rows[row]; }
    }

    public void AddRow(object[] values)
    {
        // For example, with three columns, a two-value array throws and no row is added.
        if (values.Length != Columns.Count)
        {
            throw new System.IndexOutOfRangeException(
                "The number of values in the row must match the number of column");

        }

        DataRow row = new DataRow();
        for (int i = 0; i < values.Length; i++)
        {
            // Duplicate column names share one key, so the later value overwrites the earlier. For
            // "SELECT a, a", the row ends up with a single entry holding the second value.
            row[Columns[i]] = values[i];
        }

        Rows.Add(row);
    }
}




public class SqliteException : System.Exception
{
    public SqliteException(string message) : base(message)
    {
    }
}




/// <summary>
/// A database file opened through the system's libsqlite3. The shipped copy lives in
/// Application.streamingAssetsPath; the game works on its own copy in
/// Application.persistentDataPath. The connection opens on the first call and again after Close.
/// </summary>
public class SqliteDatabase
{
    /// <summary>
    /// Result codes and column type codes from the SQLite C API. SQLITE_NULL (5) has no constant
    /// and is handled by the default case in ReadValue.
    /// </summary>
    private const int SQLITE_OK = 0;
    private const int SQLITE_ROW = 100;
    private const int SQLITE_DONE = 101;

    private const int SQLITE_INTEGER = 1;
    private const int SQLITE_FLOAT = 2;
    private const int SQLITE_TEXT = 3;
    private const int SQLITE_BLOB = 4;

    /// <summary>
    /// Read-write without the create flag, so opening a path where no file exists fails instead of
    /// creating an empty database.
    /// </summary>
    private const int SQLITE_OPEN_READWRITE = 0x00000002;

    private string pathDB;
    /// <summary>
    /// Zero means no open connection; Open and Close both test and reset it.
    /// </summary>
    private System.IntPtr db = System.IntPtr.Zero;

    /// <summary>
    /// False when the file exists neither in persistent data nor among the shipped ones
    /// (with isUseSourceDB: among the shipped ones).
    /// </summary>
    public bool IsInitialised { get; private set; }

    #region Native
    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern int sqlite3_open_v2(byte[] filename, out System.IntPtr db, int flags, System.IntPtr vfs);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern int sqlite3_close(System.IntPtr db);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern System.IntPtr sqlite3_errmsg(System.IntPtr db);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern int sqlite3_prepare_v2(System.IntPtr db, byte[] sql, int nByte, out System.IntPtr stmt, System.IntPtr tail);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern int sqlite3_bind_text(System.IntPtr stmt, int index, byte[] value, int nByte, System.IntPtr destructor);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern int sqlite3_step(System.IntPtr stmt);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern int sqlite3_finalize(System.IntPtr stmt);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern int sqlite3_column_count(System.IntPtr stmt);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern System.IntPtr sqlite3_column_name(System.IntPtr stmt, int col);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern int sqlite3_column_type(System.IntPtr stmt, int col);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern long sqlite3_column_int64(System.IntPtr stmt, int col);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern double sqlite3_column_double(System.IntPtr stmt, int col);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern System.IntPtr sqlite3_column_text(System.IntPtr stmt, int col);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern System.IntPtr sqlite3_column_blob(System.IntPtr stmt, int col);

    [System.Runtime.InteropServices.DllImport("sqlite3")]
    private static extern int sqlite3_column_bytes(System.IntPtr stmt, int col);
    #endregion

    /// <summary>
    /// Copies the shipped file to persistent data when it is missing there or when isRewrite is
    /// set; isUseSourceDB works on the shipped file in place.
    /// </summary>
    public SqliteDatabase(string file, bool isUseSourceDB, bool isRewrite)
    {
        string sourcePath = System.IO.Path.Combine(UnityEngine.Application.streamingAssetsPath, file);

        if (isUseSourceDB)
        {
            pathDB = sourcePath;
        }
        else
        {
            System.IO.Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
            pathDB = System.IO.Path.Combine(UnityEngine.Application.persistentDataPath, file);

            // The copy happens only when the shipped file exists. If isRewrite is set but the
            // shipped file is missing, an existing persistent copy is kept as it is.
            if (System.IO.File.Exists(sourcePath) && (isRewrite || !System.IO.File.Exists(pathDB)))
            {
                System.IO.File.Copy(sourcePath, pathDB, true);
            }
        }

        // Only checks that the file exists; the file is not opened until the first query.
        IsInitialised = System.IO.File.Exists(pathDB);
    }

    /// <summary>
    /// Runs one statement and returns its rows, values as their SQLite types (long, double,
    /// string, byte[]) and NULL as DBNull.Value. A statement without result columns gives an empty
    /// table. Values are bound, as text, to its ? parameters in order.
    /// </summary>
    public DataTable ExecuteQuery(string query, params string[] values)
    {
        Open();

        System.IntPtr stmt = Prepare(query, values);
        DataTable table = new DataTable();
        // No statement, such as empty or comment-only text, gives a table with no columns and no
        // rows.
        if (stmt == System.IntPtr.Zero)
        {
            return table;
        }

        try
        {
            // Column names are read before stepping, so a query that matches nothing still returns
            // its columns.
            int columnCount = sqlite3_column_count(stmt);
            for (int i = 0; i < columnCount; i++)
            {
                table.Columns.Add(ReadUtf8(sqlite3_column_name(stmt, i), -1));
            }

            int result;
            while ((result = sqlite3_step(stmt)) == SQLITE_ROW)
            {
                object[] row = new object[columnCount];
                for (int i = 0; i < columnCount; i++)
                {
                    row[i] = ReadValue(stmt, i);
                }
                table.AddRow(row);
            }

            // Any code other than DONE, such as a constraint failure, throws, and the rows read so
            // far are discarded with the table.
            if (result != SQLITE_DONE)
            {
                throw new SqliteException(LastError());
            }
        }
        finally
        {
            sqlite3_finalize(stmt);
        }

        return table;
    }

    /// <summary>
    /// Runs one statement and drops any rows it yields; values are bound, as text, to its ?
    /// parameters in order.
    /// </summary>
    public void ExecuteNonQuery(string query, params string[] values)
    {
        Open();

        System.IntPtr stmt = Prepare(query, values);
        if (stmt == System.IntPtr.Zero)
        {
            return;
        }

        try
        {
            int result;
            // The empty loop steps past every row so the statement runs to completion.
            while ((result = sqlite3_step(stmt)) == SQLITE_ROW)
            {
            }

            if (result != SQLITE_DONE)
            {
                throw new SqliteException(LastError());
            }
        }
        finally
        {
            sqlite3_finalize(stmt);
        }
    }

    /// <summary>
    /// Closes the connection; the next query opens it again.
    /// </summary>
    public void Close()
    {
        if (db != System.IntPtr.Zero)
        {
            sqlite3_close(db);
            // Resetting the handle to zero lets the next Open reconnect.
            db = System.IntPtr.Zero;
        }
    }

    private void Open()
    {
        if (db != System.IntPtr.Zero)
        {
            return;
        }

        // sqlite usually returns a handle even when opening fails. The error text is read from
        // that handle first, then the handle is closed so it does not leak.
        if (sqlite3_open_v2(Utf8(pathDB), out db, SQLITE_OPEN_READWRITE, System.IntPtr.Zero) != SQLITE_OK)
        {
            string message = LastError();
            sqlite3_close(db);
            db = System.IntPtr.Zero;
            throw new SqliteException("Could not open database " + pathDB + ": " + message);
        }
    }

    /// <summary>
    /// Zero when the text holds no statement.
    /// </summary>
    private System.IntPtr Prepare(string query, string[] values)
    {
        System.IntPtr stmt;
        // Length -1 makes sqlite read up to the terminating zero. Because the tail pointer is not
        // requested, only the first statement is compiled: for "A; B", only A runs.
        if (sqlite3_prepare_v2(db, Utf8(query), -1, out stmt, System.IntPtr.Zero) != SQLITE_OK)
        {
            throw new SqliteException(LastError());
        }
        // Parameter indexes in sqlite start at 1, so values[0] binds to the first ?. A null value
        // becomes "\0" after concatenation and binds as an empty string, not NULL.
        for (int i = 0; i < values.Length; i++)
        {
            // SQLITE_TRANSIENT (-1): sqlite copies the text.
            sqlite3_bind_text(stmt, i + 1, Utf8(values[i]), -1, new System.IntPtr(-1));
        }
        return stmt;
    }

    private object ReadValue(System.IntPtr stmt, int col)
    {
        switch (sqlite3_column_type(stmt, col))
        {
            // The type is that of the current row's value, so one column can yield different
            // managed types on different rows.
            case SQLITE_INTEGER:
                return sqlite3_column_int64(stmt, col);
            case SQLITE_FLOAT:
                return sqlite3_column_double(stmt, col);
            case SQLITE_TEXT:
                {
                    System.IntPtr text = sqlite3_column_text(stmt, col);
                    // Passing the byte count reads the whole text even if it contains zero bytes.
                    return ReadUtf8(text, sqlite3_column_bytes(stmt, col));
                }
            case SQLITE_BLOB:
                {
                    System.IntPtr blob = sqlite3_column_blob(stmt, col);
                    byte[] bytes = new byte[sqlite3_column_bytes(stmt, col)];
                    // An empty blob may come back as a null pointer, so the copy is skipped and an
                    // empty array is returned.
                    if (bytes.Length > 0)
                    {
                        System.Runtime.InteropServices.Marshal.Copy(blob, bytes, 0, bytes.Length);
                    }
                    return bytes;
                }
            default:
                return System.DBNull.Value;
        }
    }

    private string LastError()
    {
        return ReadUtf8(sqlite3_errmsg(db), -1);
    }

    /// <summary>
    /// Null-terminated UTF-8 text for sqlite.
    /// </summary>
    private static byte[] Utf8(string text)
    {
        // Concatenating "\0" before encoding supplies the terminating zero byte that the native
        // calls expect.
        return System.Text.Encoding.UTF8.GetBytes(text + "\0");
    }

    /// <summary>
    /// Reads length bytes of UTF-8 at ptr, or up to the terminating zero when length is -1.
    /// </summary>
    private static string ReadUtf8(System.IntPtr ptr, int length)
    {
        if (ptr == System.IntPtr.Zero)
        {
            return string.Empty;
        }

        if (length < 0)
        {
            length = 0;
            // Counts bytes up to the terminator; for example, "abc" followed by a zero gives a
            // length of 3.
            while (System.Runtime.InteropServices.Marshal.ReadByte(ptr, length) != 0)
            {
                length++;
            }
        }

        byte[] bytes = new byte[length];
        System.Runtime.InteropServices.Marshal.Copy(ptr, bytes, 0, length);
        return System.Text.Encoding.UTF8.GetString(bytes);
    }
}
