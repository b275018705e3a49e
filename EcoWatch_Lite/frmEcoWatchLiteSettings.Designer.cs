namespace EcoWatch_Lite
{
    partial class frmEcoWatchLiteSettings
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

        private void InitializeComponent()
        {
            this.lblUploadFolder = new System.Windows.Forms.Label();
            this.txtUploadFolder = new System.Windows.Forms.TextBox();
            this.btnUploadFolder = new System.Windows.Forms.Button();
            this.lblReportTemplate = new System.Windows.Forms.Label();
            this.txtReportTemplate = new System.Windows.Forms.TextBox();
            this.btnReportTemplate = new System.Windows.Forms.Button();
            this.lblFontSize = new System.Windows.Forms.Label();
            this.nudFontSize = new System.Windows.Forms.NumericUpDown();
            this.lblFileInfoColor = new System.Windows.Forms.Label();
            this.btnFileInfoColor = new System.Windows.Forms.Button();
            this.lblDataColor = new System.Windows.Forms.Label();
            this.btnDataColor = new System.Windows.Forms.Button();
            this.lblReleaseKeys = new System.Windows.Forms.Label();
            this.clbReleaseKeys = new System.Windows.Forms.CheckedListBox();
            this.btnRemoveKey = new System.Windows.Forms.Button();
            this.txtNewKey = new System.Windows.Forms.TextBox();
            this.btnAddKey = new System.Windows.Forms.Button();
            this.chkUseLocalServer = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUploadFolder
            // 
            this.lblUploadFolder.Text = "File upload folder";
            this.lblUploadFolder.Location = new System.Drawing.Point(12, 14);
            this.lblUploadFolder.Size = new System.Drawing.Size(160, 20);
            // 
            // txtUploadFolder
            // 
            this.txtUploadFolder.Name = "txtUploadFolder";
            this.txtUploadFolder.Location = new System.Drawing.Point(176, 10);
            this.txtUploadFolder.Size = new System.Drawing.Size(300, 24);
            // 
            // btnUploadFolder
            // 
            this.btnUploadFolder.Name = "btnUploadFolder";
            this.btnUploadFolder.Text = "Browse...";
            this.btnUploadFolder.Location = new System.Drawing.Point(484, 8);
            this.btnUploadFolder.Size = new System.Drawing.Size(100, 28);
            this.btnUploadFolder.Click += new System.EventHandler(this.btnUploadFolder_Click);
            // 
            // lblReportTemplate
            // 
            this.lblReportTemplate.Text = "Excel report template";
            this.lblReportTemplate.Location = new System.Drawing.Point(12, 48);
            this.lblReportTemplate.Size = new System.Drawing.Size(160, 20);
            // 
            // txtReportTemplate
            // 
            this.txtReportTemplate.Name = "txtReportTemplate";
            this.txtReportTemplate.Location = new System.Drawing.Point(176, 44);
            this.txtReportTemplate.Size = new System.Drawing.Size(300, 24);
            // 
            // btnReportTemplate
            // 
            this.btnReportTemplate.Name = "btnReportTemplate";
            this.btnReportTemplate.Text = "Browse...";
            this.btnReportTemplate.Location = new System.Drawing.Point(484, 42);
            this.btnReportTemplate.Size = new System.Drawing.Size(100, 28);
            this.btnReportTemplate.Click += new System.EventHandler(this.btnReportTemplate_Click);
            // 
            // lblFontSize
            // 
            this.lblFontSize.Text = "Terminal text size";
            this.lblFontSize.Location = new System.Drawing.Point(12, 82);
            this.lblFontSize.Size = new System.Drawing.Size(160, 20);
            // 
            // nudFontSize
            // 
            this.nudFontSize.Name = "nudFontSize";
            this.nudFontSize.Minimum = new decimal(new int[] { 8, 0, 0, 0 });
            this.nudFontSize.Maximum = new decimal(new int[] { 36, 0, 0, 0 });
            this.nudFontSize.Location = new System.Drawing.Point(176, 78);
            this.nudFontSize.Size = new System.Drawing.Size(60, 24);
            // 
            // lblFileInfoColor
            // 
            this.lblFileInfoColor.Text = "File info background";
            this.lblFileInfoColor.Location = new System.Drawing.Point(12, 116);
            this.lblFileInfoColor.Size = new System.Drawing.Size(160, 20);
            // 
            // btnFileInfoColor
            // 
            this.btnFileInfoColor.Name = "btnFileInfoColor";
            this.btnFileInfoColor.Text = "";
            this.btnFileInfoColor.Location = new System.Drawing.Point(176, 112);
            this.btnFileInfoColor.Size = new System.Drawing.Size(60, 24);
            this.btnFileInfoColor.Click += new System.EventHandler(this.btnFileInfoColor_Click);
            // 
            // lblDataColor
            // 
            this.lblDataColor.Text = "Data background";
            this.lblDataColor.Location = new System.Drawing.Point(12, 150);
            this.lblDataColor.Size = new System.Drawing.Size(160, 20);
            // 
            // btnDataColor
            // 
            this.btnDataColor.Name = "btnDataColor";
            this.btnDataColor.Text = "";
            this.btnDataColor.Location = new System.Drawing.Point(176, 146);
            this.btnDataColor.Size = new System.Drawing.Size(60, 24);
            this.btnDataColor.Click += new System.EventHandler(this.btnDataColor_Click);
            // 
            // lblReleaseKeys
            // 
            this.lblReleaseKeys.Text = "Release keys";
            this.lblReleaseKeys.Location = new System.Drawing.Point(12, 184);
            this.lblReleaseKeys.Size = new System.Drawing.Size(160, 20);
            // 
            // clbReleaseKeys
            // 
            this.clbReleaseKeys.Name = "clbReleaseKeys";
            this.clbReleaseKeys.Location = new System.Drawing.Point(176, 184);
            this.clbReleaseKeys.Size = new System.Drawing.Size(300, 100);
            // 
            // btnRemoveKey
            // 
            this.btnRemoveKey.Name = "btnRemoveKey";
            this.btnRemoveKey.Text = "Remove";
            this.btnRemoveKey.Location = new System.Drawing.Point(484, 184);
            this.btnRemoveKey.Size = new System.Drawing.Size(100, 28);
            this.btnRemoveKey.Click += new System.EventHandler(this.btnRemoveKey_Click);
            // 
            // txtNewKey
            // 
            this.txtNewKey.Name = "txtNewKey";
            this.txtNewKey.Location = new System.Drawing.Point(176, 292);
            this.txtNewKey.Size = new System.Drawing.Size(300, 24);
            // 
            // btnAddKey
            // 
            this.btnAddKey.Name = "btnAddKey";
            this.btnAddKey.Text = "Add";
            this.btnAddKey.Location = new System.Drawing.Point(484, 290);
            this.btnAddKey.Size = new System.Drawing.Size(100, 28);
            this.btnAddKey.Click += new System.EventHandler(this.btnAddKey_Click);
            // 
            // chkUseLocalServer
            // 
            this.chkUseLocalServer.Name = "chkUseLocalServer";
            this.chkUseLocalServer.Text = "Use local server for instrument updates";
            this.chkUseLocalServer.Location = new System.Drawing.Point(12, 326);
            this.chkUseLocalServer.Size = new System.Drawing.Size(400, 24);
            // 
            // btnOK
            // 
            this.btnOK.Name = "btnOK";
            this.btnOK.Text = "OK";
            this.btnOK.Location = new System.Drawing.Point(376, 364);
            this.btnOK.Size = new System.Drawing.Size(100, 28);
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Location = new System.Drawing.Point(484, 364);
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // frmEcoWatchLiteSettings
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(596, 404);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Controls.Add(this.lblUploadFolder);
            this.Controls.Add(this.txtUploadFolder);
            this.Controls.Add(this.btnUploadFolder);
            this.Controls.Add(this.lblReportTemplate);
            this.Controls.Add(this.txtReportTemplate);
            this.Controls.Add(this.btnReportTemplate);
            this.Controls.Add(this.lblFontSize);
            this.Controls.Add(this.nudFontSize);
            this.Controls.Add(this.lblFileInfoColor);
            this.Controls.Add(this.btnFileInfoColor);
            this.Controls.Add(this.lblDataColor);
            this.Controls.Add(this.btnDataColor);
            this.Controls.Add(this.lblReleaseKeys);
            this.Controls.Add(this.clbReleaseKeys);
            this.Controls.Add(this.btnRemoveKey);
            this.Controls.Add(this.txtNewKey);
            this.Controls.Add(this.btnAddKey);
            this.Controls.Add(this.chkUseLocalServer);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "frmEcoWatchLiteSettings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblUploadFolder;
        private System.Windows.Forms.TextBox txtUploadFolder;
        private System.Windows.Forms.Button btnUploadFolder;
        private System.Windows.Forms.Label lblReportTemplate;
        private System.Windows.Forms.TextBox txtReportTemplate;
        private System.Windows.Forms.Button btnReportTemplate;
        private System.Windows.Forms.Label lblFontSize;
        private System.Windows.Forms.NumericUpDown nudFontSize;
        private System.Windows.Forms.Label lblFileInfoColor;
        private System.Windows.Forms.Button btnFileInfoColor;
        private System.Windows.Forms.Label lblDataColor;
        private System.Windows.Forms.Button btnDataColor;
        private System.Windows.Forms.Label lblReleaseKeys;
        private System.Windows.Forms.CheckedListBox clbReleaseKeys;
        private System.Windows.Forms.Button btnRemoveKey;
        private System.Windows.Forms.TextBox txtNewKey;
        private System.Windows.Forms.Button btnAddKey;
        private System.Windows.Forms.CheckBox chkUseLocalServer;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
    }
}
