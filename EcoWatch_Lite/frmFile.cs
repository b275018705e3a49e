//#define useIndataV6
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using MiscLib;
using System.Text.RegularExpressions;
using System.Reflection;


namespace EcoWatch_Lite
{
    public partial class frmFile : Form
    {
        /// <summary>
        /// Not read by any method shown in this class.
        /// </summary>
        const int initialSize = 5000000;

        /// <summary>
        /// Holds the loaded recording. Every report, export and the file-info tab read its records
        /// and channels, so OpenPC6000File must load it before any of them runs.
        /// </summary>
        private PC6000File pc6000File;
        /// <summary>
        /// The constructor stores this reference. It is then passed by ref to both setup dialogs,
        /// so a dialog can replace this field, though the caller's own variable stays as it was.
        /// </summary>
        EcoWatchLiteParameters AllParameters;
        /// <summary>
        /// The template that every cleanup step uses as its source list, and that gives a new file
        /// its first selections. It is replaced by UpdateEcoWatchLiteDefaultParameters or
        /// SetDefaultParameters.
        /// </summary>
        EcoWatchLiteParameters DefaultParameters;
        /// <summary>
        /// Per-file selections. LoadFileParameter replaces this with what it reads from the .prm
        /// file beside the data file, and the file setup dialog writes it back there.
        /// </summary>
        EcoWatchLiteParameters FileParameters = new EcoWatchLiteParameters();
        /// <summary>
        /// Set only when the file setup dialog returns. It then points at the same object as
        /// FileParameters.
        /// </summary>
        EcoWatchLiteParameters ActiveFileParameters = new EcoWatchLiteParameters();
        string defaultParametersPath;
        EcoWatchLiteSettings ecoWatchLiteSettings;

        /// <summary>
        /// Built in OpenPC6000File from the data file's folder and base name with a ".prm"
        /// extension. LoadFileParameter needs it to be set first.
        /// </summary>
        string FileParametersPath;
        string FileDirPath;

        string path;

        /// <summary>
        /// Replaced in the constructor by the culture's list separator, and used by Append to join
        /// CSV fields.
        /// </summary>
        string delimiter = ",";

        /// <summary>
        /// One formatted string per record and grid column, date and time columns included.
        /// LoadMatrixData rebuilds it, and both the grid and the CSV export read it.
        /// </summary>
        string[,] matrixData;
        /// <summary>
        /// Only the numeric parameter columns, shifted left by dateTimeColumns. This is the block
        /// the Excel export writes as raw values.
        /// </summary>
        float[,] matrixDataNumbers;
        /// <summary>
        /// A single column of record timestamps. In Excel the date column and, when there is one,
        /// the separate time column are both filled from it, and only the number format differs.
        /// </summary>
        DateTime[,] matrixDataDateTime;

        /// <summary>
        /// For each numeric column, the most digits seen after the decimal mark. It becomes that
        /// column's Excel number format.
        /// </summary>
        int[] maxDigits;

        string dateFormat;
        string timeFormat;

        /// <summary>
        /// The names, units and joined "name units" arrays always have numCols entries. They are
        /// rebuilt on every LoadMatrixData call.
        /// </summary>
        string[] columnName;
        string[] columnUnits;
        string[] columnNameAndUnits;
        int numCols;
        /// <summary>
        /// Either 1, a combined date-time column or a time-only column, or 2, separate date and
        /// time columns. It is the offset between grid columns and numeric columns.
        /// </summary>
        int dateTimeColumns;

        /// <summary>
        /// Increased by one in dgvFile_RowsAdded each time a NewRowNeeded flag is consumed.
        /// </summary>
        int numberOfRows = 5000000;

        /// <summary>
        /// Returns the name given to the constructor, unchanged.
        /// </summary>
        public string Filename { get { return _filename; } }
        string _filename;


        public delegate void Delegate_UpdateEcoWatchLiteMenu();

        /// <summary>
        /// The ref modifiers only affect how the arguments arrive. Later assignments to the fields
        /// do not reach the caller's variables. fileLoadedOK reports whether OpenPC6000File
        /// succeeded, and the form is built either way.
        /// </summary>
        public frmFile(string filename, ref EcoWatchLiteParameters AllParameters , ref EcoWatchLiteParameters DefaultParameters , out bool fileLoadedOK, string defaultParametersPath, EcoWatchLiteSettings ecoWatchLiteSettings)
        {
            InitializeComponent();

            // Keeps the name exactly as passed. OpenPC6000File stores its own copy in path.
            _filename = filename;

            // Get the list separator used by current culture
            delimiter = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;

            this.ecoWatchLiteSettings = ecoWatchLiteSettings;

            this.AllParameters = AllParameters;

            this.DefaultParameters = DefaultParameters;

            this.defaultParametersPath = defaultParametersPath;

            pc6000File = new PC6000File();

            // The window caption comes from MiscLib's SmartPathName, not from the raw path.
            this.Text = MiscForm.SmartPathName(filename);

            this.WindowState = FormWindowState.Maximized;

            this.Icon = new Icon(Icon, Icon.Size);

            // Must run last, because loading and building the report read the settings and
            // parameter fields assigned above.
            fileLoadedOK = OpenPC6000File(filename);
        }

