namespace EcoWatch_Lite
{
    partial class frmCommSettings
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
            this.cboCommPorts = new System.Windows.Forms.ComboBox();
            this.lblCommPort = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cboCommPorts
            // 
            this.cboCommPorts.FormattingEnabled = true;
            this.cboCommPorts.Location = new System.Drawing.Point(94, 6);
            this.cboCommPorts.Name = "cboCommPorts";
            this.cboCommPorts.Size = new System.Drawing.Size(88, 24);
            this.cboCommPorts.TabIndex = 6;
            // 
            // lblCommPort
            // 
            this.lblCommPort.AutoSize = true;
            this.lblCommPort.Location = new System.Drawing.Point(12, 9);
            this.lblCommPort.Name = "lblCommPort";
            this.lblCommPort.Size = new System.Drawing.Size(76, 17);
            this.lblCommPort.TabIndex = 5;
            this.lblCommPort.Text = "Comm port";
            // 
            // frmCommSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(292, 260);
            this.Controls.Add(this.cboCommPorts);
            this.Controls.Add(this.lblCommPort);
            this.Name = "frmCommSettings";
            this.Text = "Comm settings";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox cboCommPorts;
        private System.Windows.Forms.Label lblCommPort;
    }
}
