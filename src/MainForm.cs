/*
 * Runs a tray program that samples a player's in-game position and stores it locally, sends it to
 * a server, or both. The constructor loads the options table into the `options` dictionary, sets
 * the menu check marks from it and registers the global hot key. `MainForm_Load` starts a
 * self-rescheduling thread-pool timer. Each `GetPlayerData` tick reads the game's shared data into
 * the static `player` and `map`, then runs `UpdateUI` on the UI thread; at most once per
 * `save_delay` seconds, `UpdateUI` turns the position into map coordinates and builds a `History`
 * record. Menu toggles and the settings dialog write to both the dictionary and the options table,
 * and `isClosing` stops the polling loop.
 */
using System;
using System.Threading;
using System.Web;
using GW2Plotty.Database.ORM;
using GW2Plotty.Forms;
using GW2Plotty.Interface;
using GW2Plotty.Utilities;
using log4net;

namespace GW2Plotty
{
    public partial class MainForm : System.Windows.Forms.Form
    {

        /// <summary>
        /// Looks up the logger for the runtime type on every access instead of caching it.
        /// </summary>
        private ILog Log
        {
            get { return LogManager.GetLogger(GetType()); }
        }

        /// <summary>
        /// This single instance is also handed to `HistoryForm` and `AboutBox`, so every form reads
        /// and writes through the same database object.
        /// </summary>
        public Database.PlottyDB db = new Database.PlottyDB();

        /// <summary>
        /// Maps option field names to their stored text. Reads use the indexer, so a key missing
        /// from the table raises KeyNotFoundException. Booleans are stored as bool.ToString output
        /// ("True"/"False") and are compared after ToLower.
        /// </summary>
        System.Collections.Generic.Dictionary<string, string> options = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        /// Lets the timer thread run `UpdateUI` on the UI thread through Control.Invoke.
        /// </summary>
        public delegate void DelegateUpdateUIMethod();

        /// <summary>
        /// Windows sends this message when the user logs off or the system shuts down; `WndProc`
        /// responds by exiting.
        /// </summary>
        private const int WM_QUERYENDSESSION = 0x0011;
        /// <summary>
        /// Windows posts this message when a hot key registered to this window is pressed.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;
        /// <summary>
        /// Passed to RegisterHotKey and UnregisterHotKey, and compared with WParam in `WndProc` to
        /// recognise our own hot key.
        /// </summary>
        private const int HotKeyId = 1;

        /// <summary>
        /// InitializeComponent must run first because the menu items are set below. Options are
        /// loaded before `Upgrade` because it is passed `app_build`. `EnableHotKey` comes last
        /// because it reads the loaded options and uses `Handle`, which creates the window handle
        /// if needed. If bootstrap throws, the user sees a message box, but construction and hot
        /// key setup still continue.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();

            Log.Debug("Plotty started");

