/*
 * Hosts a serial terminal control and an instrument update control and shows one of them at a time
 * in pnlClientArea, as chosen by commMode. A menu click sets commMode to the target mode and
 * starts the close timer for the other control. That timer polls ShutDownBusy until the control is
 * idle, then closes it. The close callback starts a second timer, which clears the panel and calls
 * OpenInstrument to open whatever commMode names. Port and baud choices from the status strip go
 * through caller-supplied callbacks that update the shared settings by ref, and are then pushed to
 * both controls. Closing the form is deferred through timerShutDown while either control is busy.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Timers;
using System.Linq;
using MiscLib;

using JalmeTix;
using System.Resources;

namespace EcoWatch_Lite
{
    public partial class TerminalAndUpdater : Form
    {
        /// <summary>
        /// This default instance is replaced by the caller's object in the constructor, and again
        /// by SetEcoWatchLiteSettings.
        /// </summary>
        private EcoWatchLiteSettings ecoWatchLiteSettings = new EcoWatchLiteSettings();

        bool AdvancedMode;
        /// <summary>
        /// InitTimer creates all six as one-shot 10 ms timers. Setting Enabled = true schedules a
        /// single Elapsed on a thread-pool thread, which is why each handler re-invokes itself on
        /// the UI thread.
        /// </summary>
        private System.Timers.Timer timerShutDown;
        private System.Timers.Timer timerCloseTerminal;
        private System.Timers.Timer timerCloseTerminal2;
        private System.Timers.Timer timerCloseUpdater;
        private System.Timers.Timer timerCloseUpdater2;
        private System.Timers.Timer timerShowCommError;

        /// <summary>
        /// OpenInstrument reads this to decide what to reopen. FormClosing sets it to None so that
        /// no reopen follows.
        /// </summary>
        CommMode commMode = CommMode.None;
        string[] EnabledReleases;
        Byte[] secretkey;
        /// <summary>
        /// Written by ShowCommError and read later by OnShowCommError, so only the last value set
        /// before the timer fires is shown.
        /// </summary>
        bool commPortError;

        private JalmeTix.LiteTerminal.Delegate_UpdateTerminalFontSize callbackUpdateTerminalFontSize = null;
        private JalmeTix.LiteTerminal.Delegate_ShowSettingsDialogFileUploadLocationInvalid callbackShowSettingsDialog=null;
        private Updatr6Series.Delegate_UpdateCodeUpdateLanguage updateCodeUpdateLanguage=null;

        /// <summary>
        /// The settings are passed by ref so the callback may replace the whole object; callers
        /// re-read ecoWatchLiteSettings.CommSettings after invoking it.
        /// </summary>
        public delegate void Delegate_UpdatePortName(string PortName, ref EcoWatchLiteSettings ecoWatchLiteSettings);
        Delegate_UpdatePortName callbackUpdatePortName = null;

        public delegate void Delegate_UpdateBaudRate(int BaudRate, ref EcoWatchLiteSettings ecoWatchLiteSettings);
        Delegate_UpdateBaudRate callbackUpdateBaudRate = null;

        public TerminalAndUpdater(EcoWatchLiteSettings ecoWatchLiteSettings,
                                    JalmeTix.LiteTerminal.Delegate_UpdateTerminalFontSize callbackUpdateTerminalFontSize,
                                    JalmeTix.LiteTerminal.Delegate_ShowSettingsDialogFileUploadLocationInvalid callbackShowSettingsDialog,
                                    Delegate_UpdatePortName callbackUpdateCommPort,
                                    Delegate_UpdateBaudRate callbackUpdateBaudRate,
                                    string[] EnabledReleases, bool AdvancedMode, byte[] secretkey, Updatr6Series.Delegate_UpdateCodeUpdateLanguage updateCodeUpdateLanguage)
        {
            // Must run first, because every control used below is created here.
            InitializeComponent();

            Cursor.Current = Cursors.WaitCursor;

            this.callbackUpdateTerminalFontSize = callbackUpdateTerminalFontSize;
            this.callbackShowSettingsDialog = callbackShowSettingsDialog;
            callbackUpdatePortName = callbackUpdateCommPort;
            this.callbackUpdateBaudRate = callbackUpdateBaudRate;
            this.EnabledReleases = EnabledReleases;
            this.AdvancedMode = AdvancedMode;
            this.secretkey = secretkey;
            this.updateCodeUpdateLanguage = updateCodeUpdateLanguage;

            terminalToolStripMenuItem.Visible = true;
            instrumentUpdateToolStripMenuItem.Visible = true;

            // The timers must exist before ShowSelectedPort and liteTerminalOpen run, because both
            // reach ShowCommError, which enables timerShowCommError.
            InitTimer(ref timerShutDown, OnShutDownTimer);
            InitTimer(ref timerCloseTerminal, OnCloseTerminalTimer);
            InitTimer(ref timerCloseTerminal2, OnCloseTerminalTimer2);
            InitTimer(ref timerCloseUpdater, OnCloseUpdaterTimer);
            InitTimer(ref timerCloseUpdater2, OnCloseUpdaterTimer2);
            InitTimer(ref timerShowCommError, OnShowCommError);

            // A dropped serial port turns the comm button red through ShowCommError(true).
            liteTerminal.SerialPortDropped += liteTerminal_SerialPortDropped;

            // Assigned before ShowSelectedPort, ShowSelectedBaudrate and liteTerminalOpen, which
            // all read these settings.
            this.ecoWatchLiteSettings = ecoWatchLiteSettings;

            // ShowSelectedBaudrate matches the saved rate against these strings. A saved rate
            // outside the list, such as 57600, leaves the button reading "Baudrate".
            int[] baud = new int[] { 1200, 2400, 4800, 9600, 19200, 38400, 115200 };
            tsddbBaudrate.DropDownItems.Clear();
            foreach (int b in baud)
            {
                tsddbBaudrate.DropDownItems.Add(b.ToString());
            }

            FixMenuNames();
 
            ShowSelectedPort();
            ShowSelectedBaudrate();

            toolStripStatusLabel.Text = "";
                       
            // The form always starts in terminal mode.
            liteTerminalOpen();

            Cursor.Current = Cursors.Default;
        }

        public void liteTerminal_SerialPortDropped(object sender, EventArgs e)
        {
            ShowCommError(true);
        }

        void InitTimer(ref System.Timers.Timer timer, ElapsedEventHandler OnTimer)
        {
            // With AutoReset false, each Enabled = true yields one Elapsed about 10 ms later.
            // Handlers that poll re-enable their own timer.
            timer = new System.Timers.Timer(10);	// ms
            timer.Elapsed += new ElapsedEventHandler(OnTimer);
            timer.AutoReset = false;
        }

        /// <summary>
        /// Pushes the new settings into both controls without reopening the port. Enabled releases
        /// are recomputed with secretkey, and the local server is used only when AdvancedMode and
        /// UseLocalServer are both true.
        /// </summary>
        public void SetEcoWatchLiteSettings(EcoWatchLiteSettings s)
        {
            ecoWatchLiteSettings = s;

            liteTerminal.SetUploadFolder(s.FileUpload.DirPath);
            liteTerminal.SetFontSize(s.TerminalSettings.FontSize);

            EnabledReleases = s.EnabledReleases(secretkey);
            updatr6Series.SetEnabledReleases(EnabledReleases);
            updatr6Series.SetUseLocalServer(AdvancedMode && s.UseLocalServer);
        }

        void liteTerminalOpen()
        {
            commMode = CommMode.Terminal;

            FixMenuNames();

            // For example, port COM3 gives the title "Terminal - COM3".
            Text = "Terminal" + PortName();

            // The result callback receives wasError. On error, " not available!" is appended to
            // the title and the client area is emptied. The Terminal menu item then stays enabled,
            // so choosing it again runs the close-and-reopen sequence. On success, the item is
            // disabled and the terminal panel is shown.
            liteTerminal.Open(ecoWatchLiteSettings.CommSettings.PortName, ecoWatchLiteSettings.CommSettings.BaudRate, ecoWatchLiteSettings.TerminalSettings.FontSize, callbackUpdateTerminalFontSize,
                callbackShowSettingsDialog, (bool wasError) =>
                {
                    new ThreadSafe(this, () =>
                    {
                        if (wasError)
                            Text += " not available!";

                        ShowCommError(wasError);

                        if (wasError)
                        { 
                            pnlClientArea.Controls.Clear();
                            return;
                        }

                        terminalToolStripMenuItem.Enabled = false;

                        ShowPanel(pnlTerminal);
                        liteTerminal.SetUploadFolder(ecoWatchLiteSettings.FileUpload.DirPath);

                        liteTerminal.Focus();
                    });
                });
        }

        void updatr6SeriesOpen()
        {
            commMode = CommMode.Updater;
  
            FixMenuNames();

            Text = "Instrument update" + PortName();

            // The local-server flag is derived the same way as in SetEcoWatchLiteSettings. The
            // error handling mirrors liteTerminalOpen, but disables the update menu item instead.
            updatr6Series.Open(ecoWatchLiteSettings.CommSettings.PortName, ecoWatchLiteSettings.CommSettings.BaudRate, ecoWatchLiteSettings.CodeUpdateLanguage, EnabledReleases, AdvancedMode && ecoWatchLiteSettings.UseLocalServer, updateCodeUpdateLanguage, (bool wasError) =>
            {
                new ThreadSafe(this, () =>
                {
                    if (wasError)
                        Text += " not available!";

                    ShowCommError(wasError);

                    if (wasError)
                    {
                        pnlClientArea.Controls.Clear();
                        return;
                    }

                    instrumentUpdateToolStripMenuItem.Enabled = false;

                    ShowPanel(pnlUpdater);
                    updatr6Series.Focus();
                });
            });
        }

        void FixMenuNames()
        {
        }

        string PortName()
        {
            return (" - " + ecoWatchLiteSettings.CommSettings.PortName);
        }

        void ShowPanel(Panel pnl)
        {
            // Clearing first keeps only one panel in the client area. Adding the panel moves it
            // out of its tab page, since a WinForms control has a single parent.
            pnlClientArea.Controls.Clear();
            pnlClientArea.Controls.Add(pnl);
            pnl.Dock = DockStyle.Fill;
        }

        void ShowCommError(bool wasError)
        {
            // Only records the flag and schedules the repaint, so it can be called from any
            // thread; the colour change happens in OnShowCommError on the UI thread.
            commPortError = wasError;
            timerShowCommError.Enabled = true;

            return;
        }

        void OnShowCommError(object source, ElapsedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_ElapsedEvent(OnShowCommError), new object[] { source, e });
                return;
            }

            // Red marks the last reported comm error; otherwise the default control colour is
            // restored.
            tsddbComm.BackColor = commPortError ? Color.Red : SystemColors.Control;
        }

        void UpdateTerminalFontSize(int fontSize)
        {
        }

        void ShowSelectedBaudrate()
        {
            for (int i = 0; i < tsddbBaudrate.DropDownItems.Count; i++)
            {
                string s = ecoWatchLiteSettings.CommSettings.BaudRate.ToString();
                // ToolStripItem.ToString returns the item text, so this compares, for example,
                // "9600" with "9600".
                if (tsddbBaudrate.DropDownItems[i].ToString() == s)
                {
                    tsddbBaudrate.DropDownItems[i].Select();
                    tsddbBaudrate.Text = s;
                }
            }
        }

        /// <summary>
        /// Stops any pending mode switch and sets commMode to None so that no reopen happens.
        /// Closing proceeds only when no retry is pending, neither control is busy and CloseLT
        /// returns false. Otherwise the close is cancelled, and timerShutDown calls Close again,
        /// re-entering this handler.
        /// </summary>
        private void TerminalAndUpdater_FormClosing(object sender, FormClosingEventArgs e)
        {
            commMode = CommMode.None;
            timerCloseTerminal.Enabled = false;
            timerCloseUpdater.Enabled = false;
            timerCloseTerminal2.Enabled = false;
            timerCloseUpdater2.Enabled = false;
            timerShowCommError.Enabled = false;

            // An enabled shutdown timer means a retry is already scheduled.
            if (timerShutDown.Enabled)
            {
                e.Cancel = true;
                return;
            }

            bool busyTerminal = liteTerminal.ShutDownBusy();
            bool busyUpdated = updatr6Series.ShutDownBusy();

            if (busyTerminal || busyUpdated)
            {
                e.Cancel = true;
                timerShutDown.Enabled = true;
                return;
            }
  
            // When CloseLT returns true, closing is cancelled; the callback passed here arms
            // timerShutDown for the next attempt.
            if (liteTerminal.CloseLT(() => { timerShutDown.Enabled = true; }))
            { 
                e.Cancel = true;
                return;
            }

            updatr6Series.Close(() => { });
        }

        void OnShutDownTimer(object source, ElapsedEventArgs e)
        {
            if (InvokeRequired)
            {
                // Any exception from Invoke, for example once the form handle is gone, is ignored,
                // and that retry ends.
                try
                {
                    Invoke(new Delegate_ElapsedEvent(OnShutDownTimer), new object[] { source, e });
                }
                catch { }
                return;
            }

            Close();
        }

        void OnCloseTerminalTimer(object source, ElapsedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_ElapsedEvent(OnCloseTerminalTimer), new object[] { source, e });
                return;
            }

            // Polls every 10 ms until the terminal reports it is no longer busy.
            if (liteTerminal.ShutDownBusy())
            {
                timerCloseTerminal.Enabled = true;
                return;
            }

            // The second stage runs only after the close completes.
            liteTerminal.CloseLT(() =>
            {
                timerCloseTerminal2.Enabled = true;
                return;
            });
        }

        void OnCloseTerminalTimer2(object source, ElapsedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_ElapsedEvent(OnCloseTerminalTimer2), new object[] { source, e });
                return;
            }
            // The terminal is closed now, so its menu item is offered again. OpenInstrument opens
            // the mode that the menu click stored, here Updater.
            terminalToolStripMenuItem.Enabled = true;

            pnlClientArea.Controls.Clear();
            OpenInstrument();
        }

        void OnCloseUpdaterTimer(object source, ElapsedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_ElapsedEvent(OnCloseUpdaterTimer), new object[] { source, e });
                return;
            }

            if (updatr6Series.ShutDownBusy())
            {
                timerCloseUpdater.Enabled = true;
                return;
            }

            updatr6Series.Close(() =>
            {
                timerCloseUpdater2.Enabled = true;
                return;
            });
        }

        void OnCloseUpdaterTimer2(object source, ElapsedEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new Delegate_ElapsedEvent(OnCloseUpdaterTimer2), new object[] { source, e });
                return;
            }
            // Mirrors OnCloseTerminalTimer2: the updater is closed, and the mode set by the
            // Terminal menu click is opened.
            instrumentUpdateToolStripMenuItem.Enabled = true;

            pnlClientArea.Controls.Clear();
            OpenInstrument();
        }

        private void tsddbComm_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            tsddbComm.Text = e.ClickedItem.Text;
            FixMenuNames();

            // Word keeps the first word of the item text, so "COM4 (USB Serial Port)" passes
            // "COM4".
            callbackUpdatePortName(Word(e.ClickedItem.Text), ref ecoWatchLiteSettings);

            // OpenInstrument returns false only when commMode is None. In that case nothing is
            // reopened, and both controls just receive the new port name.
            if (!OpenInstrument())
            {
                updatr6Series.SetCommPort(ecoWatchLiteSettings.CommSettings.PortName, (bool wasError) => { ShowCommError(wasError); });
                liteTerminal.SetCommPort(ecoWatchLiteSettings.CommSettings.PortName, (bool wasError) => { ShowCommError(wasError); });
            }
        }



        /// <summary>
        /// Reopens the control named by commMode with the current settings, returning whether a
        /// mode was set.
        /// </summary>
        bool OpenInstrument()
        {
            if (commMode == CommMode.Terminal)
            {
                liteTerminalOpen();

                return true;
            }
            else if (commMode == CommMode.Updater)
            {
                updatr6SeriesOpen();

                return true;
            }

            return false;
        }


        private void tsddbBaudrate_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            tsddbBaudrate.Text = e.ClickedItem.Text;

            // Both controls then receive the rate from the settings as the callback left them, not
            // the clicked text.
            callbackUpdateBaudRate(MiscLib.Misc.intVal(e.ClickedItem.Text), ref ecoWatchLiteSettings);

            updatr6Series.SetBaudRate(ecoWatchLiteSettings.CommSettings.BaudRate);
            liteTerminal.SetBaudRate(ecoWatchLiteSettings.CommSettings.BaudRate);
        }

        private void terminalToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // commMode is set before the timer starts, so OnCloseUpdaterTimer2 opens the terminal
            // once the updater has closed.
            commMode = CommMode.Terminal;
            timerCloseUpdater.Enabled = true;
        }

        private void instrumentUpdateToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Same sequence in the other direction: the terminal is closed first, then the updater
            // opens.
            commMode = CommMode.Updater;
            timerCloseTerminal.Enabled = true;
        }

        private void TerminalAndUpdater_Activated(object sender, EventArgs e)
        {
            FocusChanged();
        }

        private void TerminalAndUpdater_Deactivate(object sender, EventArgs e)
        {
            FocusChanged();
        }

        void FocusChanged()
        {
            // Called on both activation and deactivation, so the terminal redraws whenever focus
            // moves.
            liteTerminal.Repaint();
        }

        private void TerminalAndUpdater_Load(object sender, EventArgs e)
        {
            // Rebuilds the form icon from the icon resource at the current icon size.
            Icon = new Icon(Icon, Icon.Size);
        }

        private void tsddbComm_Click(object sender, EventArgs e)
        {
            ShowSelectedPort();
        }

        void ShowSelectedPort()
        {
            // The port list is rebuilt each time the button is clicked, so newly attached ports
            // appear.
            MiscLib.MiscForm.FillDropDownButtonWithFriendlyPortNames(tsddbComm.DropDownItems);

            bool noSelection = false;
            noSelection = MiscLib.MiscForm.ShowSelectedPort(tsddbComm, ecoWatchLiteSettings.CommSettings.PortName);

            // The negated result becomes the error flag, so the button turns red when
            // MiscForm.ShowSelectedPort returns false.
            ShowCommError(!noSelection);
        }

        //Keeps the first word from the string
        string Word(string s)
        {
            // Matches the leading run of non-whitespace. An empty string, or one that starts with
            // whitespace, does not match and yields "".
            Match m = Regex.Match(s, @"^\S+");
            if (!m.Success)
                return "";

            return m.Value;
        }

    }
}
