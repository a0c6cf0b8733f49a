/*
 * Exercises history storage and the history window end to end: rows are written through the
 * database, the window is opened the way the tray menu opens it, and its list, status label,
 * progress bar and generated map script are checked. Env supplies a fresh database, a scripted
 * HTTP reply through Answer and a log of requests, while Until polls a condition so that
 * background sends and map writes can finish before asserting. Each window test closes the form it
 * opened.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GW2Plotty.Database.ORM;
using GW2Plotty.Forms;
using GW2Plotty.Utilities;
using Xunit;

namespace GW2Plotty.Tests
{
    public class HistoryTests
    {
        /// <summary>
        /// Stamps the row hoursAgo before now and fixes every other field, so list columns and sent
        /// query strings can be predicted; the plus sign in the name lets the list test check that
        /// it is shown as a space.
        /// </summary>
        private static History Row(int hoursAgo, float x, long map = 15, int continent = 1)
        {
            return new History { continentid = continent, continentname = "Tyria", mapid = map, worldid = 1008, mapname = "Queensdale", name = "Some+Char",
                player = "Tester", created = Common.ToUnixTime(DateTime.UtcNow.AddHours(-hoursAgo)), x = x, y = 12928f, z = 3f, camera = 90, server_ip = "203.0.113.7" };
        }

        /// <summary>The tray menu's History over a database holding the rows; the window shown.</summary>
        private static HistoryForm OpenHistory(params History[] rows)
        {
            // The history span is set to 7 and the player name to Row's player before MainForm is
            // created, so the form loads them with its options.
            Env.FreshDb("UPDATE options SET data = '7' WHERE field = 'history';", "UPDATE options SET data = 'Tester' WHERE field = 'player_name';");
            Env.ResetAnswer();
            var form = new MainForm();
            foreach (History row in rows) form.db.addHistory(row);
            Env.Call(form, "ShowHistory");
            // Takes the most recently opened HistoryForm, the one ShowHistory has just shown.
            return Application.OpenForms.OfType<HistoryForm>().Last();
        }

        private static void Click(HistoryForm history, string button)
        {
            Env.Get<Button>(history, button).PerformClick();
        }

        [Fact]
        public void GetHistoryReadsBackEveryFieldThatAddHistoryWrote()
        {
            Env.FreshDb();
            var db = new Database.PlottyDB();
            History written = Row(1, 11648.5f);
            written.commander = 1;
            written.favourite = 1;
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // A decimal comma culture writes, one with a point reads.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            db.addHistory(written);
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            // A row with only created set checks that unset text columns read back as null rather
            // than as empty strings.
            db.addHistory(new History { created = 5 });

            History[] read = db.getHistory("SELECT * FROM history ORDER BY id;").ToArray();
            db.close();
            // The culture is restored before the asserts, so a failing assert does not leave de-DE
            // set for later tests.
            Thread.CurrentThread.CurrentCulture = culture;
            Assert.Equal(2, read.Length);
            // Every property except the generated id must round-trip, which covers floats such as
            // 11648.5 written under the comma culture.
            foreach (var property in typeof(History).GetProperties().Where(p => p.Name != "id"))
                Assert.Equal(property.GetValue(written), property.GetValue(read[0]));
            Assert.Null(read[1].mapname);
            Assert.Equal(5, read[1].created);
        }

        [Fact]
        public void HistoryListsTheRowsOfTheSpanNewestFirst()
        {
            // The row 192 hours (8 days) old falls outside the span of 7 set in OpenHistory, so
            // newest first only 13000 (1 h) and then 11000 (2 h) remain; column 3 holds x.
            HistoryForm history = OpenHistory(Row(2, 11000f), Row(24 * 8, 12000f), Row(1, 13000f));
            ListView list = Env.Get<ListView>(history, "lvHistory");
            Assert.Equal(new[] { "13000", "11000" }, list.Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text));
            Assert.Equal("Queensdale", list.Items[0].SubItems[1].Text);
            // The stored "Some+Char" is listed with a space.
            Assert.Equal("Some Char", list.Items[0].SubItems[2].Text);
            history.Close();
        }

        [Fact]
        public void SendToServerReportsTheTotals()
        {
            HistoryForm history = OpenHistory(Row(1, 11000f), Row(2, 12000f));
            // The reply depends on x in the query: the 11000 row passes and the 12000 row is
            // reported as a duplicate, giving 1 passed, 0 failed, 1 duplicates, and the bar
            // reaches 2, one step per row.
            Env.Answer = (path, body) => Tuple.Create(200, path.Contains("x=11000") ? "{\"success\":true}" : "{\"success\":false,\"duplicate\":true}");
            Click(history, "btnSendToServer");
            Label status = Env.Get<Label>(history, "lblStatus");
            // Sending runs in the background, so wait for the final status text before reading it.
            Env.Until(() => status.Text.StartsWith("Sent:"));
            Assert.Equal("Sent: 1 passed, 0 failed, 1 duplicates", status.Text);
            Assert.Equal(2, Env.Get<ProgressBar>(history, "progressBar").Value);
            history.Close();
        }

        [Fact]
        public void ShowMapWritesTheMapDataOfTheListedRows()
        {
            string data = Path.Combine(Env.Dir, "Web", "js", "generated.data.js");
            // Deleting the file first ensures the script read below was written by this click.
            File.Delete(data);
            // Both rows lie on map 38 of continent 2, so the script must name continent 2 and hold
            // one path with both points in list order, each with Row's y of 12928.
            HistoryForm history = OpenHistory(Row(1, 10000.5f, 38, 2), Row(2, 9000f, 38, 2));
            Click(history, "btnShowMap");
            Env.Until(() => Env.Get<Label>(history, "lblStatus").Text == "Map created.");
            history.Close();

            string script = File.ReadAllText(data);
            Assert.Contains("var continent = 2;", script);
            Assert.Contains("var max_zoom = 6;", script);
            Assert.Contains("var floor = 3;", script);
            Assert.Contains("var layers = [layer_3];", script);
            Assert.Contains("var paths = [[[10000.5,12928],[9000,12928]]];", script);
            Assert.Contains("var southWest = [8958,12798];", script);
            Assert.Contains("var northEast = [12030,15870];", script);
        }

        [Fact]
        public void ClosingTheWindowStopsASendUnderWay()
        {
            // With five rows and 300 ms per reply, a send that kept going after close would get
            // well past two requests in the 1.5 s wait; the range 1 to 2 allows for the request in
            // flight and at most one more.
            HistoryForm history = OpenHistory(Row(1, 1f), Row(2, 2f), Row(3, 3f), Row(4, 4f), Row(5, 5f));
            Env.Answer = (path, body) => { Thread.Sleep(300); return Tuple.Create(200, "{\"success\":true}"); };
            Click(history, "btnSendToServer");
            Env.Until(() => Env.RequestsTo("/record").Any());
            history.Close();
            Thread.Sleep(1500);
            Assert.InRange(Env.RequestsTo("/record").Length, 1, 2);
        }
    }
}
