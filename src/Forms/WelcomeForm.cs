namespace GW2Plotty.Forms
{
    /// <summary>
    /// First-run dialog: the account name or an API key, the save tag and the statistics choice.
    /// </summary>
    public partial class WelcomeForm : System.Windows.Forms.Form
    {
        public WelcomeForm()
        {
            InitializeComponent();
            txtUsername.Text = IniSettings.defaultUsername;
            txtSaveTag.Text = IniSettings.defaultUsername;
        }

        public string Username { get { return txtUsername.Text; } }

        public string SaveTag { get { return txtSaveTag.Text; } }

        public string ApiKey { get { return txtApiKey.Text; } }

        public bool AllowStats { get { return chkAllowStats.Checked; } }
    }
}
