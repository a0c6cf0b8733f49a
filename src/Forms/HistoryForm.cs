/*
 * Reads the history table, keeps the rows from the last HistorySpan days and fills the list view.
 * The same records list is later handed to a ServerRunner or MapRunner on a background thread. The
 * runners report back through the public callback methods, which pass UI work to the window thread
 * through OnWindow. records starts empty and is filled only in HistoryForm_Load, so a runner
 * started before the form loads gets no rows.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web;
using GW2Plotty.Database;
using GW2Plotty.Database.ORM;
using GW2Plotty.Utilities;
using log4net;

namespace GW2Plotty.Forms
{
    /// <summary>
    /// Lists the positions of the last HistorySpan days, newest first, and sends them to the
    /// server (ServerRunner) or draws them on the map page (MapRunner), each on its own thread.
    /// </summary>
    public partial class HistoryForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// A logger is fetched from LogManager on every access rather than stored in a field.
        /// </summary>
        private ILog Log
        {
            get { return LogManager.GetLogger(GetType()); }
        }

        private readonly MainForm _parent;
        private List<History> records = new List<History>();
        private ServerRunner serverRunner;
        private MapRunner mapRunner;

        /// <summary>How many days back the list goes.</summary>
        public int HistorySpan { get; set; }

        public PlottyDB db { get; set; }

        public HistoryForm(MainForm theParent)
        {
            _parent = theParent;
            InitializeComponent();
            this.Icon = _parent.Icon;
        }

        private void HistoryForm_Load(object sender, EventArgs e)
        {
            // Cutoff in Unix seconds: with HistorySpan 7 it is the moment one week before now
            // (UTC), and with 0 it is now.
            long since = Common.ToUnixTime(DateTime.UtcNow.AddDays(-HistorySpan));
            // The whole table is read and then filtered in memory; ordering by id after created
            // keeps rows with the same second in a fixed order.
            records = db.getHistory("SELECT * FROM history ORDER BY created DESC, id DESC;").Where(h => h.created >= since).ToList();

            // Suspends redrawing so the list paints once after all rows are added rather than once
            // per row.
            lvHistory.BeginUpdate();
            foreach (History h in records)
            {
                // created holds Unix seconds and is shown as local short date and time ("g").
                var item = new System.Windows.Forms.ListViewItem(DateTimeOffset.FromUnixTimeSeconds(h.created).LocalDateTime.ToString("g"));
                // Map and character names are URL-decoded before display.
                item.SubItems.Add(HttpUtility.UrlDecode(h.mapname));
                item.SubItems.Add(HttpUtility.UrlDecode(h.name));
                // "0.##" keeps at most two decimals, so 12.345 shows as "12.35" and 3.0 as "3".
                item.SubItems.Add(h.x.ToString("0.##"));
                item.SubItems.Add(h.y.ToString("0.##"));
                item.SubItems.Add(h.favourite == 1 ? "Yes" : "");
                lvHistory.Items.Add(item);
            }
            lvHistory.EndUpdate();
            lblStatus.Text = string.Format("{0} positions in the last {1} days", records.Count, HistorySpan);
        }

        private void btnSendToServer_Click(object sender, EventArgs e)
        {
            startSendToServer();
        }

        private void btnShowMap_Click(object sender, EventArgs e)
        {
            startMapCreation();
        }

        /// <summary>
        /// Sends the listed positions on a background thread; ServerRunner reports back through
        /// TransferToServer, FinishedTransfer and MessageParent.
        /// </summary>
        public void startSendToServer()
        {
            // A click while a send is running is ignored; a finished runner is replaced by a new
            // one.
            if (serverRunner != null && serverRunner.CurrentlyRunning) return;
            // Math.Max keeps Maximum at 1 or more when no records are listed.
            progressBar.Maximum = Math.Max(records.Count, 1);
            progressBar.Value = 0;
            lblStatus.Text = "Sending to the server...";
            serverRunner = new ServerRunner(this) { Records = records, options = db.getOptionsAsDictionary() };
            // As a background thread, it does not keep the process alive once the program exits.
            new Thread(serverRunner.Run) { IsBackground = true }.Start();
        }

        public void startMapCreation()
        {
            if (mapRunner != null && mapRunner.CurrentlyRunning) return;
            lblStatus.Text = "Building the map...";
            mapRunner = new MapRunner(this) { Records = records, options = db.getOptionsAsDictionary() };
            new Thread(mapRunner.Run) { IsBackground = true }.Start();
        }

        public void TransferToServer(Dictionary<string, int> result)
        {
            // Each call advances the bar by one; the result argument is not read.
            OnWindow(() => progressBar.Increment(1));
        }

        public void FinishedTransfer(Dictionary<string, int> totals)
        {
            // totals must hold the keys "pass", "fail" and "dup", or the lookup throws on the
            // window thread.
            OnWindow(() => lblStatus.Text = string.Format("Sent: {0} passed, {1} failed, {2} duplicates",
                totals["pass"], totals["fail"], totals["dup"]));
        }

        public void FinishedMapCreation()
        {
            OnWindow(() =>
            {
                lblStatus.Text = "Map created.";
                System.Diagnostics.Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Web", "index.html"));
            });
        }

        public void MessageParent(string message, Exception ex)
        {
            // The error is logged on the caller's thread before the message box is queued.
            Log.Error(message, ex);
            OnWindow(() => System.Windows.Forms.MessageBox.Show(this, message, "Plotty History",
                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error));
        }

        /// <summary>
        /// The runners call back on their own thread: the work is passed to the window's thread.
        /// A window closed meanwhile takes nothing.
        /// </summary>
        private void OnWindow(System.Windows.Forms.MethodInvoker action)
        {
            try
            {
                // BeginInvoke throws InvalidOperationException once the window handle is gone, so
                // that update is dropped.
                this.BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
            }
        }

        private void HistoryForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Only the flag is set; the form closes without waiting for either thread.
            if (serverRunner != null && serverRunner.CurrentlyRunning) serverRunner.StopRunning = true;
            if (mapRunner != null && mapRunner.CurrentlyRunning) mapRunner.StopRunning = true;
        }
    }
}
