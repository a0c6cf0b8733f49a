/*
 * Drives the program's dialogs through their own controls, reached by reflection with Env.Get, and
 * checks what ends up in the options table of a fresh Plotty.db. Env.OnDialog arms a timer that
 * waits for the dialog to show and answers it, so it is called before the step that opens the
 * dialog. The web API the dialogs reach is Env's local listener. One test runs the built program
 * as a separate mono process and presses Escape in its window with xdotool.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using GW2Plotty.Forms;
using Xunit;

namespace GW2Plotty.Tests
{
    public class DialogTests
    {
        /// <summary>
        /// Three welcome answers: a typed name with no key; a key the listener knows, whose account
        /// name Known.1234 fills the empty name; a key it rejects with 401, after which player and
        /// tag are stored empty. In the first, save_tag is expected as Bob although the tag box
        /// gets player.1234.
        /// </summary>
        [Theory]
        [InlineData("Bob", "player.1234", "", "Bob", "Bob")]
        [InlineData("", "Guild", "KNOWN-KEY", "Known.1234", "Guild")]
        [InlineData("Bob", "", "BAD-KEY", "", "")]
        public void WelcomeAnswersAreStored(string name, string tag, string key, string player, string saveTag)
        {
            Env.FreshDb();
            // KNOWN-KEY and BAD-KEY rely on the listener's default answers, so they are restored
            // first.
            Env.ResetAnswer();
            var form = new MainForm();
            // Armed before Show: the test expects Show to return only once the welcome dialog has
            // been answered, and the timer's ticks fire while that dialog is up.
            Env.OnDialog<WelcomeForm>(welcome =>
            {
                Env.Get<TextBox>(welcome, "txtUsername").Text = name;
                Env.Get<TextBox>(welcome, "txtSaveTag").Text = tag;
                Env.Get<TextBox>(welcome, "txtApiKey").Text = key;
                Env.Get<CheckBox>(welcome, "chkAllowStats").Checked = true;
                Env.Get<Button>(welcome, "btnOK").PerformClick();
            });
            form.Show();

            var options = form.db.getOptionsAsDictionary();
            Assert.Equal(player, options["player_name"]);
            Assert.Equal(saveTag, options["save_tag"]);
            Assert.Equal(key, options["api_key"]);
            Assert.Equal("True", options["allow_stats"]);
            Env.Close(form);
        }

        [Fact]
        public void CancellingTheWelcomeEndsTheProgram()
        {
            // Run as a program of its own: its start-up timers outlive the window, as they do
            // not outlive a program that has ended.
            Env.FreshDb();
            // The built program runs in the test folder, so it reads the settings.ini and
            // Plotty.db that Env and FreshDb wrote there.
            var program = Process.Start(new ProcessStartInfo("mono", "GW2Plotty.exe") { WorkingDirectory = Env.Dir, UseShellExecute = false });
            try
            {
                string window = "";
                // Polls xdotool, pumping messages, for up to ten seconds until a visible window
                // with this title exists; search prints one window id per line, and the first is
                // used.
                Env.Until(() => (window = Run("xdotool", "search --onlyvisible --name \"Welcome to Plotty\"")) != "");
                Run("xdotool", "windowfocus --sync " + window.Split('\n')[0] + " key Escape");
                Assert.True(program.WaitForExit(10000));
            }
            finally
            {
                // Kills the program only if it outlived the wait, so a failed assertion leaves no
                // process behind.
                if (!program.HasExited) program.Kill();
            }
            // Cancelling stores nothing: player_name keeps the empty value of the fresh database.
            Assert.Equal("", new Database.PlottyDB().getOptionsAsDictionary()["player_name"]);
        }

        private static string Run(string command, string arguments)
        {
            var run = Process.Start(new ProcessStartInfo(command, arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            // Reads all output before waiting, since a child blocked on a full output pipe would
            // never exit.
            string output = run.StandardOutput.ReadToEnd().Trim();
            run.WaitForExit();
            return output;
        }

        [Fact]
        public void SettingsShowsAndStoresEveryOption()
        {
            Env.FreshDb("UPDATE options SET data = 'Tester' WHERE field = 'player_name';");
            var form = new MainForm();
            SettingsForm shown = null;
            Env.OnDialog<SettingsForm>(settings =>
            {
                shown = settings;
                // The record URL and the save interval of 7 come from the settings.ini that Env
                // writes.
                Assert.Equal(Env.Url + "record", settings.ServerUrl);
                Assert.Equal(7, settings.SaveInterval);
                Assert.Equal("Tester", settings.Player);
                Env.Get<TextBox>(settings, "txtServerUrl").Text = "http://record.example/";
                Env.Get<TextBox>(settings, "txtViewerUrl").Text = "http://view.example/";
                Env.Get<TextBox>(settings, "txtSaveTag").Text = "Tag";
                Env.Get<TextBox>(settings, "txtPlayer").Text = "Other.5678";
                Env.Get<TextBox>(settings, "txtApiKey").Text = "KEY";
                Env.Get<NumericUpDown>(settings, "numSaveInterval").Value = 30;
                Env.Get<NumericUpDown>(settings, "numLifespan").Value = 14;
                foreach (string box in new[] { "chkMonitorPosition", "chkSaveServer", "chkAllowStats", "chkHotKeyEnabled" })
                    Env.Get<CheckBox>(settings, box).Checked = true;
                Env.Get<CheckBox>(settings, "chkShowNotify").Checked = false;
                // Calls the key handler directly with Ctrl+Shift+F5; the stored codes are F5 = 116
                // and Control 131072 + Shift 65536 = 196608 in hotkey_modifiers.
                Env.Call(settings, "txtHotKey_KeyDown", null, new KeyEventArgs(Keys.F5 | Keys.Control | Keys.Shift));
                Env.Get<Button>(settings, "btnOK").PerformClick();
            });
            form.OpenSettings();

            Assert.NotNull(shown);
            var options = form.db.getOptionsAsDictionary();
            // show_notify is False because its box was cleared; the other flags were all set.
            Assert.Equal("http://record.example/|http://view.example/|Tag|Other.5678|KEY|30|14|False|True|True|116|196608",
                string.Join("|", new[] { "server_url", "viewer_url", "save_tag", "player_name", "api_key", "save_delay", "history", "show_notify",
                    "allow_stats", "hotkey_on", "hotkey_character", "hotkey_modifiers" }.Select(field => options[field])));
            Assert.Equal("True", options["save_position"]);
            Assert.Equal("True", options["post_server"]);
            Assert.True(Env.Get<ToolStripMenuItem>(form, "monitorPositionToolStripMenuItem").Checked);
            Assert.True(Env.Get<ToolStripMenuItem>(form, "recordToServerToolStripMenuItem").Checked);
            // The form was never shown, so its database is closed and the form disposed here
            // rather than through Env.Close.
            form.db.close();
            form.Dispose();
        }

        [Fact]
        public void AboutShowsTheBuildThePlayerAndTheCount()
        {
            MainForm form = Env.StartedForm();
            // Two history rows on a fresh database give the count of 2 checked below.
            form.db.addHistory(new Database.ORM.History { created = 1 });
            form.db.addHistory(new Database.ORM.History { created = 2 });
            form.showAboutBox();
            AboutBox about = Application.OpenForms.OfType<AboutBox>().Single();
            Assert.Equal("Build 2017.5", Env.Get<Label>(about, "lblBuild").Text);
            Assert.Equal("Player: Tester ()", Env.Get<Label>(about, "lblPlayer").Text);
            Assert.Equal("Positions stored: 2", Env.Get<Label>(about, "lblPositions").Text);
            about.Close();
            Env.Close(form);
        }

        [Fact]
        public void AlreadyRunningSaysSoAndOKCloses()
        {
            var form = new AlreadyRunningForm();
            form.Show();
            Assert.Contains("already running", Env.Get<Label>(form, "lblMessage").Text);
            Env.Get<Button>(form, "btnOK").PerformClick();
            // Either outcome of OK passes: a disposed form or one merely hidden.
            Assert.True(form.IsDisposed || !form.Visible);
        }
    }
}