        /// <summary>
        /// Loads the recording, works out the .prm path, loads the per-file parameters and shows
        /// the report. Each step depends on the one before it. It returns false, without touching
        /// the parameters or the grid, when LoadFile fails.
        /// </summary>
        bool OpenPC6000File(string path)
        {
            this.path = path;

            if (!pc6000File.LoadFile(path))
            {
                return false;
            }

            FileDirPath = Path.GetDirectoryName(path);

            // Set parameters file name
            FileParametersPath = FileDirPath + Path.DirectorySeparatorChar  +
                Path.GetFileNameWithoutExtension(path) + ".prm";

            thisFileParametersToolStripMenuItem.Enabled = true;
            thisFileParametersToolStripMenuItem.Text = "This file (" + Path.GetFileNameWithoutExtension(path) + ")...";

            // Must come after FileParametersPath is set and after pc6000File is loaded, because
            // the cleanup it ends with reads the file's channels.
            LoadFileParameter();

            SetEcoWatchLiteSettings(ecoWatchLiteSettings);

            // Shows the report with the template when the settings ask for defaults everywhere,
            // and otherwise with the per-file selections.
            ShowFileReport(ecoWatchLiteSettings.UseDefaultForAllParameters ? DefaultParameters : FileParameters, ecoWatchLiteSettings);

            return true;
        }

        /// <summary>
        /// Only replaces the stored settings. Nothing is redrawn until ShowFileReport runs again.
        /// </summary>
        public void SetEcoWatchLiteSettings(EcoWatchLiteSettings ecoWatchLiteSettings)
        {
            this.ecoWatchLiteSettings = ecoWatchLiteSettings;
        }

