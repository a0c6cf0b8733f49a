/*
 * Covers start-up and shutdown of MainForm and PlottyDB. A missing database file is created
 * encrypted with default tables and options, an older schema is upgraded in place, the tray header
 * is built from the options, and exit closes the database. Forms are either constructed directly
 * or started through Env, and private handlers are called by name through Env.Call.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GW2Plotty.Database;
using GW2Plotty.Database.ORM;
using Xunit;

namespace GW2Plotty.Tests
{
    public class StartTests
    {
        [Fact]
        public void FirstStartCreatesAnEncryptedDatabaseWithDefaultOptions()
        {
            // Removing the file makes the MainForm constructor take the first-start path that
            // creates it.
            File.Delete(Path.Combine(Env.Dir, "Plotty.db"));
            using (var form = new MainForm())
            {
                byte[] header = File.ReadAllBytes(Path.Combine(Env.Dir, "Plotty.db")).Take(16).ToArray();
                // A plain SQLite file begins with this 16-byte header, so a different header shows
                // the file is encrypted.
                Assert.NotEqual("SQLite format 3\0", Encoding.ASCII.GetString(header));
                var tables = form.db.getTable("SELECT name FROM sqlite_master WHERE type = 'table';").Rows.Cast<System.Data.DataRow>().Select(r => r["name"]);
                Assert.Contains("history", tables);
                Assert.Contains("options", tables);
                var options = form.db.getOptionsAsDictionary();
                Assert.Equal("2017.5", options["app_build"]);
                Assert.Equal("7", options["save_delay"]);
                Assert.Equal("9", options["history"]);
                Assert.Equal(Env.Url + "record", options["server_url"]);
                form.db.close();
            }
        }

        [Fact]
        public void UpgradeOfAnOlderDatabaseAddsEachStepAndKeepsTheHistory()
        {
            // Rebuilds history without the favourite, player and server_ip columns, removes later
            // options and sets app_build to 2016.1, so Upgrade must apply every later step.
            Env.FreshDb(
                "DROP TABLE history;",
                "CREATE TABLE history ([id] INTEGER PRIMARY KEY AUTOINCREMENT, [continentid] int, [worldid] BIGINT, [mapid] BIGINT, [continentname] VARCHAR(10), [mapname] VARCHAR(250), [name] VARCHAR(50), [created] bigint, [x] float, [y] float, [z] float, [camera] real, [commander] tinyint);",
                "INSERT INTO history (continentid, worldid, mapid, continentname, mapname, name, created, x, y, z, camera, commander) VALUES (1, 1008, 15, 'Tyria', 'Queensdale', 'Old', 100, 1.5, 2.5, 3.5, 90, 1);",
                "DELETE FROM options WHERE field IN ('allow_stats', 'user_agent', 'hotkey_on', 'hotkey_character', 'hotkey_modifiers');",
                "UPDATE options SET data = '2016.1' WHERE field = 'app_build';");
            var db = new PlottyDB();
            db.Upgrade("2016.1");

            var options = db.getOptionsAsDictionary();
            Assert.Equal("2017.5", options["app_build"]);
            Assert.Equal("http://maps.example/plotty/update", options["update_url"]);
            Assert.Equal("Tests", options["user_agent"]);
            Assert.Equal("False", options["hotkey_on"]);
            Assert.True(options.ContainsKey("allow_stats"));
            // The old row must survive with its values; the added favourite column reads 0 and
            // server_ip reads null.
            History row = db.getHistory("SELECT * FROM history;").Single();
            Assert.Equal("Old", row.name);
            Assert.Equal(2.5f, row.y);
            Assert.Equal(0, row.favourite);
            Assert.Null(row.server_ip);
            db.close();
        }

        [Fact]
        public void TrayMenuHeaderShowsTheSaveTagOrTheBuild()
        {
            Env.FreshDb();
            using (var form = new MainForm())
            {
                var header = Env.Get<ToolStripMenuItem>(form, "playerAccountNameHereToolStripMenuItem");
                // With no save_tag, the header shows "Ploty" followed by the build.
                Env.Call(form, "notifyContextMenu_Opening", null, new System.ComponentModel.CancelEventArgs());
                Assert.Equal("Ploty 2017.5", header.Text);
                // Setting save_tag in the form's option dictionary makes the header show the tag
                // on the next opening.
                Env.Get<System.Collections.Generic.Dictionary<string, string>>(form, "options")["save_tag"] = "Tag";
                Env.Call(form, "notifyContextMenu_Opening", null, new System.ComponentModel.CancelEventArgs());
                Assert.Equal("Tag", header.Text);
                form.db.close();
            }
        }

        [Fact]
        public void SplashHidesAndExitClosesTheDatabase()
        {
            MainForm form = Env.StartedForm();
            // Waits for the splash to hide before checking the stored first-time flag.
            Env.Until(() => !form.Visible);
            Assert.Equal("False", form.db.getOptionsAsDictionary()["firsttime_notify"]);
            // The exit handler must close the connection and turn the hot key off.
            Env.Call(form, "exitToolStripMenuItem_Click", null, EventArgs.Empty);
            Assert.Equal(System.Data.ConnectionState.Closed, form.db.Connection.State);
            Assert.False(Env.Get<bool>(form, "hotKeyEnabled"));
        }
    }
}