            // Pull options and start up database
            try
            {
                Log.Debug("Bootstrapping the database");
                options = db.getOptionsAsDictionary();
                db.Upgrade(options["app_build"]);
                // ToLower makes the stored "True" from bool.ToString match.
                if (options["save_position"].ToLower().Equals("true"))
                {
                    monitorPositionToolStripMenuItem.Checked = true;
                }

                if (options["post_server"].ToLower().Equals("true"))
                {
                    recordToServerToolStripMenuItem.Checked = true;
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("There was an error during bootstrap of the database.\r\nInformation will be logged in the plotty.log file.", "Error starting Database", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                Log.Error("There was an error whilst starting the database.", ex);
            }

            // Any failure here is caught and logged inside `EnableHotKey`, so it cannot stop the
            // form from being created.
            EnableHotKey();
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // WinForms draws a Transparent label with its parent's background, so each white label
            // is nested in its black twin, which is nested in the picture box. This layers the
            // text over the map with a dark offset shadow. Locations become relative to the new
            // parent: lblPlotty1 at (3,3) inside lblPlotty2 at (12,9) is drawn at (15,12) on the
            // picture.
            lblPlotty1.Parent = lblPlotty2;
            lblPlotty2.Parent = pictureBox1;
            lblSubline1.Parent = lblSubline2;
            lblSubline2.Parent = pictureBox1;
            lblLoading1.Parent = lblLoading2;
            lblLoading2.Parent = pictureBox1;
            // Must be assigned before the timer starts, because the first `GetPlayerData` call
            // invokes it.
            updateUIMethod = new DelegateUpdateUIMethod(UpdateUI);

            // A period of -1 (Timeout.Infinite) fires once after 0 ms. `GetPlayerData` re-arms the
            // timer itself when it finishes, so callbacks never overlap.
            timerGetPlayerData = new Timer(GetPlayerData, null, 0, -1);

            // An empty `player_name` is treated as a first run and opens the welcome dialog.
            if (string.IsNullOrEmpty(options["player_name"])) {
                WelcomeForm welcomeForm = new WelcomeForm();
                if (welcomeForm.ShowDialog() == System.Windows.Forms.DialogResult.OK) {

                    // Keeps the entered save tag only if it is non-empty and differs, ignoring
                    // case, from `IniSettings.defaultUsername`.
                    if (string.IsNullOrEmpty(welcomeForm.SaveTag) == false &&
                        welcomeForm.SaveTag.ToLower().Equals(IniSettings.defaultUsername.ToLower()) == false)
                    {
                        options["save_tag"] = welcomeForm.SaveTag;
                    }

                    // An API key takes precedence over the typed username. `GetUsernameFromApi`
                    // returns an empty string on failure, and an empty `player_name` brings the
                    // welcome dialog back on the next start.
                    if (!string.IsNullOrEmpty(welcomeForm.ApiKey))
                    {
                        options["player_name"] = GetUsernameFromApi(welcomeForm.ApiKey);
                    }
                    else
                    {
                        options["player_name"] = welcomeForm.Username;
                    }

                    // With no usable save tag, the player name is used instead, so the tray header
                    // and server posts always have a tag to show.
                    if (string.IsNullOrEmpty(options["save_tag"]))
                    {
                        options["save_tag"] = options["player_name"];
                    }

                    // All the updates are joined into one string and run with a single
                    // `db.command` call. Single quotes are stripped from each value before it is
                    // placed inside the quoted SQL literals; `allow_stats` comes from
                    // bool.ToString, so it has no quotes to strip.
                    System.Text.StringBuilder sql = new System.Text.StringBuilder();
                    sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'save_tag';", options["save_tag"].Replace("'", ""));
                    sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'player_name';", options["player_name"].Replace("'", ""));
                    if (string.IsNullOrEmpty(welcomeForm.ApiKey) == false)
                    {
                        options["api_key"] = welcomeForm.ApiKey;
                        sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'api_key';", options["api_key"].Replace("'", ""));
                    }
                    options["allow_stats"] = welcomeForm.AllowStats.ToString();
                    sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'allow_stats';", options["allow_stats"]);

                    db.command(sql.ToString());

                }
                else
                {
                    // Cancelling the welcome dialog closes the program. `Exit` sets `isClosing`
                    // first, so the polling timer stops re-arming.
                    Exit();
                }
            }

            // A one-shot thread-pool timer; no reference is kept because it never needs to be
            // changed.
            new Timer(HideSplash, null, 0, -1);

            // Created here so that `showAboutBox` can check `about.Visible` on its first call
            // without a null check.
            about = new AboutBox();
            about.db = db;
        }

        /// <summary>
        /// `isClosing` is set before Close so that the timer thread stops rescheduling and
        /// `UpdateUI` stops saving while the form shuts down.
        /// </summary>
        private void Exit()
        {
            isClosing = true;
            this.Close();
        }

        /// <summary>
        /// Does not cancel the close; it releases the database and the hot key registration before
        /// the form goes away.
        /// </summary>
        private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            isClosing = true;
            db.close();
            DisableHotKey();
            // Mono does not dispose the hidden form on close; a tray icon still shown would be
            // finalized after the display has gone and crash the exit.
            notifyIcon1.Visible = false;
            Log.Debug("Plotty shutting down.");
        }