        /// <summary>
        /// Refreshes the file-info tab, then rebuilds the report grid. It formats every record into
        /// matrixData, sizes each column to its widest cell or header, and fills the cells one by
        /// one. A null parameters value means the per-file selections are used.
        /// </summary>
        public void ShowFileReport(EcoWatchLiteParameters parameters, EcoWatchLiteSettings ecoWatchLiteSettings)
        {
            this.ecoWatchLiteSettings = ecoWatchLiteSettings;

            pC6000Info1.Show(pc6000File,AllParameters, ecoWatchLiteSettings.FileInfoBackgroundColor.Color());

            Cursor.Current = Cursors.WaitCursor;

            DateTime start = System.DateTime.Now;
            int col;
            int row;

            EcoWatchLiteParameters reportParameters;

            // CleanUpFileParameters changes the object it is given. The Clone result goes to it,
            // not the object passed in or FileParameters itself.
            reportParameters = (parameters == null ? 
                ObjectCopier.Clone<EcoWatchLiteParameters>(FileParameters) :
                ObjectCopier.Clone<EcoWatchLiteParameters>(parameters));
            CleanUpFileParameters(reportParameters);

            LoadMatrixData(reportParameters);

            // numCols and NumRecords are only valid after LoadMatrixData, so the grid is sized
            // here and not before.
            dgvFile.ColumnCount = numCols;
            dgvFile.RowCount = pc6000File.NumRecords;

            // calculate the column width
            Graphics g = dgvFile.CreateGraphics();

            int[] colWidth = new int[numCols];

            for (row = 0; row < pc6000File.NumRecords; row++)
            {
                for (col = 0; col< numCols; col++)
                {
                    // The width is 16 pixels of padding plus the measured text width rounded to
                    // the nearest pixel. For example, a measured 41.3 becomes 41, giving 57.
                    int thisWidth = 16 + (int)(0.5f + g.MeasureString(matrixData[row, col], dgvFile.Font).Width);
                    colWidth[col] = Math.Max(colWidth[col], thisWidth);
                }
            }

            for (col = 0; col < numCols; col++)
            {
                // Headers take part in the maximum too, so a short-valued column is still wide
                // enough for its "name units" caption.
                int thisWidth = 16 + (int)(0.5f + g.MeasureString(columnNameAndUnits[col], dgvFile.Font).Width);
                colWidth[col] = Math.Max(colWidth[col], thisWidth);

                dgvFile.Columns[col].Width = colWidth[col];
            }
            // The Graphics came from CreateGraphics and is disposed once all measuring is done.
            g.Dispose();

            // Name it
            for (col = 0; col < numCols; col++)
            {
                dgvFile.Columns[col].Name = columnNameAndUnits[col];
                // Sorting is turned off, and AutoSizeMode None stops the grid from overriding the
                // computed widths.
                dgvFile.Columns[col].SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvFile.Columns[col].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgvFile.Columns[col].DefaultCellStyle.Alignment   = DataGridViewContentAlignment.TopRight;
            }

                // The background color is read once from the settings, then set on every cell's
                // own style.
                Color backColor = ecoWatchLiteSettings.DataBackgroundColor.Color();
            for (row = 0; row < pc6000File.NumRecords; row++)
            {
                for (col = 0; col < numCols; col++)
                {
                    dgvFile.Rows[row].Cells[col].Value = matrixData[row, col];
                    dgvFile.Rows[row].Cells[col].Style.BackColor = backColor;
                }
            }

            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Fills the matrices and column captions for a set of selected parameters.
        /// SelectedParams[0] picks the date or time layout, and each later entry becomes one
        /// numeric column. For each record it loads the channel values into the equation engine,
        /// then asks it for each selected parameter.
        /// </summary>
        void LoadMatrixData(EcoWatchLiteParameters reportParameters)
        {
            ParameterEquations peReport = new ParameterEquations();
            // A fresh engine is made on every call. Each record's values are pushed into it by
            // SetParamData.
            peReport.Init();

            int i,c;
            int matrixColIndex;

            // A Time first selection means no date is shown at all, whatever the separate-date
            // setting says.
            bool timeOnlyRow = reportParameters.SelectedParams[0] == (int)ParaType.Time;

            // Example: separate date and time on, and a date first selection, gives 2. Separate
            // off, or a Time first selection, gives 1.
            dateTimeColumns = ((ecoWatchLiteSettings.SeparateDateTime && !timeOnlyRow) ? 2 : 1);

            // Example: SelectedParams of length 4, one date entry plus three parameters, with
            // dateTimeColumns 2 gives 5 columns. Two are date and time, three are numeric.
            numCols = reportParameters.SelectedParams.Length - 1 + dateTimeColumns;

            matrixData = new string[pc6000File.NumRecords, numCols];
            matrixDataNumbers = new float[pc6000File.NumRecords, numCols-dateTimeColumns];

            // Has one column no matter how many date or time columns the grid shows.
            matrixDataDateTime = new DateTime[pc6000File.NumRecords, 1];

            maxDigits = new int[numCols - dateTimeColumns];

            timeFormat = GetTimeFormat();
            // For a time-only layout, grid column 0 is formatted with the time pattern. When the
            // date and time are separate, column 0 gets only the date pattern. Otherwise it gets
            // the combined date-time pattern.
            dateFormat =   timeOnlyRow      ? timeFormat :
                           ecoWatchLiteSettings.SeparateDateTime ? GetDateFormat(reportParameters.SelectedParams[0]) :
                                                       GetDateTimeFormat(reportParameters.SelectedParams[0]);

            for (i = 0; i < pc6000File.NumRecords; i++)
            {
                // Must come before any GetParam or GetFormattedParam for this record, because it
                // loads record i's channel values.
                SetParamData(peReport, i);

                DateTime thisDateTime = Misc.SixSeriesTimeStampToDateTime(pc6000File.DataRecords[i].TimeStamp);

                matrixDataDateTime[i, 0] = thisDateTime;

                for (c = 0; c < numCols; c++)
                {
                    // Maps a grid column to a SelectedParams index. With dateTimeColumns 2,
                    // columns 0, 1 and 2 map to -1, 0 and 1. Zero or below means a date or time
                    // column, and 1 upward are the data parameters.
                    matrixColIndex = c - dateTimeColumns + 1;

                    if (matrixColIndex <= 0)
                    {
                        switch (c)
                        {
                            // Column 0 always uses dateFormat, which in a time-only layout is the
                            // time pattern.
                            case 0:
                                matrixData[i, c] = thisDateTime.ToString(dateFormat);

                                break;
                            default:    // must be time
                                matrixData[i, c] = thisDateTime.ToString(timeFormat);

                                break;
                        }
                    }
                    else
                    {
                        int pName = reportParameters.SelectedParams[matrixColIndex];
                        string text;

                        // Numbers
                        matrixDataNumbers[i, c - dateTimeColumns] = peReport.GetParam(pName);

                        // Convert to string
                        text = ParamToText(peReport, reportParameters, matrixColIndex);

                        matrixData[i, c] = text;

                        // The decimal mark is searched as '.' and then ','. For example, "12.345"
                        // has its mark at index 2 and a length of 6, giving 6 - 2 - 1 = 3 digits.
                        // Text with neither mark leaves the column's maximum unchanged.
                        int indexOfDecimalPoint = text.IndexOf('.');
                        if (indexOfDecimalPoint == -1)
                        {
                            indexOfDecimalPoint = text.IndexOf(',');
                        }

                        if (indexOfDecimalPoint >= 0)
                        {
                            int numDigits = text.Length - indexOfDecimalPoint - 1;
                            maxDigits[c - dateTimeColumns] = Math.Max(maxDigits[c - dateTimeColumns], numDigits);
                        }
                    }
                }
            }

            // create the columnName strings
            columnName = new string[numCols];
            columnUnits = new string[numCols];
            columnNameAndUnits = new string[numCols];

            for (c = 0; c < numCols; c++)
            {
                matrixColIndex = c - dateTimeColumns + 1;

                int idx;
                if (matrixColIndex <= 0)
                {
                    // The first selection gives the date or time caption. The Time parameter's own
                    // name and units are looked up separately for the time part.
                    idx = reportParameters.ParaList.ParaIndex(reportParameters.SelectedParams[0]);
                    string name = reportParameters.ParaList.Items[idx].Name();
                    string units = reportParameters.ParaList.Items[idx].Units();

                    // Extract time parameter caption and units
                    idx = reportParameters.ParaList.ParaIndex(ParaType.Time);
                    string timeName = reportParameters.ParaList.Items[idx].Name();
                    string timeUnits = reportParameters.ParaList.Items[idx].Units();

                    // In a combined date-time column the two captions are joined, such as a date
                    // name followed by the time name, and the units are joined the same way.
                    if (dateTimeColumns == 1 && !timeOnlyRow)
                    {
                        columnName[c] = name + " " + timeName;
                        columnUnits[c] = units + " " + timeUnits;

                    }
                    else
                    {
                        // This branch serves both the time-only layout, where column 0's own name
                        // is the Time name, and separate columns, where column 1 takes the Time
                        // name.
                        if (c == 0)
                        {
                            columnName[c] = name;
                            columnUnits[c] = units;
                        }
                        else
                        {
                            columnName[c] = timeName;
                            columnUnits[c] = timeUnits;
                        }
                    }
                }
                else
                {
                    idx = reportParameters.ParaList.ParaIndex(reportParameters.SelectedParams[matrixColIndex]);
                    columnName[c] = reportParameters.ParaList.Items[idx].Name();
                    columnUnits[c] = reportParameters.ParaList.Items[idx].Units();
                }

                // The joined caption is what the grid headers and the Excel header row show. The
                // CSV writes names and units as two separate rows.
                columnNameAndUnits[c] = columnName[c] + " " + columnUnits[c];
            }
        }

        private string GetDateTimeFormat(int parameter)
        {
            // Example: a DateMDY first selection with four-digit years gives "MM/dd/yyyy
            // HH:mm:ss".
            return this.GetDateFormat(parameter) + " " + this.GetTimeFormat();
        }

        private string GetTimeFormat()
        {
            // A 24-hour clock, with seconds, is used in every layout.
            return "HH:mm:ss";
        }

        /// <summary>
        /// The DateDMY case returns day-first and the DateMDY case returns month-first. Any other
        /// parameter gives an empty string, which leaves DateTime.ToString in its general format.
        /// </summary>
        private string GetDateFormat(int parameter)
        {
            switch (parameter)
            {
                case (int)ParaType.DateDMY:
                    return ecoWatchLiteSettings.FourDigitYear ? "dd/MM/yyyy" : "dd/MM/yy";

                case (int)ParaType.DateMDY:
                    return ecoWatchLiteSettings.FourDigitYear ? "MM/dd/yyyy" : "MM/dd/yy";

                // DateYMD puts the year first. In all three cases FourDigitYear picks "yyyy" over
                // "yy". In DateTime.ToString the "/" is replaced by the current culture's date
                // separator.
                case (int)ParaType.DateYMD:
                    return ecoWatchLiteSettings.FourDigitYear ? "yyyy/MM/dd" : "yy/MM/dd";

                default:
                    break;
            }
            return "";
        }

        /// <summary>
        /// Here c is an index into SelectedParams, not a grid column. The caller passes
        /// matrixColIndex, which is already shifted by dateTimeColumns.
        /// </summary>
        string ParamToText(ParameterEquations peReport, EcoWatchLiteParameters parameters, int c)
        {
            return peReport.GetFormattedParam(parameters.SelectedParams[c]);
        }

        private void dgvFile_NewRowNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // Sets a flag that the next RowsAdded event consumes.
            newRowNeeded = true;
        }

