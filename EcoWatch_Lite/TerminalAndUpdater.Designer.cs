namespace EcoWatch_Lite
{
    partial class TerminalAndUpdater
    {
        private delegate void Delegate_ElapsedEvent(object sender, System.Timers.ElapsedEventArgs e);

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TerminalAndUpdater));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.terminalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.instrumentUpdateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsddbComm = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsddbBaudrate = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlClientArea = new System.Windows.Forms.Panel();
            this.tabControlOperations = new System.Windows.Forms.TabControl();
            this.tabOperationsTerminal = new System.Windows.Forms.TabPage();
            this.pnlTerminal = new System.Windows.Forms.Panel();
            this.liteTerminal = new JalmeTix.LiteTerminal();
            this.tabOperationsUpdate = new System.Windows.Forms.TabPage();
            this.pnlUpdater = new System.Windows.Forms.Panel();
            this.updatr6Series = new JalmeTix.Updatr6Series();
            this.tabOperationsMenu = new System.Windows.Forms.TabPage();
            this.pnlMenu = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.tabOperationsFile = new System.Windows.Forms.TabPage();
            this.pnlFile = new System.Windows.Forms.Panel();
            this.lblRecords = new System.Windows.Forms.Label();
            this.lblChannels = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.pnlClientArea.SuspendLayout();
            this.tabControlOperations.SuspendLayout();
            this.tabOperationsTerminal.SuspendLayout();
            this.pnlTerminal.SuspendLayout();
            this.tabOperationsUpdate.SuspendLayout();
            this.pnlUpdater.SuspendLayout();
            this.tabOperationsMenu.SuspendLayout();
            this.pnlMenu.SuspendLayout();
            this.tabOperationsFile.SuspendLayout();
            this.pnlFile.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.terminalToolStripMenuItem,
            this.instrumentUpdateToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(4, 2, 0, 2);
            this.menuStrip1.Size = new System.Drawing.Size(454, 21);
            this.menuStrip1.TabIndex = 1;
            this.menuStrip1.Text = "menuStrip1";
            this.menuStrip1.Visible = false;
            // 
            // terminalToolStripMenuItem
            // 
            this.terminalToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.terminalToolStripMenuItem.MergeIndex = 5;
            this.terminalToolStripMenuItem.Name = "terminalToolStripMenuItem";
            this.terminalToolStripMenuItem.Size = new System.Drawing.Size(66, 22);
            this.terminalToolStripMenuItem.Text = "Terminal";
            this.terminalToolStripMenuItem.Click += new System.EventHandler(this.terminalToolStripMenuItem_Click);
            // 
            // instrumentUpdateToolStripMenuItem
            // 
            this.instrumentUpdateToolStripMenuItem.MergeAction = System.Windows.Forms.MergeAction.Replace;
            this.instrumentUpdateToolStripMenuItem.MergeIndex = 6;
            this.instrumentUpdateToolStripMenuItem.Name = "instrumentUpdateToolStripMenuItem";
            this.instrumentUpdateToolStripMenuItem.Size = new System.Drawing.Size(118, 22);
            this.instrumentUpdateToolStripMenuItem.Text = "Instrument update";
            this.instrumentUpdateToolStripMenuItem.Click += new System.EventHandler(this.instrumentUpdateToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddbComm,
            this.tsddbBaudrate,
            this.toolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 253);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(454, 22);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsddbComm
            // 
            this.tsddbComm.AutoToolTip = false;
            this.tsddbComm.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsddbComm.Image = ((System.Drawing.Image)(resources.GetObject("tsddbComm.Image")));
            this.tsddbComm.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbComm.Name = "tsddbComm";
            this.tsddbComm.Size = new System.Drawing.Size(57, 20);
            this.tsddbComm.Text = "Comm";
            this.tsddbComm.ToolTipText = "Comm port";
            this.tsddbComm.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsddbComm_DropDownItemClicked);
            this.tsddbComm.Click += new System.EventHandler(this.tsddbComm_Click);
            // 
            // tsddbBaudrate
            // 
            this.tsddbBaudrate.AutoToolTip = false;
            this.tsddbBaudrate.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsddbBaudrate.Image = ((System.Drawing.Image)(resources.GetObject("tsddbBaudrate.Image")));
            this.tsddbBaudrate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsddbBaudrate.Name = "tsddbBaudrate";
            this.tsddbBaudrate.Size = new System.Drawing.Size(67, 20);
            this.tsddbBaudrate.Text = "Baudrate";
            this.tsddbBaudrate.ToolTipText = "Baud rate";
            this.tsddbBaudrate.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsddbBaudrate_DropDownItemClicked);
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(112, 17);
            this.toolStripStatusLabel.Text = "toolStripStatusLabel";
            // 
            // pnlClientArea
            // 
            this.pnlClientArea.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pnlClientArea.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlClientArea.Controls.Add(this.tabControlOperations);
            this.pnlClientArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlClientArea.Location = new System.Drawing.Point(0, 0);
            this.pnlClientArea.Margin = new System.Windows.Forms.Padding(2);
            this.pnlClientArea.Name = "pnlClientArea";
            this.pnlClientArea.Size = new System.Drawing.Size(454, 253);
            this.pnlClientArea.TabIndex = 7;
            // 
            // tabControlOperations
            // 
            this.tabControlOperations.Controls.Add(this.tabOperationsTerminal);
            this.tabControlOperations.Controls.Add(this.tabOperationsUpdate);
            this.tabControlOperations.Controls.Add(this.tabOperationsMenu);
            this.tabControlOperations.Controls.Add(this.tabOperationsFile);
            this.tabControlOperations.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlOperations.Location = new System.Drawing.Point(0, 0);
            this.tabControlOperations.Margin = new System.Windows.Forms.Padding(2);
            this.tabControlOperations.Name = "tabControlOperations";
            this.tabControlOperations.SelectedIndex = 0;
            this.tabControlOperations.Size = new System.Drawing.Size(454, 253);
            this.tabControlOperations.TabIndex = 5;
            this.tabControlOperations.Visible = false;
            // 
            // tabOperationsTerminal
            // 
            this.tabOperationsTerminal.Controls.Add(this.pnlTerminal);
            this.tabOperationsTerminal.Location = new System.Drawing.Point(4, 22);
            this.tabOperationsTerminal.Margin = new System.Windows.Forms.Padding(2);
            this.tabOperationsTerminal.Name = "tabOperationsTerminal";
            this.tabOperationsTerminal.Padding = new System.Windows.Forms.Padding(2);
            this.tabOperationsTerminal.Size = new System.Drawing.Size(446, 227);
            this.tabOperationsTerminal.TabIndex = 0;
            this.tabOperationsTerminal.Text = "Terminal";
            this.tabOperationsTerminal.UseVisualStyleBackColor = true;
            // 
            // pnlTerminal
            // 
            this.pnlTerminal.Controls.Add(this.liteTerminal);
            this.pnlTerminal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTerminal.Location = new System.Drawing.Point(2, 2);
            this.pnlTerminal.Margin = new System.Windows.Forms.Padding(2);
            this.pnlTerminal.Name = "pnlTerminal";
            this.pnlTerminal.Size = new System.Drawing.Size(442, 223);
            this.pnlTerminal.TabIndex = 4;
            // 
            // liteTerminal
            // 
            this.liteTerminal.BackColor = System.Drawing.SystemColors.Control;
            this.liteTerminal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.liteTerminal.Location = new System.Drawing.Point(0, 0);
            this.liteTerminal.Margin = new System.Windows.Forms.Padding(2);
            this.liteTerminal.Name = "liteTerminal";
            this.liteTerminal.Size = new System.Drawing.Size(442, 223);
            this.liteTerminal.TabIndex = 0;
            // 
            // tabOperationsUpdate
            // 
            this.tabOperationsUpdate.Controls.Add(this.pnlUpdater);
            this.tabOperationsUpdate.Location = new System.Drawing.Point(4, 22);
            this.tabOperationsUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.tabOperationsUpdate.Name = "tabOperationsUpdate";
            this.tabOperationsUpdate.Padding = new System.Windows.Forms.Padding(2);
            this.tabOperationsUpdate.Size = new System.Drawing.Size(446, 230);
            this.tabOperationsUpdate.TabIndex = 1;
            this.tabOperationsUpdate.Text = "Update";
            this.tabOperationsUpdate.UseVisualStyleBackColor = true;
            // 
            // pnlUpdater
            // 
            this.pnlUpdater.Controls.Add(this.updatr6Series);
            this.pnlUpdater.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlUpdater.Location = new System.Drawing.Point(2, 2);
            this.pnlUpdater.Margin = new System.Windows.Forms.Padding(2);
            this.pnlUpdater.Name = "pnlUpdater";
            this.pnlUpdater.Size = new System.Drawing.Size(443, 228);
            this.pnlUpdater.TabIndex = 0;
            // 
            // updatr6Series
            // 
            this.updatr6Series.BackColor = System.Drawing.SystemColors.ControlLight;
            this.updatr6Series.Dock = System.Windows.Forms.DockStyle.Fill;
            this.updatr6Series.Location = new System.Drawing.Point(0, 0);
            this.updatr6Series.Margin = new System.Windows.Forms.Padding(2);
            this.updatr6Series.Name = "updatr6Series";
            this.updatr6Series.Size = new System.Drawing.Size(443, 228);
            this.updatr6Series.TabIndex = 0;
            // 
            // tabOperationsMenu
            // 
            this.tabOperationsMenu.Controls.Add(this.pnlMenu);
            this.tabOperationsMenu.Location = new System.Drawing.Point(4, 22);
            this.tabOperationsMenu.Margin = new System.Windows.Forms.Padding(2);
            this.tabOperationsMenu.Name = "tabOperationsMenu";
            this.tabOperationsMenu.Size = new System.Drawing.Size(446, 230);
            this.tabOperationsMenu.TabIndex = 2;
            this.tabOperationsMenu.Text = "Menu";
            this.tabOperationsMenu.UseVisualStyleBackColor = true;
            // 
            // pnlMenu
            // 
            this.pnlMenu.Controls.Add(this.label1);
            this.pnlMenu.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMenu.Location = new System.Drawing.Point(0, 0);
            this.pnlMenu.Margin = new System.Windows.Forms.Padding(2);
            this.pnlMenu.Name = "pnlMenu";
            this.pnlMenu.Size = new System.Drawing.Size(448, 232);
            this.pnlMenu.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Garamond", 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(448, 232);
            this.label1.TabIndex = 0;
            this.label1.Text = "EcoWatch\r\nLite";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label1.Visible = false;
            // 
            // tabOperationsFile
            // 
            this.tabOperationsFile.Controls.Add(this.pnlFile);
            this.tabOperationsFile.Location = new System.Drawing.Point(4, 22);
            this.tabOperationsFile.Margin = new System.Windows.Forms.Padding(2);
            this.tabOperationsFile.Name = "tabOperationsFile";
            this.tabOperationsFile.Size = new System.Drawing.Size(446, 230);
            this.tabOperationsFile.TabIndex = 3;
            this.tabOperationsFile.Text = "File";
            this.tabOperationsFile.UseVisualStyleBackColor = true;
            // 
            // pnlFile
            // 
            this.pnlFile.BackColor = System.Drawing.Color.Lime;
            this.pnlFile.Controls.Add(this.lblRecords);
            this.pnlFile.Controls.Add(this.lblChannels);
            this.pnlFile.Controls.Add(this.label2);
            this.pnlFile.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlFile.Location = new System.Drawing.Point(0, 0);
            this.pnlFile.Margin = new System.Windows.Forms.Padding(2);
            this.pnlFile.Name = "pnlFile";
            this.pnlFile.Size = new System.Drawing.Size(448, 232);
            this.pnlFile.TabIndex = 5;
            // 
            // lblRecords
            // 
            this.lblRecords.AutoSize = true;
            this.lblRecords.Location = new System.Drawing.Point(4, 36);
            this.lblRecords.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRecords.Name = "lblRecords";
            this.lblRecords.Size = new System.Drawing.Size(47, 13);
            this.lblRecords.TabIndex = 3;
            this.lblRecords.Text = "Records";
            // 
            // lblChannels
            // 
            this.lblChannels.AutoSize = true;
            this.lblChannels.Location = new System.Drawing.Point(4, 22);
            this.lblChannels.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblChannels.Name = "lblChannels";
            this.lblChannels.Size = new System.Drawing.Size(51, 13);
            this.lblChannels.TabIndex = 2;
            this.lblChannels.Text = "Channels";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(4, 8);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "label2";
            // 
            // TerminalAndUpdater
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(454, 275);
            this.Controls.Add(this.pnlClientArea);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "TerminalAndUpdater";
            this.Text = "Terminal and updater";
            this.Activated += new System.EventHandler(this.TerminalAndUpdater_Activated);
            this.Deactivate += new System.EventHandler(this.TerminalAndUpdater_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TerminalAndUpdater_FormClosing);
            this.Load += new System.EventHandler(this.TerminalAndUpdater_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.pnlClientArea.ResumeLayout(false);
            this.tabControlOperations.ResumeLayout(false);
            this.tabOperationsTerminal.ResumeLayout(false);
            this.pnlTerminal.ResumeLayout(false);
            this.tabOperationsUpdate.ResumeLayout(false);
            this.pnlUpdater.ResumeLayout(false);
            this.tabOperationsMenu.ResumeLayout(false);
            this.pnlMenu.ResumeLayout(false);
            this.tabOperationsFile.ResumeLayout(false);
            this.pnlFile.ResumeLayout(false);
            this.pnlFile.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripDropDownButton tsddbComm;
        private System.Windows.Forms.ToolStripDropDownButton tsddbBaudrate;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.Panel pnlClientArea;
        private System.Windows.Forms.TabControl tabControlOperations;
        private System.Windows.Forms.TabPage tabOperationsTerminal;
        private System.Windows.Forms.Panel pnlTerminal;
        private JalmeTix.LiteTerminal liteTerminal;
        private System.Windows.Forms.TabPage tabOperationsUpdate;
        private System.Windows.Forms.Panel pnlUpdater;
        private JalmeTix.Updatr6Series updatr6Series;
        private System.Windows.Forms.TabPage tabOperationsMenu;
        private System.Windows.Forms.Panel pnlMenu;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tabOperationsFile;
        private System.Windows.Forms.Panel pnlFile;
        private System.Windows.Forms.Label lblRecords;
        private System.Windows.Forms.Label lblChannels;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripMenuItem instrumentUpdateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem terminalToolStripMenuItem;
    }
}
