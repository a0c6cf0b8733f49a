/*
 * Opens, or creates and seeds, a password-protected SQLite database in the application folder, and
 * provides helpers that read and write its options and history tables. The constructor opens the
 * shared Connection. Every helper then calls open() before running its SQL, so the helpers also
 * work after close(). Upgrade compares a stored "major.minor" build string with Major/Minor. It
 * runs the version steps oldest first, each guarded by requireUpgrade, and then writes the new
 * build back into options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.SQLite;
using System.IO;
using GW2Plotty.Database.ORM;
using log4net;

namespace GW2Plotty.Database
{
    public class PlottyDB
    {
        /// <summary>
        /// Fetches the logger from LogManager on every access, keyed by the runtime type.
        /// </summary>
        private ILog Log { get { return LogManager.GetLogger(GetType()); } }
        /// <summary>
        /// Major and Minor together form the schema version, written to the app_build option as
        /// "Major.Minor", for example "2017.5".
        /// </summary>
        public int Major { get; set; }
        public int Minor { get; set; }

        /// <summary>
        /// Single shared connection, opened in the constructor and reused by every helper method.
        /// </summary>
        public SQLiteConnection Connection { get; set; }

        public PlottyDB()
        {
            Major = 2017;
            Minor = 5;
            // The database file lives beside the executable, so it is tied to the install folder
            // rather than to the user.
            string db_file = String.Format("{0}\\Plotty.db", AppDomain.CurrentDomain.BaseDirectory);
            string key1 = "<db-key-part-1>";
            string key2 = "<db-key-part-2>";
            string key3 = "<db-key-part-3>";
            string key4 = "<db-key-part-4>";

            var file_created = false;
            // Schema and defaults are created only when the file is missing, so deleting Plotty.db
            // resets all history and options.
            if (!File.Exists(db_file))
            {
                // A new empty file gets its password through ChangePassword on an unprotected
                // connection first. Only after that can the main connection below open it with
                // Password=.
                SQLiteConnection.CreateFile(db_file);
                var conn = new SQLiteConnection(String.Format("Data Source={0};Version=3;", db_file));
                conn.Open();
                conn.ChangePassword(String.Format("{0}{1}{2}{3}", key1, key2, key3, key4));
                conn.Close();
                file_created = true;
            }

            // The same four parts, joined in the same order, must match the password set at
            // creation, or opening an existing file fails.
            Connection = new SQLiteConnection(String.Format("Data Source={0};Version=3;Password={1};", db_file, String.Format("{0}{1}{2}{3}", key1, key2, key3, key4)));
            Log.Debug("Opening initial database.");
            Connection.Open();

            // The tables already carry the newest columns (player, favourite, server_ip), so a
            // fresh database needs no Upgrade steps.
            if(file_created)
            {
                // All CREATE and INSERT statements are joined into one batch and run with a single
                // ExecuteNonQuery.
                StringBuilder sql = new StringBuilder();

                // Create the history table.
                sql.Append(" CREATE TABLE IF NOT EXISTS [history](");
                sql.Append("[id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, ");
                sql.Append("[continentid] int DEFAULT 0, ");
                sql.Append("[worldid] BIGINT DEFAULT 0, ");
                sql.Append("[mapid] BIGINT DEFAULT 0, ");
                sql.Append("[server_ip] VARCHAR(40) NULL, ");
                sql.Append("[continentname] VARCHAR(10) NULL, ");
                sql.Append("[mapname] VARCHAR(250) NULL, ");
                sql.Append("[player] VARCHAR(50) NULL, ");
                sql.Append("[name] VARCHAR(50) NULL, ");
                sql.Append("[created] bigint DEFAULT 0, ");
                sql.Append("[x] float DEFAULT 0.0, ");
                sql.Append("[y] float DEFAULT 0.0, ");
                sql.Append("[z] float DEFAULT 0.0, ");
                sql.Append("[camera] real DEFAULT 0.0, ");
                sql.Append("[commander] tinyint DEFAULT 0, ");
                sql.Append("[favourite] tinyint DEFAULT 0");
                sql.Append(");");

                // Create the options table.
                sql.Append(" CREATE TABLE IF NOT EXISTS [options]([field] VARCHAR(50) NOT NULL, [data] VARCHAR(250) NOT NULL);");

                // Fill in default options.
                sql.AppendFormat(" INSERT INTO options (field,data) VALUES ('app_build','{0}.{1}');", Major, Minor);
                sql.Append(" INSERT INTO options (field,data) VALUES ('save_position','False');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('post_server','False');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('save_delay','" + IniSettings.GetValueAsInt("save_delay_seconds", "Main") + "');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('save_tag','');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('server_url',@server_url);");
                sql.Append(" INSERT INTO options (field,data) VALUES ('player_name','');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('update_url','http://www.maps.example/plotty/update');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('history','" + IniSettings.GetValueAsInt("save_days_history", "Main") + "');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('show_notify','True');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('firsttime_notify','True');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('viewer_url',@viewer_url);");
                sql.Append(" INSERT INTO options (field,data) VALUES ('api_key','');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('allow_stats','');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('user_agent',@user_agent);");
                sql.Append(" INSERT INTO options (field,data) VALUES ('hotkey_on','False');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('hotkey_character','0');");
                sql.Append(" INSERT INTO options (field,data) VALUES ('hotkey_modifiers','0');");

                // Run it.
                using (SQLiteCommand command = new SQLiteCommand(sql.ToString(), Connection))
                {
                    // These values are bound as parameters rather than spliced into the text, and
                    // null is replaced by an empty string because options.data is NOT NULL.
                    command.Parameters.AddWithValue("@server_url", IniSettings.GetValue("record_server_url", "Server") ?? String.Empty);
                    command.Parameters.AddWithValue("@viewer_url", IniSettings.GetValue("view_server_url", "Server") ?? String.Empty);
                    command.Parameters.AddWithValue("@user_agent", IniSettings.GetValue("user_agent", "Main") ?? String.Empty);
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Does nothing if the connection is already open, so every helper can call it without
        /// tracking state.
        /// </summary>
        public void open()
        {
            if (Connection.State == System.Data.ConnectionState.Open)
                return;

            Log.Debug("Opening database.");
            Connection.Open();
        }

        /// <summary>
        /// Safe to call repeatedly; it only closes an open connection, but it logs on every call.
        /// </summary>
        public void close()
        {
            Log.Debug("Closing database.");
            if (Connection.State == System.Data.ConnectionState.Open)
            {
                Connection.Close();
            }
        }

        /// <summary>
        /// Runs SQL that returns no rows; the text is executed exactly as given.
        /// </summary>
        public void command(string sql)
        {
            Log.DebugFormat("Executing Command with SQL: {0}", sql);
            open();
            using (SQLiteCommand command = new SQLiteCommand(sql, Connection))
            {
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loads every row of the query into a new DataTable through a data adapter, reopening the
        /// connection first if needed.
        /// </summary>
        public DataTable getTable(string sql)
        {
            Log.DebugFormat("Getting Table with SQL: {0}", sql);
            open();
            DataTable table = new DataTable();
            using (SQLiteCommand command = new SQLiteCommand(sql, Connection))
            {
                SQLiteDataAdapter adapter = new SQLiteDataAdapter(command);
                adapter.Fill(table);
            }
            return table;
        }

        /// <summary>
        /// An empty or null sql reads the whole options table.
        /// </summary>
        public List<Options> getOptions(string sql = "")
        {
            if (String.IsNullOrEmpty(sql))
                sql = "SELECT * FROM options;";

            Log.DebugFormat("Getting Options with SQL: {0}", sql);
            open();
            List<Options> result = new List<Options>();
            using (SQLiteCommand command = new SQLiteCommand(sql, Connection))
            {
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // A row whose field or data cannot be cast to string, such as a NULL
                        // value, is logged and skipped, so the list can be shorter than the result
                        // set.
                        try
                        {
                            var option = new Options()
                            {
                                field = (string)reader["field"],
                                data = (string)reader["data"]
                            };
                            result.Add(option);
                        }
                        catch (Exception e)
                        {
                            Log.Error("Error thrown getting an options record.", e);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Keys are the field names. Dictionary.Add throws if two rows share a field, so the
        /// options table must hold each field once.
        /// </summary>
        public Dictionary<string, string> getOptionsAsDictionary(string sql = "")
        {
            List<Options> options = getOptions(sql);
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach(Options option in options)
            {
                result.Add(option.field, option.data);
            }
            return result;
        }

        /// <summary>
        /// Expects the query to return every history column read below; a missing column or a
        /// failed conversion drops only that row, after logging it.
        /// </summary>
        public List<History> getHistory(string sql)
        {
            Log.DebugFormat("Getting History with SQL: {0}", sql);
            open();
            List<History> result = new List<History>();
            using (SQLiteCommand command = new SQLiteCommand(sql, Connection))
            {
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        try
                        {
                            // Text columns use "as string", so NULL becomes null. Numeric columns
                            // go through Convert, which narrows the stored values to the History
                            // field types.
                            var hist = new History()
                            {
                                id = Convert.ToInt32(reader["id"]),
                                continentid = Convert.ToInt32(reader["continentid"]),
                                continentname = reader["continentname"] as string,
                                worldid = Convert.ToInt64(reader["worldid"]),
                                mapid = Convert.ToInt64(reader["mapid"]),
                                mapname = reader["mapname"] as string,
                                player = reader["player"] as string,
                                name = reader["name"] as string,
                                created = Convert.ToInt64(reader["created"]),
                                x = Convert.ToSingle(reader["x"]),
                                y = Convert.ToSingle(reader["y"]),
                                z = Convert.ToSingle(reader["z"]),
                                camera = Convert.ToDouble(reader["camera"]),
                                commander = Convert.ToInt16(reader["commander"]),
                                favourite = Convert.ToInt16(reader["favourite"]),
                                server_ip = reader["server_ip"] as string
                            };
                            result.Add(hist);
                        }
                        catch (Exception e)
                        {
                            Log.Error("Error thrown getting a history record.", e);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Column names and values come from the record's getFields and getValues. The result is
        /// true whenever the insert succeeds; a failure surfaces as an exception, not as false.
        /// </summary>
        public bool addHistory(History record)
        {
            open();
            string sql = String.Format("INSERT INTO history ({0}) VALUES ({1});", record.getFields(), record.getValues());
            Log.DebugFormat("Adding History record with SQL: {0}", sql);
            using (SQLiteCommand command = new SQLiteCommand(sql, Connection))
            {
                command.ExecuteNonQuery();
            }

            return true;
        }

        /// <summary>
        /// from must have the form "major.minor", for example "2017.3". A part that does not parse
        /// counts as 0, and a string with no dot makes ver[1] throw.
        /// </summary>
        public void Upgrade(string from)
        {
            var ver = from.Split('.');
            var vMajor = 0;
            int.TryParse(ver[0], out vMajor);
            var vMinor = 0;
            int.TryParse(ver[1], out vMinor);

            if (vMajor == Major && vMinor == Minor)
                return;

            Log.Info("Database is out of date. Running update tasks...");

            // Order matters: each step assumes the earlier ones ran. For example, v2017_5 copies
            // the favourite column that v2017_4 adds. From "2017.3", v2016_4 and v2017_3 are
            // skipped, while v2017_4 and v2017_5 both run.
            v2016_4(vMajor, vMinor);
            v2017_3(vMajor, vMinor);
            v2017_4(vMajor, vMinor);
            v2017_5(vMajor, vMinor);

            // Update to latest version.
            this.command(String.Format("UPDATE options SET data = '{0}.{1}' WHERE field = 'app_build'", Major, Minor));

            Log.Info("Database upgrade complete.");
        }

        /// <summary>
        /// Compares versions as a (major, minor) pair: true only when current is older than latest.
        /// Examples: 2016.9 vs 2017.3 gives true; 2017.3 vs 2017.4 gives true; 2017.4 vs 2017.4
        /// gives false; 2018.1 vs 2017.5 gives false.
        /// </summary>
        private bool requireUpgrade(int currentBig, int currentLittle, int latestBig, int latestLittle)
        {
            if (currentBig < latestBig)
                return true;

            if(currentBig == latestBig)
            {
                if (currentLittle < latestLittle)
                    return true;
                else
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Brings databases older than 2016.4 up to that version by adding the player column and
        /// the allow_stats option.
        /// </summary>
        private void v2016_4(int vMajor, int vMinor)
        {
            if (!requireUpgrade(vMajor, vMinor, 2016, 4))
                return;

            this.command("ALTER TABLE history ADD COLUMN player varchar(50) NULL;");
            this.command("INSERT INTO options (field,data) VALUES ('allow_stats','');");

            Log.Info("Database upgraded to 2016.4");
        }

        /// <summary>
        /// Rewrites update_url in place and adds the user_agent option from the INI settings.
        /// </summary>
        private void v2017_3(int vMajor, int vMinor)
        {
            if (!requireUpgrade(vMajor, vMinor, 2017, 3))
                return;

            this.command("UPDATE options SET data = 'http://maps.example/plotty/update' WHERE field = 'update_url';");
            // Needed here because this insert builds its own parameterised command instead of
            // going through command(), which would call open() itself.
            open();
            using (SQLiteCommand command = new SQLiteCommand("INSERT INTO options (field,data) VALUES ('user_agent',@user_agent);", Connection))
            {
                command.Parameters.AddWithValue("@user_agent", IniSettings.GetValue("user_agent", "Main") ?? String.Empty);
                command.ExecuteNonQuery();
            }

            Log.Info("Database upgraded to 2017.3");
        }

        /// <summary>
        /// Adds the three hotkey options with disabled defaults, and the favourite column that
        /// later steps and getHistory read.
        /// </summary>
        private void v2017_4(int vMajor, int vMinor)
        {
            if (!requireUpgrade(vMajor, vMinor, 2017, 4))
                return;

            this.command("INSERT INTO options (field,data) VALUES ('hotkey_on','False');");
            this.command("INSERT INTO options (field,data) VALUES ('hotkey_character','0');");
            this.command("INSERT INTO options (field,data) VALUES ('hotkey_modifiers','0');");
            this.command("ALTER TABLE history ADD COLUMN favourite tinyint DEFAULT 0;");

            Log.Info("Database upgraded to 2017.4");
        }

        /// <summary>
        /// Rebuilds history by renaming the old table, creating the current layout and copying the
        /// rows across.
        /// </summary>
        private void v2017_5(int vMajor, int vMinor)
        {
            if (!requireUpgrade(vMajor, vMinor, 2017, 5))
                return;

            Log.Info("The 2017.5 upgrade is a big one, this may take some time!");
            Log.Info("Backing up history table.");
            this.command("ALTER TABLE history RENAME TO old_history;");
            Log.Info("Creating new history table.");
            this.command("CREATE TABLE IF NOT EXISTS [history](" +
                "[id] INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT, " +
                "[continentid] int DEFAULT 0, " +
                "[worldid] BIGINT DEFAULT 0, " +
                "[mapid] BIGINT DEFAULT 0, " +
                "[server_ip] VARCHAR(40) NULL, " +
                "[continentname] VARCHAR(10) NULL, " +
                "[mapname] VARCHAR(250) NULL, " +
                "[player] VARCHAR(50) NULL, " +
                "[name] VARCHAR(50) NULL, " +
                "[created] bigint DEFAULT 0, " +
                "[x] float DEFAULT 0.0, " +
                "[y] float DEFAULT 0.0, " +
                "[z] float DEFAULT 0.0, " +
                "[camera] real DEFAULT 0.0, " +
                "[commander] tinyint DEFAULT 0, " +
                "[favourite] tinyint DEFAULT 0" +
                ");");
            Log.Info("Restoring history from backup to new table.");
            // id and server_ip are not in the column list, so copied rows get new AUTOINCREMENT
            // ids and server_ip is NULL. old_history must already have player and favourite, which
            // v2016_4 and v2017_4 provide.
            this.command("INSERT INTO history(continentid, worldid, mapid, continentname, mapname, player, name, created, x, y, z, camera, commander, favourite) " +
                "SELECT continentid, worldid, mapid, continentname, mapname, player, name, created, x, y, z, camera, commander, favourite " +
                "FROM old_history;");
            Log.Info("Deleting backup table.");
            this.command("DROP TABLE IF EXISTS old_history;");
            Log.Info("Database upgraded to 2017.5");
        }
    }
}
