using System;

namespace GW2Plotty.Forms
{
    /// <summary>
    /// Shown by a second copy of the program while the first holds the mutex.
    /// </summary>
    public partial class AlreadyRunningForm : System.Windows.Forms.Form
    {
        public AlreadyRunningForm()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