        /// <summary>
        /// Written on the UI thread and read by the timer thread, with no lock; it only ever moves
        /// from false to true.
        /// </summary>
        private bool isClosing = false;
        /// <summary>
        /// Kept in a field so `GetPlayerData` can re-arm it with Change; holding the reference also
        /// stops it from being collected.
        /// </summary>
        private Timer timerGetPlayerData;
        /// <summary>
        /// These static objects are filled by the timer thread in `GetPlayerData` and read on the
        /// UI thread in `UpdateUI`, while that thread blocks in Invoke.
        /// </summary>
        private static Interface.Player player = new Interface.Player();
        private static Interface.MumbleLink mumbleLink = new Interface.MumbleLink();
        private static Interface.Map map = new Map();
        public DelegateUpdateUIMethod updateUIMethod;
        /// <summary>
        /// Starts at DateTime.MinValue, so the first eligible `UpdateUI` call saves at once.
        /// </summary>
        private DateTime NextSave { get; set; }
	    /// <summary>
	    /// Gates the debug messages written on every tick, which would otherwise flood the log at
	    /// the polling rate.
	    /// </summary>
	    private bool LoggingOn = false;
	    private bool hotKeyEnabled = false;
        /// <summary>
        /// Set by the hot key and consumed by the next `History` record built, then cleared.
        /// </summary>
        private bool favouriteToggle = false;
        private AboutBox about;

        private void HideSplash(object stateObject)
        {
            // This runs on a thread-pool thread, so the splash stays for 3.5 seconds and Hide has
            // to be marshalled to the UI thread. So has the balloon: Mono makes its window on the
            // calling thread, and one made here upset the program's later web requests.
            System.Threading.Thread.Sleep(3500);
            if(LoggingOn) 
                Log.Debug("HideSplash called.");

            // The first-time balloon takes priority over the random welcome message, and the two
            // never show on the same start.
            if (options["firsttime_notify"].ToLower().Equals("true"))
            {
                notifyIcon1.BalloonTipText = "Plotty runs in your system tray but only collects data when GW2 is running. Use 'Monitor Position' to begin listening to map data.";
                notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                notifyIcon1.BalloonTipTitle = "I'm over here!";
                this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate() { notifyIcon1.ShowBalloonTip(3500); });

                // Stored as "False" at once, so the first-time hint appears only on one start.
                options["firsttime_notify"] = "False";
                db.command(string.Format("UPDATE options SET data = '{0}' WHERE field = 'firsttime_notify';",
                    options["firsttime_notify"]));
            }
            else if (options["show_notify"].ToLower().Equals("true"))
            {
                // rnd.Next has an exclusive upper bound, so with 5 messages the index is 0 to 4.
                string[] msgs = WelcomeMessages.MessageList();
                System.Random rnd = new Random(System.DateTime.UtcNow.Millisecond);
                notifyIcon1.BalloonTipText = msgs[rnd.Next(0, msgs.Length)];
                notifyIcon1.BalloonTipIcon = System.Windows.Forms.ToolTipIcon.Info;
                notifyIcon1.BalloonTipTitle = "Plotty started";
                this.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate() { notifyIcon1.ShowBalloonTip(3500); });
            }

            // On this timer thread InvokeRequired is true, so Hide is queued to the UI thread; the
            // else branch covers a call made on the UI thread.
            if (this.InvokeRequired)
            {
                System.Windows.Forms.MethodInvoker Invoker = delegate() { this.Hide(); };
                this.BeginInvoke(Invoker);
            }
            else
            {
                this.Hide();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Exit();
        }

