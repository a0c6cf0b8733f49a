using System.Windows.Forms;

namespace GW2Plotty.Forms
{
    /// <summary>
    /// Edits the stored options. MainForm fills every property before ShowDialog and reads them
    /// back after OK.
    /// </summary>
    public partial class SettingsForm : Form
    {
        private int hotKey;
        private int hotKeyModifiers;

        public SettingsForm()
        {
            InitializeComponent();
        }

        public string ServerUrl { get { return txtServerUrl.Text; } set { txtServerUrl.Text = value; } }
        public string ViewerUrl { get { return txtViewerUrl.Text; } set { txtViewerUrl.Text = value; } }
        public string SaveTag { get { return txtSaveTag.Text; } set { txtSaveTag.Text = value; } }
        public string Player { get { return txtPlayer.Text; } set { txtPlayer.Text = value; } }
        public string ApiKey { get { return txtApiKey.Text; } set { txtApiKey.Text = value; } }
        public int SaveInterval { get { return (int)numSaveInterval.Value; } set { numSaveInterval.Value = value; } }
        public int Lifespan { get { return (int)numLifespan.Value; } set { numLifespan.Value = value; } }
        public bool MonitorPosition { get { return chkMonitorPosition.Checked; } set { chkMonitorPosition.Checked = value; } }
        public bool SaveServer { get { return chkSaveServer.Checked; } set { chkSaveServer.Checked = value; } }
        public bool ShowNotify { get { return chkShowNotify.Checked; } set { chkShowNotify.Checked = value; } }
        public bool AllowStats { get { return chkAllowStats.Checked; } set { chkAllowStats.Checked = value; } }
        public bool HotKeyEnabled { get { return chkHotKeyEnabled.Checked; } set { chkHotKeyEnabled.Checked = value; } }

        /// <summary>The key code, as a System.Windows.Forms.Keys value; 0 is no key.</summary>
        public int HotKey { get { return hotKey; } set { hotKey = value; ShowHotKey(); } }

        /// <summary>The modifier flags (Shift, Control, Alt) as System.Windows.Forms.Keys values.</summary>
        public int HotKeyModifiers { get { return hotKeyModifiers; } set { hotKeyModifiers = value; ShowHotKey(); } }

        private void ShowHotKey()
        {
            txtHotKey.Text = hotKey == 0 ? "None" : ((Keys)hotKeyModifiers | (Keys)hotKey).ToString();
        }

        private void txtHotKey_KeyDown(object sender, KeyEventArgs e)
        {
            e.SuppressKeyPress = true;
            // A modifier pressed alone is not the key yet: wait for the key that goes with it.
            if (e.KeyCode == Keys.ShiftKey || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Menu) return;
            hotKey = (int)e.KeyCode;
            hotKeyModifiers = (int)e.Modifiers;
            ShowHotKey();
        }
    }
}
