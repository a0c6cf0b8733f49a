namespace GW2Plotty.Forms
{
    partial class HistoryForm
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
            this.lvHistory = new System.Windows.Forms.ListView();
            this.colTime = new System.Windows.Forms.ColumnHeader();
            this.colMap = new System.Windows.Forms.ColumnHeader();
            this.colCharacter = new System.Windows.Forms.ColumnHeader();
            this.colX = new System.Windows.Forms.ColumnHeader();
            this.colY = new System.Windows.Forms.ColumnHeader();
            this.colFavourite = new System.Windows.Forms.ColumnHeader();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.btnSendToServer = new System.Windows.Forms.Button();
            this.btnShowMap = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lvHistory
            // 
            this.lvHistory.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvHistory.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colTime,
            this.colMap,
            this.colCharacter,
            this.colX,
            this.colY,
            this.colFavourite});
            this.lvHistory.FullRowSelect = true;
            this.lvHistory.Location = new System.Drawing.Point(12, 12);
            this.lvHistory.Size = new System.Drawing.Size(600, 330);
            this.lvHistory.TabIndex = 0;
            this.lvHistory.UseCompatibleStateImageBehavior = false;
            this.lvHistory.View = System.Windows.Forms.View.Details;
            this.lvHistory.Name = "lvHistory";
            // 
            // colTime
            // 
            this.colTime.Text = "Time";
            this.colTime.Width = 120;
            // 
            // colMap
            // 
            this.colMap.Text = "Map";
            this.colMap.Width = 140;
            // 
            // colCharacter
            // 
            this.colCharacter.Text = "Character";
            this.colCharacter.Width = 120;
            // 
            // colX
            // 
            this.colX.Text = "X";
            this.colX.Width = 70;
            // 
            // colY
            // 
            this.colY.Text = "Y";
            this.colY.Width = 70;
            // 
            // colFavourite
            // 
            this.colFavourite.Text = "Favourite";
            this.colFavourite.Width = 60;
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.progressBar.Location = new System.Drawing.Point(12, 351);
            this.progressBar.Size = new System.Drawing.Size(200, 23);
            this.progressBar.TabIndex = 1;
            this.progressBar.Name = "progressBar";
            // 
            // lblStatus
            // 
            this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblStatus.AutoSize = true;
            this.lblStatus.Location = new System.Drawing.Point(218, 356);
            this.lblStatus.Size = new System.Drawing.Size(0, 13);
            this.lblStatus.TabIndex = 2;
            this.lblStatus.Name = "lblStatus";
            // 
            // btnSendToServer
            // 
            this.btnSendToServer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSendToServer.Location = new System.Drawing.Point(416, 351);
            this.btnSendToServer.Size = new System.Drawing.Size(110, 23);
            this.btnSendToServer.TabIndex = 3;
            this.btnSendToServer.Text = "Send to Server";
            this.btnSendToServer.Name = "btnSendToServer";
            this.btnSendToServer.Click += new System.EventHandler(this.btnSendToServer_Click);
            // 
            // btnShowMap
            // 
            this.btnShowMap.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowMap.Location = new System.Drawing.Point(532, 351);
            this.btnShowMap.Size = new System.Drawing.Size(80, 23);
            this.btnShowMap.TabIndex = 4;
            this.btnShowMap.Text = "Show Map";
            this.btnShowMap.Name = "btnShowMap";
            this.btnShowMap.Click += new System.EventHandler(this.btnShowMap_Click);
            // 
            // HistoryForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 386);
            this.Controls.Add(this.btnShowMap);
            this.Controls.Add(this.btnSendToServer);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lvHistory);
            this.MinimumSize = new System.Drawing.Size(480, 240);
            this.Name = "HistoryForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Plotty History";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HistoryForm_FormClosing);
            this.Load += new System.EventHandler(this.HistoryForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListView lvHistory;
        private System.Windows.Forms.ColumnHeader colTime;
        private System.Windows.Forms.ColumnHeader colMap;
        private System.Windows.Forms.ColumnHeader colCharacter;
        private System.Windows.Forms.ColumnHeader colX;
        private System.Windows.Forms.ColumnHeader colY;
        private System.Windows.Forms.ColumnHeader colFavourite;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Button btnSendToServer;
        private System.Windows.Forms.Button btnShowMap;
    }
}