        private void checkForUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CheckForUpdate();
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenSettings();
        }

        private void historyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowHistory();
        }

        /// <summary>
        /// Each click flips the current check state, and the toggle method saves the new state.
        /// </summary>
        private void recordToServerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.recordToServerToolStripMenuItem.Checked)
            {
                RecordToServerToggle(false);
            }
            else
            {
                RecordToServerToggle(true);
            }
        }

        private void monitorPositionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.monitorPositionToolStripMenuItem.Checked)
            {
                MonitorPositionToggle(false);
            }
            else
            {
                MonitorPositionToggle(true);
            }
        }

        /// <summary>
        /// The window is modeless and shares this form's database object; its span comes from the
        /// `history` option.
        /// </summary>
        private void ShowHistory()
        {
            HistoryForm historyForm = new HistoryForm(this);
            historyForm.HistorySpan = Common.GetInt(options["history"]);
            historyForm.db = db;
            historyForm.Show();
        }

        /// <summary>
        /// Copies the current options and menu states into the dialog. Cancel leaves everything
        /// unchanged; any other result writes every field back to the dictionary and the options
        /// table, then applies the two toggles.
        /// </summary>
        public void OpenSettings()
        {
            bool _show_notify = options["show_notify"].ToLower().Equals("true");

            var settings = new SettingsForm()
            {
                ServerUrl = options["server_url"],
                MonitorPosition = this.monitorPositionToolStripMenuItem.Checked,
                SaveServer = this.recordToServerToolStripMenuItem.Checked,
                SaveTag = options["save_tag"],
                SaveInterval = Common.GetInt(options["save_delay"]),
                Player = options["player_name"],
                Lifespan = Common.GetInt(options["history"]),
                ShowNotify = _show_notify,
                ViewerUrl = options["viewer_url"],
                ApiKey = options["api_key"],
                AllowStats = options["allow_stats"].ToLower().Equals("true") ? true : false,
                HotKeyEnabled = options["hotkey_on"].ToLower().Equals("true") ? true : false,
                HotKey = Common.GetInt(options["hotkey_character"]),
                HotKeyModifiers = Common.GetInt(options["hotkey_modifiers"])
            };

            // Only Cancel leaves early; OK or any other result continues to the save.
            if (settings.ShowDialog() == System.Windows.Forms.DialogResult.Cancel) return;

            options["save_delay"] = settings.SaveInterval.ToString();
            options["save_tag"] = settings.SaveTag;
            options["server_url"] = settings.ServerUrl;
            options["player_name"] = settings.Player;
            options["history"] = settings.Lifespan.ToString();
            options["show_notify"] = settings.ShowNotify.ToString();
            options["viewer_url"] = settings.ViewerUrl;
            options["api_key"] = settings.ApiKey;
            options["allow_stats"] = settings.AllowStats.ToString();
            options["hotkey_on"] = settings.HotKeyEnabled.ToString();
            options["hotkey_character"] = settings.HotKey.ToString();
            options["hotkey_modifiers"] = settings.HotKeyModifiers.ToString();

            // As on first run, single quotes are removed from each value before it is inserted
            // into the quoted literals, and everything runs in one `db.command` call.
            System.Text.StringBuilder sql = new System.Text.StringBuilder();
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'save_delay';", options["save_delay"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'save_tag';", options["save_tag"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'server_url';", options["server_url"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'player_name';", options["player_name"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'history';", options["history"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'show_notify';", options["show_notify"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'viewer_url';", options["viewer_url"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'api_key';", options["api_key"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'allow_stats';", options["allow_stats"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'hotkey_on';", options["hotkey_on"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'hotkey_character';", options["hotkey_character"].Replace("'", ""));
            sql.AppendFormat(" UPDATE options SET data = '{0}' WHERE field = 'hotkey_modifiers';", options["hotkey_modifiers"].Replace("'", ""));

            db.command(sql.ToString());

            // The toggles run after the batch and each writes its own row, so `save_position` and
            // `post_server` are not part of the batch above.
            this.MonitorPositionToggle(settings.MonitorPosition);
            this.RecordToServerToggle(settings.SaveServer);
        }

        private void EnableHotKey()
        {
            // Unregister first so that re-enabling never leaves two registrations for HotKeyId.
            if (hotKeyEnabled) DisableHotKey();

            try
            {
                // The Keys value saved in options is converted into the flags RegisterHotKey
                // expects. Example: stored modifiers Keys.Control|Keys.Shift give
                // HotKeyModifier.Shift|HotKeyModifier.Control. The key code is passed via
                // GetHashCode, which for this int-backed enum is its numeric value.
                if (options["hotkey_on"].ToLower().Equals("true"))
                {
                    int hotkeychar = Common.GetInt(options["hotkey_character"]);
                    // A key value of 0 or less means no key was chosen, so nothing is registered.
                    if (hotkeychar > 0)
                    {
                        System.Windows.Forms.Keys Character = (System.Windows.Forms.Keys)hotkeychar;
                        System.Windows.Forms.Keys Modifiers = (System.Windows.Forms.Keys)Common.GetInt(options["hotkey_modifiers"]);

                        HotKeyModifier ModifierFlags = HotKeyModifier.None;
                        if ((Modifiers & System.Windows.Forms.Keys.Shift) != 0) ModifierFlags = ModifierFlags | HotKeyModifier.Shift;
                        if ((Modifiers & System.Windows.Forms.Keys.Control) != 0) ModifierFlags = ModifierFlags | HotKeyModifier.Control;
                        if ((Modifiers & System.Windows.Forms.Keys.Alt) != 0) ModifierFlags = ModifierFlags | HotKeyModifier.Alt;

                        // The flag is set before the call, so `DisableHotKey` still tries to
                        // unregister even if registration throws.
                        hotKeyEnabled = true;
                        Log.Debug("Enabling hot key combination: " + Modifiers.ToString() + "+" + Character.ToString());
                        HotKeyListener.RegisterHotKey(Handle, HotKeyId, (int)ModifierFlags, Character.GetHashCode());
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("There was an error trying to create the global hotkey association.", ex);
            }
        }

        /// <summary>
        /// Does nothing when no key is registered; the flag is cleared before the call, so a
        /// failing unregister is not retried.
        /// </summary>
        private void DisableHotKey()
        {
            if (!hotKeyEnabled) return;

            try
            {
                hotKeyEnabled = false;
                Log.Debug("Disabling hot key combination.");
                HotKeyListener.UnregisterHotKey(Handle, HotKeyId);
            }
            catch (Exception ex)
            {
                Log.Error("There was an error trying to create the global hotkey association.", ex);
            }
        }

        /// <summary>
        /// Asks the server whether a newer build exists and offers to open
        /// "{update_url}/{app_build}/update" in the default browser. Statistics are sent afterwards
        /// whatever the update result, but only when `allow_stats` is true.
        /// </summary>
        private void CheckForUpdate()
        {
            Server custom_service = new Server();
            custom_service.UpdateUrl = options["update_url"];
            custom_service.BuildVersion = options["app_build"];
            custom_service.PlayerName = options["player_name"];

            if (custom_service.checkupdate())
            {
                if (System.Windows.Forms.MessageBox.Show(
                        "There is an update available.\r\nDo you want to go to the website for a download?",
                        "Check for update",
                        System.Windows.Forms.MessageBoxButtons.YesNo,
                        System.Windows.Forms.MessageBoxIcon.Information
                    ) == System.Windows.Forms.DialogResult.Yes)
                {
                    System.Diagnostics.Process.Start(string.Format("{0}/{1}/update", options["update_url"],
                                                                   options["app_build"]));
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("No updates are available.", "Check for update",
                                                     System.Windows.Forms.MessageBoxButtons.OK,
                                                     System.Windows.Forms.MessageBoxIcon.Information);
            }

            if (options["allow_stats"].ToLower().Equals("true"))
            {
                custom_service.sendStatistics();
            }
        }

        /// <summary>
        /// Keeps the menu check mark, the dictionary and the table in step; `UpdateUI` rereads the
        /// dictionary value on every save.
        /// </summary>
        private void MonitorPositionToggle(bool state)
        {
            this.monitorPositionToolStripMenuItem.Checked = state;
            options["save_position"] = state.ToString();
            db.command(string.Format("UPDATE options SET data = '{0}' WHERE field = 'save_position';", state.ToString()));

        }

        /// <summary>
        /// Same pattern as `MonitorPositionToggle`, for the `post_server` option that `UpdateUI`
        /// checks before posting.
        /// </summary>
        private void RecordToServerToggle(bool state)
        {
            this.recordToServerToolStripMenuItem.Checked = state;
            options["post_server"] = state.ToString();
            db.command(string.Format("UPDATE options SET data = '{0}' WHERE field = 'post_server';", state.ToString()));
        }

        /// <summary>
        /// Runs on a thread-pool thread. It reads game data only while the game runs, and calls
        /// `map.GetData` only when a non-zero map id differs from the current one. It then re-arms
        /// itself 50 ms after finishing, so the real interval is 50 ms plus the work time. Once
        /// `isClosing` is true, it is never re-armed.
        /// </summary>
        private void GetPlayerData(object stateObject)
        {
            if (!isClosing) {
                if (Utilities.GuildWars2Api.GameRunning()) {
                    mumbleLink.parse();
                    player.parse(mumbleLink);

                    // A map id of 0 means the game has not reported a map yet, so the last map
                    // data is kept.
                    if (player.mapID != 0 && player.mapID != map.currentID) {
                        map.GetData(player.mapID);
                    }

                    try {
                        // Invoke blocks until `UpdateUI` finishes on the UI thread. Exceptions,
                        // such as those raised while the form is being torn down, are swallowed so
                        // the loop keeps going.
                        Invoke(updateUIMethod);
                    } catch(Exception) { }
                } 
                timerGetPlayerData.Change(50, -1);
            }
        }

        /// <summary>
        /// Called every tick, but it does nothing until `NextSave` is reached, which limits records
        /// to one per `save_delay` seconds.
        /// </summary>
        private void UpdateUI()
        {
            if (!isClosing && Utilities.GuildWars2Api.GameRunning() && DateTime.UtcNow >= NextSave)
            {
                try {
                    // The next save time is set before the map check, so ticks with no map also
                    // wait the full delay. With `save_delay` 5, the next record is due 5 seconds
                    // later.
                    NextSave = DateTime.UtcNow.AddSeconds(Common.GetInt(options["save_delay"]));

                    if (map.currentID == 0) {
                        if(LoggingOn) Log.Debug("No map data to write.");
                        return;
                    }

                    // Scales the world position to a 0..1 fraction of the map rectangle. Example:
                    // mLeft 100, mWidth 200 and player.x 150 give pX 0.25, so X = cLeft +
                    // 0.25·cWidth.
                    float pX = (player.x - map.mLeft) / map.mWidth;
                    float pY = (player.z - map.mTop) / map.mHeight;

                    map.playerPosX = (map.cLeft + (map.cWidth * pX));
                    // Y is inverted: pY 0.25 gives cTop + 0.75·cHeight, because the world axis and
                    // the continent axis run in opposite directions.
                    map.playerPosY = (map.cTop + map.cHeight - (map.cHeight * pY));

                    map.worldID = player.worldID;

                    // Atan2 returns -π..π; converting to degrees and adding 180 gives 0..360.
                    // Example: Y 0 and X 1 give 0 radians, which becomes 180.
                    var d = System.Math.Atan2(player.camRotationY, player.camRotationX);
                    double rCam = d * 180 / System.Math.PI + 180;

                    var d2 = System.Math.Atan2(player.rotationY, player.rotationX);
                    double rFacing = d2 * 180 / System.Math.PI + 180;
                    player.rotationDegrees = rFacing;

                    map.UpdateCoordinate(rCam, rFacing);

                    // The flags are stored as 1 or 0 shorts in the record.
                    short commander = player.commander == true ? (short)1 : (short)0;
                    short favourite = favouriteToggle == true ? (short)1 : (short)0;

                    // Names are URL-encoded before storage and posting; `created` is Unix time
                    // from UTC now.
                    History h = new History
                    {
                        continentid = map.continentId,
                        continentname = HttpUtility.UrlEncode(map.continentName),
                        mapid = map.currentID,
                        worldid = map.worldID,
                        camera = rCam,
                        x = map.playerPosX,
                        y = map.playerPosY,
                        z = player.z,
                        mapname = HttpUtility.UrlEncode(map.currentName),
                        name = HttpUtility.UrlEncode(player.identity),
                        commander = commander,
                        created = Common.ToUnixTime(System.DateTime.UtcNow),
                        player = options["player_name"],
                        favourite = favourite,
                        server_ip = string.IsNullOrEmpty(player.serverAddress) ? "" : player.serverAddress
                    };

                    // Cleared right after capture, so one hot key press marks exactly one record.
                    favouriteToggle = false;

                    // Local storage and the server post are independent; either, both or neither
                    // may happen for the same record.
                    if (options["save_position"].ToLower().Equals("true"))
                    {
                        if (LoggingOn) Log.Debug("Writing to db.");

                        db.addHistory(h);
                    }

                    if (options["post_server"].ToLower().Equals("true"))
                    {
                        if (LoggingOn) Log.Debug("Writing to server.");

                        this.SendToServer(h);
                    }
                }
                catch (Exception ex)
                {
                    // `NextSave` has already moved forward, so a failing save is retried only
                    // after the next delay.
                    Log.Error("Update Position Exception", ex);
                }
            }
        }

        /// <summary>
        /// Builds a new `Server` for each record from the current options, so changes made in
        /// settings apply to the very next post.
        /// </summary>
        public void SendToServer(History history)
        {
            Server custom_service = new Server();
            custom_service.ServerUrl = options["server_url"];
            custom_service.SaveTag = options["save_tag"];
            custom_service.PlayerName = options["player_name"];
            custom_service.send(history);
        }

        private void notifyIcon1_Click(object sender, EventArgs e)
        {
            // Clicking the tray icon opens the same context menu at the cursor position.
            notifyContextMenu.Show(System.Windows.Forms.Control.MousePosition);
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showAboutBox();
        }

        /// <summary>
        /// If the box is already open, nothing happens. Otherwise a new box is created with options
        /// reloaded from the database rather than the in-memory dictionary.
        /// </summary>
        public void showAboutBox()
        {
            try
            {
                if (about.Visible) return;

                about = new AboutBox();
                about.db = db;
                about.options = db.getOptionsAsDictionary();
                about.Show();
            }
            catch (Exception ex)
            {
                Log.Error("Could not show the About Box.", ex);
            }
        }

        /// <summary>
        /// Returns the account name from the API response, or an empty string when the response is
        /// empty, has no name, or any step throws.
        /// </summary>
        private string GetUsernameFromApi(string key)
        {
            string username = string.Empty;

            try
            {
                var response = Utilities.GuildWars2Api.GetAccountForApiKey(key);
                if (string.IsNullOrEmpty(response) == false)
                {
                    // Parsed as dynamic, so a missing `name` property yields null, which the check
                    // below treats as empty.
                    dynamic jsonResponse = Newtonsoft.Json.JsonConvert.DeserializeObject(response);

                    // Get username
                    if (!string.IsNullOrEmpty((string)jsonResponse.name)) username = jsonResponse.name;
                }
            }
            catch (Exception ex)
            {
                Log.Error("Exception thrown retrieving username from account data.", ex);
                return string.Empty;
            }

            return username;
        }

        /// <summary>
        /// Handles the session end and hot key messages, and passes every message on to the base
        /// handler.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_QUERYENDSESSION) // User is logging off or shutting down.
            {
                Log.Info("Detected a Session End (Windows Logoff or Shutdown/Suspend event). Shutting down Plotty to protect the database.");
                try
                {
                    // Set at once so that the polling thread stops before the queued `Exit` runs.
                    isClosing = true;
                    if (this.InvokeRequired)
                    {
                        System.Windows.Forms.MethodInvoker Invoker = delegate(){ Exit(); };
                        this.BeginInvoke(Invoker);
                    }
                    else
                    {
                        Exit();
                    }
                }

                catch (Exception ex)
                {
                    Log.Error("Threw an error trying to gracefully exit!", ex);
                    try
                    {
                        // Fallback if the normal exit path throws: it still closes the database
                        // and releases the hot key directly.
                        db.close();
                        DisableHotKey();
                    }
                    catch (Exception ex2)
                    {
                        Log.Error("Failed emergency close of the db!!", ex2);
                    }
                }

            }
            else if (m.Msg == WM_HOTKEY)
            {
                // WParam is the id given to RegisterHotKey, which EnableHotKey registers as
                // HotKeyId.
                if (m.WParam.ToInt32() == HotKeyId && hotKeyEnabled)
                {
                    Log.Debug("Captured a Global Hot Key event. Enabling Favourite marker.");
                    // Resetting `NextSave` to now makes the next 50 ms tick save a record at once,
                    // marked as favourite.
                    favouriteToggle = true;
                    NextSave = System.DateTime.UtcNow;
                }
            }
 
            // Always called, so default processing still happens for the messages handled above.
            base.WndProc(ref m);
        }


        /// <summary>
        /// The disabled header item shows the save tag, or a fallback line with the build when no
        /// tag is set.
        /// </summary>
        private void notifyContextMenu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (string.IsNullOrEmpty(options["save_tag"]) == false) {
                playerAccountNameHereToolStripMenuItem.Text = options["save_tag"];
            }
            else {
                playerAccountNameHereToolStripMenuItem.Text = string.Format("Ploty {0}", options["app_build"]);
            }
        }
    }
}
