namespace GW2Plotty
{
    partial class MainForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.notifyContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.monitorPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.recordToServerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.historyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.settingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lblPlotty2 = new System.Windows.Forms.Label();
            this.lblPlotty1 = new System.Windows.Forms.Label();
            this.lblSubline2 = new System.Windows.Forms.Label();
            this.lblSubline1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblLoading2 = new System.Windows.Forms.Label();
            this.lblLoading1 = new System.Windows.Forms.Label();
            this.playerAccountNameHereToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.notifyContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.notifyContextMenu;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "Plotty (Guild Wars 2)";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);
            // 
            // notifyContextMenu
            // 
            this.notifyContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.playerAccountNameHereToolStripMenuItem,
            this.toolStripSeparator4,
            this.monitorPositionToolStripMenuItem,
            this.recordToServerToolStripMenuItem,
            this.toolStripSeparator3,
            this.historyToolStripMenuItem,
            this.toolStripSeparator1,
            this.settingsToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.checkForUpdateToolStripMenuItem,
            this.toolStripSeparator2,
            this.exitToolStripMenuItem});
            this.notifyContextMenu.Name = "contextMenuStrip1";
            this.notifyContextMenu.Size = new System.Drawing.Size(209, 226);
            this.notifyContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.notifyContextMenu_Opening);
            // 
            // monitorPositionToolStripMenuItem
            // 
            this.monitorPositionToolStripMenuItem.Name = "monitorPositionToolStripMenuItem";
            this.monitorPositionToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.monitorPositionToolStripMenuItem.Text = "Monitor Position";
            this.monitorPositionToolStripMenuItem.Click += new System.EventHandler(this.monitorPositionToolStripMenuItem_Click);
            // 
            // recordToServerToolStripMenuItem
            // 
            this.recordToServerToolStripMenuItem.Name = "recordToServerToolStripMenuItem";
            this.recordToServerToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.recordToServerToolStripMenuItem.Text = "Record to Server";
            this.recordToServerToolStripMenuItem.Click += new System.EventHandler(this.recordToServerToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(205, 6);
            // 
            // historyToolStripMenuItem
            // 
            this.historyToolStripMenuItem.Image = global::GW2Plotty.Properties.Resources.find_icon;
            this.historyToolStripMenuItem.Name = "historyToolStripMenuItem";
            this.historyToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.historyToolStripMenuItem.Text = "History";
            this.historyToolStripMenuItem.Click += new System.EventHandler(this.historyToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(205, 6);
            // 
            // settingsToolStripMenuItem
            // 
            this.settingsToolStripMenuItem.Image = global::GW2Plotty.Properties.Resources.cog_icon;
            this.settingsToolStripMenuItem.Name = "settingsToolStripMenuItem";
            this.settingsToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.settingsToolStripMenuItem.Text = "Settings";
            this.settingsToolStripMenuItem.Click += new System.EventHandler(this.settingsToolStripMenuItem_Click);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Image = global::GW2Plotty.Properties.Resources.information_white_icon;
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.aboutToolStripMenuItem.Text = "About";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // checkForUpdateToolStripMenuItem
            // 
            this.checkForUpdateToolStripMenuItem.Image = global::GW2Plotty.Properties.Resources.plugin_icon;
            this.checkForUpdateToolStripMenuItem.Name = "checkForUpdateToolStripMenuItem";
            this.checkForUpdateToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.checkForUpdateToolStripMenuItem.Text = "Check for Update";
            this.checkForUpdateToolStripMenuItem.Click += new System.EventHandler(this.checkForUpdateToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(205, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = global::GW2Plotty.Properties.Resources.door_in_icon;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // lblPlotty2
            // 
            this.lblPlotty2.BackColor = System.Drawing.Color.Transparent;
            this.lblPlotty2.Font = new System.Drawing.Font("Microsoft Sans Serif", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlotty2.Location = new System.Drawing.Point(12, 9);
            this.lblPlotty2.Name = "lblPlotty2";
            this.lblPlotty2.Size = new System.Drawing.Size(218, 84);
            this.lblPlotty2.TabIndex = 2;
            this.lblPlotty2.Text = "Plotty";
            // 
            // lblPlotty1
            // 
            this.lblPlotty1.AutoSize = true;
            this.lblPlotty1.BackColor = System.Drawing.Color.Transparent;
            this.lblPlotty1.Font = new System.Drawing.Font("Microsoft Sans Serif", 48F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPlotty1.ForeColor = System.Drawing.Color.White;
            this.lblPlotty1.Location = new System.Drawing.Point(3, 3);
            this.lblPlotty1.Margin = new System.Windows.Forms.Padding(0);
            this.lblPlotty1.Name = "lblPlotty1";
            this.lblPlotty1.Size = new System.Drawing.Size(199, 73);
            this.lblPlotty1.TabIndex = 4;
            this.lblPlotty1.Text = "Plotty";
            // 
            // lblSubline2
            // 
            this.lblSubline2.BackColor = System.Drawing.Color.Transparent;
            this.lblSubline2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubline2.ForeColor = System.Drawing.Color.Black;
            this.lblSubline2.Location = new System.Drawing.Point(42, 93);
            this.lblSubline2.Name = "lblSubline2";
            this.lblSubline2.Size = new System.Drawing.Size(138, 28);
            this.lblSubline2.TabIndex = 5;
            this.lblSubline2.Text = "For Guild Wars 2";
            // 
            // lblSubline1
            // 
            this.lblSubline1.AutoSize = true;
            this.lblSubline1.BackColor = System.Drawing.Color.Transparent;
            this.lblSubline1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSubline1.ForeColor = System.Drawing.Color.White;
            this.lblSubline1.Location = new System.Drawing.Point(2, 2);
            this.lblSubline1.Margin = new System.Windows.Forms.Padding(0);
            this.lblSubline1.Name = "lblSubline1";
            this.lblSubline1.Size = new System.Drawing.Size(123, 16);
            this.lblSubline1.TabIndex = 6;
            this.lblSubline1.Text = "For Guild Wars 2";
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = global::GW2Plotty.Properties.Resources.map;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(384, 221);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // lblLoading2
            // 
            this.lblLoading2.BackColor = System.Drawing.Color.Transparent;
            this.lblLoading2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoading2.ForeColor = System.Drawing.Color.Black;
            this.lblLoading2.Location = new System.Drawing.Point(214, 184);
            this.lblLoading2.Name = "lblLoading2";
            this.lblLoading2.Size = new System.Drawing.Size(138, 28);
            this.lblLoading2.TabIndex = 7;
            this.lblLoading2.Text = "Loading...";
            // 
            // lblLoading1
            // 
            this.lblLoading1.AutoSize = true;
            this.lblLoading1.BackColor = System.Drawing.Color.Transparent;
            this.lblLoading1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLoading1.ForeColor = System.Drawing.Color.White;
            this.lblLoading1.Location = new System.Drawing.Point(2, 2);
            this.lblLoading1.Margin = new System.Windows.Forms.Padding(0);
            this.lblLoading1.Name = "lblLoading1";
            this.lblLoading1.Size = new System.Drawing.Size(76, 16);
            this.lblLoading1.TabIndex = 8;
            this.lblLoading1.Text = "Loading...";
            // 
            // playerAccountNameHereToolStripMenuItem
            // 
            this.playerAccountNameHereToolStripMenuItem.Name = "playerAccountNameHereToolStripMenuItem";
            this.playerAccountNameHereToolStripMenuItem.Size = new System.Drawing.Size(208, 22);
            this.playerAccountNameHereToolStripMenuItem.Text = "PlayerAccountNameHere";
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(205, 6);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 221);
            this.Controls.Add(this.lblLoading1);
            this.Controls.Add(this.lblLoading2);
            this.Controls.Add(this.lblSubline1);
            this.Controls.Add(this.lblSubline2);
            this.Controls.Add(this.lblPlotty1);
            this.Controls.Add(this.lblPlotty2);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(400, 260);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 260);
            this.Name = "MainForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Plotty for Guild Wars 2";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.notifyContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip notifyContextMenu;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripMenuItem monitorPositionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem historyToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem recordToServerToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem settingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdateToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label lblPlotty2;
        private System.Windows.Forms.Label lblPlotty1;
        private System.Windows.Forms.Label lblSubline2;
        private System.Windows.Forms.Label lblSubline1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.Label lblLoading2;
        private System.Windows.Forms.Label lblLoading1;
        private System.Windows.Forms.ToolStripMenuItem playerAccountNameHereToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;



    }
}
