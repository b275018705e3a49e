namespace EcoWatch_Lite
{
    public partial class frmEcoWatchLite : System.Windows.Forms.Form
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EcoWatch_Lite.frmEcoWatchLite));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.CSVExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExcelExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.parametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.defaultParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useDefaultForAllParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thisFileParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.fourDigitYearParametersToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separateDateTimeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newTerminalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.terminalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.windowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cascadeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileVerticalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileHorizontalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewHelpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.updateEcoWatchLiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.testToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.spSonde = new System.IO.Ports.SerialPort(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsddbComm = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsddbBaudrate = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.pnlTerminal = new System.Windows.Forms.Panel();
            this.liteTerminal = new JalmeTix.LiteTerminal();
            this.tabControlOperations = new System.Windows.Forms.TabControl();
            this.tabOperationsTerminal = new System.Windows.Forms.TabPage();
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
            this.pnlClientArea = new System.Windows.Forms.Panel();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.pnlTerminal.SuspendLayout();
            this.tabControlOperations.SuspendLayout();
            this.tabOperationsTerminal.SuspendLayout();
            this.tabOperationsUpdate.SuspendLayout();
            this.pnlUpdater.SuspendLayout();
            this.tabOperationsMenu.SuspendLayout();
            this.pnlMenu.SuspendLayout();
            this.tabOperationsFile.SuspendLayout();
            this.pnlFile.SuspendLayout();
            this.pnlClientArea.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.parametersToolStripMenuItem,
            this.newTerminalToolStripMenuItem,
            this.toolStripMenuItem1,
            this.terminalToolStripMenuItem,
            this.updateToolStripMenuItem,
            this.windowToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.MdiWindowListItem = this.windowToolStripMenuItem;
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
            this.menuStrip1.Size = new System.Drawing.Size(594, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newToolStripMenuItem,
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.toolStripSeparator1,
            this.exportToolStripMenuItem,
            this.toolStripSeparator2,
            this.optionsToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.MergeIndex = 1;
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 24);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // newToolStripMenuItem
            // 
            this.newToolStripMenuItem.Name = "newToolStripMenuItem";
            this.newToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.newToolStripMenuItem.Text = "New connection";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.openToolStripMenuItem.Text = "&Open...";
            this.openToolStripMenuItem.Visible = false;
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Visible = false;
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(158, 6);
            // 
            // exportToolStripMenuItem
            // 
            this.exportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CSVExportToolStripMenuItem,
            this.ExcelExportToolStripMenuItem});
            this.exportToolStripMenuItem.Enabled = false;
            this.exportToolStripMenuItem.Name = "exportToolStripMenuItem";
            this.exportToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.exportToolStripMenuItem.Text = "Export...";
            // 
            // CSVExportToolStripMenuItem
            // 
            this.CSVExportToolStripMenuItem.Name = "CSVExportToolStripMenuItem";
            this.CSVExportToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.CSVExportToolStripMenuItem.Text = "CSV";
            this.CSVExportToolStripMenuItem.Click += new System.EventHandler(this.CSVExportToolStripMenuItem_Click);
            // 
            // ExcelExportToolStripMenuItem
            // 
            this.ExcelExportToolStripMenuItem.Name = "ExcelExportToolStripMenuItem";
            this.ExcelExportToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.ExcelExportToolStripMenuItem.Text = "Excel";
            this.ExcelExportToolStripMenuItem.Click += new System.EventHandler(this.ExcelExportToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(158, 6);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.optionsToolStripMenuItem.Text = "Options...";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(158, 6);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F4 | System.Windows.Forms.Keys.Alt)));
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(161, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.MergeIndex = 2;
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 24);
            this.editToolStripMenuItem.Text = "Edit";
            this.editToolStripMenuItem.Visible = false;
            // 
            // parametersToolStripMenuItem
            // 
            this.parametersToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.defaultParametersToolStripMenuItem,
            this.useDefaultForAllParametersToolStripMenuItem,
            this.thisFileParametersToolStripMenuItem,
            this.toolStripSeparator4,
            this.fourDigitYearParametersToolStripMenuItem,
            this.separateDateTimeToolStripMenuItem});
            this.parametersToolStripMenuItem.Name = "parametersToolStripMenuItem";
            this.parametersToolStripMenuItem.Size = new System.Drawing.Size(78, 24);
            this.parametersToolStripMenuItem.Text = "Parameters";
            // 
            // defaultParametersToolStripMenuItem
            // 
            this.defaultParametersToolStripMenuItem.Name = "defaultParametersToolStripMenuItem";
            this.defaultParametersToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.defaultParametersToolStripMenuItem.Text = "My template...";
            this.defaultParametersToolStripMenuItem.Click += new System.EventHandler(this.defaultParametersToolStripMenuItem_Click);
            // 
            // useDefaultForAllParametersToolStripMenuItem
            // 
            this.useDefaultForAllParametersToolStripMenuItem.Name = "useDefaultForAllParametersToolStripMenuItem";
            this.useDefaultForAllParametersToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.useDefaultForAllParametersToolStripMenuItem.Text = "Use my template for all files";
            this.useDefaultForAllParametersToolStripMenuItem.Click += new System.EventHandler(this.useDefaultForAllParametersToolStripMenuItem_Click);
            // 
            // thisFileParametersToolStripMenuItem
            // 
            this.thisFileParametersToolStripMenuItem.Enabled = false;
            this.thisFileParametersToolStripMenuItem.Name = "thisFileParametersToolStripMenuItem";
            this.thisFileParametersToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.thisFileParametersToolStripMenuItem.Text = "This file template...";
            this.thisFileParametersToolStripMenuItem.Click += new System.EventHandler(this.thisFileParametersToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(217, 6);
            // 
            // fourDigitYearParametersToolStripMenuItem
            // 
            this.fourDigitYearParametersToolStripMenuItem.Name = "fourDigitYearParametersToolStripMenuItem";
            this.fourDigitYearParametersToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.fourDigitYearParametersToolStripMenuItem.Text = "4 digit year";
            this.fourDigitYearParametersToolStripMenuItem.Click += new System.EventHandler(this.fourDigitYearParametersToolStripMenuItem_Click);
            // 
            // separateDateTimeToolStripMenuItem
            // 
            this.separateDateTimeToolStripMenuItem.Name = "separateDateTimeToolStripMenuItem";
            this.separateDateTimeToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.separateDateTimeToolStripMenuItem.Text = "Separate Date/Time";
            this.separateDateTimeToolStripMenuItem.Click += new System.EventHandler(this.separateDateTimeToolStripMenuItem_Click);
            // 
            // newTerminalToolStripMenuItem
            // 
            this.newTerminalToolStripMenuItem.MergeIndex = 3;
            this.newTerminalToolStripMenuItem.Name = "newTerminalToolStripMenuItem";
            this.newTerminalToolStripMenuItem.Size = new System.Drawing.Size(93, 24);
            this.newTerminalToolStripMenuItem.Text = "New Terminal";
            this.newTerminalToolStripMenuItem.Visible = false;
            this.newTerminalToolStripMenuItem.Click += new System.EventHandler(this.newTerminalToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Enabled = false;
            this.toolStripMenuItem1.MergeIndex = 5;
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(66, 24);
            this.toolStripMenuItem1.Text = "Terminal";
            // 
            // terminalToolStripMenuItem
            // 
            this.terminalToolStripMenuItem.BackColor = System.Drawing.SystemColors.Control;
            this.terminalToolStripMenuItem.Font = new System.Drawing.Font("Tahoma", 8.4F);
            this.terminalToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("terminalToolStripMenuItem.Image")));
            this.terminalToolStripMenuItem.Name = "terminalToolStripMenuItem";
            this.terminalToolStripMenuItem.Size = new System.Drawing.Size(81, 24);
            this.terminalToolStripMenuItem.Text = "Terminal";
            this.terminalToolStripMenuItem.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.terminalToolStripMenuItem.Visible = false;
            this.terminalToolStripMenuItem.Click += new System.EventHandler(this.terminalToolStripMenuItem_Click);
            this.terminalToolStripMenuItem.MouseEnter += new System.EventHandler(this.terminalToolStripMenuItem_MouseEnter);
            this.terminalToolStripMenuItem.MouseLeave += new System.EventHandler(this.terminalToolStripMenuItem_MouseLeave);
            this.terminalToolStripMenuItem.MouseMove += new System.Windows.Forms.MouseEventHandler(this.terminalToolStripMenuItem_MouseMove);
            this.terminalToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.terminalToolStripMenuItem_MouseUp);
            // 
            // updateToolStripMenuItem
            // 
            this.updateToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("updateToolStripMenuItem.Image")));
            this.updateToolStripMenuItem.Name = "updateToolStripMenuItem";
            this.updateToolStripMenuItem.Size = new System.Drawing.Size(133, 24);
            this.updateToolStripMenuItem.Text = "Instrument update";
            this.updateToolStripMenuItem.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.updateToolStripMenuItem.Visible = false;
            this.updateToolStripMenuItem.Click += new System.EventHandler(this.updateToolStripMenuItem_Click);
            this.updateToolStripMenuItem.MouseEnter += new System.EventHandler(this.updateToolStripMenuItem_MouseEnter);
            this.updateToolStripMenuItem.MouseLeave += new System.EventHandler(this.updateToolStripMenuItem_MouseLeave);
            this.updateToolStripMenuItem.MouseMove += new System.Windows.Forms.MouseEventHandler(this.updateToolStripMenuItem_MouseMove);
            this.updateToolStripMenuItem.MouseUp += new System.Windows.Forms.MouseEventHandler(this.updateToolStripMenuItem_MouseUp);
            // 
            // windowToolStripMenuItem
            // 
            this.windowToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cascadeToolStripMenuItem,
            this.tileVerticalToolStripMenuItem,
            this.tileHorizontalToolStripMenuItem});
            this.windowToolStripMenuItem.MergeIndex = 9;
            this.windowToolStripMenuItem.Name = "windowToolStripMenuItem";
            this.windowToolStripMenuItem.Size = new System.Drawing.Size(63, 24);
            this.windowToolStripMenuItem.Text = "&Window";
            // 
            // cascadeToolStripMenuItem
            // 
            this.cascadeToolStripMenuItem.Name = "cascadeToolStripMenuItem";
            this.cascadeToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.cascadeToolStripMenuItem.Text = "&Cascade";
            this.cascadeToolStripMenuItem.Click += new System.EventHandler(this.cascadeToolStripMenuItem_Click);
            // 
            // tileVerticalToolStripMenuItem
            // 
            this.tileVerticalToolStripMenuItem.Name = "tileVerticalToolStripMenuItem";
            this.tileVerticalToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.tileVerticalToolStripMenuItem.Text = "Tile &Vertical";
            this.tileVerticalToolStripMenuItem.Click += new System.EventHandler(this.tileVerticalToolStripMenuItem_Click);
            // 
            // tileHorizontalToolStripMenuItem
            // 
            this.tileHorizontalToolStripMenuItem.Name = "tileHorizontalToolStripMenuItem";
            this.tileHorizontalToolStripMenuItem.Size = new System.Drawing.Size(151, 22);
            this.tileHorizontalToolStripMenuItem.Text = "Tile &Horizontal";
            this.tileHorizontalToolStripMenuItem.Click += new System.EventHandler(this.tileHorizontalToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewHelpToolStripMenuItem,
            this.updateEcoWatchLiteToolStripMenuItem,
            this.testToolStripMenuItem,
            this.toolStripSeparator5,
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.MergeIndex = 10;
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(44, 24);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // viewHelpToolStripMenuItem
            // 
            this.viewHelpToolStripMenuItem.Name = "viewHelpToolStripMenuItem";
            this.viewHelpToolStripMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.F1 | System.Windows.Forms.Keys.Control)));
            this.viewHelpToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.viewHelpToolStripMenuItem.Text = "View Help";
            this.viewHelpToolStripMenuItem.Click += new System.EventHandler(this.viewHelpToolStripMenuItem_Click);
            // 
            // updateEcoWatchLiteToolStripMenuItem
            // 
            this.updateEcoWatchLiteToolStripMenuItem.Name = "updateEcoWatchLiteToolStripMenuItem";
            this.updateEcoWatchLiteToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.updateEcoWatchLiteToolStripMenuItem.Text = "Check for updates to EcoWatch Lite";
            this.updateEcoWatchLiteToolStripMenuItem.Visible = false;
            this.updateEcoWatchLiteToolStripMenuItem.Click += new System.EventHandler(this.updateEcoWatchLiteToolStripMenuItem_Click);
            // 
            // testToolStripMenuItem
            // 
            this.testToolStripMenuItem.Name = "testToolStripMenuItem";
            this.testToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.testToolStripMenuItem.Text = "Test";
            this.testToolStripMenuItem.Click += new System.EventHandler(this.testToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(259, 6);
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(262, 22);
            this.aboutToolStripMenuItem.Text = "About EcoWatch Lite...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsddbComm,
            this.tsddbBaudrate,
            this.toolStripStatusLabel});
            this.statusStrip1.Location = new System.Drawing.Point(0, 371);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.statusStrip1.ShowItemToolTips = true;
            this.statusStrip1.Size = new System.Drawing.Size(594, 22);
            this.statusStrip1.TabIndex = 3;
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
            this.tsddbComm.Visible = false;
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
            this.tsddbBaudrate.Visible = false;
            this.tsddbBaudrate.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsddbBaudrate_DropDownItemClicked);
            this.tsddbBaudrate.Click += new System.EventHandler(this.tsddbBaudrate_Click);
            // 
            // toolStripStatusLabel
            // 
            this.toolStripStatusLabel.Name = "toolStripStatusLabel";
            this.toolStripStatusLabel.Size = new System.Drawing.Size(112, 17);
            this.toolStripStatusLabel.Text = "toolStripStatusLabel";
            // 
            // pnlTerminal
            // 
            this.pnlTerminal.Controls.Add(this.liteTerminal);
            this.pnlTerminal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTerminal.Location = new System.Drawing.Point(2, 2);
            this.pnlTerminal.Margin = new System.Windows.Forms.Padding(2);
            this.pnlTerminal.Name = "pnlTerminal";
            this.pnlTerminal.Size = new System.Drawing.Size(582, 317);
            this.pnlTerminal.TabIndex = 4;
            // 
            // liteTerminal
            // 
            this.liteTerminal.BackColor = System.Drawing.SystemColors.Control;
            this.liteTerminal.Dock = System.Windows.Forms.DockStyle.Fill;
            this.liteTerminal.Location = new System.Drawing.Point(0, 0);
            this.liteTerminal.Margin = new System.Windows.Forms.Padding(2);
            this.liteTerminal.Name = "liteTerminal";
            this.liteTerminal.Size = new System.Drawing.Size(582, 317);
            this.liteTerminal.TabIndex = 0;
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
            this.tabControlOperations.Size = new System.Drawing.Size(594, 347);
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
            this.tabOperationsTerminal.Size = new System.Drawing.Size(586, 321);
            this.tabOperationsTerminal.TabIndex = 0;
            this.tabOperationsTerminal.Text = "Terminal";
            this.tabOperationsTerminal.UseVisualStyleBackColor = true;
            // 
            // tabOperationsUpdate
            // 
            this.tabOperationsUpdate.Controls.Add(this.pnlUpdater);
            this.tabOperationsUpdate.Location = new System.Drawing.Point(4, 22);
            this.tabOperationsUpdate.Margin = new System.Windows.Forms.Padding(2);
            this.tabOperationsUpdate.Name = "tabOperationsUpdate";
            this.tabOperationsUpdate.Padding = new System.Windows.Forms.Padding(2);
            this.tabOperationsUpdate.Size = new System.Drawing.Size(586, 321);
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
            this.pnlUpdater.Size = new System.Drawing.Size(582, 317);
            this.pnlUpdater.TabIndex = 0;
            // 
            // updatr6Series
            // 
            this.updatr6Series.BackColor = System.Drawing.SystemColors.ControlLight;
            this.updatr6Series.Dock = System.Windows.Forms.DockStyle.Fill;
            this.updatr6Series.Location = new System.Drawing.Point(0, 0);
            this.updatr6Series.Margin = new System.Windows.Forms.Padding(2);
            this.updatr6Series.Name = "updatr6Series";
            this.updatr6Series.Size = new System.Drawing.Size(582, 317);
            this.updatr6Series.TabIndex = 0;
            // 
            // tabOperationsMenu
            // 
            this.tabOperationsMenu.Controls.Add(this.pnlMenu);
            this.tabOperationsMenu.Location = new System.Drawing.Point(4, 22);
            this.tabOperationsMenu.Margin = new System.Windows.Forms.Padding(2);
            this.tabOperationsMenu.Name = "tabOperationsMenu";
            this.tabOperationsMenu.Size = new System.Drawing.Size(586, 321);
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
            this.pnlMenu.Size = new System.Drawing.Size(586, 321);
            this.pnlMenu.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Garamond", 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(586, 321);
            this.label1.TabIndex = 0;
            this.label1.Text = "EcoWatch\r\nLite";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label1.Visible = false;
            this.label1.Paint += new System.Windows.Forms.PaintEventHandler(this.label1_Paint);
            // 
            // tabOperationsFile
            // 
            this.tabOperationsFile.Controls.Add(this.pnlFile);
            this.tabOperationsFile.Location = new System.Drawing.Point(4, 22);
            this.tabOperationsFile.Margin = new System.Windows.Forms.Padding(2);
            this.tabOperationsFile.Name = "tabOperationsFile";
            this.tabOperationsFile.Size = new System.Drawing.Size(586, 321);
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
            this.pnlFile.Size = new System.Drawing.Size(586, 321);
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
            // pnlClientArea
            // 
            this.pnlClientArea.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pnlClientArea.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pnlClientArea.Controls.Add(this.tabControlOperations);
            this.pnlClientArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlClientArea.Location = new System.Drawing.Point(0, 24);
            this.pnlClientArea.Margin = new System.Windows.Forms.Padding(2);
            this.pnlClientArea.Name = "pnlClientArea";
            this.pnlClientArea.Size = new System.Drawing.Size(594, 347);
            this.pnlClientArea.TabIndex = 6;
            this.pnlClientArea.Visible = false;
            this.pnlClientArea.Paint += new System.Windows.Forms.PaintEventHandler(this.pnlClientArea_Paint);
            // 
            // frmEcoWatchLite
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(594, 393);
            this.Controls.Add(this.pnlClientArea);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmEcoWatchLite";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "EcoWatch Lite";
            this.Activated += new System.EventHandler(this.frmEcoWatchLite_Activated);
            this.Deactivate += new System.EventHandler(this.frmEcoWatchLite_Deactivate);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmEcoWatchLite_FormClosing);
            this.MdiChildActivate += new System.EventHandler(this.frmEcoWatchLite_MdiChildActivate);
            this.LocationChanged += new System.EventHandler(this.frmEcoWatchLite_LocationChanged);
            this.SizeChanged += new System.EventHandler(this.frmEcoWatchLite_SizeChanged);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.pnlTerminal.ResumeLayout(false);
            this.tabControlOperations.ResumeLayout(false);
            this.tabOperationsTerminal.ResumeLayout(false);
            this.tabOperationsUpdate.ResumeLayout(false);
            this.pnlUpdater.ResumeLayout(false);
            this.tabOperationsMenu.ResumeLayout(false);
            this.pnlMenu.ResumeLayout(false);
            this.tabOperationsFile.ResumeLayout(false);
            this.pnlFile.ResumeLayout(false);
            this.pnlFile.PerformLayout();
            this.pnlClientArea.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.IO.Ports.SerialPort spSonde;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.Panel pnlTerminal;
        private System.Windows.Forms.TabControl tabControlOperations;
        private System.Windows.Forms.TabPage tabOperationsTerminal;
        private System.Windows.Forms.TabPage tabOperationsUpdate;
        private System.Windows.Forms.Panel pnlUpdater;
        private System.Windows.Forms.ToolStripDropDownButton tsddbComm;
        private System.Windows.Forms.Panel pnlClientArea;
        private System.Windows.Forms.TabPage tabOperationsMenu;
        private System.Windows.Forms.Panel pnlMenu;
        private System.Windows.Forms.ToolStripDropDownButton tsddbBaudrate;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem terminalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem updateEcoWatchLiteToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem testToolStripMenuItem;
        private JalmeTix.Updatr6Series updatr6Series;
        private JalmeTix.LiteTerminal liteTerminal;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.TabPage tabOperationsFile;
        private System.Windows.Forms.Panel pnlFile;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblChannels;
        private System.Windows.Forms.Label lblRecords;
        private System.Windows.Forms.ToolStripMenuItem windowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cascadeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileVerticalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tileHorizontalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newTerminalToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem parametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem defaultParametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thisFileParametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem useDefaultForAllParametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem fourDigitYearParametersToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem CSVExportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem ExcelExportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem separateDateTimeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewHelpToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
    }
}
