/*
 * Drives a serial-port firmware updater. Open stores the port, baud rate, language, enabled
 * releases and server choice, reopens the port and fetches a manifest whose files fill a language
 * combo and a file list. Update starts a background thread that downloads the chosen file, checks
 * its size and hash against the manifest, loads it into a memory image, turns that image into
 * Intel HEX text records and writes them one at a time, waiting for an ACK after each. Control
 * changes from the worker go through UI, which marshals them onto the UI thread, and the
 * stopUpdate flag is shared between ShutDownBusy and the worker. Open, SetCommPort and SetBaudRate
 * close an open port through the helper and continue in its completion callback.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using FancyControls;
using MiscLib;

namespace JalmeTix
{
    /// <summary>
    /// Firmware updater for 6-series instruments: lists the firmware files of the update server's
    /// manifest that the enabled releases allow, downloads the chosen one, checks it and sends it
    /// to the instrument as Intel HEX records, one line per ACK.
    /// </summary>
    public partial class Updatr6Series : UserControl
    {
        public delegate void Delegate_Updatr6SeriesOpen_Callback(bool wasError);
        public delegate void Delegate_Close_Callback();
        public delegate void Delegate_SetCommPort_Callback(bool WasError);
        public delegate void Delegate_UpdateCodeUpdateLanguage(string lang);

        /// <summary>
        /// ACK and NAK are the ASCII control codes the instrument answers with; ReadAnswer skips
        /// any other byte.
        /// </summary>
        private const byte ACK = 0x06;
        private const byte NAK = 0x15;
        /// <summary>
        /// A record can be written up to four times: the first send plus three resends after NAKs;
        /// the fourth NAK ends the update.
        /// </summary>
        private const int MaxResends = 3;
        /// <summary>
        /// ReadAnswer polls until this deadline passes, and each ReadByte blocks for up to
        /// ReadTimeout, so one wait can run up to 500 ms longer.
        /// </summary>
        private const int AnswerTimeoutMs = 3000;
        private const int BytesPerRecord = 16;

        /// <summary>
        /// The format key shared with the update server: the manifest's HMAC, the file hashes and
        /// the files' DES. It unlocks no release.
        /// </summary>
        private static readonly byte[] key = { 0x66, 0xB7, 0x6A, 0x5F, 0xC1, 0x32, 0xEA, 0x62 };

        private SerialPortHelper serialPortHelper;
        /// <summary>
        /// True while the control is open and its port opened; SetCommPort and SetBaudRate reopen
        /// the port only when it is set, and Close clears it.
        /// </summary>
        private bool Showing;
        private string PortName;
        private int BaudRate;
        private string language = "";
        private string[] enabledReleases = new string[0];
        private bool useLocalServer;
        private Delegate_UpdateCodeUpdateLanguage updateLanguage;
        private Manifest manifest;
        /// <summary>
        /// The manifest is read only while this is true; a failed load clears the flag but leaves
        /// the old manifest object in place.
        /// </summary>
        private bool manifestLoaded;
        /// <summary>
        /// Set while the language combo is refilled, so the SelectedIndexChanged events it raises
        /// neither overwrite language nor call updateLanguage.
        /// </summary>
        private bool filling;
        private Thread threadUpdate;
        /// <summary>
        /// Volatile because the UI thread writes it in ShutDownBusy and btnUpdate_Click while the
        /// worker thread reads it in Send and ReadAnswer.
        /// </summary>
        private volatile bool stopUpdate;

        public Updatr6Series()
        {
            InitializeComponent();
            serialPortHelper = new SerialPortHelper(spCommPort);
            spCommPort.DataBits = 8;
            spCommPort.StopBits = StopBits.One;
            spCommPort.Handshake = Handshake.None;
            // A 500 ms read timeout lets ReadByte return often enough for ReadAnswer to check its
            // deadline and the stop flag.
            spCommPort.ReadTimeout = 500;
            spCommPort.WriteTimeout = 500;
            fancyProgressBar1.TextMode = FancyProgressBar.ProgressBarTextMode.Percent;
        }

        /// <summary>
        /// Stores the choices, opens the port (closing it first if it is already open), loads the
        /// firmware list and reports the result through the callback.
        /// </summary>
        public void Open(string PortName, int BaudRate, string language, string[] enabledReleases, bool useLocalServer,
            Delegate_UpdateCodeUpdateLanguage updateLanguage, Delegate_Updatr6SeriesOpen_Callback callback)
        {
            this.PortName = PortName;
            this.BaudRate = BaudRate;
            this.language = language ?? "";
            this.enabledReleases = enabledReleases ?? new string[0];
            this.useLocalServer = useLocalServer;
            this.updateLanguage = updateLanguage;

            // PortName cannot be set on an open SerialPort, so an open port is closed first and
            // TryOpen runs in the helper's completion callback.
            if (spCommPort.IsOpen)
            {
                serialPortHelper.CloseHelper(delegate()
                {
                    TryOpen(callback);
                });
            }
            else
            {
                TryOpen(callback);
            }
        }

        void TryOpen(Delegate_Updatr6SeriesOpen_Callback callback)
        {
            bool waserror = false;
            try
            {
                spCommPort.PortName = PortName;
                spCommPort.BaudRate = BaudRate;
                waserror = SafeOpen();
            }
            catch
            {
                // Setting PortName or BaudRate to an invalid value throws, and that is reported
                // the same way as a port that will not open.
                waserror = true;
                ShowStatus(PortName + " not available.");
            }
            // The firmware list is fetched only after the port opened; the callback receives true
            // on error.
            Showing = !waserror;
            if (Showing)
            {
                LoadFirmwareList();
            }
            callback(waserror);
        }

        /// <summary>
        /// Returns true on failure, after saying the port is not available.
        /// </summary>
        bool SafeOpen()
        {
            try
            {
                // The result is inverted: true means the port could not be opened.
                serialPortHelper.Open();
            }
            catch
            {
                ShowStatus(spCommPort.PortName + " not available.");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Closes the port through the helper, then calls back (at once when it was not open).
        /// </summary>
        public void Close(Delegate_Close_Callback Callback)
        {
            Showing = false;
            // A false result from CloseHelper is taken to mean no close callback will come, so
            // Callback is called here instead.
            if (!serialPortHelper.CloseHelper(delegate() { Callback(); }))
            {
                Callback();
            }
        }

        public void SetCommPort(string PortName, Delegate_SetCommPort_Callback Callback)
        {
            this.PortName = PortName;
            if (spCommPort.IsOpen)
            {
                serialPortHelper.CloseHelper(delegate()
                {
                    SetCommPortHelper(PortName, Callback);
                });
            }
            else
            {
                SetCommPortHelper(PortName, Callback);
            }
        }

        private void SetCommPortHelper(string PortName, Delegate_SetCommPort_Callback Callback)
        {
            bool waserror = false;
            try
            {
                spCommPort.PortName = PortName;
                // While the control is hidden only the name is stored; the port opens at the next
                // Open.
                if (Showing)
                {
                    waserror = SafeOpen();
                }
            }
            catch
            {
                waserror = true;
            }
            Callback(waserror);
        }

        public void SetBaudRate(int BaudRate)
        {
            this.BaudRate = BaudRate;
            if (spCommPort.IsOpen)
            {
                serialPortHelper.CloseHelper(delegate()
                {
                    spCommPort.BaudRate = BaudRate;
                    if (Showing)
                    {
                        // A failed reopen shows only in the status text; SetBaudRate reports no
                        // result.
                        SafeOpen();
                    }
                });
            }
            else
            {
                spCommPort.BaudRate = BaudRate;
            }
        }

        public void SetEnabledReleases(string[] enabledReleases)
        {
            this.enabledReleases = enabledReleases ?? new string[0];
            // Refilling clears the list and its selection, which also disables Update until the
            // user picks a file again.
            UI(FillFileList);
        }

        public void SetUseLocalServer(bool useLocalServer)
        {
            bool changed = this.useLocalServer != useLocalServer;
            this.useLocalServer = useLocalServer;
            // The manifest is fetched again only when the choice actually changes and the control
            // is shown.
            if (changed && Showing)
            {
                UI(LoadFirmwareList);
            }
        }

        /// <summary>
        /// Asks a running update to stop; true until it has.
        /// </summary>
        public bool ShutDownBusy()
        {
            // Returns true while the worker is alive, so a caller can poll until it returns false;
            // the worker sees the flag before its next write and inside ReadAnswer.
            if (threadUpdate != null && threadUpdate.IsAlive)
            {
                stopUpdate = true;
                return true;
            }
            return false;
        }

        private string ServerAddress()
        {
            // A missing setting gives an empty string, which LoadFirmwareList reports; "manifest"
            // and file names are appended directly, so the address needs its trailing slash.
            return ConfigurationManager.AppSettings[useLocalServer ? "UpdateServerLocal" : "UpdateServer"] ?? "";
        }

        private string FirmwareFolder()
        {
            // The manifest and downloaded firmware share a temp folder named after the product;
            // each download overwrites an earlier file of the same name.
            return Path.Combine(Path.GetTempPath(), Application.ProductName + " firmware");
        }

        /// <summary>
        /// Fetches the manifest from the update server and loads it; each failure is said in the
        /// status and leaves the list empty.
        /// </summary>
        private void LoadFirmwareList()
        {
            manifestLoaded = false;
            string server = ServerAddress();
            string manifestPath = Path.Combine(FirmwareFolder(), "manifest");
            if (server == "")
            {
                ShowStatus("No update server address is set.");
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(FirmwareFolder());
                    using (WebClient wc = new WebClient())
                    {
                        wc.DownloadFile(server + "manifest", manifestPath);
                    }
                    HexManifest.ManifestPath = manifestPath;
                    int res = HexManifest.LoadManifest(key, out manifest);
                    manifestLoaded = res == 0;
                    // LoadManifest returning 0 means loaded; 1 is shown as not found and any other
                    // value as corrupt.
                    ShowStatus(res == 0 ? "Choose the firmware to send to the instrument." : res == 1 ? "Manifest not found." : "Manifest corrupt.");
                }
                catch (Exception ex)
                {
                    ShowStatus("Can't get the firmware list from " + server + ": " + ex.Message);
                }
            }

            filling = true;
            cboLanguage.Items.Clear();
            if (manifestLoaded)
            {
                foreach (string lang in manifest.files.Select(f => f.Lang).Distinct()) cboLanguage.Items.Add(lang);
                // The remembered language is kept selected only when the new manifest has it;
                // otherwise the combo shows none and the file list stays empty until one is
                // chosen.
                cboLanguage.SelectedItem = cboLanguage.Items.Contains(language) ? language : null;
            }
            filling = false;
            // This runs on failure as well, so a failed load empties the list and disables Update.
            FillFileList();
        }

        /// <summary>
        /// The files of the chosen language whose release is enabled, in the manifest's order.
        /// </summary>
        private void FillFileList()
        {
            lstFiles.Items.Clear();
            if (manifestLoaded)
            {
                foreach (ManifestHexFileInfo file in manifest.files)
                    if (file.Lang == language && enabledReleases.Contains(file.Release)) lstFiles.Items.Add(file);
            }
            // Calls the handler directly so the Update button's state is recomputed for the new
            // list.
            lstFiles_SelectedIndexChanged(lstFiles, EventArgs.Empty);
        }

        private void cboLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Events raised while filling, and those raised when the selection is cleared, are
            // ignored.
            if (filling || cboLanguage.SelectedItem == null) return;
            language = (string)cboLanguage.SelectedItem;
            if (updateLanguage != null) updateLanguage(language);
            FillFileList();
        }

        private void lstFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Update is enabled only with a file selected and no worker running.
            btnUpdate.Enabled = lstFiles.SelectedItem != null && (threadUpdate == null || !threadUpdate.IsAlive);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (lstFiles.SelectedItem == null) return;
            ManifestHexFileInfo file = (ManifestHexFileInfo)lstFiles.SelectedItem;
            // The file and server address are read on the UI thread before the worker starts, so
            // changing the server mid-update does not affect it.
            string server = ServerAddress();
            btnUpdate.Enabled = false;
            stopUpdate = false;
            fancyProgressBar1.Start();
            fancyProgressBar1.Value = 0f;
            threadUpdate = new Thread(() =>
            {
                ShowStatus(Update(file, server));
                UI(() => { fancyProgressBar1.Stop(); btnUpdate.Enabled = lstFiles.SelectedItem != null; });
            });
            // A background thread does not keep the process alive when the application exits.
            threadUpdate.IsBackground = true;
            threadUpdate.Start();
        }

        /// <summary>
        /// Downloads, checks and sends one firmware file; returns what happened.
        /// </summary>
        private string Update(ManifestHexFileInfo file, string server)
        {
            string path = Path.Combine(FirmwareFolder(), file.Filename());
            ShowStatus("Downloading " + file.Filename() + "...");
            try
            {
                Directory.CreateDirectory(FirmwareFolder());
                using (WebClient wc = new WebClient())
                {
                    wc.DownloadFile(server + file.Filename(), path);
                }
            }
            catch (Exception ex)
            {
                return "Download of " + file.Filename() + " failed: " + ex.Message;
            }
            // The size is checked before the hash, and either mismatch returns before anything is
            // sent to the instrument.
            if (new FileInfo(path).Length != file.Filesize)
            {
                return file.Filename() + ": size does not match the manifest.";
            }
            if (!HexManifest.HashsMatch(HexManifest.GetFileHash(key, path), file.Hash))
            {
                return file.Filename() + ": hash does not match the manifest.";
            }
            // A 1 MiB image; HexRecords reads from it only the range addrInfo.Low to High that
            // LoadHex sets.
            byte[] memImage = new byte[0x100000];
            Misc.AddrInfo addrInfo = new Misc.AddrInfo();
            string error = Misc.LoadHex(path, true, key, ref memImage, ref addrInfo);
            // LoadHex reports errors as text and returns an empty string on success.
            if (error != "")
            {
                return error;
            }
            return Send(HexRecords(memImage, addrInfo));
        }

        /// <summary>
        /// The image from AddrInfo.Low to High as Intel HEX text records of 16 data bytes, with an
        /// extended segment record whenever the 64K segment changes, and the end record last.
        /// </summary>
        private static List<string> HexRecords(byte[] memImage, Misc.AddrInfo addrInfo)
        {
            List<string> records = new List<string>();
            long segment = 0;
            // Records start at Low and advance 16 bytes; with Low 0x0000 and High 0x0024, records
            // at 0x00, 0x10 and 0x20 carry 16, 16 and 5 bytes, since 0x24 + 1 - 0x20 = 5.
            for (long addr = addrInfo.Low; addr <= addrInfo.High; addr += BytesPerRecord)
            {
                // The segment starts at 0, so an image below 64K gets no type 2 record; reaching
                // 0x10000 emits segment value 0x1000 as bytes 0x10, 0x00, which the receiver
                // multiplies by 16.
                if ((addr & ~0xFFFFL) != segment)
                {
                    segment = addr & ~0xFFFFL;
                    records.Add(HexRecord(2, 0, new byte[] { (byte)(segment >> 12), (byte)(segment >> 4) }));
                }
                int n = (int)Math.Min(BytesPerRecord, addrInfo.High + 1 - addr);
                byte[] data = new byte[n];
                Array.Copy(memImage, addr, data, 0, n);
                // The record's address field holds only the low 16 bits; the segment record
                // supplies the rest.
                records.Add(HexRecord(0, (int)(addr & 0xFFFF), data));
            }
            // The end-of-file record is always ":00000001FF".
            records.Add(HexRecord(1, 0, new byte[0]));
            return records;
        }

        private static string HexRecord(int type, int address, byte[] data)
        {
            StringBuilder sb = new StringBuilder(":");
            // The checksum is the two's complement of the byte sum of count, address, type and
            // data; for the segment record 10 00 the sum is 2 + 2 + 0x10 = 0x14, giving
            // ":020000021000EC".
            int sum = data.Length + (address >> 8) + (address & 0xFF) + type;
            sb.AppendFormat("{0:X2}{1:X4}{2:X2}", data.Length, address, type);
            foreach (byte b in data)
            {
                sb.AppendFormat("{0:X2}", b);
                sum += b;
            }
            sb.AppendFormat("{0:X2}", (-sum) & 0xFF);
            return sb.ToString();
        }

        /// <summary>
        /// Sends each record and waits for the instrument's ACK; a NAK resends the record a few
        /// times. Mono raises no DataReceived, so the answers are read here with ReadByte.
        /// </summary>
        private string Send(List<string> records)
        {
            // Stale input is discarded so that a leftover ACK is not taken as the answer to the
            // first record.
            spCommPort.DiscardInBuffer();
            for (int i = 0; i < records.Count; i++)
            {
                int tries = 0;
                while (true)
                {
                    // The flag is checked before each write; a stop during ReadAnswer makes it
                    // return 0, so that case is reported as no answer.
                    if (stopUpdate) return "Update stopped.";
                    serialPortHelper.Write(records[i] + "\r\n");
                    byte answer = ReadAnswer();
                    if (answer == ACK) break;
                    // 0 covers both a timeout and a read error.
                    if (answer == 0) return "No answer from the instrument (record " + (i + 1) + " of " + records.Count + ").";
                    if (++tries > MaxResends) return "The instrument refused record " + (i + 1) + " of " + records.Count + ".";
                }
                // Record 50 of 200 gives 0.25; the variable is declared inside the loop, so each
                // lambda captures its own value.
                float fraction = (float)(i + 1) / records.Count;
                UI(() => fancyProgressBar1.Value = fraction);
            }
            return "Update complete.";
        }

        /// <summary>
        /// ACK or NAK, or 0 when neither comes in time; other bytes are skipped.
        /// </summary>
        private byte ReadAnswer()
        {
            DateTime end = DateTime.Now.AddMilliseconds(AnswerTimeoutMs);
            // The deadline uses wall-clock time, and a stop request ends the wait early with 0.
            while (DateTime.Now < end && !stopUpdate)
            {
                try
                {
                    int b = spCommPort.ReadByte();
                    if (b == ACK || b == NAK) return (byte)b;
                }
                catch (TimeoutException)
                {
                }
                catch (Exception)
                {
                    // Any other read error, such as a closed port, ends the wait at once as no
                    // answer.
                    return 0;
                }
            }
            return 0;
        }

        private void ShowStatus(string status)
        {
            // Can be called from the worker or the UI thread.
            UI(() => { lblStatus.Text = status; });
        }

        /// <summary>
        /// Runs the action on the UI thread; an Invoke that fails (control gone) is ignored.
        /// </summary>
        private void UI(Action action)
        {
            if (InvokeRequired)
            {
                try
                {
                    // Invoke is synchronous, so the worker waits until the UI thread has run the
                    // action.
                    Invoke(action);
                }
                catch
                {
                }
            }
            else
            {
                action();
            }
        }
    }
}
