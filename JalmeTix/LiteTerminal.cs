/*
 * A Windows Forms control that works as a serial terminal. Bytes from the port, delivered by
 * DataReceived or by a 20 ms poll, go first to a Kermit object, then to escape and control
 * handling, and land in a ring of 128 rows by 256 characters. Painting draws the newest rows into
 * an off-screen bitmap and turns menu entries, "press any key" lines and "(y/n)?" prompts into hot
 * spots that send a key when clicked. Open, SetCommPort, SetBaudRate and CloseLT open and close
 * the port through SerialPortHelper, closing asynchronously before reopening and reporting through
 * callbacks. While Kermit is transferring, a status popup slides in and shows progress, and typed
 * keys are held back.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using System.Timers;
using System.Media;
using MiscLib;
using FancyControls;

namespace JalmeTix
{
    public partial class LiteTerminal : UserControl
    {
        /// <summary>
        /// Signature of the callback passed to Open; it receives true when the port could not be
        /// opened.
        /// </summary>
        public delegate void Delegate_LiteTerminalOpen_Callback(bool wasError);

        /// <summary>
        /// The ring shape: the constructor sizes TerminalBuffer (128 × 256 = 32768 chars) and
        /// TerminalBufferCharsOnLine from these two values.
        /// </summary>
        private int MaxRows = 128;
        private int MaxColumns = 256;
        /// <summary>
        /// Bounds for the point size the text size menu items step through; SetFontSize disables
        /// whichever item would cross them.
        /// </summary>
        private const int MaxTextSize = 36;
        private const int MinTextSize = 8;

        /// <summary>
        /// Widest line measured so far, in pixels. PrintRow widens the panel to it and Clear resets
        /// it to 8.
        /// </summary>
        private int currentMaxTextPixelWidth = 8;

        /// <summary>
        /// Inset in pixels of the text from the panel edge, and also the number of nested
        /// rectangles in the focus border.
        /// </summary>
        private int BorderSize = 2;

        /// <summary>
        /// Flat character store: row r occupies indexes r*MaxColumns up to
        /// r*MaxColumns+MaxColumns-1. Characters past a row's recorded length are never read, so
        /// Clear only has to reset the lengths.
        /// </summary>
        private char[] TerminalBuffer;
        /// <summary>
        /// Valid characters per row. It only grows while a line is written, so a carriage return
        /// followed by shorter text keeps the old tail, and it resets to 0 when a line feed moves
        /// onto the row.
        /// </summary>
        private int[] TerminalBufferCharsOnLine;

        /// <summary>
        /// Escape state is kept in fields so a sequence split across two reads of the port
        /// continues in the next call to spCommPortOnComm.
        /// </summary>
        string EscapeSequence = "";
        bool IsEscapeSequence;

        /// <summary>
        /// Both fonts are replaced together in SetFontSize; the hover font adds an underline for
        /// the hot spot under the mouse.
        /// </summary>
        Font fontTerminal = null;
        Font fontTerminalHover = null;

        /// <summary>
        /// Off-screen image of the terminal panel. InitializeTerminalBuffer creates it on demand
        /// and RedoBmp discards it when size or font change; painting draws into it and then copies
        /// it to the screen.
        /// </summary>
        private Bitmap bmpTerminalBuffer = null;
        /// <summary>
        /// Set by any change that needs a full repaint and cleared at the start of each paint;
        /// LiteTerminal_SizeChanged invalidates the panel only when it is set.
        /// </summary>
        private bool redraw = false;

        int intTextFont;

        Font fontKermitUpload = new Font("Microsoft Sans Serif", 11, FontStyle.Regular);
        /// <summary>
        /// True while the terminal is open. The DataReceived handler and the poll timer ignore
        /// incoming bytes when it is false, and Repaint does nothing.
        /// </summary>
        public bool Showing = false;

        /// <summary>
        /// Rows from TerminalFirstRow to TerminalRow inclusive, counted around the ring; painting
        /// shows all of them when they fit on the panel.
        /// </summary>
        int RowsInBuffer = 1;
        Color colorTerminal = Color.CornflowerBlue;
        Color colorTerminalLineBackground = Color.CornflowerBlue;

        /// <summary>
        /// Kermit consumes protocol bytes and raises transfer events. Every open, close and write
        /// of the port in this control goes through serialPortHelper.
        /// </summary>
        Kermit kermit;
        SerialPortHelper serialPortHelper;
        /// <summary>
        /// Prevents subscribing spCommPort_DataReceived twice. TryOpen sets it and ShutDownBusy
        /// clears it.
        /// </summary>
        bool dataReceivedEventHandlerSet;

        /// <summary>
        /// Latest status text from the Kermit transfer event, drawn at the top of the status popup.
        /// </summary>
        string kermitStatus = "";
        /// <summary>
        /// Whether the status popup draws its content; when it is false, painting the popup hides
        /// it and cycles the port instead.
        /// </summary>
        bool showStatus;
        int KermitUploadCharHeight;
        /// <summary>
        /// Start time of the current popup animation phase; tmrKermitStatus_Tick measures progress
        /// from it.
        /// </summary>
        DateTime kermitStatusMoveStartTime;
        int kermitStatusTopStart;
        int kermitStatusTopEnd;
        /// <summary>
        /// Copy of the hidden picture box image. It is drawn as the popup background and also caps
        /// the popup width.
        /// </summary>
        Bitmap bmpStatusBackground;
        /// <summary>
        /// One-shot timer armed by the Cancel button to force Kermit closed one second after an
        /// abort.
        /// </summary>
        System.Timers.Timer tmrAbort;
        System.Windows.Forms.Timer tmrPoll;

        /// <summary>
        /// Wires together the port helper, Kermit, the lookup tables and the timers. Port framing
        /// is fixed at 8 data bits, one stop bit, no handshake and 500 ms read and write timeouts;
        /// the port name and baud rate are set later by Open, SetCommPort or SetBaudRate.
        /// </summary>
        public LiteTerminal()
        {
            InitializeComponent();
            fancyProgressBar1.Font = new Font("Microsoft Sans Serif", 10, FontStyle.Regular);
            fancyProgressBar1.TextMode = FancyProgressBar.ProgressBarTextMode.Percent;
            serialPortHelper = new SerialPortHelper(spCommPort);
            serialPortHelper.SerialPortDropped += new EventHandler(serialPortHelper_SerialPortDropped);
            // The terminal colour comes from FancyUtils.ColorShift applied to cornflower blue with
            // 30. It is the end colour of the background gradient.
            colorTerminal = FancyUtils.ColorShift(Color.CornflowerBlue, 30);
            colorTerminalLineBackground = colorTerminal;
            // Room for 128 clickable regions per paint; PrintRow appends to this array and each
            // paint resets the count.
            hotSpots = new HotSpot[128];
            TerminalBuffer = new char[MaxRows * MaxColumns];
            TerminalBufferCharsOnLine = new int[MaxRows];
            spCommPort.DataBits = 8;
            spCommPort.StopBits = StopBits.One;
            spCommPort.Handshake = Handshake.None;
            spCommPort.ReadTimeout = 500;
            spCommPort.WriteTimeout = 500;
            // Kermit sends its outgoing packets through KermitOut and asks for the settings dialog
            // through the wrapper that forwards to the host's callback.
            kermit = new Kermit(new Kermit.Delegate_KermitOut(KermitOut), new Kermit.Delegate_ShowSettingsDialog(ShowSettingsDialogFileUploadLocationInvalid));
            kermit.KermitTransfer += new KermitTransferEventHandler(KermitTransfer);
            kermit.KermitBytesTransfered += new KermitBytesTransferedEventHandler(KermitBytesTransfered);
            // Must run before any byte is received, because spCommPortOnComm indexes
            // ExtOldToNewMap for every printable byte.
            InitExtMap();
            bmpStatusBackground = new Bitmap(picBackground.Image);
            tmrAbort = new System.Timers.Timer();
            tmrAbort.Elapsed += new ElapsedEventHandler(tmrAbort_Elapsed);
            // Mono never raises SerialPort.DataReceived, so the receive path is also fed from a
            // poll of BytesToRead on the UI thread. A port that drops is reported by the helper.
            tmrPoll = new System.Windows.Forms.Timer(components) { Interval = 20, Enabled = true };
            // The poll reads only when the port is open, the terminal is showing and bytes are
            // waiting. An IOException from a port that vanished mid-tick is ignored. Both this
            // tick and DataReceived end in spCommPortOnComm on the UI thread.
            tmrPoll.Tick += (s, e) => { try { if (spCommPort.IsOpen && Showing && spCommPort.BytesToRead > 0) spCommPortOnComm(spCommPort); } catch (System.IO.IOException) { } };
        }

        /// <summary>
        /// Raised when the helper reports that the port dropped.
        /// </summary>
        public event EventHandler SerialPortDropped;

        /// <summary>
        /// Forwards the helper's drop notice to this control's SerialPortDropped event, which is
        /// invoked without a null check and so needs a subscriber. It then repaints so the colours
        /// follow the port's state.
        /// </summary>
        public void serialPortHelper_SerialPortDropped(object sender, EventArgs e)
        {
            SerialPortDropped(new object(), new EventArgs());
            Repaint();
        }

        /// <summary>
        /// Loads an embedded resource image by its manifest name into bmpImage, and closes the
        /// stream once the bitmap is built.
        /// </summary>
        void LoadImage(ref Bitmap bmpImage, string filename)
        {
            System.IO.Stream stream = GetType().Assembly.GetManifestResourceStream(filename);
            bmpImage = new Bitmap(stream, true);
            stream.Close();
        }

        public delegate void Delegate_Close_Callback();
        private delegate void CloseCleanupCallback(Delegate_Close_Callback Callback);

        /// <summary>
        /// Detaches the DataReceived handler if TryOpen attached it and returns true in that case,
        /// or false when nothing was attached. The poll timer keeps running either way.
        /// </summary>
        public bool ShutDownBusy()
        {
            if (dataReceivedEventHandlerSet)
            {
                spCommPort.DataReceived -= spCommPort_DataReceived;
                dataReceivedEventHandlerSet = false;
                return true;
            }
            return false;
        }


        public delegate DialogResult Delegate_ShowSettingsDialogFileUploadLocationInvalid();
        Delegate_ShowSettingsDialogFileUploadLocationInvalid showSettingsDialogFileUploadLocationInvalid;

        /// <summary>
        /// Forwards Kermit's request to the callback the host passed to Open, and answers Cancel
        /// when no callback is set.
        /// </summary>
        private DialogResult ShowSettingsDialogFileUploadLocationInvalid()
        {
            if (showSettingsDialogFileUploadLocationInvalid != null)
            {
                return showSettingsDialogFileUploadLocationInvalid();
            }
            return DialogResult.Cancel;
        }

        /// <summary>
        /// Light grey while the port is closed and white while it is open. It is used to clear the
        /// bitmap, to erase the cursor and for the unfocused border.
        /// </summary>
        public Color TerminalBackColor()
        {
            if (!spCommPort.IsOpen)
            {
                return Color.FromArgb(0xff, 192, 192, 192);
            }
            else
            {
                return Color.FromArgb(0xff, 255, 255, 255);
            }
        }

        /// <summary>
        /// Applies a point size. It stores the size, enables the +/- items only within 8 to 36,
        /// replaces both fonts and discards the bitmap, because the character metrics change with
        /// the font. The host is told only by the menu handlers, not here.
        /// </summary>
        public void SetFontSize(int fontSize)
        {
            intTextFont = fontSize;
            toolStripMenuItemTextSizePlus.Enabled = fontSize < MaxTextSize;
            toolStripMenuItemTextSizeMinus.Enabled = fontSize > MinTextSize;
            // The fonts are always created together, so checking one is enough before disposing
            // both.
            if (fontTerminal != null) { fontTerminal.Dispose(); fontTerminalHover.Dispose(); }
            fontTerminal = new Font("Courier New", fontSize, FontStyle.Bold);
            fontTerminalHover = new Font("Courier New", fontSize, FontStyle.Bold | FontStyle.Underline);
            RedoBmp();
            dbpnlPlaceHolder.Invalidate();
        }

        /// <summary>
        /// Port settings stored by Open and applied by TryOpen, possibly after an asynchronous
        /// close has finished.
        /// </summary>
        string PortName;
        int BaudRate;
        Delegate_LiteTerminalOpen_Callback openCallback;

        /// <summary>
        /// Output delegate given to Kermit. It writes the first numBytes bytes of SendBuf and drops
        /// them while the port is closed.
        /// </summary>
        private void KermitOut(byte[] SendBuf, byte numBytes)
        {
            if (spCommPort.IsOpen)
            {
                serialPortHelper.Write(SendBuf, 0, numBytes);
            }
        }
        public delegate void Delegate_SetCommPort_Callback(bool WasError);
        /// <summary>
        /// Changes the port name. If the port is open it is closed through the helper and the
        /// rename happens in the completion callback. Either way Callback receives true if setting
        /// the name or reopening failed, and the port is reopened only while Showing.
        /// </summary>
        public void SetCommPort(string PortName, Delegate_SetCommPort_Callback Callback)
        {
            if (spCommPort.IsOpen)
            {
                serialPortHelper.CloseHelper(delegate()
                {
                    SetCommPortHelper(PortName, Callback);
                });
            }
            else
            {
                // port is already closed, so no need to do a helper close
                SetCommPortHelper(PortName, Callback);
            }
        }
        /// <summary>
        /// An invalid name throws from the PortName setter; the exception is caught and reported as
        /// an error instead of being passed on.
        /// </summary>
        private void SetCommPortHelper(string PortName, Delegate_SetCommPort_Callback Callback)
        {
            bool waserror = false;

            try
            {
                spCommPort.PortName = PortName;
                if (Showing) 
                {
                    // SafeOpen returns true on failure, so its result is the error flag itself.
                    waserror = SafeOpen();
                }
            }
            catch
            {
                waserror = true;
            }
            Callback(waserror);
        }

        /// <summary>
        /// Same close-then-apply pattern as SetCommPort, but the result of SafeOpen is not passed
        /// back; on failure SafeOpen shows its own message box.
        /// </summary>
        public void SetBaudRate(int BaudRate)
        {
            if (spCommPort.IsOpen)
            {
                serialPortHelper.CloseHelper(delegate()
                {
                    spCommPort.BaudRate = BaudRate;
                    if (Showing)
                    {
                        SafeOpen();
                    }
                });
            }
            else
            {
                spCommPort.BaudRate = BaudRate;
                if (Showing)
                {
                    SafeOpen();
                }
            }
        }

        public delegate void Delegate_UpdateTerminalFontSize(int fontSize);
        Delegate_UpdateTerminalFontSize updateTerminalFontSize;

        /// <summary>
        /// Entry point for showing the terminal. It stores the host callbacks, applies the font and
        /// remembers the port and baud rate, then opens through TryOpen, after an asynchronous
        /// close if the port is still open. callback runs once TryOpen finishes and receives true
        /// on failure.
        /// </summary>
        public void Open(string PortName, int BaudRate, int TextSize, Delegate_UpdateTerminalFontSize callbackUpdateTerminalFontSize, Delegate_ShowSettingsDialogFileUploadLocationInvalid callbackShowSettingsDialogFileUploadLocationInvalid, 
            Delegate_LiteTerminalOpen_Callback callback) 
        {
            openCallback = callback;

            dbpnlPlaceHolder.Invalidate();

            updateTerminalFontSize = callbackUpdateTerminalFontSize;
            showSettingsDialogFileUploadLocationInvalid = callbackShowSettingsDialogFileUploadLocationInvalid;

            intTextFont = TextSize;
            // The font is applied before opening so the first paint rebuilds the bitmap with the
            // right character metrics.
            SetFontSize(intTextFont);

            this.PortName = PortName;
            this.BaudRate = BaudRate;

            // spCommPort may already be open if dialog was canceled, so close it first

            if (spCommPort.IsOpen)
            {
                serialPortHelper.CloseHelper(delegate()
                {
                    TryOpen();
                });
            }
            else
            {
                TryOpen();
            }
        }

        /// <summary>
        /// Applies the stored name and baud rate and opens the port. It attaches the DataReceived
        /// handler once, sets Showing from the success of the open and reports to openCallback. Any
        /// exception from the setters counts as an error.
        /// </summary>
        void TryOpen()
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
                waserror = true;
            }
            if (!waserror && !dataReceivedEventHandlerSet)
            {
                spCommPort.DataReceived += spCommPort_DataReceived;
                dataReceivedEventHandlerSet = true;
            }
            Showing = !waserror;
            openCallback(waserror);
        }

        /// <summary>
        /// Returns true when opening failed, after telling the user the port is not available, and
        /// false on success. Both paths repaint so the colours match the new port state.
        /// </summary>
        public bool SafeOpen()
        {
            bool waserror = false;

            try
            {
                dbpnlPlaceHolder.Invalidate();
                serialPortHelper.Open();
            }
            catch
            {
                MessageBox.Show(spCommPort.PortName + " not available.", Application.ProductName);
                dbpnlPlaceHolder.Invalidate();
                Repaint();
                waserror = true;
            }
            Repaint();
            return waserror;
        }

        /// <summary>
        /// Showing goes false before the close so both receive paths stop reading at once. The
        /// cleanup runs from the helper's close callback, and the helper's boolean result is
        /// returned unchanged.
        /// </summary>
        public bool CloseLT(Delegate_Close_Callback Callback)
        {
            Showing = false;
            return serialPortHelper.CloseHelper(delegate()
            {
                CloseCleanup(Callback);
            });
        }
        /// <summary>
        /// Disposes the serial port component, for final teardown of the control.
        /// </summary>
        public void DisposeSP()
        {
            if (spCommPort != null)
            {
                spCommPort.Dispose();
            }
        }
        /// <summary>
        /// Runs on the UI thread. From another thread it calls itself again through Invoke and
        /// swallows any exception from that call. On the UI thread it hides the popup content,
        /// closes Kermit, clears the transfer flag and calls Callback. With a null Callback none of
        /// this cleanup runs.
        /// </summary>
        private void CloseCleanup(Delegate_Close_Callback Callback)
        {
            if (Callback != null)
            {
                if (this.InvokeRequired)
                {
                    CloseCleanupCallback d = new CloseCleanupCallback(CloseCleanup);
                    try
                    {
                        this.Invoke(d, new object[] { Callback });
                    }
                    catch
                    {
                    }
                }
                else
                {
                    showStatus = false;
                    kermit.Close();
                    kermitTransferActive = false;
                    Callback();
                }
            }
        }

        public void SetUploadFolder(string folder)
        {
            kermit.SetUploadFolder(folder);
        }

        /// <summary>
        /// Empties the terminal by zeroing every line length and resetting the positions and the
        /// ring start. The characters stay in TerminalBuffer but are no longer read. It also drops
        /// the hot spot mode and the pending transfer size, and shrinks the panel back to the
        /// control width.
        /// </summary>
        public void Clear()
        {
            TerminalRow = 0;
            while (TerminalRow < MaxRows)
            {
                TerminalBufferCharsOnLine[TerminalRow] = 0;
                TerminalRow++;
            }

            TerminalRow = 0;
            TerminalColumn = 0;
            TerminalFirstRow = 0;
            RowsInBuffer = 1;
            hotSpotMode = HotSpotMode.None;
            redraw = true;

            currentMaxTextPixelWidth = 8;
            dbpnlPlaceHolder.Width = Math.Max(currentMaxTextPixelWidth, ClientSize.Width);            // force a new bmp
            dbpnlPlaceHolder.Invalidate();

            // With the targets cleared, the next progress event hides the bar until a new size
            // marker line arrives.
            kermitBytesToTransfer = 0;
            kermitLinesToTransfer = 0;
        }

        /// <summary>
        /// Number of rows that fit on the panel, computed together with the bitmap; it stays zero
        /// until the first bitmap exists.
        /// </summary>
        int TerminalScreenRows = 0;

        /// <summary>
        /// TerminalRow and TerminalColumn are the write position in the ring, and TerminalFirstRow
        /// is the oldest row kept. ScreenRow is the screen line that PrintRow and DrawCursor draw
        /// at.
        /// </summary>
        int TerminalRow = 0;
        int TerminalColumn = 0;
        int TerminalFirstRow = 0;
        int ScreenRow = 0;

        /// <summary>
        /// Line height and character advance, measured from fontTerminal in
        /// InitializeTerminalBuffer.
        /// </summary>
        int TerminalCharHeight;
        float TerminalCharWidth;

        /// <summary>
        /// True while Kermit reports an active transfer; keyboard and menu sends are suppressed
        /// during that time.
        /// </summary>
        bool kermitTransferActive;

        /// <summary>
        /// Targets parsed from marker lines, and progress reported by Kermit. A marker sets one
        /// target and zeroes the other, and KermitBytesTransfered checks the byte target first.
        /// </summary>
        long kermitBytesToTransfer = 0;
        long kermitLinesToTransfer = 0;
        long kermitBytesTransfered = 0;
        long kermitLinesTransfered = 0;


        long cnt = 0;
        /// <summary>
        /// Draws buffer row r at screen line ScreenRow. Without hot spots the line is drawn in one
        /// call. Otherwise it is split into segments: plain ones (key '\0') are drawn in the text
        /// colour, and keyed ones are recorded into hotSpots and drawn in the hover style when the
        /// last mouse position lies inside them.
        /// </summary>
        private void PrintRow(Graphics g, int r)
        {
            int x = BorderSize;
            int y = ScreenRow * TerminalCharHeight + BorderSize;

            string sText = TerminalLine(r);

            float twLocal = g.MeasureString(sText + ".", fontTerminal).Width;            // adding a period in case the last character to be printed is a space. Otherwise it won't show
            // Width of the appended period. It is subtracted from the segment measurements below
            // so each x2 ends at the last real character.
            float cw = g.MeasureString(".", fontTerminal).Width;

            int tw = (int)twLocal;
            // The panel only grows. When this line is wider than any seen so far and wider than
            // the panel, the panel is widened, the bitmap is discarded and the row is left
            // undrawn, because the next paint redraws everything at the new size.
            if (currentMaxTextPixelWidth < tw)
            {
                currentMaxTextPixelWidth = tw;
                if (dbpnlPlaceHolder.Width < currentMaxTextPixelWidth)
                {
                    dbpnlPlaceHolder.Width = currentMaxTextPixelWidth;              // force a new bmp
                    RedoBmp();                              // bail, because we're starting over anyway.
                    return;
                }
            }

            Point TextPt1 = new Point(x - 2, y);
            
            Brush whiteBrush = new SolidBrush(Color.FromArgb(0xff, 0, 0x33, 0x99));
            Brush hotSpotBrush = new SolidBrush(Color.FromArgb(0xff, 204, 102, 0));
            Brush RedTextBrush = new SolidBrush(TerminalTextColor());

            {
                // Segment list for this line; indexes 0 to numLineHotspots-1 are in use.
                HotSpot[] LineHotSpot = new HotSpot[128];
                int numLineHotspots = 0;

                bool foundHotSpots = false;
                // YES/NO Handler
                if (spCommPort.IsOpen)
                {
                    // Yes/no prompt: five segments split around the columns of the two answer
                    // letters, which spCommPortOnComm found. For "Save (y/n)?" with indexYes 6 and
                    // indexNo 8 this gives "Save (" plain (6), 'y' (1), "/" plain (1), 'n' (1) and
                    // ")?" plain (2).
                    if (hotSpotMode == HotSpotMode.YesNo && r == TerminalRow)
                    {
                        foundHotSpots = true;
                        LineHotSpot[0].key = '\0';
                        LineHotSpot[0].strLength = indexYes;
                        LineHotSpot[1].key = TerminalBuffer[r * MaxColumns + indexYes];
                        LineHotSpot[1].strLength = 1;
                        LineHotSpot[2].key = '\0';
                        LineHotSpot[2].strLength = indexNo - indexYes - 1;
                        LineHotSpot[3].key = TerminalBuffer[r * MaxColumns + indexNo];
                        LineHotSpot[3].strLength = 1;
                        LineHotSpot[4].key = '\0';
                        LineHotSpot[4].strLength = sText.Length - indexNo - 1;
                        numLineHotspots = 5;
                    }
                    // Press-any-key lines and menu trigger lines get one keyed segment covering
                    // the trigger text; SetHotSpotFromTriggerText chooses the key.
                    if (hotSpotMode == HotSpotMode.PressAnyKey && r == TerminalRow)
                    {
                        foundHotSpots = SetHotSpotFromTriggerText(sText, ref LineHotSpot, ref numLineHotspots, textPressAnyKey);
                    }
                    // In menu mode, entries are marked on every row drawn, while the trigger text
                    // itself is looked for only on the current row.
                    if (hotSpotMode == HotSpotMode.Menu)
                    {
                        if (r == TerminalRow)
                        {
                            foundHotSpots = SetHotSpotFromTriggerText(sText, ref LineHotSpot, ref numLineHotspots, textMenuTrigger);
                        }
                        else
                        {
                            // A menu entry is a digit or uppercase letter followed by '-', either
                            // at the start of the line or after a space. Segment 0 is the plain
                            // text before the first entry; each entry adds a keyed segment and a
                            // plain one. For now the keyed segment's strLength holds the entry's
                            // start offset; the backward pass below turns the offsets into lengths.
                            char[] cLine = sText.ToCharArray();
                            // Next free segment index; index 0 is the plain text before the first
                            // entry.
                            int lhsindex = 1;

                            // MENU Handler
                            // search for ' c-' (or at beginning of line).  c is a digit or an upper case letter.
                            int loc = 0;
                            while (loc + 1 < sText.Length)
                            {
                                loc = sText.IndexOf('-', loc + 1);
                                if (loc == -1)
                                {
                                    break;
                                }
                                // The entry character must start the line (a dash at index 1) or
                                // follow a space, and it must be a digit or an uppercase letter.
                                if (loc == 1 || cLine[loc - 2] == ' ')
                                {
                                    if (IsMenuCharacter(cLine[loc - 1]))
                                    {
                                        foundHotSpots = true;
                                        // On the first entry, plain segment 0 ends where that
                                        // entry starts.
                                        if (lhsindex == 1) LineHotSpot[0].strLength = loc - 1;
                                        LineHotSpot[lhsindex].key = cLine[loc - 1];
                                        LineHotSpot[lhsindex++].strLength = loc - 1;
                                        LineHotSpot[lhsindex++].key = '\0';
                                        numLineHotspots = lhsindex;
                                    }
                                }
                            }
                            // strip the trailing blanks
                            for (int i = sText.Length; lhsindex > 1;)
                            {
                                // Worked example: for "1-Edit 2-Run", the forward pass stores the
                                // entry starts 0 and 7. Walking back from the end, "2-Run" keeps
                                // length 5 with 0 trailing blanks. Then "1-Edit " becomes length 6
                                // and its following plain segment takes the 1 blank, while segment
                                // 0 keeps length 0.
                                lhsindex -= 2;
                                int blankstart = LineHotSpot[lhsindex].strLength;
                                int textLength = sText.Substring(blankstart, i - blankstart).TrimEnd().Length;
                                LineHotSpot[lhsindex].strLength = textLength;
                                LineHotSpot[lhsindex + 1].strLength = i - blankstart - textLength;
                                i = blankstart;
                            }
                        }
                    }
                }

                // draw the hot spot(s)    or simply print the line
                if (foundHotSpots)
                {
                    // lhsStart and strlength mark where each segment starts and ends in
                    // characters; x1 and x2 are its pixel extent from the start of the line.
                    int lhsStart = 0;
                    int strlength = 0;
                    float x1 = 0;
                    float x2 = 0;
                    for (int ohsindex = 0; ohsindex < numLineHotspots; ohsindex++)
                    {
                        strlength += LineHotSpot[ohsindex].strLength;
                        if (LineHotSpot[ohsindex].strLength > 0)
                        {

                            // The prefix up to the end of the segment is measured, not the segment
                            // alone, so positions match how the whole line lays out.
                            x2 = g.MeasureString(sText.Substring(0, strlength) + ".", fontTerminal).Width - cw;

                            // 09/13/2014 compute and save this hotspot
                            LineHotSpot[ohsindex].XLow = x + (int)x1;
                            LineHotSpot[ohsindex].XHigh = x + (int)x2;
                            LineHotSpot[ohsindex].YLow = y;
                            LineHotSpot[ohsindex].YHigh = y + TerminalCharHeight - 2;

                            // 09/13/2014 check whether this text is hot
                            //            -- that is, whether mouse is currently over it
                            bool thisTextIsHot = false;
                            if (LineHotSpot[ohsindex].key != '\0')
                            {
                                // Keyed segments go into the shared hotSpots list, and the mouse
                                // handlers work with indexes into that list.
                                hotSpots[numHotSpots++] = LineHotSpot[ohsindex];
                                thisTextIsHot = IsInHotSpot(numHotSpots - 1, hotSpotX, hotSpotY);
                            }

                            // 09/13/2014 draw the text
                            g.DrawString(sText.Substring(lhsStart, LineHotSpot[ohsindex].strLength), thisTextIsHot ? fontTerminalHover : fontTerminal,
                                LineHotSpot[ohsindex].key == '\0' ? RedTextBrush : thisTextIsHot ? hotSpotBrush : whiteBrush,
                                new PointF(x - 2 + x1, y));
                            x1 = x2;
                        }
                        // Zero-length segments are not drawn but still advance lhsStart.
                        lhsStart = strlength;
                    }
                }
                else 
                {
                    g.DrawString(sText, fontTerminal, RedTextBrush, TextPt1);
                }
            }
            whiteBrush.Dispose(); hotSpotBrush.Dispose(); RedTextBrush.Dispose();
        }

        // returns true and sets lineHotSpot/numLineHotspots if found
        private bool SetHotSpotFromTriggerText(string s, ref HotSpot[] lineHotSpot, ref int numLineHotspots, string[] triggerText)
        {
            // Produces three segments: the plain text before the trigger, the trigger itself keyed
            // to '0', and the plain text after it, so a click on the trigger sends '0'. For "Press
            // any key to continue." at column 4 of a 30-character line the lengths are 4, 26 and
            // 0.
            int done;
            int length = 0;
            done = GetTriggerTextLoc(s, triggerText, ref length);
            if (done != -1)
            {
                lineHotSpot[0].key = '\0';
                lineHotSpot[0].strLength = done;
                lineHotSpot[1].key = '0';
                lineHotSpot[1].strLength = length;
                lineHotSpot[2].key = '\0';
                lineHotSpot[2].strLength = s.Length - (done + length);
                numLineHotspots = 3;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the index of the first trigger in the list that occurs in s and sets length to
        /// that trigger's length; it returns -1 and length 0 when none occurs. When several occur,
        /// the order of the array decides.
        /// </summary>
        private int GetTriggerTextLoc (string s, string[] triggerText, ref int length)
        {
            int loc;
            for (int i = 0; i < triggerText.Length; i++)
            {
                loc = s.IndexOf(triggerText[i]);
                if (loc != -1)
                {
                    length = triggerText[i].Length;
                    return loc;
                }
            }
            length = 0;
            return -1;
        }

        /// <summary>
        /// Trigger strings in several languages; the first one found on the current line selects
        /// the hot spot mode.
        /// </summary>
        private string[] textMenuTrigger = new string[] { "0 for previous menu", "0 pour menu précédent", "0 für vorheriges Menü" };
        private string[] textPressAnyKey = new string[] { "Press any key to continue.", "Appuyer une touche pour continuer.", "Weiter mit belieb. Taste" };

        /// <summary>
        /// Menu entry keys are ASCII digits and uppercase ASCII letters only.
        /// </summary>
        private bool IsMenuCharacter(char c)
        {
            return (c >= '0' && c <= '9') ||
                (c >= 'A' && c <= 'Z');
        }
        /// <summary>
        /// Invalidates both the panel and the control, and only while Showing.
        /// </summary>
        public void Repaint()
        {
            if (Showing)
            {
                dbpnlPlaceHolder.Invalidate();
  
                Invalidate();
            }
        }

        private void LiteTerminal_Enter(object sender, EventArgs e)
        {
            Repaint();
        }
        private void LiteTerminal_Leave(object sender, EventArgs e)
        {
            Repaint();
        }
        private delegate void Delegate_DataReceived(object sender, SerialDataReceivedEventArgs e);
        /// <summary>
        /// SerialPort raises this event on a worker thread. Invoke blocks that thread until the UI
        /// thread has processed the bytes, so the buffer and bitmap are only touched on the UI
        /// thread. Only SerialData.Chars events are handled.
        /// </summary>
        private void spCommPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            if (this.InvokeRequired)
	        {
                this.Invoke(new Delegate_DataReceived(spCommPort_DataReceived), new Object[] { sender, e });
	        }
            else if (spCommPort.IsOpen && Showing)
            {
                if (e.EventType == SerialData.Chars)
                {
                    spCommPortOnComm(spCommPort);
                }

            }
        }
        /// <summary>
        /// Reads every waiting byte and applies it to the ring buffer, then classifies the current
        /// line for hot spots and invalidates the panel. The actual drawing happens in the next
        /// paint.
        /// </summary>
        private void spCommPortOnComm(SerialPort sp)
        {
            // Makes sure the bitmap and character metrics exist before the cursor helpers use
            // them.
            InitializeTerminalBuffer();
            Graphics gLine = null;

            while (sp.BytesToRead > 0)
            {
                byte HI = (byte)sp.ReadByte();
                char InChar = (char)HI;

                // Kermit sees every byte first, and bytes it claims never reach the screen.
                if (kermit.Input(HI))
                {
                    /* Kermit characters are input directly within kermit object. */
                    continue;
                }

                // Inside an escape sequence, bytes are collected until an uppercase ASCII letter
                // ends it. Only clear screen "[2J" and home "[1;1H" have an effect, and any other
                // completed sequence is dropped. A sequence ending in a lowercase letter keeps
                // collecting.
                if (IsEscapeSequence)
                {
                    EscapeSequence += InChar;
                    if (HI >= (byte)'A' && HI <= (byte)'Z')
                    {
                        switch (EscapeSequence)
                        {
                            case "[2J":
                                {
                                    Clear();
                                    if (gLine != null)
                                    {
                                        gLine.Clear(colorTerminal);
                                    }
                                }
                                break;
                            case "[1;1H":
                                {
                                    TerminalRow = 0;
                                    TerminalColumn = 0;
                                }
                                break;
                        }
                        IsEscapeSequence = false;
                    }
                    continue;
                }

                switch (HI)
                {
                    // ASCII control bytes: 7 bell, 8 backspace (moves left without erasing), 10
                    // line feed, 13 carriage return and 27 start of an escape sequence. Every
                    // other byte is printed.
                    case 7:
                        {
                            SystemSounds.Beep.Play();
                        }
                        break;
                    case 8:
                        {
                            DrawCursor(false);
                            if (TerminalColumn > 0)
                            {
                                TerminalColumn--;
                            }
                            DrawCursor(true);
                        }
                        break;
                    case 10:
                        {
                            DrawCursor(false);
                            // Before leaving the line, it is checked for transfer-size markers.
                            // The number after "[$B:" sets a byte target and the number after
                            // "[$L:" sets a line target, each clearing the other; a line ending
                            // "[$B:20480" gives 20480. A marker that appears twice splits the line
                            // into three parts and is ignored.
                            string s = TerminalLine(TerminalRow);
                            // check for kermit protocol upload
                            if( s.Contains("[$B:"))
                            {
                                string[] arrUploadSize = s.Split(new string[] { "[$B:" }, StringSplitOptions.None);
                                if (arrUploadSize.Length == 2) {
                                    kermitBytesToTransfer = Misc.intVal(arrUploadSize[1]);
                                    kermitLinesToTransfer = 0;
                                }
                            }
                            if( s.Contains("[$L:"))
                            {
                                string[] arrUploadLines = s.Split(new string[] { "[$L:" }, StringSplitOptions.None);
                                if (arrUploadLines.Length == 2) {
                                    kermitLinesToTransfer = Misc.intVal(arrUploadLines[1]);
                                    kermitBytesToTransfer = 0;
                                }
                            }
                            // The row advances and wraps at MaxRows. Landing on the oldest row
                            // discards it by moving TerminalFirstRow on, which shifts every
                            // visible row and so needs a full redraw.
                            TerminalRow++;               // Next line now
                            ScreenRow++;
                            if (TerminalRow >= MaxRows)
                            {
                                TerminalRow = 0;
                            }
                            if (TerminalFirstRow == TerminalRow)
                            {
                                redraw = true;              // need a full redraw
                                TerminalFirstRow++;
                                if (TerminalFirstRow >= MaxRows)
                                {
                                    TerminalFirstRow = 0;
                                }
                            }
                            TerminalBufferCharsOnLine[TerminalRow] = 0;
                            // Count with wrap: first row 1 and current row 0 give 0 - 1 + 128 =
                            // 127, and adding the new row gives 128, a full buffer.
                            RowsInBuffer = TerminalRow - TerminalFirstRow;
                            if (RowsInBuffer < 0)
                            {
                                RowsInBuffer += MaxRows;
                            }
                            RowsInBuffer++;     // remember to count the blank row that we are going to create
                            // More rows than fit on screen means the view scrolls, so everything
                            // is redrawn.
                            if (RowsInBuffer > TerminalScreenRows)
                            {
                                redraw = true;
                            }
                            DrawCursor(true);
                        }
                        break;
                    case 13:
                        {
                            DrawCursor(false);
                            TerminalColumn = 0;
                            DrawCursor(true);
                        }
                        break;
                    case 27:
                        {
                            IsEscapeSequence = true;
                            EscapeSequence = "";
                        }
                        break;

                    default:
                        {
                            // Each byte is translated through ExtOldToNewMap. At the last column
                            // the column stops advancing, so further characters overwrite the
                            // final cell until a carriage return or line feed arrives.
                            TerminalBuffer[TerminalRow * MaxColumns + TerminalColumn] = (ExtOldToNewMap[HI] == 0) ? InChar : ExtOldToNewMap[HI];
                            if (TerminalColumn < MaxColumns - 1)
                            {
                                TerminalColumn++;
                                TerminalBufferCharsOnLine[TerminalRow] = Math.Max(TerminalBufferCharsOnLine[TerminalRow], TerminalColumn);
                            }

                            if (gLine != null)
                            {
                                PrintRow(gLine, TerminalRow);
                                DrawCursor(true);
                            }

                        }
                        break;
                }

            }


            if (gLine != null)
            {
                gLine.Dispose();
            }

            // The current row is classified after all input is read. Press-any-key text takes
            // priority over the menu trigger, which takes priority over a yes/no prompt.
            string s2 = TerminalLine(TerminalRow);
            HotSpotMode hsm = HotSpotMode.None;
            int loc = 0;
            if (GetTriggerTextLoc(s2, textPressAnyKey, ref loc) != -1)
            {
                hsm = HotSpotMode.PressAnyKey;
            }
            else if (GetTriggerTextLoc(s2, textMenuTrigger, ref loc) != -1)
            {
                hsm = HotSpotMode.Menu;
            }
            else
            {
                // Yes/no detection looks at the characters just before the cursor: '(' six back,
                // ')' two back and '?' one back. For "Save (y/n)?" on row 0 with the column at 11,
                // this gives indexYes 6 and indexNo 8.
                int i = TerminalRow * MaxColumns + TerminalColumn;
                if (i > 6 &&
                    TerminalBuffer[i - 1] == '?' &&
                     TerminalBuffer[i - 2] == ')' &&
                      TerminalBuffer[i - 6] == '(')
                {
                    hsm = HotSpotMode.YesNo;
                    indexYes = i - 5 - TerminalRow * MaxColumns;        // this logic is dependent on '(y/n)?' ending the line
                    indexNo = i - 3 - TerminalRow * MaxColumns;
                }
            }
            // A mode change changes how lines are segmented, so only then is a full redraw
            // requested.
            if (hotSpotMode != hsm)
            {
                hotSpotMode = hsm;
                redraw = true;
            }            

            dbpnlPlaceHolder.Invalidate();
        }

        /// <summary>
        /// Builds the visible text of row r from its stored length only.
        /// </summary>
        string TerminalLine(int r)
        {
             return new String(TerminalBuffer, r * MaxColumns, TerminalBufferCharsOnLine[r]);
        }

        /// <summary>
        /// Creates the bitmap only when none exists, the panel has a non-zero size and a font is
        /// set; otherwise painting returns early. Line height is the height of two lines minus one
        /// line, which cancels the padding MeasureString adds, and character width is "AA" minus
        /// "A". A 212 px panel with border 2 and 16 px lines fits 208 / 16 = 13 rows.
        /// </summary>
        private void InitializeTerminalBuffer()
        {
            if (bmpTerminalBuffer == null)
            {
                Size SaveClientSize = dbpnlPlaceHolder.ClientSize;
                if (SaveClientSize.Width != 0)
                {
                    SaveClientSize = dbpnlPlaceHolder.ClientSize;
                    if (SaveClientSize.Height != 0)
                        if (fontTerminal != null)
                        {

                            bmpTerminalBuffer = new Bitmap(dbpnlPlaceHolder.ClientSize.Width, dbpnlPlaceHolder.ClientSize.Height);

                            Graphics g = Graphics.FromImage(bmpTerminalBuffer);
                            TerminalCharHeight = (int)(g.MeasureString("A" + "\r\n" + "A", fontTerminal).Height - g.MeasureString("A", fontTerminal).Height);
                            TerminalCharWidth = g.MeasureString("AA", fontTerminal).Width - g.MeasureString("A", fontTerminal).Width;
                            TerminalScreenRows = (dbpnlPlaceHolder.ClientSize.Height - 2 * BorderSize) / TerminalCharHeight;
                            g.Clear(TerminalBackColor());
                            g.Dispose();
                        }
                }
            }

        }


        /// <summary>
        /// Keeps the panel at least as wide as the control, unless a wide line has already made it
        /// wider, and fills the height below its top. Each size change discards the bitmap and
        /// updates the scroll setting.
        /// </summary>
        private void LiteTerminal_SizeChanged(object sender, EventArgs e)
        {
            if (currentMaxTextPixelWidth < ClientSize.Width)
            {
                if (dbpnlPlaceHolder.Width != ClientSize.Width)
                {
                    dbpnlPlaceHolder.Width = ClientSize.Width;              // force a new bmp
                    RedoBmp();
                }
            }
            // At least 1 px, so the panel never gets zero height.
            int height = Math.Max(1, ClientSize.Height - dbpnlPlaceHolder.Top);
            if (dbpnlPlaceHolder.Height != height)
            {
                dbpnlPlaceHolder.Height = height;              // force a new bmp
                RedoBmp();
            }
            SetAutoScroll();
            if (redraw)
            {
                dbpnlPlaceHolder.Invalidate();
            }
        }

        /// <summary>
        /// Discards the bitmap and flags a full redraw. The next paint or receive rebuilds the
        /// bitmap at the current panel size and font.
        /// </summary>
        private void RedoBmp()
        {
            SetAutoScroll();
            cnt++;
            if (bmpTerminalBuffer != null)
            {
                bmpTerminalBuffer.Dispose();
                bmpTerminalBuffer = null;
            }
            redraw = true;
        }
        /// <summary>
        /// Scrollbars appear only when the panel is wider than the control.
        /// </summary>
        private void SetAutoScroll()
        {
            AutoScroll = dbpnlPlaceHolder.Width > ClientSize.Width;
        }

        private void LiteTerminal_ControlRemoved(object sender, ControlEventArgs e)
        {
            ;
        }

        private void MeasureCharacterRangesRegions(PaintEventArgs e)
        {
            
            RectangleF rectf;
            SizeF sizef = new SizeF();



            // Set up a string and a Font.
            String drawString = "aYype and Second ranges";
            Font drawFont = new Font("Tahoma", 8);

            // Set up character ranges to be measured: 0-4 and 10-15.
            CharacterRange[] characterRanges = { new CharacterRange(0, 5), new CharacterRange(10, 6) };

            // Set up the location where the string will be drawn.
            float x = 50.0F;
            float y = 50.0F;

            // Set up the rectangle for the StringFormat's layout rectangle.
            rectf = new RectangleF(x, y, 200, 200);

            // Set up a StringFormat class with its measurable character ranges set.
            StringFormat stringFormat = new StringFormat();
            stringFormat.SetMeasurableCharacterRanges(characterRanges);

            // Draw the string.
            e.Graphics.DrawString(drawString, drawFont, Brushes.Black, x, y, stringFormat);


            // Measure the string.
            sizef = e.Graphics.MeasureString(drawString, drawFont); 

            // Measure two ranges in the string.
            Region[] stringRegions = e.Graphics.MeasureCharacterRanges(drawString, drawFont, rectf, stringFormat);
            // Draw the bounds of the first measured character range.
            RectangleF regionRect = stringRegions[0].GetBounds(e.Graphics);
            e.Graphics.DrawRectangle(new Pen(Color.Red, 1), Rectangle.Round(regionRect)); 

            // Draw the bounds of the second measured character range.
            regionRect = stringRegions[1].GetBounds(e.Graphics);
            e.Graphics.DrawRectangle(new Pen(Color.Blue, 1), Rectangle.Round(regionRect));

            // Draw the bounds of the string.
            e.Graphics.DrawRectangle(new Pen(Color.Green, 1), x, y, sizef.Width, sizef.Height);
        }


        /// <summary>
        /// Redraws the whole bitmap on each paint: background, the rows that fit, then the cursor
        /// and the border, and finally copies the bitmap to the screen. hotSpots is rebuilt from
        /// zero here, so the mouse handlers see the layout of the last paint.
        /// </summary>
        private void dbpnlPlaceHolder_Paint(object sender, PaintEventArgs e)
        {

            int r;

            int screenRows;
            int row;

            InitializeTerminalBuffer();
            if (bmpTerminalBuffer == null)
            {
                return;
            }

            Graphics g = Graphics.FromImage(bmpTerminalBuffer);

            if (fontTerminal != null)
            {
                redraw = false;

                if (g != null)
                {
                    g.Clear(TerminalBackColor());
                    DrawFilledRectangleGradient(g, 0, 0, dbpnlPlaceHolder.Width, dbpnlPlaceHolder.Height, Color.White, colorTerminal);
                }
                // If every buffered row fits, drawing starts at the oldest row; otherwise it shows
                // the last TerminalScreenRows rows ending at TerminalRow. With TerminalRow 3 and
                // 10 screen rows the first drawn row is 3 - 10 + 1 + 128 = 122, running 122 to 127
                // and then 0 to 3.
                if (RowsInBuffer <= TerminalScreenRows)
                {
                    row = TerminalFirstRow;
                    screenRows = RowsInBuffer;
                }
                else
                {
                    row = TerminalRow - TerminalScreenRows + 1;
                    if (row < 0)
                    {
                        row += MaxRows;
                    }
                    screenRows = TerminalScreenRows;
                }
                r = row;

                numHotSpots = 0;
                // The null check ends the loop if PrintRow discarded the bitmap after widening the
                // panel.
                for (int screenRow = 0; screenRow < screenRows && bmpTerminalBuffer != null; screenRow++)
                {
                    ScreenRow = screenRow;
                    PrintRow(g, r);
                    r++;
                    if (r >= MaxRows)
                    {
                        r = 0;
                    }
                }
                // In both cases the last row drawn is TerminalRow, so ScreenRow now holds the
                // cursor's screen line.
                DrawCursor(true);
            }


            // Border
            Pen p = new Pen(Focused ? TerminalTextColor() : TerminalBackColor());
            // The border is drawn as BorderSize nested rectangles, in the text colour when focused
            // and in the background colour otherwise.
            for (int i = 0; i < BorderSize && bmpTerminalBuffer != null; i++)
            {
                g.DrawRectangle(p,
                    i, i, dbpnlPlaceHolder.Width - 1 - 2 * i, dbpnlPlaceHolder.Height - 1 - 2 * i);
            }
            p.Dispose();
            g.Dispose();

            if (bmpTerminalBuffer != null)
            {
                e.Graphics.DrawImageUnscaled(bmpTerminalBuffer, 0, 0);
            }
        }
        // Fill a rectangle with a linear gradient.
        private void DrawFilledRectangleGradient(Graphics g,
            int x, int y, int w, int h,
            Color color1, Color color2)
        {
            // The gradient rectangle reaches one pixel above and one below the filled area.
            Rectangle rect = new Rectangle(x, y - 1, w, h + 1);
            LinearGradientBrush linear_brush = new LinearGradientBrush(rect,
                color1, color2, LinearGradientMode.ForwardDiagonal);
            g.FillRectangle(linear_brush, x, y, w, h);
            linear_brush.Dispose();
        }
        /// <summary>
        /// Draws the underline cursor (show true) or erases it in the background colour (show
        /// false), in the lower fifth of the cell at TerminalColumn on line ScreenRow. The x offset
        /// is the width of column+1 'A's minus one 'A'; at column 3 that is the width of "AAAA"
        /// less that of "A".
        /// </summary>
        private void DrawCursor(bool show)
        {
            if( bmpTerminalBuffer != null)
            {
                if (TerminalColumn  <= MaxColumns)
                {
                    Brush b = new SolidBrush(show ? TerminalTextColor() : TerminalBackColor());
                    Graphics g = Graphics.FromImage(bmpTerminalBuffer);
                    float x, y;

                    SizeF szf = g.MeasureString(new String('A', TerminalColumn + 1), fontTerminal);
                    x = szf.Width - g.MeasureString("A", fontTerminal).Width;
                    y = ScreenRow * TerminalCharHeight + BorderSize;

                    g.FillRectangle(b, x, y + 0.8f * TerminalCharHeight, 0.8f * TerminalCharWidth - 1f, 0.2f * TerminalCharHeight - 1f);
                    b.Dispose();
                    g.Dispose();
                }
            }
        }

        /// <summary>
        /// Grey while the port is closed and black while it is open. It is also used for plain
        /// segment text and for the focused border.
        /// </summary>
        private Color TerminalTextColor()
        {
            if (!spCommPort.IsOpen)
            {
                return Color.Gray;
            }
            else
            {
                return Color.Black;
            }
        }

        /// <summary>
        /// Clicking the panel gives the control focus, so key presses reach LiteTerminal_KeyPress.
        /// </summary>
        private void dbpnlPlaceHolder_Click(object sender, EventArgs e)
        {
            Focus();
        }
        /// <summary>
        /// Every typed character is marked handled and sent to the port.
        /// </summary>
        private void LiteTerminal_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
            SendKey(e.KeyChar);
        }
        /// <summary>
        /// Sends nothing while the port is closed or a Kermit transfer is running, so typing cannot
        /// mix into the protocol traffic.
        /// </summary>
        private void SendKey(char KeyChar)
        {
            if (!spCommPort.IsOpen)
            {
                return;
            }
            if (spCommPort.IsOpen && !kermitTransferActive)
            {
                serialPortHelper.Write(KeyChar.ToString());
            }
        }

        private void SendString(string s)
        {
            if (spCommPort.IsOpen && !kermitTransferActive)
            {
                serialPortHelper.Write(s);
            }
        }
        /// <summary>
        /// Kermit status callback. It stores the status text, opens or closes the popup when the
        /// active state flips, hides the progress bar once the transfer is inactive, and repaints
        /// the popup. When the transfer ends the abort timer is stopped, so a pending Cancel no
        /// longer fires.
        /// </summary>
        public void KermitTransfer(Object sender, KermitTransferEventArgs e)
        {
            kermitStatus = e.Status;
            if (kermitTransferActive != kermit.active)
            {
                // Kermit Transfer State Changed
                if (kermit.active)
                {
                    OpenPopUp();
                }
                else
                {
                    tmrAbort.Enabled = false;
                    ClosePopUp();
                }
            }
            kermitTransferActive = kermit.active;
            if (!kermitTransferActive)
            {
                fancyProgressBar1.Visible = false;
                fancyProgressBar1.Start();
            }
            dbpnlKermitStatus.Invalidate();
        }
        /// <summary>
        /// Progress is the reported count divided by the target: 2500 of 10000 bytes gives 0.25.
        /// The byte target is checked before the line target. With no target, the value -1 hides
        /// the bar and also tells the popup paint not to place it.
        /// </summary>
        public void KermitBytesTransfered(Object sender, KermitBytesTransferedEventArgs e)
        {
            kermitBytesTransfered = e.Bytes;
            kermitLinesTransfered = e.Lines;
            if (kermitBytesToTransfer > 0)
            {
                fancyProgressBar1.Value = (float)kermitBytesTransfered / kermitBytesToTransfer;
                fancyProgressBar1.Visible = true;
            }
            else if (kermitLinesToTransfer > 0)
            {
                fancyProgressBar1.Value = (float)kermitLinesTransfered / kermitLinesToTransfer;
                fancyProgressBar1.Visible = true;
            }
            else
            {
                fancyProgressBar1.Value = -1f;
                fancyProgressBar1.Visible = false;
            }
        }
    
        char[] ExtOldToNewMap;
        char[] ExtNewToOldMap;
        /// <summary>
        /// Byte-to-character table used for display. It starts as an identity map, so unlisted
        /// bytes show as the character with the same code, and the entries below replace selected
        /// bytes from 128 upward.
        /// </summary>
        private void InitExtMap()
        {
            ExtOldToNewMap = new char[256];
            for (int i = 0; i < 256; i++)
            {
                ExtOldToNewMap[i] = (char)i;
            }
            // Convert CP437 to Unicode characters.
            // http://en.wikipedia.org/wiki/Code_page_437#Character_set
            ExtOldToNewMap[128] = 'Ç';
            ExtOldToNewMap[129] = 'ü';
            ExtOldToNewMap[130] = 'é';
            ExtOldToNewMap[131] = 'â';
            ExtOldToNewMap[132] = 'ä';
            ExtOldToNewMap[133] = 'à';
            ExtOldToNewMap[134] = 'å';
            ExtOldToNewMap[135] = 'ç';
            ExtOldToNewMap[136] = 'ê';
            ExtOldToNewMap[137] = 'ë';
            ExtOldToNewMap[138] = 'è';
            ExtOldToNewMap[139] = 'ï';
            ExtOldToNewMap[140] = 'î';
            ExtOldToNewMap[141] = 'ì';
            ExtOldToNewMap[142] = 'Ä';
            ExtOldToNewMap[143] = 'Å';
            ExtOldToNewMap[144] = 'É';
            ExtOldToNewMap[145] = 'æ';
            ExtOldToNewMap[146] = 'Æ';
            ExtOldToNewMap[147] = 'ô';
            ExtOldToNewMap[148] = 'ö';
            ExtOldToNewMap[149] = 'ò';
            ExtOldToNewMap[150] = 'û';
            ExtOldToNewMap[151] = 'ù';
            ExtOldToNewMap[152] = 'ÿ';
            ExtOldToNewMap[153] = 'Ö';
            ExtOldToNewMap[154] = 'Ü';

            // Convert CP437 to Unicode characters.
            // http://en.wikipedia.org/wiki/Code_page_437#Character_set
            ExtOldToNewMap[160] = 'á';
            ExtOldToNewMap[161] = 'í';
            ExtOldToNewMap[162] = 'ó';
            ExtOldToNewMap[163] = 'ú';
            ExtOldToNewMap[164] = 'ñ';
            ExtOldToNewMap[165] = 'Ñ';
            ExtOldToNewMap[170] = 'Ø';
            ExtOldToNewMap[171] = 'ø';

            ExtOldToNewMap[248] = '°';

            // Reverse lookup, indexed by character value. Every mapped character must be below 256
            // to fit. Bytes not converted above keep their own value, so a converted character
            // can also be its own byte (e.g. 'ú' is byte 163 and 250); then the later byte wins.
            ExtNewToOldMap = new char[256];
            for (int i = 0; i < 256; i++)
            {
                if (ExtOldToNewMap[i] != '\0')
                {
                    ExtNewToOldMap[ExtOldToNewMap[i]] = (char)i;
                }
            }
        }

        /// <summary>
        /// Records the mouse position for PrintRow's hover test and finds the first hot spot under
        /// the pointer. A change of hot spot triggers a repaint so the underline and colour follow
        /// the mouse.
        /// </summary>
        private void dbpnlPlaceHolder_MouseMove(object sender, MouseEventArgs e)
        {
            int hsi = -1;
            hotSpotX = e.X;
            hotSpotY = e.Y;
            for (int i = 0; i < numHotSpots; i++)
            {
                if (IsInHotSpot(i, e.X, e.Y))
                {
                    hsi = i;
                    break;
                }
            }
            if (hotSpotIndex != hsi)
            {
                hotSpotIndex = hsi;
                redraw = true;
                dbpnlPlaceHolder.Invalidate();
            }
        }
        /// <summary>
        /// The bounds are inclusive on all four sides.
        /// </summary>
        private bool IsInHotSpot(int i, int X, int Y)
        {
            return X >= hotSpots[i].XLow && X <= hotSpots[i].XHigh && Y >= hotSpots[i].YLow && Y <= hotSpots[i].YHigh;
        }

        /// <summary>
        /// Remembers which hot spot, if any, the press started on.
        /// </summary>
        private void dbpnlPlaceHolder_MouseDown(object sender, MouseEventArgs e)
        {
            hotSpotDownIndex = hotSpotIndex;
        }

        /// <summary>
        /// A click sends the hot spot's key only when the press and the release land on the same
        /// hot spot, so dragging off it cancels the click.
        /// </summary>
        private void dbpnlPlaceHolder_MouseUp(object sender, MouseEventArgs e)
        {
            if (hotSpotDownIndex == hotSpotIndex && hotSpotIndex != -1)
            {
                SendKey(hotSpots[hotSpotIndex].key);
            }
        }
        /// <summary>
        /// One segment of a line. Key '\0' marks plain text, and strLength is its length in
        /// characters during layout. The bounds, in panel pixels, are filled in when the segment is
        /// drawn.
        /// </summary>
        public struct HotSpot
        {
            public int XLow;
            public int XHigh;
            public int YLow;
            public int YHigh;
            public char key;
            public int strLength;

        }

        /// <summary>
        /// Rebuilt on each paint. hotSpotX and hotSpotY hold the last mouse position (-1 before any
        /// move), hotSpotIndex is the spot under the mouse and hotSpotDownIndex the spot where the
        /// press started; -1 means none.
        /// </summary>
        HotSpot[] hotSpots;
        int numHotSpots;
        int hotSpotX = -1;
        int hotSpotY = -1;
        int hotSpotIndex = -1;
        int hotSpotDownIndex = -1;
        /// <summary>
        /// Selects how the lines are segmented into hot spots during painting.
        /// </summary>
        enum HotSpotMode { None, Menu, PressAnyKey, YesNo };
        HotSpotMode hotSpotMode = HotSpotMode.None;
        /// <summary>
        /// Columns within TerminalRow of the yes and no letters of a "(y/n)?" prompt.
        /// </summary>
        int indexYes;
        int indexNo;

        private void toolStripMenuItemClearText_Click(object sender, EventArgs e)
        {
            Clear();
        }

        /// <summary>
        /// Sends a space, waits 200 ms on the UI thread, then sends "menu" followed by a carriage
        /// return. Both sends are dropped while the port is closed or a transfer is active.
        /// </summary>
        private void toolStripMenuItemTypeMenu_Click(object sender, EventArgs e)
        {
            SendString(" ");
            Thread.Sleep(200);
            SendString("menu" + '\r');
        }

        /// <summary>
        /// 27 is the ASCII escape byte.
        /// </summary>
        private void toolStripMenuItemTypeEsc_Click(object sender, EventArgs e)
        {
            SendKey((char)27);
        }

        /// <summary>
        /// Steps the size up by one within the limit, passes the new size to the host callback
        /// given to Open, then applies it.
        /// </summary>
        private void toolStripMenuItemTextSizePlus_Click(object sender, EventArgs e)
        {
            if (intTextFont < MaxTextSize)
            {
                intTextFont++;
                if (updateTerminalFontSize != null)
                {
                    updateTerminalFontSize(intTextFont);
                }
                SetFontSize(intTextFont);
            }
        }

        /// <summary>
        /// Mirror of the plus item, stopping at MinTextSize.
        /// </summary>
        private void toolStripMenuItemTextSizeMinus_Click(object sender, EventArgs e)
        {
            if (intTextFont > MinTextSize)
            {
                intTextFont--;
                if (updateTerminalFontSize != null)
                {
                    updateTerminalFontSize(intTextFont);
                }
                SetFontSize(intTextFont);
            }
        }
        /// <summary>
        /// With no active status, painting the popup hides it and cycles the port by closing it
        /// and reopening it once the close has finished.
        /// </summary>
        void dbpnlKermitStatus_Paint(object sender, PaintEventArgs e)
        {
            if (!showStatus)
            {
                dbpnlKermitStatus.Visible = false;
                fancyProgressBar1.Visible = false;
                buttonCancel.Visible = false;
                // When CloseLT returns false, the reopen runs directly here instead of from the
                // close callback. Either way Showing ends up true only if SafeOpen succeeded.
                if (!CloseLT(delegate() { Showing = !SafeOpen(); }))
                    Showing = !SafeOpen();
                return;
            }
            Graphics g = e.Graphics;

            // Same two-lines-minus-one measurement as the terminal, using the popup font; the
            // result is used to place the progress bar.
            KermitUploadCharHeight = (int)(g.MeasureString("A" + "\r\n" + "A", fontKermitUpload).Height - g.MeasureString("A", fontKermitUpload).Height);

            // The width is clamped to at least 50 px and at most the smaller of the terminal width
            // minus 8 and the background image width.
            int width = Math.Max(50, Math.Min(dbpnlPlaceHolder.Width - 8, bmpStatusBackground.Width));

            dbpnlKermitStatus.Width = width;

            // Centred horizontally. The popup is hidden while Left changes and shown again at the
            // end of this paint.
            int left = Math.Max(0, (dbpnlPlaceHolder.Width - dbpnlKermitStatus.Width) / 2);
            if (dbpnlKermitStatus.Left != left)
            {
                dbpnlKermitStatus.Visible = false;
                dbpnlKermitStatus.Left = left;
            }

            int height = dbpnlKermitStatus.Width;

            // A change of target width restarts the expand animation from the current width,
            // unless an animation is already running.
            if (popupTargetWidth != width || popupCurrentWidth != height)
            {
                popupTargetWidth = width;
                // Restart Animation
                if (!tmrKermitStatus.Enabled)
                {
                    popUpMode = PopUpMode.Expand;
                    popupWidthStart = popupCurrentWidth;
                    kermitStatusMoveStartTime = DateTime.Now;
                    tmrKermitStatus.Enabled = true;
                }
            }

            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();
            Rectangle r = dbpnlKermitStatus.ClientRectangle;
            // Clips the panel to the animated size by inflating its rectangle by half the
            // difference. With a 603 px panel and a current width of 50, (50 - 603) / 2 = -276 per
            // side, leaving 51 px. A current height of 200 on a 162 px panel inflates it by 19 and
            // clips nothing.
            r.Inflate((popupCurrentWidth - dbpnlKermitStatus.Width) / 2, (popupCurrentHeight - dbpnlKermitStatus.Height) / 2);
            gp.AddRectangle(r);
            dbpnlKermitStatus.Region = new Region(gp);

            int startx = 0;
            int starty = 0;


            g.Clear(Color.CornflowerBlue);

            // draw the background image
            int x1 = Math.Min(0, (dbpnlKermitStatus.Width - bmpStatusBackground.Width) / 2);
            Rectangle GetRectangle = new Rectangle(0, 0, bmpStatusBackground.Width, bmpStatusBackground.Height);
            g.DrawImage(bmpStatusBackground, x1, starty, GetRectangle, GraphicsUnit.Pixel);
            startx += 2;
            starty += 2;

            // draw a border around the status
            Brush brTextColor = Brushes.Black;
            Pen pen = Pens.Black;
            g.DrawRectangle(pen, r.Left, r.Top, r.Width - 1, r.Height - 1);

            // draw the session information
            g.DrawString(kermitStatus, fontKermitUpload, brTextColor, new Point(startx, 0));
            // Keeps the Cancel button centred horizontally.
            buttonCancel.Left = (dbpnlKermitStatus.Width - buttonCancel.Width) / 2;

            // The progress bar is half the usable width, centred, and placed 4.5 text lines below
            // the top. A width of 603 gives a 296 px bar starting at x 153.
            if (fancyProgressBar1.Value >= 0f)
            {
                int pbhalfwidth = (width - 10) / 2;
                int pbheight = KermitUploadCharHeight;

                startx = (width - pbhalfwidth) / 2;
                starty += (int)(KermitUploadCharHeight * 4.5f);
                fancyProgressBar1.Location = new Point(startx, starty);
                fancyProgressBar1.Width = pbhalfwidth;
                fancyProgressBar1.Height = pbheight;
            }
            else
            {
                fancyProgressBar1.Visible = false;
            }

            GraphicsUnit pxUnit = GraphicsUnit.Pixel;
            bmpStatusBackground.GetBounds(ref pxUnit);

            // Shown once laid out, which also undoes the hide done when Left changed.
            dbpnlKermitStatus.Visible = true;
        }

        /// <summary>
        /// The end position centres the popup vertically and is never above 0; the start position
        /// places it fully above the panel.
        /// </summary>
        private void SetKermitStatusTop()
        {
            kermitStatusTopEnd = Math.Max(0, (dbpnlPlaceHolder.Height - dbpnlKermitStatus.Height) / 2);
            kermitStatusTopStart = -dbpnlKermitStatus.Height;
        }

        /// <summary>
        /// Starts the slide-in: the popup begins 50 px wide and one popup height above the panel,
        /// with a 150 ms slide.
        /// </summary>
        private void OpenPopUp()
        {
            showStatus = true;
            SetKermitStatusTop();
            popUpMode = PopUpMode.Start;
            popupWidthStart = 50;
            popupRate = 150;
            kermitStatusMoveStartTime = DateTime.Now;
            tmrKermitStatus.Enabled = true;
            popupCurrentTop = kermitStatusTopStart;
            dbpnlKermitStatus.Top = popupCurrentTop;
            popupCurrentWidth = popupWidthStart;
            popupCurrentHeight = popupHeight;
            dbpnlKermitStatus.Visible = true;
        }

        /// <summary>
        /// Starts the 300 ms collapse; the timer shrinks the height and then hides the control.
        /// </summary>
        private void ClosePopUp()
        {
            popUpMode = PopUpMode.Close;
            popupRate = 300;
            kermitStatusMoveStartTime = DateTime.Now;
            tmrKermitStatus.Enabled = true;
        }


        /// <summary>
        /// Animation state shared by the paint handler and the timer. Sizes are in pixels,
        /// popupRate is milliseconds per phase and popupExpandRate is pixels per second.
        /// </summary>
        int popupTargetWidth = 50;
        int popupHeight = 200;
        int popupWidthStart = 50;
        float popupRate = 150.0f;
        PopUpMode popUpMode = PopUpMode.Start;
        enum PopUpMode { Start, Expand, Close, Reshow };
        int popupCurrentWidth = 50;
        int popupCurrentTop = 50;
        int popupCurrentHeight = 50;
        int popupExpandRate = 10000;


        /// <summary>
        /// Timer-driven phases. Start slides the popup down, Expand widens it, Close shrinks its
        /// height and then hides the control, and Reshow shows and focuses the control on the next
        /// tick. Each phase measures time since kermitStatusMoveStartTime.
        /// </summary>
        void tmrKermitStatus_Tick(object sender, EventArgs e)
        {
            TimeSpan t = DateTime.Now - kermitStatusMoveStartTime;
            float progress = (float)t.TotalMilliseconds / popupRate;
            switch (popUpMode)
            {
                case PopUpMode.Start:
                    {
                        if (progress >= 1f)
                        {
                            popupCurrentTop = kermitStatusTopEnd;
                            kermitStatusMoveStartTime = DateTime.Now;
                            popUpMode = PopUpMode.Expand;
                            popupRate = 750;
                        }
                        else
                        {
                            // Linear slide: halfway from -162 to 25 gives 0.5 * -162 + 0.5 * 25 =
                            // -68.5, which truncates to -68.
                            int newTop = (int)((1f - progress) * kermitStatusTopStart + progress * kermitStatusTopEnd);
                            popupCurrentTop = newTop;
                        }
                        dbpnlKermitStatus.Top = popupCurrentTop;
                    }
                    break;

                case PopUpMode.Expand:
                    {
                        // Expand does not use popupRate. The width grows by 10000 px per second
                        // from popupWidthStart, so going from 50 to 603 px takes about 55 ms,
                        // after which the timer stops.
                        progress = (float)t.TotalMilliseconds / 1000f;
                        int pw = (int)(popupWidthStart + progress * popupExpandRate);
                        if (pw >= popupTargetWidth)
                        {
                            popupCurrentWidth = popupTargetWidth;
                            tmrKermitStatus.Enabled = false;
                        }
                        else
                        {
                            popupCurrentWidth = pw;
                        }
                    }
                    break;
                case PopUpMode.Close:
                    {
                        if (progress >= 1f)
                        {
                            popUpMode = PopUpMode.Reshow;
                            dbpnlKermitStatus.Visible = false;
                            showStatus = false;
                            // Hides the whole control; the next tick, in Reshow, shows it again
                            // and gives it focus.
                            Visible = false;
                            popUpMode = PopUpMode.Reshow;
                            return;
                    }
                    else
                    {
                        // The height shrinks linearly from popupHeight to a minimum of 1 px over
                        // popupRate milliseconds.
                        int ph = Math.Max(1, (int)((1f - progress) * popupHeight));
                        popupCurrentHeight = ph;
                    }
                }
                break;
                case PopUpMode.Reshow:
                    {
                        tmrKermitStatus.Enabled = false;
                        Visible = true;
                        Focus();
                        return;
                    }
            }
            dbpnlKermitStatus.Invalidate();
        }

        /// <summary>
        /// While the popup is visible, a resize recentres it vertically. During the slide-in it is
        /// left alone, and the slide continues toward the updated end position.
        /// </summary>
        private void dbpnlPlaceHolder_Resize(object sender, EventArgs e)
        {
            if (dbpnlKermitStatus.Visible)
            {
                SetKermitStatusTop();
                if (!tmrKermitStatus.Enabled || popUpMode != PopUpMode.Start)
                {
                    dbpnlKermitStatus.Top = kermitStatusTopEnd;
                }
            }
        }
        /// <summary>
        /// System.Timers.Timer fires on a thread-pool thread, so the handler re-enters on the UI
        /// thread before closing Kermit.
        /// </summary>
        private void tmrAbort_Elapsed(object source, ElapsedEventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Delegate_ElapsedEvent(tmrAbort_Elapsed), new Object[] { source, e } );
            }
            else
            {
                kermit.Close();
            }
        }
        private delegate void Delegate_ElapsedEvent(object sender, ElapsedEventArgs e);

        /// <summary>
        /// Asks Kermit to abort and arms a one-shot 1 s timer that force-closes it; KermitTransfer
        /// disables the timer if the transfer ends first.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            kermit.Abort();
            tmrAbort.AutoReset = false;
            tmrAbort.Interval = 1000; // 1 sec
            tmrAbort.Enabled = true;
        }

        private void fancyProgressBar1_KeyPress(object sender, KeyPressEventArgs e)
        {
            MessageBox.Show("fancyProgressBar1_KeyPress");
        }

        /// <summary>
        /// Return is sent from here as the character with code Keys.Return, 13, a carriage return.
        /// Returning true marks the key as handled.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
            SendKey((char)(int)keyData);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void spCommPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            ushort CRCtstdata = 0;
            for (int i = 0; i < 17; i++)
            {
                kermit.calc_crc(CRCtstdata, 12);
                CRCtstdata += 0x1000;
            }
        }
    }
}	// namespace JalmeTix
