/*
 * Compiles each SQL script in a folder into a SQLite database through direct calls into the native
 * sqlite3 library. Build picks out the stale scripts and clears their old files. Run opens or
 * creates each file, executes the whole script in one sqlite3_exec call and closes the handle on
 * every path. Utf8 and ReadUtf8 move text across the native boundary as NUL-terminated UTF-8.
 */
namespace Host
{
    /// <summary>
    /// Turns the databases shipped as SQL text into the .db files the game opens.
    /// </summary>
    public static class StreamingAssetsBuilder
    {
        private const int SQLITE_OK = 0;
        private const int SQLITE_OPEN_READWRITE = 0x00000002;
        private const int SQLITE_OPEN_CREATE = 0x00000004;

        [System.Runtime.InteropServices.DllImport("sqlite3")]
        private static extern int sqlite3_open_v2(byte[] filename, out System.IntPtr db, int flags, System.IntPtr vfs);

        [System.Runtime.InteropServices.DllImport("sqlite3")]
        private static extern int sqlite3_close(System.IntPtr db);

        [System.Runtime.InteropServices.DllImport("sqlite3")]
        private static extern int sqlite3_exec(System.IntPtr db, byte[] sql, System.IntPtr callback, System.IntPtr arg, out System.IntPtr errmsg);

        [System.Runtime.InteropServices.DllImport("sqlite3")]
        private static extern System.IntPtr sqlite3_errmsg(System.IntPtr db);

        [System.Runtime.InteropServices.DllImport("sqlite3")]
        private static extern void sqlite3_free(System.IntPtr ptr);

        /// <summary>
        /// For every *.sql in sqlDir, (re)builds &lt;name&gt;.db in dbDir when it is missing or
        /// older than the .sql. A script that fails leaves no .db behind and throws.
        /// </summary>
        public static void Build(string sqlDir, string dbDir)
        {
            System.IO.Directory.CreateDirectory(dbDir);

            foreach (string sqlPath in System.IO.Directory.GetFiles(sqlDir, "*.sql"))
            {
                string dbPath = System.IO.Path.Combine(dbDir, System.IO.Path.GetFileNameWithoutExtension(sqlPath) + ".db");
                // Equal timestamps count as current, so only a missing .db or a .sql written after
                // its .db triggers a rebuild.
                if (System.IO.File.Exists(dbPath) && System.IO.File.GetLastWriteTimeUtc(dbPath) >= System.IO.File.GetLastWriteTimeUtc(sqlPath))
                {
                    continue;
                }

                // Starting from an empty file keeps the script from adding to old tables; deleting
                // an absent file is not an error.
                System.IO.File.Delete(dbPath);
                string error = Run(dbPath, System.IO.File.ReadAllText(sqlPath));
                if (error != null)
                {
                    // Removes the partly built file, which would otherwise be newer than the .sql
                    // and be skipped as current on the next Build.
                    System.IO.File.Delete(dbPath);
                    throw new System.Exception(sqlPath + ": " + error);
                }
            }
        }

        /// <summary>
        /// Runs the script on a new database file; returns sqlite's message on failure, else null.
        /// </summary>
        private static string Run(string dbPath, string script)
        {
            System.IntPtr db;
            string error = null;
            // A failed open usually still returns a handle holding the error text, so the message
            // is read from that handle and the close below runs either way.
            if (sqlite3_open_v2(Utf8(dbPath), out db, SQLITE_OPEN_READWRITE | SQLITE_OPEN_CREATE, System.IntPtr.Zero) != SQLITE_OK)
            {
                error = ReadUtf8(sqlite3_errmsg(db));
            }
            else
            {
                System.IntPtr errmsg;
                // Execution stops at the first failing statement but keeps what earlier statements
                // did, which is why Build deletes the file.
                if (sqlite3_exec(db, Utf8(script), System.IntPtr.Zero, System.IntPtr.Zero, out errmsg) != SQLITE_OK)
                {
                    error = ReadUtf8(errmsg);
                    sqlite3_free(errmsg);
                }
            }
            sqlite3_close(db);
            return error;
        }

        private static byte[] Utf8(string text)
        {
            // The native side reads C strings, so a zero byte is appended: a.db becomes five
            // bytes.
            return System.Text.Encoding.UTF8.GetBytes(text + "\0");
        }

        private static string ReadUtf8(System.IntPtr ptr)
        {
            int length = 0;
            while (System.Runtime.InteropServices.Marshal.ReadByte(ptr, length) != 0)
            {
                length++;
            }
            byte[] bytes = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy(ptr, bytes, 0, length);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
    }
}