        private void dgvFile_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // Counts a row only when NewRowNeeded came first. Rows added in code, such as through
            // RowCount in ShowFileReport, do not raise the flag.
            if (newRowNeeded)
            {
                newRowNeeded = false;
                numberOfRows++;
            }
        }

        /// <summary>
        /// Reads the per-file selections from the .prm file. A result whose ParaList has fewer than
        /// two items is treated as having no saved selections. In that case the template's selected
        /// and available arrays are copied in before the usual cleanup.
        /// </summary>
        void LoadFileParameter()
        {
            FileParameters = new EcoWatchLiteParameters();

            FileParameters = ObjectCopier.LoadFromFile<EcoWatchLiteParameters>(FileParameters, FileParametersPath);

            // Only the two index arrays are taken from the template here. The loaded ParaList
            // stays as it is, and the cleanup below rebuilds its entries from the template and the
            // file's channels.
            bool needToCopyDefaultToFile = FileParameters.ParaList.Items.Length < 2;

            if (needToCopyDefaultToFile)
            {
                // The arrays are resized first so the following Array.Copy calls have room for
                // every template entry.
                Array.Resize(ref FileParameters.SelectedParams, DefaultParameters.SelectedParams.Length);
                Array.Resize(ref FileParameters.AvailableParams, DefaultParameters.AvailableParams.Length);

                Array.Copy(DefaultParameters.SelectedParams,   FileParameters.SelectedParams, DefaultParameters.SelectedParams.Length);
                Array.Copy(DefaultParameters.AvailableParams,  FileParameters.AvailableParams, DefaultParameters.AvailableParams.Length);
            }

            CleanUpFileParameters(FileParameters);
        }

