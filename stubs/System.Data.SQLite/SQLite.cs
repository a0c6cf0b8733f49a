// Replacement for the System.Data.SQLite provider: NuGet serves it here only at a version whose
// Linux library has no sqlite3_key/sqlite3_rekey and no Arm build. This library has just the
// members the program calls and hands the work to Debian's SQLCipher (libsqlcipher.so.0):
// "Password=" keys each open, ChangePassword rekeys, so the database file is encrypted.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Data.SQLite
{
    internal static class NativeMethods
    {
        private const string Lib = "libsqlcipher.so.0";
        internal const int SQLITE_OK = 0, SQLITE_ROW = 100, SQLITE_DONE = 101;
        internal const int SQLITE_INTEGER = 1, SQLITE_FLOAT = 2, SQLITE_NULL = 5;
        internal static readonly IntPtr SQLITE_TRANSIENT = new IntPtr(-1);

        [DllImport(Lib)] internal static extern int sqlite3_open_v2(byte[] filename, out IntPtr db, int flags, IntPtr vfs);
        [DllImport(Lib)] internal static extern int sqlite3_close(IntPtr db);
        [DllImport(Lib)] internal static extern int sqlite3_key(IntPtr db, byte[] key, int length);
        [DllImport(Lib)] internal static extern int sqlite3_rekey(IntPtr db, byte[] key, int length);
        [DllImport(Lib)] internal static extern int sqlite3_busy_timeout(IntPtr db, int milliseconds);
        [DllImport(Lib)] internal static extern IntPtr sqlite3_errmsg(IntPtr db);
        [DllImport(Lib)] internal static extern int sqlite3_changes(IntPtr db);
        [DllImport(Lib)] internal static extern int sqlite3_prepare_v2(IntPtr db, IntPtr sql, int length, out IntPtr stmt, out IntPtr tail);
        [DllImport(Lib)] internal static extern int sqlite3_bind_parameter_index(IntPtr stmt, byte[] name);
        [DllImport(Lib)] internal static extern int sqlite3_bind_text(IntPtr stmt, int index, byte[] value, int length, IntPtr destructor);
        [DllImport(Lib)] internal static extern int sqlite3_bind_int64(IntPtr stmt, int index, long value);
        [DllImport(Lib)] internal static extern int sqlite3_bind_double(IntPtr stmt, int index, double value);
        [DllImport(Lib)] internal static extern int sqlite3_step(IntPtr stmt);
        [DllImport(Lib)] internal static extern int sqlite3_finalize(IntPtr stmt);
        [DllImport(Lib)] internal static extern int sqlite3_column_count(IntPtr stmt);
        [DllImport(Lib)] internal static extern IntPtr sqlite3_column_name(IntPtr stmt, int index);
        [DllImport(Lib)] internal static extern int sqlite3_column_type(IntPtr stmt, int index);
        [DllImport(Lib)] internal static extern long sqlite3_column_int64(IntPtr stmt, int index);
        [DllImport(Lib)] internal static extern double sqlite3_column_double(IntPtr stmt, int index);
        [DllImport(Lib)] internal static extern IntPtr sqlite3_column_text(IntPtr stmt, int index);
        [DllImport(Lib)] internal static extern int sqlite3_column_bytes(IntPtr stmt, int index);

        internal static byte[] ToUtf8(string text)
        {
            return Encoding.UTF8.GetBytes(text + "\0");
        }

        internal static string FromUtf8(IntPtr text, int length = -1)
        {
            if (length < 0)
                for (length = 0; Marshal.ReadByte(text, length) != 0; length++) { }
            byte[] bytes = new byte[length];
            Marshal.Copy(text, bytes, 0, length);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>
        /// Errors surface as DataException with SQLite's message, where System.Data.SQLite throws
        /// its own SQLiteException, so a catch of SQLiteException or DbException does not see them.
        /// </summary>
        internal static void Check(int result, IntPtr db)
        {
            if (result != SQLITE_OK)
                throw new DataException(string.Format("SQLite error {0}: {1}", result, FromUtf8(sqlite3_errmsg(db))));
        }

        /// <summary>A Windows path as SQLite takes it on Linux: '\' is a separator.</summary>
        internal static string FilePath(string path)
        {
            return path.Replace('\\', '/');
        }
    }

    public class SQLiteConnection
    {
        private readonly Dictionary<string, string> settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        internal IntPtr Handle { get; private set; }

        public ConnectionState State { get; private set; }

        /// <summary>Takes "Data Source=file;Password=key;": other keys (Version) are accepted and left alone.</summary>
        public SQLiteConnection(string connectionString)
        {
            foreach (string part in connectionString.Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals > 0)
                    settings[part.Substring(0, equals).Trim()] = part.Substring(equals + 1).Trim();
            }
            State = ConnectionState.Closed;
        }

        public static void CreateFile(string databaseFileName)
        {
            File.Create(NativeMethods.FilePath(databaseFileName)).Dispose();
        }

        public void Open()
        {
            IntPtr db;
            // SQLITE_OPEN_READWRITE | SQLITE_OPEN_CREATE
            int result = NativeMethods.sqlite3_open_v2(NativeMethods.ToUtf8(NativeMethods.FilePath(settings["Data Source"])), out db, 0x6, IntPtr.Zero);
            if (result != NativeMethods.SQLITE_OK)
            {
                NativeMethods.sqlite3_close(db);
                throw new DataException("SQLite could not open " + settings["Data Source"] + ": error " + result);
            }
            Handle = db;
            string password;
            if (settings.TryGetValue("Password", out password) && password.Length > 0)
            {
                byte[] key = Encoding.UTF8.GetBytes(password);
                NativeMethods.Check(NativeMethods.sqlite3_key(db, key, key.Length), db);
            }
            NativeMethods.sqlite3_busy_timeout(db, 30000);
            State = ConnectionState.Open;
        }

        /// <summary>
        /// Rekeys whatever Handle holds, with no check that the connection is open, where
        /// System.Data.SQLite throws on a closed connection.
        /// </summary>
        public void ChangePassword(string newPassword)
        {
            byte[] key = Encoding.UTF8.GetBytes(newPassword);
            NativeMethods.Check(NativeMethods.sqlite3_rekey(Handle, key, key.Length), Handle);
        }

        public void Close()
        {
            if (State != ConnectionState.Open) return;
            NativeMethods.sqlite3_close(Handle);
            Handle = IntPtr.Zero;
            State = ConnectionState.Closed;
        }
    }

    public class SQLiteParameterCollection
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        public void AddWithValue(string parameterName, object value)
        {
            Values[parameterName] = value;
        }
    }

    public class SQLiteCommand : IDisposable
    {
        private readonly string commandText;
        private readonly SQLiteConnection connection;

        public SQLiteParameterCollection Parameters { get; private set; }

        public SQLiteCommand(string commandText, SQLiteConnection connection)
        {
            this.commandText = commandText;
            this.connection = connection;
            Parameters = new SQLiteParameterCollection();
        }

        /// <summary>Runs each statement of the text in turn; returns the rows changed.</summary>
        public int ExecuteNonQuery()
        {
            return Execute(null);
        }

        public SQLiteDataReader ExecuteReader()
        {
            SQLiteDataReader reader = new SQLiteDataReader();
            Execute(reader);
            return reader;
        }

        /// <summary>
        /// Prepares and steps the statements one by one, binding the parameters that each names.
        /// Rows of statements that return columns go to the reader, by storage class.
        /// </summary>
        private int Execute(SQLiteDataReader reader)
        {
            IntPtr db = connection.Handle;
            if (connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");
            int changes = 0;
            GCHandle sql = GCHandle.Alloc(NativeMethods.ToUtf8(commandText), GCHandleType.Pinned);
            try
            {
                IntPtr next = sql.AddrOfPinnedObject();
                while (Marshal.ReadByte(next) != 0)
                {
                    IntPtr stmt;
                    NativeMethods.Check(NativeMethods.sqlite3_prepare_v2(db, next, -1, out stmt, out next), db);
                    if (stmt == IntPtr.Zero) continue;
                    try
                    {
                        Bind(stmt);
                        int columns = NativeMethods.sqlite3_column_count(stmt);
                        // Begin clears the reader, so after several statements it holds only the
                        // last result set, while System.Data.SQLite's reader starts at the first
                        // and moves on with NextResult, which this reader lacks.
                        if (reader != null && columns > 0) reader.Begin(stmt, columns);
                        int result;
                        while ((result = NativeMethods.sqlite3_step(stmt)) == NativeMethods.SQLITE_ROW)
                            if (reader != null) reader.Add(stmt);
                        if (result != NativeMethods.SQLITE_DONE) NativeMethods.Check(result, db);
                        if (columns == 0) changes += NativeMethods.sqlite3_changes(db);
                    }
                    finally
                    {
                        NativeMethods.sqlite3_finalize(stmt);
                    }
                }
            }
            finally
            {
                sql.Free();
            }
            return changes;
        }

        private void Bind(IntPtr stmt)
        {
            foreach (KeyValuePair<string, object> parameter in Parameters.Values)
            {
                int index = NativeMethods.sqlite3_bind_parameter_index(stmt, NativeMethods.ToUtf8(parameter.Key));
                object value = parameter.Value;
                if (index == 0 || value == null || value is DBNull) continue;
                // DateTime is IConvertible, yet Convert.ToInt64 throws on it, and a byte[] falls
                // to text as its type name; System.Data.SQLite binds these as date text and as a
                // blob.
                if (value is float || value is double || value is decimal)
                    NativeMethods.sqlite3_bind_double(stmt, index, Convert.ToDouble(value));
                else if (value is IConvertible && !(value is string) && !(value is char))
                    NativeMethods.sqlite3_bind_int64(stmt, index, Convert.ToInt64(value));
                else
                {
                    byte[] text = Encoding.UTF8.GetBytes(value.ToString());
                    NativeMethods.sqlite3_bind_text(stmt, index, text, text.Length, NativeMethods.SQLITE_TRANSIENT);
                }
            }
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The rows of the last statement that returned columns, read in full.</summary>
    public class SQLiteDataReader : IDisposable
    {
        internal readonly List<string> Columns = new List<string>();
        internal readonly List<object[]> Rows = new List<object[]>();
        private int current = -1;

        internal void Begin(IntPtr stmt, int columns)
        {
            Columns.Clear();
            Rows.Clear();
            for (int i = 0; i < columns; i++)
                Columns.Add(NativeMethods.FromUtf8(NativeMethods.sqlite3_column_name(stmt, i)));
        }

        internal void Add(IntPtr stmt)
        {
            object[] row = new object[Columns.Count];
            for (int i = 0; i < row.Length; i++)
            {
                switch (NativeMethods.sqlite3_column_type(stmt, i))
                {
                    case NativeMethods.SQLITE_INTEGER: row[i] = NativeMethods.sqlite3_column_int64(stmt, i); break;
                    case NativeMethods.SQLITE_FLOAT: row[i] = NativeMethods.sqlite3_column_double(stmt, i); break;
                    case NativeMethods.SQLITE_NULL: row[i] = DBNull.Value; break;
                    // Blob columns (storage class 4) land here and come back as text, where
                    // System.Data.SQLite returns byte arrays.
                    default:
                        row[i] = NativeMethods.FromUtf8(NativeMethods.sqlite3_column_text(stmt, i), NativeMethods.sqlite3_column_bytes(stmt, i));
                        break;
                }
            }
            Rows.Add(row);
        }

        /// <summary>
        /// Every row was already stepped in Execute, so Read only moves an index; the real reader
        /// steps the statement on each call.
        /// </summary>
        public bool Read()
        {
            return ++current < Rows.Count;
        }

        public object this[string name]
        {
            get
            {
                int index = Columns.FindIndex(column => string.Equals(column, name, StringComparison.OrdinalIgnoreCase));
                if (index < 0) throw new IndexOutOfRangeException("No column named " + name);
                return Rows[current][index];
            }
        }

        public void Dispose()
        {
        }
    }

    public class SQLiteDataAdapter
    {
        private readonly SQLiteCommand command;

        public SQLiteDataAdapter(SQLiteCommand command)
        {
            this.command = command;
        }

        public int Fill(DataTable table)
        {
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                foreach (string column in reader.Columns)
                    table.Columns.Add(column, typeof(object));
                foreach (object[] row in reader.Rows)
                    table.Rows.Add(row);
                return reader.Rows.Count;
            }
        }
    }
}
