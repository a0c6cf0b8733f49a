namespace GW2Plotty.Forms
{
    partial class SettingsForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblPlayer = new System.Windows.Forms.Label();
            this.txtPlayer = new System.Windows.Forms.TextBox();
            this.lblSaveTag = new System.Windows.Forms.Label();
            this.txtSaveTag = new System.Windows.Forms.TextBox();
            this.lblApiKey = new System.Windows.Forms.Label();
            this.txtApiKey = new System.Windows.Forms.TextBox();
            this.lblServerUrl = new System.Windows.Forms.Label();
            this.txtServerUrl = new System.Windows.Forms.TextBox();
            this.lblViewerUrl = new System.Windows.Forms.Label();
            this.txtViewerUrl = new System.Windows.Forms.TextBox();
            this.lblSaveInterval = new System.Windows.Forms.Label();
            this.numSaveInterval = new System.Windows.Forms.NumericUpDown();
            this.lblLifespan = new System.Windows.Forms.Label();
            this.numLifespan = new System.Windows.Forms.NumericUpDown();
            this.lblHotKey = new System.Windows.Forms.Label();
            this.txtHotKey = new System.Windows.Forms.TextBox();
            this.chkHotKeyEnabled = new System.Windows.Forms.CheckBox();
            this.chkMonitorPosition = new System.Windows.Forms.CheckBox();
            this.chkSaveServer = new System.Windows.Forms.CheckBox();
            this.chkShowNotify = new System.Windows.Forms.CheckBox();
            this.chkAllowStats = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numSaveInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLifespan)).BeginInit();
            this.SuspendLayout();
            // 
            // lblPlayer
            // 
            this.lblPlayer.AutoSize = true;
            this.lblPlayer.Location = new System.Drawing.Point(12, 15);
            this.lblPlayer.Size = new System.Drawing.Size(110, 13);
            this.lblPlayer.TabIndex = 0;
            this.lblPlayer.Text = "Account name:";
            this.lblPlayer.Name = "lblPlayer";
            // 
            // txtPlayer
            // 
            this.txtPlayer.Location = new System.Drawing.Point(140, 12);
            this.txtPlayer.Size = new System.Drawing.Size(232, 20);
            this.txtPlayer.TabIndex = 1;
            this.txtPlayer.Name = "txtPlayer";
            // 
            // lblSaveTag
            // 
            this.lblSaveTag.AutoSize = true;
            this.lblSaveTag.Location = new System.Drawing.Point(12, 41);
            this.lblSaveTag.Size = new System.Drawing.Size(110, 13);
            this.lblSaveTag.TabIndex = 2;
            this.lblSaveTag.Text = "Save tag:";
            this.lblSaveTag.Name = "lblSaveTag";
            // 
            // txtSaveTag
            // 
            this.txtSaveTag.Location = new System.Drawing.Point(140, 38);
            this.txtSaveTag.Size = new System.Drawing.Size(232, 20);
            this.txtSaveTag.TabIndex = 3;
            this.txtSaveTag.Name = "txtSaveTag";
            // 
            // lblApiKey
            // 
            this.lblApiKey.AutoSize = true;
            this.lblApiKey.Location = new System.Drawing.Point(12, 67);
            this.lblApiKey.Size = new System.Drawing.Size(110, 13);
            this.lblApiKey.TabIndex = 4;
            this.lblApiKey.Text = "API key:";
            this.lblApiKey.Name = "lblApiKey";
            // 
            // txtApiKey
            // 
            this.txtApiKey.Location = new System.Drawing.Point(140, 64);
            this.txtApiKey.Size = new System.Drawing.Size(232, 20);
            this.txtApiKey.TabIndex = 5;
            this.txtApiKey.Name = "txtApiKey";
            // 
            // lblServerUrl
            // 
            this.lblServerUrl.AutoSize = true;
            this.lblServerUrl.Location = new System.Drawing.Point(12, 93);
            this.lblServerUrl.Size = new System.Drawing.Size(110, 13);
            this.lblServerUrl.TabIndex = 6;
            this.lblServerUrl.Text = "Record server URL:";
            this.lblServerUrl.Name = "lblServerUrl";
            // 
            // txtServerUrl
            // 
            this.txtServerUrl.Location = new System.Drawing.Point(140, 90);
            this.txtServerUrl.Size = new System.Drawing.Size(232, 20);
            this.txtServerUrl.TabIndex = 7;
            this.txtServerUrl.Name = "txtServerUrl";
            // 
            // lblViewerUrl
            // 
            this.lblViewerUrl.AutoSize = true;
            this.lblViewerUrl.Location = new System.Drawing.Point(12, 119);
            this.lblViewerUrl.Size = new System.Drawing.Size(110, 13);
            this.lblViewerUrl.TabIndex = 8;
            this.lblViewerUrl.Text = "Viewer URL:";
            this.lblViewerUrl.Name = "lblViewerUrl";
            // 
            // txtViewerUrl
            // 
            this.txtViewerUrl.Location = new System.Drawing.Point(140, 116);
            this.txtViewerUrl.Size = new System.Drawing.Size(232, 20);
            this.txtViewerUrl.TabIndex = 9;
            this.txtViewerUrl.Name = "txtViewerUrl";
            // 
            // lblSaveInterval
            // 
            this.lblSaveInterval.AutoSize = true;
            this.lblSaveInterval.Location = new System.Drawing.Point(12, 145);
            this.lblSaveInterval.Size = new System.Drawing.Size(110, 13);
            this.lblSaveInterval.TabIndex = 10;
            this.lblSaveInterval.Text = "Save every (seconds):";
            this.lblSaveInterval.Name = "lblSaveInterval";
            // 
            // numSaveInterval
            // 
            this.numSaveInterval.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numSaveInterval.Location = new System.Drawing.Point(140, 142);
            this.numSaveInterval.Size = new System.Drawing.Size(80, 20);
            this.numSaveInterval.TabIndex = 11;
            this.numSaveInterval.Name = "numSaveInterval";
            // 
            // lblLifespan
            // 
            this.lblLifespan.AutoSize = true;
            this.lblLifespan.Location = new System.Drawing.Point(12, 171);
            this.lblLifespan.Size = new System.Drawing.Size(110, 13);
            this.lblLifespan.TabIndex = 12;
            this.lblLifespan.Text = "History (days):";
            this.lblLifespan.Name = "lblLifespan";
            // 
            // numLifespan
            // 
            this.numLifespan.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numLifespan.Location = new System.Drawing.Point(140, 168);
            this.numLifespan.Size = new System.Drawing.Size(80, 20);
            this.numLifespan.TabIndex = 13;
            this.numLifespan.Name = "numLifespan";
            // 
            // lblHotKey
            // 
            this.lblHotKey.AutoSize = true;
            this.lblHotKey.Location = new System.Drawing.Point(12, 197);
            this.lblHotKey.Size = new System.Drawing.Size(110, 13);
            this.lblHotKey.TabIndex = 14;
            this.lblHotKey.Text = "Favourite hot key:";
            this.lblHotKey.Name = "lblHotKey";
            // 
            // txtHotKey
            // 
            this.txtHotKey.Location = new System.Drawing.Point(140, 194);
            this.txtHotKey.Size = new System.Drawing.Size(140, 20);
            this.txtHotKey.TabIndex = 15;
            this.txtHotKey.ReadOnly = true;
            this.txtHotKey.Name = "txtHotKey";
            this.txtHotKey.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtHotKey_KeyDown);
            // 
            // chkHotKeyEnabled
            // 
            this.chkHotKeyEnabled.AutoSize = true;
            this.chkHotKeyEnabled.Location = new System.Drawing.Point(290, 194);
            this.chkHotKeyEnabled.Size = new System.Drawing.Size(150, 17);
            this.chkHotKeyEnabled.TabIndex = 16;
            this.chkHotKeyEnabled.Text = "Enabled";
            this.chkHotKeyEnabled.Name = "chkHotKeyEnabled";
            // 
            // chkMonitorPosition
            // 
            this.chkMonitorPosition.AutoSize = true;
            this.chkMonitorPosition.Location = new System.Drawing.Point(12, 224);
            this.chkMonitorPosition.Size = new System.Drawing.Size(150, 17);
            this.chkMonitorPosition.TabIndex = 17;
            this.chkMonitorPosition.Text = "Monitor position";
            this.chkMonitorPosition.Name = "chkMonitorPosition";
            // 
            // chkSaveServer
            // 
            this.chkSaveServer.AutoSize = true;
            this.chkSaveServer.Location = new System.Drawing.Point(190, 224);
            this.chkSaveServer.Size = new System.Drawing.Size(150, 17);
            this.chkSaveServer.TabIndex = 18;
            this.chkSaveServer.Text = "Record to server";
            this.chkSaveServer.Name = "chkSaveServer";
            // 
            // chkShowNotify
            // 
            this.chkShowNotify.AutoSize = true;
            this.chkShowNotify.Location = new System.Drawing.Point(12, 247);
            this.chkShowNotify.Size = new System.Drawing.Size(150, 17);
            this.chkShowNotify.TabIndex = 19;
            this.chkShowNotify.Text = "Show start-up messages";
            this.chkShowNotify.Name = "chkShowNotify";
            // 
            // chkAllowStats
            // 
            this.chkAllowStats.AutoSize = true;
            this.chkAllowStats.Location = new System.Drawing.Point(190, 247);
            this.chkAllowStats.Size = new System.Drawing.Size(150, 17);
            this.chkAllowStats.TabIndex = 20;
            this.chkAllowStats.Text = "Allow anonymous usage statistics";
            this.chkAllowStats.Name = "chkAllowStats";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(216, 280);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 21;
            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(297, 280);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Name = "btnCancel";
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(384, 315);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.chkAllowStats);
            this.Controls.Add(this.chkShowNotify);
            this.Controls.Add(this.chkSaveServer);
            this.Controls.Add(this.chkMonitorPosition);
            this.Controls.Add(this.chkHotKeyEnabled);
            this.Controls.Add(this.txtHotKey);
            this.Controls.Add(this.lblHotKey);
            this.Controls.Add(this.numLifespan);
            this.Controls.Add(this.lblLifespan);
            this.Controls.Add(this.numSaveInterval);
            this.Controls.Add(this.lblSaveInterval);
            this.Controls.Add(this.txtViewerUrl);
            this.Controls.Add(this.lblViewerUrl);
            this.Controls.Add(this.txtServerUrl);
            this.Controls.Add(this.lblServerUrl);
            this.Controls.Add(this.txtApiKey);
            this.Controls.Add(this.lblApiKey);
            this.Controls.Add(this.txtSaveTag);
            this.Controls.Add(this.lblSaveTag);
            this.Controls.Add(this.txtPlayer);
            this.Controls.Add(this.lblPlayer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Plotty Settings";
            ((System.ComponentModel.ISupportInitialize)(this.numSaveInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numLifespan)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPlayer;
        private System.Windows.Forms.TextBox txtPlayer;
        private System.Windows.Forms.Label lblSaveTag;
        private System.Windows.Forms.TextBox txtSaveTag;
        private System.Windows.Forms.Label lblApiKey;
        private System.Windows.Forms.TextBox txtApiKey;
        private System.Windows.Forms.Label lblServerUrl;
        private System.Windows.Forms.TextBox txtServerUrl;
        private System.Windows.Forms.Label lblViewerUrl;
        private System.Windows.Forms.TextBox txtViewerUrl;
        private System.Windows.Forms.Label lblSaveInterval;
        private System.Windows.Forms.NumericUpDown numSaveInterval;
        private System.Windows.Forms.Label lblLifespan;
        private System.Windows.Forms.NumericUpDown numLifespan;
        private System.Windows.Forms.Label lblHotKey;
        private System.Windows.Forms.TextBox txtHotKey;
        private System.Windows.Forms.CheckBox chkHotKeyEnabled;
        private System.Windows.Forms.CheckBox chkMonitorPosition;
        private System.Windows.Forms.CheckBox chkSaveServer;
        private System.Windows.Forms.CheckBox chkShowNotify;
        private System.Windows.Forms.CheckBox chkAllowStats;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
