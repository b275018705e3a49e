/*
 * Main MDI window that loads per-user settings, configures a serial link to the instrument, and
 * hosts the terminal, the updater, data-file windows and new-terminal windows. The constructor has
 * to run its steps in order: folders and templates first, then settings load and clamping, then
 * serial and status-strip setup, then the parameter lists, and last any file passed at activation.
 * Each setting change goes through ecoWatchLiteSettings and is written back at once with
 * EcoWatchLiteSaveSettings. Changes that affect reports are pushed to every open frmFile child
 * through UpdateReports. Two menu items act as tabs with a drawn close button, and their
 * background color alone records which one is active.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using MiscLib;
using System.Timers;
using JalmeTix;
using System.Deployment.Application;
using Excel = Microsoft.Office.Interop.Excel;
using System.Diagnostics;
using System.ComponentModel;

namespace EcoWatch_Lite
{
    public partial class frmEcoWatchLite : Form
    {
        /// <summary>
        /// Master parameter list, built in the constructor with every parameter enabled. It is
        /// passed by reference to each data window and to the template editor.
        /// </summary>
        private EcoWatchLiteParameters AllParameters = new EcoWatchLiteParameters();
        private string settingsFolder;
        private string templatesFolder;
        /// <summary>
        /// The user's template, loaded from Parameters.prm and cleaned against AllParameters. It is
        /// replaced whole when the template dialog reports a change.
        /// </summary>
        private EcoWatchLiteParameters DefaultParameters = new EcoWatchLiteParameters();
        /// <summary>
        /// Holds every persisted option. It is loaded once in the constructor and saved after each
        /// change, so the file on disk follows memory.
        /// </summary>
        private EcoWatchLiteSettings ecoWatchLiteSettings = default(EcoWatchLiteSettings);
        /// <summary>
        /// A tab item whose BackColor equals this color is treated as the active tab, and
        /// SystemColors.Control means inactive. The click, mouse-move and close logic all test this
        /// color rather than a separate flag.
        /// </summary>
        private Color menuItemActive = SystemColors.ControlLight;
        /// <summary>
        /// Three square images of the same size: a gray cross, a red highlighted cross, and a blank
        /// image filled with the transparent color. The blank one keeps room for the button on an
        /// item while showing nothing.
        /// </summary>
        private Bitmap bmpCloseButton;
        private Bitmap bmpCloseButtonHighlighted;
        private Bitmap bmpCloseButtonEmpty;
        /// <summary>
        /// Side of the close-button images in pixels. It is taken from the menu strip's image
        /// scaling height so the drawn button fits where the strip places item images.
        /// </summary>
        private int CloseButtonSize;
        /// <summary>
        /// Fill color that the tab items declare as ImageTransparentColor, so pixels of this color
        /// are not drawn.
        /// </summary>
        private Color colorCloseButtonTransparent = Color.Violet;
        /// <summary>
        /// One-shot 10 ms timers whose Elapsed handlers run off the UI thread and marshal back with
        /// Invoke. One defers a close retry and the other defers the comm-port color update.
        /// </summary>
        private static System.Timers.Timer timerShutDown;
        private static System.Timers.Timer timerShowCommError;
        /// <summary>
        /// The menu items that behave as tabs, in a fixed order set in the constructor.
        /// </summary>
        private ToolStripMenuItem[] tabMenuItems;
        /// <summary>
        /// True only when GetReleaseType reports "IDE", which happens when no deployment is
        /// available. It shows the Test item, adds an extra port entry and allows the local-server
        /// option.
        /// </summary>
        private bool AdvancedMode;
        /// <summary>
        /// Becomes true near the end of the constructor. Because of this, the location and size
        /// events raised while the constructor restores the saved window do not overwrite the
        /// settings file.
        /// </summary>
        private bool loaded;
        private System.Net.WebClient wc = new System.Net.WebClient();

        /// <summary>
        /// Passed to EcoWatchLiteSettings.EnabledReleases and to each TerminalAndUpdater window.
        /// </summary>
        private byte[] secretkey = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

        /// <summary>
        /// Set only when the application is network deployed. The update methods make the same
        /// check before using it.
        /// </summary>
        private ApplicationDeployment ad;

        /// <summary>
        /// Last state reported by a comm-port callback, read later on the UI thread by
        /// OnShowCommError.
        /// </summary>
        private bool commPortError;
        /// <summary>
        /// Byte size reported by the last update check that found an update.
        /// </summary>
        private long sizeOfUpdate;

        /// <summary>
        /// Names of the releases unlocked by the stored release keys, computed anew on each call
        /// from the current settings.
        /// </summary>
        private string[] EnabledReleases() { return ecoWatchLiteSettings.EnabledReleases(secretkey); }

        /// <summary>
        /// The template file lives beside Settings.txt in the per-user settings folder.
        /// </summary>
        private string DefaultParametersPath() { return settingsFolder + "\\Parameters.prm"; }

        /// <summary>
        /// Writes the whole settings object. Callers invoke this after each single change, so no
        /// change waits for shutdown.
        /// </summary>
        private void EcoWatchLiteSaveSettings()
        {
            ObjectCopier.SaveToFile(ecoWatchLiteSettings, EcoWatchLiteSettingsPath());
        }

        /// <summary>
        /// Loads the settings file into ecoWatchLiteSettings and then fills in defaults for values
        /// that are missing. The argument is not read; the path comes from settingsFolder, so the
        /// constructor must set that field first.
        /// </summary>
        private void EcoWatchLiteLoadSettings(string folderBase)
        {

            ecoWatchLiteSettings = ObjectCopier.LoadFromFile(ecoWatchLiteSettings, EcoWatchLiteSettingsPath());

            // Arrays absent from the file become empty, so later code can loop over them without
            // null checks.
            if (ecoWatchLiteSettings.ReleaseKeys == null) ecoWatchLiteSettings.ReleaseKeys = new ReleaseKey[0];
            if (ecoWatchLiteSettings.RecentFolders == null) ecoWatchLiteSettings.RecentFolders = new string[0];
            // A value still at its type default counts as unset. For example, a baud rate of 0
            // becomes 9600, while a saved 19200 stays.
            EcoWatchLiteSettingDefault(ref ecoWatchLiteSettings.CommSettings.BaudRate, 9600);
            EcoWatchLiteSettingDefault(ref ecoWatchLiteSettings.CodeUpdateLanguage, "English");
            EcoWatchLiteSettingDefault(ref ecoWatchLiteSettings.TerminalSettings.FontSize, 10);
            EcoWatchLiteSettingDefault(ref ecoWatchLiteSettings.FileInfoBackgroundColor, Color.LemonChiffon);
            EcoWatchLiteSettingDefault(ref ecoWatchLiteSettings.DataBackgroundColor, Color.PowderBlue);

        }

        /// <summary>
        /// Zero means unset, so a stored zero never survives a load.
        /// </summary>
        private void EcoWatchLiteSettingDefault(ref int setting, int defaultValue)
        {
            if (setting == 0) setting = defaultValue;
        }

        private void EcoWatchLiteSettingDefault(ref string setting, string defaultValue)
        {
            if (setting == null) setting = defaultValue;
        }

        /// <summary>
        /// A color counts as unset unless it is fully opaque. An alpha of 0, as in a default
        /// struct, or any partial alpha is replaced by the given color.
        /// </summary>
        private void EcoWatchLiteSettingDefault(ref SerializableColor setting, Color defaultValue)
        {
            if (setting.A != 255) setting = new SerializableColor(defaultValue);
        }

        private string EcoWatchLiteSettingsPath()
        {
            return settingsFolder + "\\Settings.txt";
        }

        /// <summary>
        /// Builds the main window, with steps that depend on each other. settingsFolder must exist
        /// before settings are loaded, loaded is set before serial setup, and AllParameters must be
        /// filled before DefaultParameters is cleaned against it.
        /// </summary>
        public frmEcoWatchLite()
        {
            InitializeComponent();
            // Deployment events are hooked only when the application is deployed; otherwise ad
            // stays null and UpdateApplication shows a message instead.
            if (ApplicationDeployment.IsNetworkDeployed)
            {
                ad = ApplicationDeployment.CurrentDeployment;
                ad.CheckForUpdateCompleted += ad_CheckForUpdateCompleted;
                ad.CheckForUpdateProgressChanged += ad_CheckForUpdateProgressChanged;
                ad.UpdateCompleted += ad_UpdateCompleted;
                ad.UpdateProgressChanged += ad_UpdateProgressChanged;
            }


            toolStripStatusLabel.Text = "";
            viewHelpToolStripMenuItem.Visible = true;
            CloseButtonSize = menuStrip1.ImageScalingSize.Height;
            // Without a deployment GetReleaseType returns "IDE", which turns on the extra
            // features.
            AdvancedMode = GetReleaseType() == "IDE";
            testToolStripMenuItem.Visible = AdvancedMode;

            ExcelExportToolStripMenuItem.Enabled = false;
            Excel.Application app;
            // An instance is created only to test whether the Excel automation server is
            // installed. If creation throws, the Excel export item stays
            // disabled.
            try
            {
                app = new Excel.Application();
                ExcelExportToolStripMenuItem.Enabled = app != null;
            }
            catch
            {
            }

            // The order here fixes the order used by every loop over the tab items.
            tabMenuItems = new ToolStripMenuItem[2];
            tabMenuItems[0] = terminalToolStripMenuItem;
            tabMenuItems[1] = updateToolStripMenuItem;


            // CloseButtonSize must already be set, since it sizes all three bitmaps.
            CreateCloseButton();

            // Each tab item starts with the blank image, so the space for the close button is
            // reserved while the item is inactive.
            for (int i = 0; i < tabMenuItems.Length; i++)
            {
                tabMenuItems[i].Image = bmpCloseButtonEmpty;
                tabMenuItems[i].ImageTransparentColor = colorCloseButtonTransparent;
            }

            // With AutoReset false, each timer fires once per Enabled = true, so each request
            // produces exactly one callback.
            timerShutDown = new System.Timers.Timer(10);
            timerShutDown.Elapsed += OnShutDownTimer;
            timerShutDown.AutoReset = false;
            timerShowCommError = new System.Timers.Timer(10);
            timerShowCommError.Elapsed += OnShowCommError;
            timerShowCommError.AutoReset = false;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);

            // Per-user tree under the Personal folder, named after the product, with subfolders
            // for report templates and settings.
            string folderBase = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TALRAREL\\" + Application.ProductName;
            templatesFolder = folderBase + "\\excel templates";
            settingsFolder = folderBase + "\\settings";
            if (!Misc.EnsurePath(settingsFolder, false))
            {
                MessageBox.Show("Can't create folder:\r\n" + settingsFolder);
                Close();
            }

            // Templates are copied before the settings load, so a report template path stored in
            // settings can point at the copies.
            CopyExcelReportTemplates();

            EcoWatchLiteLoadSettings(folderBase);
            if (ecoWatchLiteSettings.ReportTemplatePath == null) ecoWatchLiteSettings.ReportTemplatePath = "";
            // Clamps the saved window to the primary working area. Example: with an area of
            // 1920x1040 and a saved size of 2000x900 at (1500, 200), the width becomes 1920, X =
            // max(0, min(1500, 0)) = 0 and Y = max(0, min(200, 140)) = 140.
            Rectangle displayResolution = Screen.PrimaryScreen.WorkingArea;
            ecoWatchLiteSettings.Size.Width  = Math.Min(ecoWatchLiteSettings.Size.Width , displayResolution.Width );
            ecoWatchLiteSettings.Size.Height = Math.Min(ecoWatchLiteSettings.Size.Height, displayResolution.Height);
            ecoWatchLiteSettings.Location.X  = Math.Max(0, Math.Min(ecoWatchLiteSettings.Location.X, displayResolution.Width  - ecoWatchLiteSettings.Size.Width ) );
            ecoWatchLiteSettings.Location.Y  = Math.Max(0, Math.Min(ecoWatchLiteSettings.Location.Y, displayResolution.Height - ecoWatchLiteSettings.Size.Height));
            // A size of 10 or less, as in a settings file that never stored one, leaves the
            // designer size and the manual start position untouched.
            if (ecoWatchLiteSettings.Size.Width > 10 && ecoWatchLiteSettings.Size.Height > 10)
            {
                this.Location = ecoWatchLiteSettings.Location;
                this.Size = ecoWatchLiteSettings.Size;
            }

            useDefaultForAllParametersToolStripMenuItem.Checked = ecoWatchLiteSettings.UseDefaultForAllParameters;
            fourDigitYearParametersToolStripMenuItem.Checked = ecoWatchLiteSettings.FourDigitYear;
            separateDateTimeToolStripMenuItem.Checked = ecoWatchLiteSettings.SeparateDateTime;
            // From here on, moving or resizing the window is saved.
            loaded = true;
            // The port runs at the saved baud rate with 8 data bits, one stop bit and no
            // handshake. Reads and writes give up after 500 ms.
            spSonde.BaudRate = ecoWatchLiteSettings.CommSettings.BaudRate;
            spSonde.DataBits = 8;
            spSonde.StopBits = StopBits.One;
            spSonde.Handshake = Handshake.None;
            spSonde.ReadTimeout = 500;
            spSonde.WriteTimeout = 500;
            // The port list must be filled before the saved port and baud rate are marked, because
            // ShowSelectedPort and ShowSelectedBaudrate only find entries that already exist.
            MiscForm.FillDropDownButtonWithPortNames(tsddbComm.DropDownItems);
            if (AdvancedMode)
            {
                tsddbComm.DropDownItems.Add("garb");
            }
            // The fixed baud choices. A saved rate not in this list is kept but is not shown as
            // selected.
            int[] baudrates = { 1200, 2400, 4800, 9600, 19200, 38400, 115200 };
            tsddbBaudrate.DropDownItems.Clear();
            foreach (int baudrate in baudrates)
            {
                tsddbBaudrate.DropDownItems.Add(baudrate.ToString());
            }
            ShowSelectedPort();
            ShowSelectedBaudrate();

            // Starts with no tab active: the terminal and updater are closed and the menu panel is
            // showing.
            closeToolStripMenuItems();

            // close terminal and open menu (with Files, Help, About)
            openToolStripMenuItem.Visible = true;

            // AllParameters holds every known parameter enabled, and its default selection is the
            // reference the template is cleaned against.
            AllParameters.ParaList = new ParaInfo.ParaList();
            AllParameters.ParaList.InitializeParameterList();
            AllParameters.ParaList.EnableAll();
            AllParameters.ResetSelectedFromDefault();

            // Existence is checked before loading, because a missing file means the template takes
            // its selection from AllParameters instead of from the file.
            bool fileExists = File.Exists(DefaultParametersPath());
            DefaultParameters = ObjectCopier.LoadFromFile(DefaultParameters, DefaultParametersPath());
            DefaultParameters.CleanFromSource(AllParameters);
            DefaultParameters.ParaList.EnableAll();
            DefaultParameters.CleanSelectedAndAvailableParams();
            if (!fileExists)
            {
                DefaultParameters.ResetSelectedFromSource(AllParameters.SelectedParams);
            }

            // No child is open yet, so this disables the per-file item and labels it "This file
            // ()...".
            SetEnableThisFileParametersToolStripMenuItem();

            // Activation data is only there when the application was started through deployment
            // activation. An exception here ends the constructor, which is its last step anyway.
            string[] commandLine;
            try
            {
                commandLine = AppDomain.CurrentDomain.SetupInformation.ActivationArguments.ActivationData;
            }
            catch
            {
                return;
            }
            try
            {
                // Exactly one argument is taken as a data file path. The form is shown first, so
                // the data window gets a visible MDI parent.
                if (commandLine != null && commandLine.Length == 1)
                {
                    Show();
                    OpenFile(commandLine[0]);
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Template file names expected next to the executable and copied into the per-user
        /// templates folder.
        /// </summary>
        string[] excelReportTemplatesList = { "ReportTemplateFileInfoAndData.xlt", "ReportTemplateData.xlt" };
        /// <summary>
        /// Makes sure the templates folder exists, then copies each listed template from the
        /// executable folder. A template is copied only when it is not already there, so any edits
        /// the user made to the copies are kept.
        /// </summary>
        private void CopyExcelReportTemplates()
        {
            if (!Misc.EnsurePath(templatesFolder, false))
            {
                MessageBox.Show("Can't create folder:\r\n" + templatesFolder);
                Close();
            }
            foreach (string templateName in excelReportTemplatesList)
            {
                string templatePath = templatesFolder + "\\" + templateName;
                if (!File.Exists(templatePath))
                {
                    string sourcePath = Path.GetDirectoryName(Application.ExecutablePath) + "\\" + templateName;
                    File.Copy(sourcePath, templatePath);
                }
            }
        }

        /// <summary>
        /// Draws the three close-button images. The blank and gray images start filled with the
        /// transparent color, so only the cross shows. The highlighted image draws a red disc one
        /// pixel smaller than the square, with a white cross on it.
        /// </summary>
        private void CreateCloseButton()
        {
            bmpCloseButtonEmpty = new Bitmap(CloseButtonSize, CloseButtonSize);
            bmpCloseButton = new Bitmap(CloseButtonSize, CloseButtonSize);
            bmpCloseButtonHighlighted = new Bitmap(CloseButtonSize, CloseButtonSize);
            Graphics graph = Graphics.FromImage(bmpCloseButtonEmpty);
            Brush br = new SolidBrush(colorCloseButtonTransparent);
            graph.FillRectangle(br, 0, 0, CloseButtonSize, CloseButtonSize);

            graph.Dispose();
            graph = Graphics.FromImage(bmpCloseButton);
            br = new SolidBrush(colorCloseButtonTransparent);
            graph.FillRectangle(br, 0, 0, CloseButtonSize, CloseButtonSize);
            DrawCloseButton(graph, new Pen(Color.Gray));

            graph.Dispose();
            graph = Graphics.FromImage(bmpCloseButtonHighlighted);
            br = new SolidBrush(Color.Red);
            Pen penWhite = new Pen(Color.White);
            Pen penX = new Pen(Color.White);
            graph.FillEllipse(br, 0, 0, CloseButtonSize - 1, CloseButtonSize - 1);
            DrawCloseButton(graph, penX);
            graph.Dispose();
        }

        /// <summary>
        /// Draws the cross as three adjacent one-pixel lines per diagonal, so it looks thicker.
        /// With CloseButtonSize 16 the first diagonal runs from (3,4) to (11,12), (4,3) to (12,11)
        /// and (4,4) to (11,11).
        /// </summary>
        private void DrawCloseButton(Graphics g, Pen penX)
        {
            g.DrawLine(penX, 3, 4, CloseButtonSize - 3 - 2, CloseButtonSize - 3 - 1);
            g.DrawLine(penX, 4, 3, CloseButtonSize - 3 - 1, CloseButtonSize - 3 - 2);
            g.DrawLine(penX, 4, 4, CloseButtonSize - 3 - 2, CloseButtonSize - 3 - 2);
            g.DrawLine(penX, 3, CloseButtonSize - 3 - 2, CloseButtonSize - 3 - 2, 3);
            g.DrawLine(penX, 4, CloseButtonSize - 3 - 1, CloseButtonSize - 3 - 1, 4);
            g.DrawLine(penX, 4, CloseButtonSize - 3 - 2, CloseButtonSize - 3 - 2, 4);
        }

        /// <summary>
        /// Marks the entry whose text equals the saved port name and shows that name on the button.
        /// If no entry matches, the button keeps its current text.
        /// </summary>
        private void ShowSelectedPort()
        {
            for (int i = 0; i < tsddbComm.DropDownItems.Count; i ++)
            {
                if (tsddbComm.DropDownItems[i].ToString() == ecoWatchLiteSettings.CommSettings.PortName)
                {
                    tsddbComm.DropDownItems[i].Select();
                    tsddbComm.Text = ecoWatchLiteSettings.CommSettings.PortName;
                }
            }
        }

        /// <summary>
        /// Same matching as ShowSelectedPort, using the baud rate as text; for example, 9600
        /// matches the entry "9600".
        /// </summary>
        private void ShowSelectedBaudrate()
        {
            for (int i = 0; i < tsddbBaudrate.DropDownItems.Count; i++)
            {
                string baudrate = ecoWatchLiteSettings.CommSettings.BaudRate.ToString();
                if (tsddbBaudrate.DropDownItems[i].ToString() == baudrate)
                {
                    tsddbBaudrate.DropDownItems[i].Select();
                    tsddbBaudrate.Text = baudrate;
                }
            }

        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// If closing was cancelled, the shut-down timer retries Close about 10 ms later.
        /// </summary>
        private void frmEcoWatchLite_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.Cancel)
            {
                timerShutDown.Enabled = true;
                return;
            }
            Text = Text.Trim();
        }

        private delegate void Delegate_FormClosing(object sender, FormClosingEventArgs e);
        private delegate void Delegate_DataReceived(object sender, SerialDataReceivedEventArgs e);

        private delegate void Delegate_ElapsedEvent(object sender, ElapsedEventArgs e);

        /// <summary>
        /// Timer callback on a pool thread. It re-invokes itself on the UI thread before closing
        /// the form.
        /// </summary>
        private void OnShutDownTimer(object source, ElapsedEventArgs e)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Delegate_ElapsedEvent(OnShutDownTimer), new object[] { source, e });
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// A chosen port is saved at once and passed to both embedded controls. Each control
        /// reports success or failure back through ShowCommError.
        /// </summary>
        private void tsddbComm_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            tsddbComm.Text = e.ClickedItem.Text;
            ecoWatchLiteSettings.CommSettings.PortName = e.ClickedItem.Text;
            EcoWatchLiteSaveSettings();
            updatr6Series.SetCommPort(ecoWatchLiteSettings.CommSettings.PortName, delegate(bool wasError)
            {
                ShowCommError(wasError);
            }
            );
            liteTerminal.SetCommPort(ecoWatchLiteSettings.CommSettings.PortName, delegate(bool wasError)
            {
                ShowCommError(wasError);
            }
            );
        }

        /// <summary>
        /// May be called from a non-UI thread. It only records the state and starts the timer,
        /// leaving the color change to OnShowCommError on the UI thread.
        /// </summary>
        private void ShowCommError(bool wasError)
        {
            commPortError = wasError;
            timerShowCommError.Enabled = true;
        }

        /// <summary>
        /// Turns the port button red while the last report was an error, and back to the normal
        /// color otherwise.
        /// </summary>
        private void OnShowCommError(object source, ElapsedEventArgs e)
        {
            if (this.InvokeRequired == true)
            {
                this.Invoke(new Delegate_ElapsedEvent(OnShowCommError), new object[] { source, e });
            }
            else
            {
                tsddbComm.BackColor = commPortError ? Color.Red : SystemColors.Control;
            }
        }

        private void tsddbComm_Click(object sender, EventArgs e)
        {
            ShowSelectedPort();
        }

        /// <summary>
        /// The chosen text is converted with Misc.intVal, saved, and sent to both controls.
        /// </summary>
        private void tsddbBaudrate_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            tsddbBaudrate.Text = e.ClickedItem.Text;
            ecoWatchLiteSettings.CommSettings.BaudRate = Misc.intVal(e.ClickedItem.Text);
            EcoWatchLiteSaveSettings();
            updatr6Series.SetBaudRate(ecoWatchLiteSettings.CommSettings.BaudRate);
            liteTerminal.SetBaudRate(ecoWatchLiteSettings.CommSettings.BaudRate);
        }

        private void tsddbBaudrate_Click(object sender, EventArgs e)
        {
            ShowSelectedBaudrate();
        }

        /// <summary>
        /// Marks t as the active tab and shows its close-button image. Every other tab item is
        /// disabled until closeToolStripMenuItems enables them again.
        /// </summary>
        private void ShowMenuItemAsTabDisableOthers(ToolStripMenuItem t)
        {
            for (int i = 0; i < tabMenuItems.Length; i++)
            {
                if (tabMenuItems[i] == t)
                {
                    tabMenuItems[i].BackColor = menuItemActive;
                    tabMenuItems[i].DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
                }
                else
                {
                    tabMenuItems[i].Enabled = false;
                }
            }

        }


        /// <summary>
        /// Opens the terminal tab. Tag records whether the item was already active, and an active
        /// item returns early, so a second click does nothing. The upload folder must exist;
        /// otherwise the settings dialog opens with the upload error instead.
        /// </summary>
        private void terminalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTag(sender);
            if (terminalToolStripMenuItem.BackColor != SystemColors.Control) return;
            if (!Directory.Exists(ecoWatchLiteSettings.FileUpload.DirPath))
            {
                ShowSettingsDialog(ShowSettingsDialogError.FileUploadLocationInvalid);
            }
            else
            {
                // The callbacks save font changes and let the terminal open the settings dialog
                // itself. The last callback decides, after the port attempt, whether the terminal
                // tab is shown.
                liteTerminal.Open(ecoWatchLiteSettings.CommSettings.PortName, ecoWatchLiteSettings.CommSettings.BaudRate, ecoWatchLiteSettings.TerminalSettings.FontSize,
                    UpdateTerminalFontSize,
                    () => { return ShowSettingsDialogFileUploadLocationInvalid(); },
                    delegate(bool wasError)
                    {
                        new ThreadSafe(this, delegate() 
                        {
                            ShowCommError(wasError);
                            // Only a successful open makes the item the active tab and moves the
                            // terminal panel into the client area.
                            if (!wasError)
                            {
                                ShowMenuItemAsTabDisableOthers(terminalToolStripMenuItem);
                                ShowPanel(pnlTerminal);
                                liteTerminal.SetUploadFolder(ecoWatchLiteSettings.FileUpload.DirPath);
                                liteTerminal.Focus();
                            }
                        }
                        );
                    }); 
            }
        }

        /// <summary>
        /// Follows the terminal item's pattern. A click on the active item is ignored. Otherwise
        /// the updater opens with the saved port, language and release list, and it becomes the
        /// active tab only when no comm error is reported.
        /// </summary>
        private void updateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SetTag(sender);
            if (updateToolStripMenuItem.BackColor != SystemColors.Control) return;

            updatr6Series.Open(ecoWatchLiteSettings.CommSettings.PortName, ecoWatchLiteSettings.CommSettings.BaudRate, ecoWatchLiteSettings.CodeUpdateLanguage, EnabledReleases(), AdvancedMode && ecoWatchLiteSettings.UseLocalServer,
                UpdateCodeUpdateLanguage,
                delegate(bool wasError)
                {
                    new ThreadSafe(this, delegate()
                    {
                        ShowCommError(wasError);
                        if (!wasError)
                        {
                            ShowMenuItemAsTabDisableOthers(updateToolStripMenuItem);
                            updatr6Series.Visible = true;
                            updatr6Series.Focus();
                            ShowPanel(pnlUpdater);
                        }
                    }
                    );
                }
            );
        }

        /// <summary>
        /// Tag is true only when the item was active at the time of the click.
        /// ToolStripMenuItem_MouseUp closes tabs only when Tag is set.
        /// </summary>
        private void SetTag(object sender)
        {
            if (((ToolStripMenuItem)sender).BackColor == menuItemActive)
                ((ToolStripMenuItem)sender).Tag = true;
            else
                ((ToolStripMenuItem)sender).Tag = null;
        }

        /// <summary>
        /// Closes the terminal and the updater, clears the active color from every tab item and
        /// enables it, and shows the menu panel.
        /// </summary>
        private void closeToolStripMenuItems()
        {

            liteTerminal.CloseLT(delegate()
            {
            }
            );
            updatr6Series.Close(delegate()
            {
            }
            );

            for (int i = 0; i < tabMenuItems.Length; i++)
            {
                tabMenuItems[i].BackColor = SystemColors.Control;
                tabMenuItems[i].Enabled = true;
            }
            ShowPanel(pnlMenu);
        }

        private void EnableToolStripMenuItem(ToolStripMenuItem t)
        {
            t.BackColor = SystemColors.Control;
            t.Enabled = true;
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutEcoWatchLite about = new AboutEcoWatchLite(GetReleaseType());
            about.Show();
        }

        /// <summary>
        /// Templates are copied again first, in case the user removed them, so the settings dialog
        /// can find them.
        /// </summary>
        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopyExcelReportTemplates();
            ShowSettingsDialog(ShowSettingsDialogError.None);
        }

        /// <summary>
        /// Shows a message for the given error, then opens the modal settings dialog on the current
        /// settings. Accepted changes come back through UpdateEcoWatchLiteSettings, and the dialog
        /// result is returned to callers such as the terminal.
        /// </summary>
        private DialogResult ShowSettingsDialog(ShowSettingsDialogError error)
        {
            switch (error)
            {
                case ShowSettingsDialogError.FileUploadLocationInvalid:
                    MessageBox.Show("Please set a File upload location.", Application.ProductName);
                    break;
                case ShowSettingsDialogError.ReportTemplatePathInvalid:
                    MessageBox.Show("Please select an Excel report template.", Application.ProductName);
                    break;
            }
            frmEcoWatchLiteSettings settingsDlg = new frmEcoWatchLiteSettings(ecoWatchLiteSettings, error,
                (s) =>
                {
                    UpdateEcoWatchLiteSettings(s);
                },
                AdvancedMode
            );
            return settingsDlg.ShowDialog();
        }

        private DialogResult ShowSettingsDialogFileUploadLocationInvalid()
        {
            return ShowSettingsDialog(ShowSettingsDialogError.FileUploadLocationInvalid);
        }

        /// <summary>
        /// Applies a new settings object. The comparison with the old object must happen before the
        /// field is replaced, so only a changed font size or upload folder is pushed to the
        /// terminal. After that, open terminal windows get the new settings, the updater gets the
        /// new release list and server choice, the file is saved and the data windows redraw.
        /// </summary>
        private void UpdateEcoWatchLiteSettings(EcoWatchLiteSettings s)
        {
            if (ecoWatchLiteSettings.TerminalSettings.FontSize != s.TerminalSettings.FontSize)
            {
                liteTerminal.SetFontSize(s.TerminalSettings.FontSize);
            }
            if (ecoWatchLiteSettings.FileUpload.DirPath != s.FileUpload.DirPath)
            {
                liteTerminal.SetUploadFolder(s.FileUpload.DirPath);
            }
            // Only TerminalAndUpdater children get the settings here; data windows are refreshed
            // afterwards by UpdateReports.
            for (int i = 0; i < MdiChildren.Length; i ++)
            {
                if (MdiChildren[i].GetType() == typeof(TerminalAndUpdater))
                {
                    TerminalAndUpdater terminalAndUpdater = (TerminalAndUpdater)(MdiChildren[i]);
                    terminalAndUpdater.SetEcoWatchLiteSettings(s);
                }
            }
            ecoWatchLiteSettings = s;
            updatr6Series.SetEnabledReleases(EnabledReleases());
            updatr6Series.SetUseLocalServer(AdvancedMode && ecoWatchLiteSettings.UseLocalServer);
            EcoWatchLiteSaveSettings();
            UpdateReports();
        }

        private void UpdateCodeUpdateLanguage(string lang)
        {
            ecoWatchLiteSettings.CodeUpdateLanguage = lang;
            EcoWatchLiteSaveSettings();
        }

        private void UpdateTerminalFontSize(int fontSize)
        {
            ecoWatchLiteSettings.TerminalSettings.FontSize = fontSize;
            EcoWatchLiteSaveSettings();
        }

        /// <summary>
        /// Overload used by TerminalAndUpdater windows. Besides saving the port, it hands the whole
        /// current settings object back through ewSettings.
        /// </summary>
        private void UpdatePortName(string PortName, ref EcoWatchLiteSettings ewSettings)
        {
            ecoWatchLiteSettings.CommSettings.PortName = PortName;
            ewSettings = ecoWatchLiteSettings;
            EcoWatchLiteSaveSettings();
        }

        private void UpdateBaudRate(int BaudRate, ref EcoWatchLiteSettings ewSettings)
        {
            ecoWatchLiteSettings.CommSettings.BaudRate = BaudRate;
            ewSettings = ecoWatchLiteSettings;
            EcoWatchLiteSaveSettings();
        }

        /// <summary>
        /// True when the pointer is inside the close button at the right edge of an active item.
        /// Example: an item height of 24 and a CloseButtonSize of 16 give Top = 4, so Y must be in
        /// 4..19 and X within the 16 pixels left of the right padding. An inactive item never
        /// reports a hit.
        /// </summary>
        private bool IsOverCloseButton(ToolStripMenuItem t, int X, int Y)
        {
            int Top = (t.Height - CloseButtonSize) / 2;
            return t.BackColor == SystemColors.Control ? false : X >= (t.Width - t.Padding.Right - CloseButtonSize) & X < (t.Width - t.Padding.Right) & Y >= Top & Y < (t.Height - Top);
        }


        /// <summary>
        /// Hovering shows the red button only on an active item; inactive items keep the blank
        /// image.
        /// </summary>
        private void ToolStripMenuItem_MouseEnter(object sender)
        {
            ((ToolStripMenuItem)sender).Image = ((ToolStripMenuItem)sender).BackColor == menuItemActive ? bmpCloseButtonHighlighted : bmpCloseButtonEmpty;
        }

        private void ToolStripMenuItem_MouseLeave(object sender)
        {
            ((ToolStripMenuItem)sender).Image = ((ToolStripMenuItem)sender).BackColor == menuItemActive ? bmpCloseButton : bmpCloseButtonEmpty;
        }

        /// <summary>
        /// While the pointer moves over an active item, the red image is shown only while the
        /// pointer is over the button area.
        /// </summary>
        private void ToolStripMenuItem_MouseMove(object sender, MouseEventArgs e)
        {
            ((ToolStripMenuItem)sender).Image = ((ToolStripMenuItem)sender).BackColor == menuItemActive ? (IsOverCloseButton((ToolStripMenuItem)sender, e.X, e.Y) ? bmpCloseButtonHighlighted : bmpCloseButton) : bmpCloseButtonEmpty;
        }

        /// <summary>
        /// Closes the tabs only if the item was already active at click time (Tag), is still
        /// active, and the mouse is released over the close button.
        /// </summary>
        private void ToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            if (((ToolStripMenuItem)sender).Tag != null  && ((ToolStripMenuItem)sender).BackColor == menuItemActive && IsOverCloseButton((ToolStripMenuItem)sender, e.X, e.Y)) closeToolStripMenuItems();
        }


        private void terminalToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            ToolStripMenuItem_MouseEnter(sender);
        }

        private void terminalToolStripMenuItem_MouseLeave(object sender, EventArgs e)
        {
            ToolStripMenuItem_MouseLeave(sender);
        }

        private void terminalToolStripMenuItem_MouseMove(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem_MouseMove(sender, e);
        }

        private void terminalToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem_MouseUp(sender, e);
        }


        private void updateToolStripMenuItem_MouseEnter(object sender, EventArgs e)
        {
            ToolStripMenuItem_MouseEnter(sender);
        }

        private void updateToolStripMenuItem_MouseLeave(object sender, EventArgs e)
        {
            ToolStripMenuItem_MouseLeave(sender);
        }

        private void updateToolStripMenuItem_MouseMove(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem_MouseMove(sender, e);
        }

        private void updateToolStripMenuItem_MouseUp(object sender, MouseEventArgs e)
        {
            ToolStripMenuItem_MouseUp(sender, e);
        }

        private void pnlClientArea_Paint(object sender, PaintEventArgs e)
        {
        }

        private void updateEcoWatchLiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UpdateApplication();
        }

        /// <summary>
        /// Starts an asynchronous update check. The results arrive in the ad_ handlers wired in the
        /// constructor.
        /// </summary>
        private void UpdateApplication()
        {

            if (ApplicationDeployment.IsNetworkDeployed)
            {
                ad.CheckForUpdateAsync();
            }
            else
            {
                MessageBox.Show("Application is not network deployed.", Application.ProductName);
            }
            return;
        }

        /// <summary>
        /// Sizes use integer division by 1024; for example, 1536000 bytes show as 1500K.
        /// </summary>
        private void ad_CheckForUpdateProgressChanged(object sender, DeploymentProgressChangedEventArgs e)
        {
            toolStripStatusLabel.Text = string.Format("Downloading: {0}. {1:D}K of {2:D}K downloaded.", GetProgressString(e.State), e.BytesCompleted / 1024, e.BytesTotal / 1024);
        }

        /// <summary>
        /// Any state other than the two named ones is shown as the deployment manifest.
        /// </summary>
        private string GetProgressString(DeploymentProgressState state)
        {
            if (state == DeploymentProgressState.DownloadingApplicationFiles)
            {
                return "application files";
            }
            else if (state == DeploymentProgressState.DownloadingApplicationInformation)
            {
                return "application manifest";
            }
            else
            {
                return "deployment manifest";
            }
        }

        /// <summary>
        /// Handles the update check result, and an error ends with a message. When an update is
        /// found, its size is kept. An optional update asks the user first, a required one only
        /// informs, and either path ends in BeginUpdate, which closes the form.
        /// </summary>
        private void ad_CheckForUpdateCompleted(object sender, CheckForUpdateCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                MessageBox.Show("ERROR: Could not check for new version of " + Application.ProductName + ". Reason: \n\n" + e.Error.Message +
                    "\n\nPlease report this error to the system administrator.", Application.ProductName);
                toolStripStatusLabel.Text = "";
                return;
            }
            if (e.Cancelled == true)
            {
                MessageBox.Show("The update was cancelled.");
                toolStripStatusLabel.Text = "";
            }
            // Ask the user if they would like to update the application now.
            if (e.UpdateAvailable)
            {
                sizeOfUpdate = e.UpdateSizeBytes;
                if (!e.IsUpdateRequired)
                {
                    DialogResult dr = MessageBox.Show("An update is available.\n\nClick OK to close " + Application.ProductName + " and update now.", "Update Available", MessageBoxButtons.OKCancel);
                    toolStripStatusLabel.Text = "";
                    if (DialogResult.OK == dr)
                    {
                        BeginUpdate();
                    }
                }
                else
                {
                    // Display a message that the update is mandatory.
                    MessageBox.Show("A mandatory update is available for " + Application.ProductName + ". The update will be installed now, and " + Application.ProductName + " will be restarted.");

                    BeginUpdate();
                }
            }
            else
            {
                toolStripStatusLabel.Text = "";
                MessageBox.Show(Application.ProductName + " is up to date.", Application.ProductName);
            }

        }

        /// <summary>
        /// Starts the deployment's update location through the shell and closes this instance. An
        /// empty location, returned when there is no deployment or it can't be read, only shows a
        /// message.
        /// </summary>
        private void BeginUpdate()
        {
            string LocalUpdateLocation = GetUpdateLocation();
            if (LocalUpdateLocation == string.Empty)
            {
                MessageBox.Show("Can't get UpdateLocation.");
                return;
            }
            Process.Start(LocalUpdateLocation);
            Close();
        }

        /// <summary>
        /// Same integer kilobyte display as the check progress, plus the percentage.
        /// </summary>
        private void ad_UpdateProgressChanged(object sender, DeploymentProgressChangedEventArgs e)
        {
            string totalBytes = string.Format("{0}K out of {1}K downloaded - {2}% complete", e.BytesCompleted / 1024, e.BytesTotal / 1024, e.ProgressPercentage);
            toolStripStatusLabel.Text = totalBytes;
        }

        /// <summary>
        /// After a successful update the user can restart now; otherwise the new version applies on
        /// the next launch.
        /// </summary>
        private void ad_UpdateCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Cancelled == true)
            {
                MessageBox.Show("The update of the application's latest version was cancelled.");
                return;
            }

            if (e.Error != null)
            {
                MessageBox.Show("ERROR: Could not install the latest version of " + Application.ProductName + ". Reason: \n" + e.Error.Message +
                    "\nPlease report this error to the system administrator.");
                return;
            }

            DialogResult dr = MessageBox.Show(Application.ProductName + " has been updated. Restart? (If you do not restart now, the new version will not take effect until after you quit and launch the application again.)",
                "Restart Application", MessageBoxButtons.OKCancel);
            if (DialogResult.OK == dr)
            {
                Application.Restart();
            }
        }

        private void testToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowApplicationDeploymentInfo();
        }

        /// <summary>
        /// Diagnostic sequence of message boxes. Each property read has its own try, so one failure
        /// does not hide the others.
        /// </summary>
        private void ShowApplicationDeploymentInfo()
        {
            ApplicationDeployment AD;
            try
            {
                AD = ApplicationDeployment.CurrentDeployment;
            }
            catch
            {
                MessageBox.Show("Can't get CurrentDeployment.");
                return;
            }
            Uri ActivationUri = null;
            try
            {
                ActivationUri = AD.ActivationUri;
                MessageBox.Show("ActivationUri:\r\n" + ActivationUri.ToString());
            }
            catch
            {
                MessageBox.Show("Can't get ActivationUri.");
            }
            Version currentVersion = null;
            try
            {
                currentVersion = AD.CurrentVersion;
                MessageBox.Show("CurrentVersion:\r\n" + currentVersion.ToString());
            }
            catch
            {
                MessageBox.Show("Can't get CurrentVersion.");
            }
            MessageBox.Show("UpdateLocation:\r\n" + GetUpdateLocation());
            try
            {
                currentVersion = AD.UpdatedVersion;
                MessageBox.Show("UpdatedVersion:\r\n" + currentVersion.ToString());
            }
            catch
            {
                MessageBox.Show("Can't get UpdatedVersion.");
            }

        }

        /// <summary>
        /// Returns "IDE" when there is no deployment. Otherwise it returns the second-to-last
        /// '/'-separated segment of the update location, with "alpha" in any case mapped to "". For
        /// example, a location ending in "beta/App.application" gives "beta". Short locations or
        /// read errors give a diagnostic string, which is not "IDE", so AdvancedMode stays off.
        /// </summary>
        private string GetReleaseType()
        {
            ApplicationDeployment AD;
            try
            {
                AD = ApplicationDeployment.CurrentDeployment;
            }
            catch
            {
                return "IDE";
            }
            Uri updateLocationUri = null;
            try
            {
                updateLocationUri = AD.UpdateLocation;
                string[] parts = updateLocationUri.ToString().Split(new char[] { '/' });
                if (parts.Length > 3)
                {
                    string releaseType = parts[parts.Length - 2];
                    return releaseType.ToLower() == "alpha" ? "" : releaseType;
                }
                else
                {
                    return "parts.Length=" + parts.Length.ToString();
                }
            }
            catch
            {
                return "Can't get UpdateLocation.";
            }
        }

        /// <summary>
        /// Returns the update location as text, or "" when there is no deployment or it can't be
        /// read. BeginUpdate treats "" as failure.
        /// </summary>
        private string GetUpdateLocation()
        {
            ApplicationDeployment AD;
            try
            {
                AD = ApplicationDeployment.CurrentDeployment;
            }
            catch
            {
                return "";
            }
            Uri updateLocationUri = null;
            try
            {
                updateLocationUri = AD.UpdateLocation;
                return updateLocationUri.ToString();
            }
            catch
            {
                return "";
            }
        }

        private void frmEcoWatchLite_SizeChanged(object sender, EventArgs e)
        {
            UpdateLocationAndSize();
        }

        private void frmEcoWatchLite_LocationChanged(object sender, EventArgs e)
        {
            UpdateLocationAndSize();
        }

        /// <summary>
        /// Saves position and size only after construction and only in the normal window state. A
        /// minimized window reports -32000 coordinates, and the 100-pixel limit skips tiny sizes,
        /// so neither is stored.
        /// </summary>
        private void UpdateLocationAndSize()
        {
            if (loaded && WindowState == FormWindowState.Normal)
            {
                if (Location.X != -32000 && Location.Y != -32000 && Size.Width > 100 && Size.Height > 100)
                {
                    ecoWatchLiteSettings.Location = new Point(Location.X, Location.Y);
                    ecoWatchLiteSettings.Size = new Size(Size.Width, Size.Height);
                    EcoWatchLiteSaveSettings();
                }
            }
        }

        private void frmEcoWatchLite_Activated(object sender, EventArgs e)
        {
            FocusChanged();
        }

        private void frmEcoWatchLite_Deactivate(object sender, EventArgs e)
        {
            FocusChanged();
        }

        /// <summary>
        /// The terminal is repainted on activation and on deactivation, so its drawing follows the
        /// focus state of the form.
        /// </summary>
        private void FocusChanged()
        {
            liteTerminal.Repaint();
        }

        /// <summary>
        /// Fills the label blue, then writes sample text and font metrics in a 120-pixel Garamond
        /// font. Design units are converted to pixels as units * size / em height; for example, an
        /// ascent of 1854 units with an em height of 2048 at 120 px gives about 108.6 px. Orange
        /// lines mark the ascent and the ascent plus descent. The yellow line sits at the measured
        /// line spacing, which is the height of two lines minus one, rounded to the nearest pixel.
        /// </summary>
        private void label1_Paint(object sender, PaintEventArgs e)
        {
            Graphics gr = e.Graphics;
            gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            gr.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            Brush brush = new SolidBrush(Color.Blue);
            gr.FillRectangle(brush, 0, 0, label1.Width, label1.Height);
            string msg = "";
            FontFamily fontFamily = new FontFamily("Garamond");
            Font font = new Font(
               fontFamily,
               120,
               FontStyle.Regular,
               GraphicsUnit.Pixel);
            PointF logoPoint = new PointF(0, 0);
            SolidBrush drawBrush = new SolidBrush(Color.Black);
            e.Graphics.DrawString("EcoWatchy Lite", font, drawBrush, logoPoint);
            logoPoint.Y += font.Height;
            msg = "font.Size returns " + font.Size + ".";
            e.Graphics.DrawString(msg, font, drawBrush, logoPoint);
            logoPoint.Y += font.Height;
            msg = "fontFamily.GetEmHeight() returns " + fontFamily.GetEmHeight(FontStyle.Regular) + ".";
            e.Graphics.DrawString(msg, font, drawBrush, logoPoint);
            logoPoint.Y += 2 * font.Height;
            int ascent = fontFamily.GetCellAscent(FontStyle.Regular);
            float ascentDots = ascent * font.Size / fontFamily.GetEmHeight(FontStyle.Regular);
            msg = "The ascent is " + ascent + " design units, " + ascentDots + " pixels.";
            e.Graphics.DrawString(msg, font, drawBrush, logoPoint);
            logoPoint.Y += font.Height;
            int descent = fontFamily.GetCellDescent(FontStyle.Regular);
            float descentDots = descent * font.Size / fontFamily.GetEmHeight(FontStyle.Regular);
            msg = "The descent is " + descent + " design units, " + descentDots + " pixels.";
            e.Graphics.DrawString(msg, font, drawBrush, logoPoint);
            logoPoint.Y += font.Height;
            int spacing = fontFamily.GetLineSpacing(FontStyle.Regular);
            float spacingDots = spacing * font.Size / fontFamily.GetEmHeight(FontStyle.Regular);
            msg = "The line spacing is " + spacing + " design units, " + spacingDots + " pixels.";
            e.Graphics.DrawString(msg, font, drawBrush, logoPoint);
            Pen linePen = new Pen(Color.Orange);
            float lineY = ascentDots;
            gr.DrawLine(linePen, 0, lineY, label1.Width, lineY);
            lineY = ascentDots + descentDots;
            gr.DrawLine(linePen, 0, lineY, label1.Width, lineY);
            int lineSpacing = (int)(0.5 + gr.MeasureString("A\r\nA", font).Height - gr.MeasureString("A", font).Height);

            using (Pen yellowPen = new Pen(Color.Yellow)) gr.DrawLine(yellowPen, label1.Width / 2, lineSpacing, label1.Width, lineSpacing);
            linePen.Dispose(); drawBrush.Dispose(); font.Dispose(); fontFamily.Dispose(); brush.Dispose();
        }

        /// <summary>
        /// Lets the user pick a .dat file and opens it. The saved upload folder is the start
        /// folder; when it does not exist, a data folder in the per-user tree is created and used
        /// instead. Recent folders chosen in the dialog are saved before the file is opened.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string filter = "dat";
            string suggestedPath = ecoWatchLiteSettings.FileUpload.DirPath;
            if (!Directory.Exists(suggestedPath))
            {
                suggestedPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TALRAREL\\" + Application.ProductName + "\\data";
                if (!Misc.EnsurePath(suggestedPath, true))
                {
                    MessageBox.Show("Can't create path " + suggestedPath, Application.ProductName);
                    return;
                }
            }
            string path;
            using (PC6000OpenFileDialogControl dlg = new PC6000OpenFileDialogControl(AllParameters))
            {
                dlg.FileDlgShowRecentFolders = true;
                dlg.FileInfoBackgroundColor = ecoWatchLiteSettings.FileInfoBackgroundColor.Color();
                dlg.RecentFolders = ecoWatchLiteSettings.RecentFolders;
                dlg.FileDlgInitialDirectory = suggestedPath;
                // With filter "dat" this gives "dat files (*.dat)|*.dat".
                dlg.FileDlgFilter = string.Format("{0} files (*.{0})|*.{0}", filter);
                dlg.FileDlgFilterIndex = 1;
                if (dlg.ShowDialog(this) != DialogResult.OK) return;

                path = dlg.MSDialog.FileName;
                ecoWatchLiteSettings.RecentFolders = dlg.RecentFolders;
            }
            EcoWatchLiteSaveSettings();
            OpenFile(path);
        }

        /// <summary>
        /// An already open data window for the same path is brought forward instead of opening a
        /// second one; the paths must match as exact strings. Otherwise a frmFile is built with the
        /// shared parameter lists. It is attached as a child only if its constructor reports
        /// success, and a failed one is closed.
        /// </summary>
        private void OpenFile(string filename)
        {
            for (int i = 0; i < MdiChildren.Length; i++)
            {
                Form Child = MdiChildren[i];
                if (Child != null && Child.GetType() == typeof(frmFile) && ((frmFile)(Child)).Filename == filename)
                {
                    Child.Show();
                    Child.Focus();
                    return;
                }
            }
            bool result;
            frmFile newMDIChild = new frmFile(filename, ref AllParameters, ref DefaultParameters, out result, DefaultParametersPath(), ecoWatchLiteSettings);
            if (result)
            {
                newMDIChild.MdiParent = this;
                newMDIChild.Show();
                newMDIChild.Focus();
            }
            else
            {
                newMDIChild.Close();
            }
        }

        /// <summary>
        /// Only one panel shows in the client area at a time. Adding the panel moves it out of its
        /// designer tab page into the client area.
        /// </summary>
        private void ShowPanel(Panel pnl)
        {
            pnlClientArea.Controls.Clear();
            pnlClientArea.Controls.Add(pnl);
            pnl.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenNewTerminal();
        }

        /// <summary>
        /// Checks the saved port first. If the port can't be opened and the user cancels the port
        /// chooser, no window opens. The new window receives callbacks that write font, port, baud
        /// rate and language changes back into these settings.
        /// </summary>
        private void OpenNewTerminal()
        {
            if (!IsPortNameAvailable(ref ecoWatchLiteSettings.CommSettings.PortName)) return;
            TerminalAndUpdater terminalAndUpdater = new TerminalAndUpdater(ecoWatchLiteSettings,
                UpdateTerminalFontSize,
                 () => { return ShowSettingsDialogFileUploadLocationInvalid(); },
                UpdatePortName, UpdateBaudRate,
                EnabledReleases(), AdvancedMode && ecoWatchLiteSettings.UseLocalServer, secretkey,
                UpdateCodeUpdateLanguage
                );
            terminalAndUpdater.MdiParent = this;
            terminalAndUpdater.Show();
            terminalAndUpdater.Focus();
        }

        private void cascadeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.Cascade);
        }

        private void tileVerticalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileVertical);
        }

        private void tileHorizontalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            LayoutMdi(MdiLayout.TileHorizontal);
        }
        /// <summary>
        /// Probes the port by opening it and closing it again at once, which leaves the port free
        /// for the new window. If opening throws, a port chooser opens 32 px down and right of this
        /// form. Its OK result, reached through UpdatePortName, decides the answer.
        /// </summary>
        private bool IsPortNameAvailable(ref string PortName)
        {
            try
            {
                spSonde.PortName = PortName;
                spSonde.Open();
            }
            catch
            {
                SelectCommPort.frmSelectCommPort getPort = new SelectCommPort.frmSelectCommPort(PortName, UpdatePortName);
                getPort.StartPosition = FormStartPosition.Manual;
                getPort.Location = new Point(this.Location.X + 32, this.Location.Y + 32);
                return getPort.ShowDialog() == DialogResult.OK;
            }
            spSonde.Close();
            return true;
        }

        private void UpdatePortName(string PortName)
        {
            ecoWatchLiteSettings.CommSettings.PortName = PortName;
            EcoWatchLiteSaveSettings();
        }

        private void newTerminalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenNewTerminal();
        }

        /// <summary>
        /// Export needs an active data window, and the per-file template item is recomputed at the
        /// same time.
        /// </summary>
        private void frmEcoWatchLite_MdiChildActivate(object sender, EventArgs e)
        {
            exportToolStripMenuItem.Enabled = ActiveMdiChild != null && ActiveMdiChild.GetType() == typeof(frmFile);
            SetEnableThisFileParametersToolStripMenuItem();
        }

        /// <summary>
        /// The per-file template item is enabled only for an active data window, and only while the
        /// shared template is not forced on all files. Its text names that file without the
        /// extension; for example, "...\lake.dat" gives "This file (lake)...", and with no data
        /// window it reads "This file ()...".
        /// </summary>
        private void SetEnableThisFileParametersToolStripMenuItem()
        {
            thisFileParametersToolStripMenuItem.Enabled = ActiveMdiChild != null && ActiveMdiChild.GetType() == typeof(frmFile) && !useDefaultForAllParametersToolStripMenuItem.Checked;
            thisFileParametersToolStripMenuItem.Text = "This file (" + ((ActiveMdiChild != null && ActiveMdiChild.GetType() == typeof(frmFile)) ? Path.GetFileNameWithoutExtension(((frmFile)(ActiveMdiChild)).Filename) + ")..." : ")...");
        }

        /// <summary>
        /// The dialog edits a clone, so DefaultParameters changes only when the dialog calls back
        /// with a result.
        /// </summary>
        private void defaultParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EcoWatchLiteSetupParameters dlg = new EcoWatchLiteSetupParameters(ObjectCopier.Clone(DefaultParameters), "My template", UpdateEcoWatchLiteDefaultParameters, ref AllParameters);
            dlg.ShowDialog();
        }

        /// <summary>
        /// Stores the template in memory and on disk before pushing it to the data windows.
        /// </summary>
        private void UpdateEcoWatchLiteDefaultParameters(EcoWatchLiteParameters s)
        {
            DefaultParameters = s;
            ObjectCopier.SaveToFile(DefaultParameters, DefaultParametersPath());
            // Open data windows clean their reports against the template, so they get the new one.
            for (int i = 0; i < MdiChildren.Length; i++)
            {
                if (MdiChildren[i] is frmFile) ((frmFile)MdiChildren[i]).SetDefaultParameters(s);
            }
            UpdateReports();
        }

        /// <summary>
        /// Redraws each data window's report. It passes the template when "Use my template for all
        /// files" is checked and null otherwise, so each window then follows its own parameters.
        /// </summary>
        private void UpdateReports()
        {
            for (int i = 0; i < MdiChildren.Length; i++)
            {
                Form Child = MdiChildren[i];
                if (Child != null && Child.GetType() == typeof(frmFile))
                {
                    ((frmFile)(Child)).ShowFileReport(useDefaultForAllParametersToolStripMenuItem.Checked ? DefaultParameters : null, ecoWatchLiteSettings);
                }
            }
        }

        private void thisFileParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild == null) return;
            ((frmFile)(ActiveMdiChild)).EditFileParameters();
        }

        /// <summary>
        /// The check state changes first, because SetEnableThisFileParametersToolStripMenuItem and
        /// UpdateReports both read it.
        /// </summary>
        private void useDefaultForAllParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            useDefaultForAllParametersToolStripMenuItem.Checked = !useDefaultForAllParametersToolStripMenuItem.Checked;
            SetEnableThisFileParametersToolStripMenuItem();
            ecoWatchLiteSettings.UseDefaultForAllParameters = useDefaultForAllParametersToolStripMenuItem.Checked;
            EcoWatchLiteSaveSettings();
            UpdateReports();
        }

        /// <summary>
        /// Toggles the year format, saves it, and redraws all reports so they show the new format.
        /// </summary>
        private void fourDigitYearParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            fourDigitYearParametersToolStripMenuItem.Checked = !fourDigitYearParametersToolStripMenuItem.Checked;
            ecoWatchLiteSettings.FourDigitYear = fourDigitYearParametersToolStripMenuItem.Checked;
            EcoWatchLiteSaveSettings();
            UpdateReports();
        }

        private void separateDateTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            separateDateTimeToolStripMenuItem.Checked = !separateDateTimeToolStripMenuItem.Checked;
            ecoWatchLiteSettings.SeparateDateTime = separateDateTimeToolStripMenuItem.Checked;
            EcoWatchLiteSaveSettings();
            UpdateReports();
        }

        /// <summary>
        /// The export uses the same template choice as the report. Settings are passed by
        /// reference, so the window can change them.
        /// </summary>
        private void CSVExportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild == null) return;
            ((frmFile)(ActiveMdiChild)).ExportCSV(useDefaultForAllParametersToolStripMenuItem.Checked ? DefaultParameters : null, ref ecoWatchLiteSettings);
        }

        /// <summary>
        /// Missing templates are copied again first. Without an existing report template file, the
        /// settings dialog opens instead of the export running.
        /// </summary>
        private void ExcelExportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (ActiveMdiChild == null) return;
            CopyExcelReportTemplates();
            if (!File.Exists(ecoWatchLiteSettings.ReportTemplatePath))
            {
                ShowSettingsDialog(ShowSettingsDialogError.ReportTemplatePathInvalid);
                return;
            }
            ((frmFile)(ActiveMdiChild)).ExportExcel(useDefaultForAllParametersToolStripMenuItem.Checked ? DefaultParameters : null, ref ecoWatchLiteSettings);
        }



        /// <summary>
        /// Opens the manual through the shell, using the first file name if that file exists and
        /// the second otherwise. Error 1155 means no application is associated with the file type
        /// and gets its own message; other shell errors show their own text.
        /// </summary>
        private void viewHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string pdfPath1 = Path.GetDirectoryName(Application.ExecutablePath) + "\\Ecowatch Lite manual.pdf";
                string pdfPath2 = Path.GetDirectoryName(Application.ExecutablePath) + "\\EcowatchLiteManual.pdf";
                Process.Start(File.Exists(pdfPath1) ? pdfPath1 : pdfPath2);
            }
            catch (System.ComponentModel.Win32Exception ex)
            {
                string errorMessage;
                const int ERROR_NO_ASSOCIATION = 1155;
                if (ex.NativeErrorCode == ERROR_NO_ASSOCIATION)
                {
                    errorMessage = "Adobe Reader is required to open the help file.\n\nhttp://get.adobe.com/reader/";
                }
                else
                {
                    errorMessage = ex.Message;
                }
                MessageBox.Show(errorMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
    }
}
