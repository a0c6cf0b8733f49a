using System;
using System.Collections.Generic;
using System.Data;
using GW2Plotty.Database;

namespace GW2Plotty.Forms
{
    /// <summary>
    /// Shows the program's name and build, the player and how many positions are stored. The
    /// values are read when the box is shown, so it can be created before options are set.
    /// </summary>
    public partial class AboutBox : System.Windows.Forms.Form
    {
        public PlottyDB db { get; set; }

        public Dictionary<string, string> options { get; set; }

        public AboutBox()
        {
            InitializeComponent();
        }

        private void AboutBox_Load(object sender, EventArgs e)
        {
            lblBuild.Text = string.Format("Build {0}", options["app_build"]);
            lblPlayer.Text = string.Format("Player: {0} ({1})", options["player_name"], options["save_tag"]);
            DataTable count = db.getTable("SELECT COUNT(*) AS total FROM history;");
            lblPositions.Text = string.Format("Positions stored: {0}", count.Rows[0]["total"]);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