        /// <summary>
        /// Aligns a parameter set with this recording. It removes entries the template lacks, adds
        /// a "???" placeholder entry for each channel's sensor code, and then enables only Time and
        /// the channels actually present. The final call removes selections that no longer apply.
        /// </summary>
        void CleanUpFileParameters(EcoWatchLiteParameters parameters)
        {
            // Delete all parameters that are not in the master list
            parameters.CleanFromSource(DefaultParameters);

            // Special handling for '?' entries, in case this is 
            // file using new sensors that are not in the master list. 
            // These new entries become user parameters and ? added to the list
            for (int k = 0; k < pc6000File.ChannelRecords.Length; k++)
            {
                int sen = pc6000File.ChannelRecords[k].Sen;
                // The placeholder name joins "???" and the code, so sensor 27 becomes "???27".
                parameters.ParaList.EnterPara(sen,sen,sen, "???" + sen.ToString(), "", 3, true);
            }

            // Disable all
            parameters.ParaList.DisableAll();

            // Special case - time
            parameters.ParaList.Enable((int)ParaType.Time);

            // ADD CHANNELS FROM FILE TO THE AVAILABLE LIST
            for (int k = 0; k < pc6000File.ChannelRecords.Length; k++)
            {
                parameters.ParaList.Enable(pc6000File.ChannelRecords[k].Sen);
            }

            parameters.CleanSelectedAndAvailableParams();
        }

