/*
 * Exports a 30-channel data file to Excel through the menu, then reads the saved XML Spreadsheet
 * back to check cell placement and types. Cells indexes every Data element by the Index attributes
 * of its row and cell, so the asserts address cells as (row, column) pairs, like R1C1 references.
 * The test therefore needs the export to give each Row and Cell an explicit Index.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using EcoWatch_Lite;
using Xunit;

namespace Tests
{
    public class ExcelExportTests
    {
        /// <summary>
        /// The SpreadsheetML 2003 namespace, in which the exported .xls is loaded as XML.
        /// </summary>
        static readonly XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";

        /// <summary>The saved workbook's cells by (row, column).</summary>
        static System.Collections.Generic.Dictionary<Tuple<int, int>, XElement> Cells(XDocument doc)
        {
            var cells = new System.Collections.Generic.Dictionary<Tuple<int, int>, XElement>();
            foreach (XElement row in doc.Descendants(ss + "Row"))
                foreach (XElement cell in row.Elements(ss + "Cell"))
                    cells[Tuple.Create((int)row.Attribute(ss + "Index"), (int)cell.Attribute(ss + "Index"))] = cell.Element(ss + "Data");
            return cells;
        }

        [Fact]
        public void ExcelExportFillsTheTemplatePastColumnZ()
        {
            string folder = Ui.NewFolder();
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                // One sensor per exclusive group but the date's, 30 of them (the file info shows up to
                // 40), every one selected in My template.
                EcoWatchLiteParameters all = Ui.Field<EcoWatchLiteParameters>(main, "AllParameters");
                // Takes the first item of each exclusive group, skipping type 0 and the date
                // group, so selection cleanup drops none of the channels. With the date column
                // added, 30 channels run past column Z (column 26).
                ushort[] sensors = all.ParaList.Items.Where(p => p.Type != 0 && p.ExclusiveGroupType != (int)ParaType.Date)
                    .GroupBy(p => p.ExclusiveGroupType).Select(g => (ushort)g.First().Type).Take(30).ToArray();
                Assert.Equal(30, sensors.Length);
                string path = DatFile.Write(folder, "lake.dat", sensors, 4);
                EcoWatchLiteParameters template = Ui.Field<EcoWatchLiteParameters>(main, "DefaultParameters");
                // My template selects DateMDY followed by every channel, so the export writes one
                // date column and 30 value columns.
                template.ResetSelectedFromSource(new[] { (int)ParaType.DateMDY }.Concat(sensors.Select(s => (int)s)).ToArray());

                EcoWatchLiteSettings settings = Ui.Field<EcoWatchLiteSettings>(main, "ecoWatchLiteSettings");
                settings.FileUpload.DirPath = folder;
                settings.ReportTemplatePath = Path.Combine(Ui.ProductFolder, "excel templates", "ReportTemplateFileInfoAndData.xlt");
                Ui.Call(main, "UpdateEcoWatchLiteSettings", settings);
                frmFile window = DataWindowTests.Open(main, path);
                Ui.WaitFor(() => main.ActiveMdiChild == window);

                Ui.Answering(dialog => ((Button)Ui.Find(dialog, "btnOK")).PerformClick(),
                    () => Ui.Field<ToolStripMenuItem>(main, "ExcelExportToolStripMenuItem").PerformClick());

                XDocument doc = XDocument.Load(Path.Combine(folder, "lake.xls"));
                var cells = Cells(doc);
                // Column 2 of rows 1 to 5 holds the file info: instrument 6600, serial, the
                // header's 312 shown as 3.12, site name and file name.
                Assert.Equal("6600", cells[Tuple.Create(1, 2)].Value);
                Assert.Equal("SN0042", cells[Tuple.Create(2, 2)].Value);
                Assert.Equal("3.12", cells[Tuple.Create(3, 2)].Value);
                Assert.Equal("Lake Test", cells[Tuple.Create(4, 2)].Value);
                Assert.Equal("lake.dat", cells[Tuple.Create(5, 2)].Value);

                // The header row at "data" (R8C1), then one row per record.
                Assert.Equal("Date Time M/D/Y HH:MM:SS", cells[Tuple.Create(8, 1)].Value);
                int columns = sensors.Length + 1;
                Assert.True(cells.ContainsKey(Tuple.Create(8, columns)));
                // Row 8 is the header, so the four records fill rows 9 to 12. Row 12 is record 3,
                // stamped 08:00 plus 3 × 15 minutes = 08:45.
                XElement date = cells[Tuple.Create(12, 1)];
                Assert.Equal("DateTime", (string)date.Attribute(ss + "Type"));
                Assert.Equal(new DateTime(2024, 5, 17, 8, 45, 0), DateTime.Parse(date.Value, CultureInfo.InvariantCulture));
                for (int c = 0; c < sensors.Length; c++)
                {
                    XElement value = cells[Tuple.Create(12, 2 + c)];
                    Assert.Equal("Number", (string)value.Attribute(ss + "Type"));
                }
                Assert.Equal(DatFile.Value(3, 0), float.Parse(cells[Tuple.Create(12, 2)].Value, CultureInfo.InvariantCulture), 3);
                // Column 29 is channel 27 (column = 2 + channel), past column Z. Its value must
                // match Value(3, 27) = 10 + 27 + 0.75 = 37.75 to 3 decimal places.
                Assert.Equal(DatFile.Value(3, 27), float.Parse(cells[Tuple.Create(12, 29)].Value, CultureInfo.InvariantCulture), 3);
            }
        }
    }
}
