/*
 * Tests PC6000File loading, and the main window's open and CSV export paths, against files made by
 * DatFile. PC6000FileTests calls LoadFile directly and checks the parsed header, channel records
 * and data records, plus how truncated, NaN, wrong-code and missing files are handled.
 * DataWindowTests goes through the GUI instead: Open answers the open dialog by choosing the file
 * in its list, and ExportCsv answers the export dialog. Those tests compare the grid and the
 * written CSV with values recomputed from DatFile.Value.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EcoWatch_Lite;
using Xunit;

namespace Tests
{
    public class PC6000FileTests
    {
        static readonly ushort[] sensors = { (ushort)ParaType.TempC, (ushort)ParaType.SpCondmS, (ushort)ParaType.pH };

        [Fact]
        public void LoadFileReadsHeaderChannelsAndRecords()
        {
            PC6000File file = new PC6000File();
            Assert.True(file.LoadFile(DatFile.Write(Ui.NewFolder(), "good.dat", sensors, 5)));
            Assert.Equal(6600, file.Header.Instr);
            Assert.Equal("SN0042", file.Header.Serno);
            Assert.Equal("Lake Test", file.Header.Sitename);
            Assert.Equal(900u, file.Header.Interval);
            // There is one channel record per sensor, read back in the order written.
            Assert.Equal(sensors, file.ChannelRecords.Select(c => c.Sen).ToArray());
            Assert.Equal(5, file.NumRecords);
            // Record 4, channel 2 is 10 + 2 + 4 × 0.25 = 13.
            Assert.Equal(DatFile.Value(4, 2), file.DataRecords[4].Data[2]);

            // A file that another program holds open for reading only still loads.
            string held = DatFile.Write(Ui.NewFolder(), "held.dat", sensors, 2);
            // LoadFile runs while this handle holds the file open with FileShare.Read, so loading
            // must not need write access or exclusive use.
            using (File.Open(held, FileMode.Open, FileAccess.Read, FileShare.Read)) Assert.True(file.LoadFile(held));
        }

        [Fact]
        public void LoadFileDropsATruncatedLastRecordAndNaNRecords()
        {
            PC6000File file = new PC6000File();
            // Cutting 3 bytes leaves the fifth record incomplete, so only 4 of the 5 records load.
            Assert.True(file.LoadFile(DatFile.Write(Ui.NewFolder(), "cut.dat", sensors, 5, cutLastRecordBytes: 3)));
            Assert.Equal(4, file.NumRecords);
            // Row 1 is all NaN and is dropped, so index 1 now holds written row 2, and Value(2, 0)
            // = 10.5.
            Assert.True(file.LoadFile(DatFile.Write(Ui.NewFolder(), "nan.dat", sensors, 5, nanRow: 1)));
            Assert.Equal(4, file.NumRecords);
            Assert.Equal(DatFile.Value(2, 0), file.DataRecords[1].Data[0]);
        }

        [Fact]
        public void LoadFileRefusesAWrongRecordCodeAndAMissingFile()
        {
            PC6000File file = new PC6000File();
            Ui.Messages.Clear();
            // The loader reports the wrong record code in a message box, so the call runs inside
            // Answering, which closes the box and keeps its text.
            Ui.Answering(f => { }, () => Assert.False(file.LoadFile(DatFile.Write(Ui.NewFolder(), "wrong.dat", sensors, 2, recordCode: 'X'))));
            Assert.Contains("because it is not a PC6000 file", Ui.Messages.Single());
            // The failed load leaves the record count at zero.
            Assert.Equal(0, file.NumRecords);
            Assert.False(file.LoadFile(Path.Combine(Ui.NewFolder(), "none.dat")));
        }
    }

    public class DataWindowTests
    {
        static readonly ushort[] sensors = { (ushort)ParaType.TempC, (ushort)ParaType.SpCondmS, (ushort)ParaType.pH };

        /// <summary>File > Open: the dialog shows the folder, the file is chosen in its list and OK opens it.</summary>
        public static frmFile Open(frmEcoWatchLite main, string path)
        {
            Ui.Answering(dialog =>
            {
                ListView files = (ListView)Ui.Find(dialog, "lvFiles");
                // With no files listed, the answer returns without choosing a file or clicking OK,
                // and Open then returns null.
                if (files.Items.Count == 0) return;
                files.Items.Cast<ListViewItem>().First(i => i.Text == Path.GetFileName(path)).Selected = true;
                ((Button)Ui.Find(dialog, "btnOK")).PerformClick();
            }, () => Ui.Field<ToolStripMenuItem>(main, "openToolStripMenuItem").PerformClick());
            // The window is found by its Filename, so a second call for the same path returns the
            // window already open.
            return main.MdiChildren.OfType<frmFile>().FirstOrDefault(f => f.Filename == path);
        }

        static void SetUploadFolder(frmEcoWatchLite main, string folder)
        {
            EcoWatchLiteSettings settings = Ui.Field<EcoWatchLiteSettings>(main, "ecoWatchLiteSettings");
            settings.FileUpload.DirPath = folder;
            Ui.Call(main, "UpdateEcoWatchLiteSettings", settings);
        }

        [Fact]
        public void FileOpenShowsTheDataOfTheChosenFile()
        {
            string folder = Ui.NewFolder();
            string path = DatFile.Write(folder, "lake.dat", sensors, 6);
            // notes.dat has the .dat extension but holds text, so the folder lists a file that is
            // not PC6000 data.
            File.WriteAllText(Path.Combine(folder, "notes.dat"), "not data");
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                SetUploadFolder(main, folder);
                frmFile window = Open(main, path);
                Assert.NotNull(window);
                DataGridView grid = Ui.Field<DataGridView>(window, "dgvFile");
                Assert.Equal(6, grid.RowCount);
                Assert.Contains(grid.Columns.Cast<DataGridViewColumn>(), c => c.Name.StartsWith("Temp"));
                // Column 1 follows the date column and shows values as text with two decimals:
                // Value(5, 0) = 11.25.
                Assert.Equal(DatFile.Value(5, 0).ToString("0.00"), grid.Rows[5].Cells[1].Value);

                // Opening it again brings the same window forward.
                Assert.Same(window, Open(main, path));
                Assert.Single(main.MdiChildren);
            }
        }

        [Fact]
        public void TheOpenDialogEnablesOkOnlyForAPC6000File()
        {
            string folder = Ui.NewFolder();
            string path = DatFile.Write(folder, "lake.dat", sensors, 2);
            File.WriteAllText(Path.Combine(folder, "notes.dat"), "not data");
            // The dialog control is used on its own, without a main window, pointed at the test
            // folder with a .dat filter.
            PC6000OpenFileDialogControl control = new PC6000OpenFileDialogControl(new EcoWatchLiteParameters());
            control.FileDlgInitialDirectory = folder;
            control.FileDlgFilter = "dat files (*.dat)|*.dat";
            bool okForNotes = true, okForLake = false;
            Ui.Answering(dialog =>
            {
                ListView files = (ListView)Ui.Find(dialog, "lvFiles");
                Button ok = (Button)Ui.Find(dialog, "btnOK");
                // OK's state is read after each selection: it must be disabled for the text file
                // and enabled for the data file. SelectedItems is cleared in between so that only
                // lake.dat is selected the second time.
                files.Items.Cast<ListViewItem>().First(i => i.Text == "notes.dat").Selected = true;
                okForNotes = ok.Enabled;
                files.SelectedItems.Clear();
                files.Items.Cast<ListViewItem>().First(i => i.Text == "lake.dat").Selected = true;
                okForLake = ok.Enabled;
                ok.PerformClick();
            }, () => Assert.Equal(DialogResult.OK, control.ShowDialog(null)));
            Assert.False(okForNotes);
            Assert.True(okForLake);
            // After OK, the chosen path is on the wrapped file dialog and the folder heads
            // RecentFolders.
            Assert.Equal(path, control.MSDialog.FileName);
            Assert.Equal(folder, control.RecentFolders[0]);
        }

        /// <summary>File > Export > CSV, the dialog answered with the proposed name (and separate date/time ticked or not).</summary>
        static string ExportCsv(frmEcoWatchLite main, bool? separate = null)
        {
            string saved = null;
            Ui.Answering(dialog =>
            {
                if (separate != null) ((CheckBox)Ui.Find(dialog, "checkBox1")).Checked = separate.Value;
                // The proposed name is read before OK so the caller can check that it is the data
                // file's base name.
                saved = Path.Combine(((TextBox)dialog.Controls.Find("txtFileName", true)[0]).Text);
                ((Button)Ui.Find(dialog, "btnOK")).PerformClick();
            }, () => Ui.Field<ToolStripMenuItem>(main, "CSVExportToolStripMenuItem").PerformClick());
            return saved;
        }

        [Fact]
        public void CsvExportWritesNamesUnitsAndOneRowPerRecord()
        {
            string folder = Ui.NewFolder();
            string path = DatFile.Write(folder, "lake.dat", sensors, 3);
            string csv = Path.Combine(folder, "lake.csv");
            // The CSV uses the current culture's list separator, so the expected lines are built
            // with it rather than with a fixed comma.
            string sep = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                SetUploadFolder(main, folder);
                frmFile window = Open(main, path);
                Ui.WaitFor(() => main.ActiveMdiChild == window);

                Assert.Equal("lake", ExportCsv(main));
                string[] lines = File.ReadAllLines(csv);
                // Two header lines, names then units, are followed by the three records.
                Assert.Equal(2 + 3, lines.Length);
                Assert.StartsWith("\"Date Time\"" + sep + "\"Temp\"", lines[0]);
                Assert.StartsWith("\"M/D/Y HH:MM:SS\"" + sep + "\"C\"", lines[1]);
                // lines[4] is record 2, stamped 08:30 with the date written as month/day/year.
                Assert.StartsWith("\"05/17/24 08:30:00\"" + sep + DatFile.Value(2, 0).ToString("0.00"), lines[4]);

                // This menu setting splits the date and time into two quoted columns.
                Ui.Field<ToolStripMenuItem>(main, "separateDateTimeToolStripMenuItem").PerformClick();
                ExportCsv(main);
                lines = File.ReadAllLines(csv);
                Assert.StartsWith("\"Date\"" + sep + "\"Time\"" + sep + "\"Temp\"", lines[0]);
                Assert.StartsWith("\"05/17/24\"" + sep + "\"08:30:00\"" + sep, lines[4]);

                // The dialog's check box decides this export, whatever the setting.
                ExportCsv(main, separate: false);
                Assert.StartsWith("\"Date Time\"" + sep + "\"Temp\"", File.ReadAllLines(csv)[0]);
            }
        }
    }
}
