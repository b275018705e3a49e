namespace JalmeTix
{
    partial class Updatr6Series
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
            this.components = new System.ComponentModel.Container();
            this.spCommPort = new System.IO.Ports.SerialPort(this.components);
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cboLanguage = new System.Windows.Forms.ComboBox();
            this.lstFiles = new System.Windows.Forms.ListBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.fancyProgressBar1 = new FancyControls.FancyProgressBar();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Text = "";
            this.lblStatus.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lblStatus.Location = new System.Drawing.Point(8, 8);
            this.lblStatus.Size = new System.Drawing.Size(420, 40);
            // 
            // lblLanguage
            // 
            this.lblLanguage.Text = "Language";
            this.lblLanguage.Location = new System.Drawing.Point(8, 56);
            this.lblLanguage.Size = new System.Drawing.Size(80, 20);
            // 
            // cboLanguage
            // 
            this.cboLanguage.Name = "cboLanguage";
            this.cboLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLanguage.Location = new System.Drawing.Point(92, 52);
            this.cboLanguage.Size = new System.Drawing.Size(160, 24);
            this.cboLanguage.SelectedIndexChanged += new System.EventHandler(this.cboLanguage_SelectedIndexChanged);
            // 
            // lstFiles
            // 
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lstFiles.Location = new System.Drawing.Point(8, 84);
            this.lstFiles.Size = new System.Drawing.Size(420, 100);
            this.lstFiles.SelectedIndexChanged += new System.EventHandler(this.lstFiles_SelectedIndexChanged);
            // 
            // btnUpdate
            // 
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Text = "Update";
            this.btnUpdate.Location = new System.Drawing.Point(8, 192);
            this.btnUpdate.Size = new System.Drawing.Size(100, 28);
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            this.btnUpdate.Enabled = false;
            this.btnUpdate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            // 
            // fancyProgressBar1
            // 
            this.fancyProgressBar1.Name = "fancyProgressBar1";
            this.fancyProgressBar1.Value = 0F;
            this.fancyProgressBar1.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.fancyProgressBar1.Location = new System.Drawing.Point(116, 194);
            this.fancyProgressBar1.Size = new System.Drawing.Size(312, 24);
            // 
            // Updatr6Series
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Size = new System.Drawing.Size(436, 226);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.cboLanguage);
            this.Controls.Add(this.lstFiles);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.fancyProgressBar1);
            this.Name = "Updatr6Series";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.IO.Ports.SerialPort spCommPort;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ComboBox cboLanguage;
        private System.Windows.Forms.ListBox lstFiles;
        private System.Windows.Forms.Button btnUpdate;
        private FancyControls.FancyProgressBar fancyProgressBar1;
    }
}