        /// <summary>
        /// The dialog edits a Clone of the template. Only the callback changes DefaultParameters,
        /// so a cancelled dialog leaves it as it was.
        /// </summary>
        private void defaultParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EcoWatchLiteSetupParameters f = new EcoWatchLiteSetupParameters(ObjectCopier.Clone<EcoWatchLiteParameters>(DefaultParameters), 
                "My template", new EcoWatchLiteSetupParameters.Delegate_UpdateEcoWatchLiteParameters(UpdateEcoWatchLiteDefaultParameters), ref AllParameters);
            f.ShowDialog();
        }

        /// <summary>
        /// Replaces the template and writes it to the defaults file. The open report is not rebuilt
        /// here.
        /// </summary>
        void UpdateEcoWatchLiteDefaultParameters(EcoWatchLiteParameters s)
        {
            DefaultParameters = s;
            ObjectCopier.SaveToFile<EcoWatchLiteParameters>(DefaultParameters, defaultParametersPath);
        }

        /// <summary>
        /// Replaces the template without saving it. It is used when the template changes outside
        /// this form.
        /// </summary>
        public void SetDefaultParameters(EcoWatchLiteParameters s)
        {
            DefaultParameters = s;
        }

       

        private void thisFileParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            EditFileParameters();
        }

        /// <summary>
        /// The dialog is titled with the data file's base name and edits a Clone of FileParameters.
        /// The callback below applies and saves the result.
        /// </summary>
        public void EditFileParameters()
        {
            EcoWatchLiteSetupParameters f = new EcoWatchLiteSetupParameters(ObjectCopier.Clone<EcoWatchLiteParameters>(FileParameters), 
                Path.GetFileNameWithoutExtension(path), new EcoWatchLiteSetupParameters.Delegate_UpdateEcoWatchLiteParameters(UpdateEcoWatchLiteFileParameters), ref AllParameters);
            f.ShowDialog();
        }

        void UpdateEcoWatchLiteFileParameters(EcoWatchLiteParameters s)
        {
            // The new selections are stored, saved beside the data file as .prm, and then shown at
            // once.
            FileParameters = s;
            ActiveFileParameters = FileParameters;
            ObjectCopier.SaveToFile<EcoWatchLiteParameters>(FileParameters, FileParametersPath);
            ShowFileReport(FileParameters, ecoWatchLiteSettings);
        }



        // Save file

        private bool newRowNeeded;

        // CSV
        public void ExportCSV(EcoWatchLiteParameters parameters, ref EcoWatchLiteSettings ecoWatchLiteSettings)
        {
            string ext = "csv";
            string filename;
            bool separateDateTime;
            using (PC6000SaveFileDialogControl saveFileDialog1 = new PC6000SaveFileDialogControl())
            {
                saveFileDialog1.FileDlgShowRecentFolders = true;
                saveFileDialog1.FileDlgCheckFileExists = false;
                // The check box starts from this form's SeparateDateTime setting.
                saveFileDialog1.FileDlgCheckBox1Checked = ecoWatchLiteSettings.SeparateDateTime;
                saveFileDialog1.RecentFolders = ecoWatchLiteSettings.RecentFolders;

                saveFileDialog1.FileDlgInitialDirectory = FileDirPath;
                saveFileDialog1.FileDlgFileName = Path.GetFileNameWithoutExtension(path);
                // Set filter for file extension and default file extension 
                saveFileDialog1.FileDlgFilter = String.Format("{0} files (*.{0})|*.{0}", ext);
                saveFileDialog1.FileDlgFilterIndex = 1;

                if (saveFileDialog1.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                filename = saveFileDialog1.MSDialog.FileName;

                ecoWatchLiteSettings.RecentFolders = saveFileDialog1.RecentFolders;
                // The check box decides the date/time columns of this export only.
                separateDateTime = this.ecoWatchLiteSettings.SeparateDateTime;
                this.ecoWatchLiteSettings.SeparateDateTime = saveFileDialog1.FileDlgCheckBox1Checked;
            }

            {
                EcoWatchLiteParameters reportParameters = 
                    (parameters == null ? ObjectCopier.Clone<EcoWatchLiteParameters>(FileParameters) :
                                          ObjectCopier.Clone<EcoWatchLiteParameters>(parameters));
                CleanUpFileParameters(reportParameters);
                // This rebuilds the shared matrices, captions and dateTimeColumns for the export
                // layout. Those fields keep this layout until the next LoadMatrixData call, and
                // the grid itself is not redrawn.
                LoadMatrixData(reportParameters);
                this.ecoWatchLiteSettings.SeparateDateTime = separateDateTime;

                int row;
                int col;

                // An existing file at this path is overwritten. The finally block below closes the
                // writer even when a write fails.
                StreamWriter sw = new StreamWriter(filename);
                try
                {
                    // Write header

                    string s = "";
                    // Every header field is quoted, so the buffer is never empty after the first
                    // Append.
                    for (col = 0; col < numCols; col++)
                    {
                        Append(ref s, Quote(columnName[col]));
                    }
                    sw.WriteLine(s);

                    s = "";
                    for (col = 0; col < numCols; col++)
                    {
                        Append(ref s, Quote(columnUnits[col]));
                    }
                    sw.WriteLine(s);

                    for (row = 0; row < pc6000File.NumRecords; row++)
                    {
                        s = "";
                        for (col = 0; col < numCols; col++)
                        {
                            // Only the date and time columns are quoted, and numeric text is
                            // written as it appears in the grid. For example, with a ',' separator
                            // a row reads "date","time",12.3,7.
                            Append(ref s, (col<dateTimeColumns) ? Quote(matrixData[row, col]) : matrixData[row, col]);
                        }
                        sw.WriteLine(s);
                    }
                }
                finally
                {
                    if (sw != null)
                    {
                        sw.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Fills an Excel workbook created from the template set in the settings. Header values go
        /// to named cells, and the whole report goes to a block starting at the cell named "data",
        /// styled from the template cells there. The workbook is then saved under a chosen name,
        /// with Excel left open for the user.
        /// </summary>
        public void ExportExcel(EcoWatchLiteParameters parameters, ref EcoWatchLiteSettings ecoWatchLiteSettings)
        {
            // Template file
            string templateFile = ecoWatchLiteSettings.ReportTemplatePath;

            // Nothing is exported, and no dialog is shown, when the template path does not point
            // to a file.
            if (!File.Exists(templateFile))
            {
                MessageBox.Show("Excel template file not set");
                return;
            }

            string ext = "xls";
            string filename;

            using (PC6000SaveFileDialogControl saveFileDialog1 = new PC6000SaveFileDialogControl())
            {
                saveFileDialog1.FileDlgShowRecentFolders = true;
                saveFileDialog1.FileDlgCheckFileExists = false;
                saveFileDialog1.RecentFolders = ecoWatchLiteSettings.RecentFolders;

                saveFileDialog1.FileDlgInitialDirectory = FileDirPath;
                saveFileDialog1.FileDlgFileName = Path.GetFileNameWithoutExtension(path) + ".xls";
                // Set filter for file extension and default file extension 
                saveFileDialog1.FileDlgFilter = String.Format("{0} files (*.{0})|*.{0}", ext);
                saveFileDialog1.FileDlgFilterIndex = 1;

                if (saveFileDialog1.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                filename = saveFileDialog1.MSDialog.FileName;

                ecoWatchLiteSettings.RecentFolders = saveFileDialog1.RecentFolders;
            }

            {
                EcoWatchLiteParameters reportParameters = 
                    parameters == null ? ObjectCopier.Clone<EcoWatchLiteParameters>(FileParameters) :
                                         ObjectCopier.Clone<EcoWatchLiteParameters>(parameters);
                CleanUpFileParameters(reportParameters);
                LoadMatrixData(reportParameters);

                Microsoft.Office.Interop.Excel.Application excel;
                excel = new Microsoft.Office.Interop.Excel.Application();
                excel.Visible = true;

                // Workbooks.Add with a file path creates a new workbook based on that file, so the
                // template itself is not changed.
                Microsoft.Office.Interop.Excel._Workbook workbook = excel.Workbooks.Add(templateFile); ;

                Microsoft.Office.Interop.Excel._Worksheet workSheet = (Microsoft.Office.Interop.Excel._Worksheet)workbook.ActiveSheet;

                excel.Visible = true;

                // Each defined name in the application is visited. Names that do not refer to a
                // range throw on RefersToRange and are skipped by the try block below.
                foreach (Microsoft.Office.Interop.Excel.Name excelName in workbook.Application.Names)
                {
                    bool ok = false;
                    try
                    {
                        Microsoft.Office.Interop.Excel.Range x = excelName.RefersToRange;
                        ok = true;
                    }
                    catch
                    {
                    }

                    if (ok)
                    {
                        Microsoft.Office.Interop.Excel.Range excelRange = excelName.RefersToRange;

                        // Matching ignores case. Each header name is filled and the loop moves on.
                        // Only "data" leaves the switch and reaches the block below, and any other
                        // name is ignored.
                        switch (excelName.Name.ToLower())
                        {
                            case "id":
                                excelRange.Value2 = pc6000File.Header.Serno;
                                continue;

                            case "sitename":
                                excelRange.Value2 = pc6000File.Header.Sitename;
                                continue;

                            case "fullfilename":
                                excelRange.Value2 = pc6000File.Path;
                                continue;

                            case "filename":
                                excelRange.Value2 = Path.GetFileName(pc6000File.Path);
                                continue;

                            case "revision":
                                // Example: Progver 312 is written as "3.12".
                                excelRange.Value2 = (pc6000File.Header.Progver / 100.0f).ToString("0.00");
                                continue;

                            case "model":
                                excelRange.Value2 = pc6000File.Header.Instr.ToString();
                                continue;

                            case "data":
                                break;

                            default:
                                continue;
                        }
                        {

                            int row;
                            int col;

                            // Only the top-left corner is used. A range that spans many cells
                            // still anchors the block at its first cell.
                            GetRange(excelRange, out row, out col, out int irow2, out int icol2);

                            // Zero comes back when the address could not be read, so the whole
                            // data block is skipped then.
                            if (row > 0 && col > 0)
                            {
                                // The block's styling comes from two template cells. The top-left
                                // cell gives the outline style and the header look, and the cell
                                // below it gives the look of the data cells.
                                var topLeftCell = workSheet.Range[RangeFromRC(row, col, row, col)];

                                Microsoft.Office.Interop.Excel.Border border = topLeftCell.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeTop];
                                Microsoft.Office.Interop.Excel.XlLineStyle lineStyle = (Microsoft.Office.Interop.Excel.XlLineStyle)border.LineStyle;
                                Microsoft.Office.Interop.Excel.XlBorderWeight borderWeight = (Microsoft.Office.Interop.Excel.XlBorderWeight)border.Weight;
                                Microsoft.Office.Interop.Excel.XlColorIndex borderColorIndex = (Microsoft.Office.Interop.Excel.XlColorIndex)border.ColorIndex;

                                Microsoft.Office.Interop.Excel.Range innerRange = workSheet.Range[RangeFromRC(row + 1, col, row + 1, col)];
                                excelRange = workSheet.Range[RangeFromRC(row, col, row, col + numCols - 1)];
                                // Assigning the string array fills the header row across numCols
                                // columns, starting at the named cell.
                                excelRange.Value2 = columnNameAndUnits;    // Set col names

                                if (pc6000File.NumRecords > 0)
                                {
                                    // Raw numbers go to the right of the date and time columns,
                                    // from the row below the header down to NumRecords rows below
                                    // it.
                                    excelRange = workSheet.Range[RangeFromRC(row + 1, col + dateTimeColumns, row + pc6000File.NumRecords, col + numCols - 1)];
                                    excelRange.Value2 = matrixDataNumbers;

                                    // Date
                                    string dateRange = RangeFromRC(row + 1, col, row + pc6000File.NumRecords, col);

                                    excelRange = workSheet.Range[dateRange];
                                    // Real DateTime values are written so Excel keeps them as
                                    // dates. NumberFormat then reuses the same pattern strings as
                                    // the grid.
                                    excelRange.Value2 = matrixDataDateTime;
                                    excelRange.NumberFormat = dateFormat;

                                    // Time (if separate date and time)
                                    if (dateTimeColumns > 1)
                                    {
                                        excelRange = workSheet.Range[RangeFromRC(row + 1, col + 1, row + pc6000File.NumRecords, col + 1)];
                                        excelRange.Value2 = matrixDataDateTime;
                                        excelRange.NumberFormat = timeFormat;
                                    }

                                    int colM;
                                    for (colM = 0; colM < numCols - dateTimeColumns; colM++)
                                    {
                                        excelRange = workSheet.Range[RangeFromRC(row + 1, col + dateTimeColumns + colM, row + pc6000File.NumRecords, col + dateTimeColumns + colM)];
                                        // Example: a column whose maximum is 3 digits gets
                                        // "0.000". A column that showed no decimal mark gets "0".
                                        excelRange.NumberFormat = maxDigits[colM] == 0 ? "0" : "0." + new string('0', maxDigits[colM]);
                                    }

                                    // After the loop colM equals numCols - dateTimeColumns, so the
                                    // last column here is col + numCols - 1. This range is the
                                    // whole data area below the header.
                                    excelRange = workSheet.Range[RangeFromRC(row + 1, col, row + pc6000File.NumRecords, col + dateTimeColumns + colM - 1)];

                                    excelRange.Borders.Weight = innerRange.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeRight].Weight;
                                    excelRange.Interior.Color = innerRange.Interior.Color;


                                    excelRange = workSheet.Range[RangeFromRC(row, col, row, col + dateTimeColumns + colM - 1)];
                                    border = topLeftCell.Borders[Microsoft.Office.Interop.Excel.XlBordersIndex.xlEdgeRight];
                                    excelRange.Borders.Weight = border.Weight;
                                    excelRange.Interior.Color = topLeftCell.Interior.Color;

                                    // The outline covers the header and all records, using the
                                    // line style, weight and color read from the top border of the
                                    // top-left cell.
                                    excelRange = workSheet.Range[RangeFromRC(row, col, row + pc6000File.NumRecords, col + dateTimeColumns + colM - 1)];
                                    excelRange.BorderAround(lineStyle, borderWeight, borderColorIndex);
                                }

                                excelRange = workSheet.Range[RangeFromRC(row, col, row, col + numCols - 1)];
                                excelRange.EntireColumn.AutoFit();
                            }
                        }
                    }
                }

                excel.Visible = true;
                excel.UserControl = true;
                // Turning alerts off lets SaveAs replace an existing file without asking. Any
                // exception from the save is swallowed, and the workbook stays open unsaved.
                excel.DisplayAlerts = false;

                if (filename != null)
                {
                    try
                    {
                        workbook.SaveAs(filename,
                            Missing.Value,
                            Missing.Value,
                            Missing.Value,
                            Missing.Value,
                            Missing.Value,
                            Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange,
                            Missing.Value,
                            Missing.Value,
                            Missing.Value,
                            Missing.Value,
                            Missing.Value);

                    }
                    catch
                    {
                    }
                }

                // Alerts are turned back on in the Excel instance, which stays open under the
                // user's control.
                excel.DisplayAlerts = true;
            }
        }

        /// <summary>
        /// The corners of an Excel range, from its R1C1 address such as "R3C2:R5C4". Zeros when
        /// the address can't be read.
        /// </summary>
        private void GetRange(Microsoft.Office.Interop.Excel.Range excelRange, out int row, out int col, out int row2, out int col2)
        {
            // A single-cell address has no ':', so both corners are read from the same part.
            string[] corners = excelRange.get_Address(false, false, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlR1C1).Split(':');
            GetRC(corners[0], out row, out col);
            GetRC(corners[corners.Length - 1], out row2, out col2);
        }

        private void GetRC(string s, out int r, out int c)
        {
            // The pattern needs a literal R, digits, a literal C and digits. Any other form of
            // address leaves both outputs at zero.
            Regex regEx = new Regex(@"R(?<row>\d+)C(?<col>\d+)");

            Match match = regEx.Match(s);

            r = 0;
            c = 0;

            // Count is 3 because group 0, the whole match, sits alongside the two named groups.
            if (match.Success && match.Groups.Count == 3)
            {
                r   = int.Parse(match.Groups["row"].Value);
                c   = int.Parse(match.Groups["col"].Value);
            }
        }

        /// <summary>
        /// Turns a 1-based column number into letters. For example, 1 gives "A" and 26 gives "Z".
        /// For 28, c1 = 27 / 26 = 1 and c2 = 1 + 27 % 26 = 2, giving "AB". The two-letter branch
        /// covers 27 through 702, "AA" to "ZZ".
        /// </summary>
        private string AFromColumn(int c)
        {
            if (c <= 26)
            {
                return ((char)(c + (int)('A') - 1)).ToString();
            }

            int c1 = (c - 1) / 26;
            int c2 = 1 + (c - 1) % 26;

            return ((char)(c1 + (int)('A') - 1)).ToString() + ((char)(c2 + (int)('A') - 1)).ToString();
        }

        private string A1FromRC(int r, int c)
        {
            return string.Format("{0}{1}", AFromColumn(c), r);
        }

        /// <summary>
        /// Example: rows 3 to 5 and columns 2 to 4 give "B3:D5".
        /// </summary>
        private string RangeFromRC(int r1, int c1, int r2, int c2)
        {
            return A1FromRC(r1, c1) + ":" + A1FromRC(r2, c2);
        }

        /// <summary>
        /// The separator goes in front of every field except the first one of the line.
        /// </summary>
        private void Append(ref string buffer, string text)
        {
            if (buffer != "")
            {
                buffer += delimiter;
            }

            buffer += text;
        }

        /// <summary>
        /// Wraps the text in double quotes as given.
        /// </summary>
        private string Quote(string text)
        {
            return "\"" + text + "\"";
        }

        /// <summary>
        /// Loads record i into the equation engine. The cache is cleared first so results from the
        /// previous record are not reused. The k-th value of the record is paired with the k-th
        /// channel's sensor code.
        /// </summary>
        public void SetParamData(ParameterEquations peReport, int i)
        {
            peReport.ResetCache();

            for (int k = 0; k < pc6000File.ChannelRecords.Length; k++)
            {
                peReport.SetParam(pc6000File.ChannelRecords[k].Sen,
                    pc6000File.DataRecords[i].Data[k]);
            }
        }

        private void frmFile_Load(object sender, EventArgs e)
        {
            // Rebuilds the icon at its own size, as the constructor also does.
            this.Icon = new Icon(Icon, Icon.Size);
        }
    }
}
