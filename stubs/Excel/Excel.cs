// Stand-in for Microsoft.Office.Interop.Excel (Excel is a host program that cannot run here, and
// no registry serves the interop package). Only the members the program uses. A workbook is kept
// in memory: Workbooks.Add reads a template and SaveAs writes the workbook, both in Excel's XML
// Spreadsheet 2003 format (SpreadsheetML), which real Excel opens too. Values, names and number
// formats are kept and written; borders, fills and column widths are accepted and ignored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlBordersIndex { xlDiagonalDown = 5, xlDiagonalUp = 6, xlEdgeLeft = 7, xlEdgeTop = 8, xlEdgeBottom = 9, xlEdgeRight = 10, xlInsideVertical = 11, xlInsideHorizontal = 12 }
    public enum XlLineStyle { xlContinuous = 1, xlDash = -4115, xlDot = -4118, xlDouble = -4119, xlLineStyleNone = -4142 }
    public enum XlBorderWeight { xlHairline = 1, xlThin = 2, xlMedium = -4138, xlThick = 4 }
    public enum XlColorIndex { xlColorIndexAutomatic = -4105, xlColorIndexNone = -4142 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
    public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }

    public class Application
    {
        public bool Visible { get; set; }
        public bool UserControl { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; private set; }
        internal _Workbook ActiveWorkbook;

        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        /// <summary>The names of the active workbook.</summary>
        public Names Names { get { return ActiveWorkbook == null ? new Names() : ActiveWorkbook.Names; } }
    }

    public class Workbooks
    {
        private readonly Application application;
        internal Workbooks(Application application) { this.application = application; }

        /// <summary>A new workbook from the template file (a SpreadsheetML file), or an empty one.</summary>
        public _Workbook Add(object Template = null)
        {
            _Workbook workbook = new _Workbook(application);
            if (Template is string) workbook.Load((string)Template);
            application.ActiveWorkbook = workbook;
            return workbook;
        }
    }

    public class _Workbook
    {
        internal static readonly XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
        public Application Application { get; private set; }
        internal readonly Names Names = new Names();
        internal readonly _Worksheet Sheet;

        internal _Workbook(Application application)
        {
            Application = application;
            // Each workbook holds only this one sheet, and Load fills it from the template's first
            // Worksheet element alone, whereas real Excel keeps every sheet of a workbook.
            Sheet = new _Worksheet(this, "Sheet1");
        }

        public object ActiveSheet { get { return Sheet; } }

        internal void Load(string path)
        {
            XElement root = XDocument.Load(path).Root;
            foreach (XElement named in root.Descendants(ss + "NamedRange"))
                Names.Add(new NamedRange(Sheet, (string)named.Attribute(ss + "Name"), (string)named.Attribute(ss + "RefersTo")));
            XElement worksheet = root.Element(ss + "Worksheet");
            if (worksheet == null) return;
            Sheet.SheetName = (string)worksheet.Attribute(ss + "Name") ?? Sheet.SheetName;
            int row = 0;
            foreach (XElement xrow in worksheet.Descendants(ss + "Row"))
            {
                row = (int?)xrow.Attribute(ss + "Index") ?? row + 1;
                int col = 0;
                foreach (XElement xcell in xrow.Elements(ss + "Cell"))
                {
                    col = (int?)xcell.Attribute(ss + "Index") ?? col + 1;
                    XElement data = xcell.Element(ss + "Data");
                    if (data == null) continue;
                    string type = (string)data.Attribute(ss + "Type");
                    Sheet.Cells[Tuple.Create(row, col)] = new Cell
                    {
                        Value = type == "Number" ? (object)double.Parse(data.Value, CultureInfo.InvariantCulture) :
                                type == "DateTime" ? (object)DateTime.Parse(data.Value, CultureInfo.InvariantCulture) : data.Value
                    };
                }
            }
        }

        /// <summary>Writes the workbook as SpreadsheetML; only Filename is used.</summary>
        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword, object ReadOnlyRecommended,
            object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution, object AddToMru, object TextCodepage,
            object TextVisualLayout, object Local)
        {
            List<string> formats = Sheet.Cells.Values.Select(c => c.NumberFormat).Where(f => f != null).Distinct().ToList();
            XElement styles = new XElement(ss + "Styles", formats.Select((f, i) =>
                new XElement(ss + "Style", new XAttribute(ss + "ID", "s" + i), new XElement(ss + "NumberFormat", new XAttribute(ss + "Format", f)))));
            XElement names = new XElement(ss + "Names", Names.Cast<NamedRange>().Select(n =>
                new XElement(ss + "NamedRange", new XAttribute(ss + "Name", n.Name), new XAttribute(ss + "RefersTo", n.RefersTo))));
            XElement table = new XElement(ss + "Table");
            foreach (var row in Sheet.Cells.OrderBy(c => c.Key.Item1).ThenBy(c => c.Key.Item2).GroupBy(c => c.Key.Item1))
            {
                XElement xrow = new XElement(ss + "Row", new XAttribute(ss + "Index", row.Key));
                foreach (var cell in row)
                {
                    XElement xcell = new XElement(ss + "Cell", new XAttribute(ss + "Index", cell.Key.Item2));
                    if (cell.Value.NumberFormat != null) xcell.Add(new XAttribute(ss + "StyleID", "s" + formats.IndexOf(cell.Value.NumberFormat)));
                    object v = cell.Value.Value;
                    if (v is DateTime)
                        xcell.Add(new XElement(ss + "Data", new XAttribute(ss + "Type", "DateTime"), ((DateTime)v).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture)));
                    else if (v is float || v is double || v is int || v is short || v is long || v is decimal)
                        xcell.Add(new XElement(ss + "Data", new XAttribute(ss + "Type", "Number"), Convert.ToDouble(v).ToString("R", CultureInfo.InvariantCulture)));
                    else if (v != null)
                        xcell.Add(new XElement(ss + "Data", new XAttribute(ss + "Type", "String"), v.ToString()));
                    xrow.Add(xcell);
                }
                table.Add(xrow);
            }
            XElement workbook = new XElement(ss + "Workbook", new XAttribute(XNamespace.Xmlns + "ss", ss), styles, names,
                new XElement(ss + "Worksheet", new XAttribute(ss + "Name", Sheet.SheetName), table));
            new XDocument(new XProcessingInstruction("mso-application", "progid=\"Excel.Sheet\""), workbook).Save((string)Filename);
        }
    }

    internal class Cell
    {
        public object Value;
        public string NumberFormat;
    }

    public class _Worksheet
    {
        internal readonly Dictionary<Tuple<int, int>, Cell> Cells = new Dictionary<Tuple<int, int>, Cell>();
        internal string SheetName;
        internal _Worksheet(_Workbook workbook, string name) { SheetName = name; Range = new SheetRanges(this); }

        /// <summary>Range["A1"] or Range["A1:B2"].</summary>
        public SheetRanges Range { get; private set; }

        internal Cell CellAt(int row, int col)
        {
            Cell cell;
            if (!Cells.TryGetValue(Tuple.Create(row, col), out cell)) Cells[Tuple.Create(row, col)] = cell = new Cell();
            return cell;
        }
    }

    public class SheetRanges
    {
        private readonly _Worksheet sheet;
        internal SheetRanges(_Worksheet sheet) { this.sheet = sheet; }

        public Range this[object Cell1, object Cell2 = null]
        {
            get
            {
                // Only an upper-case A1 address or A1:B2 span is parsed, and Cell2 is ignored,
                // whereas real Excel also takes lower case, defined names and Cell2 as the range's
                // opposite corner.
                Match m = Regex.Match((string)Cell1, @"^\$?([A-Z]+)\$?(\d+)(?::\$?([A-Z]+)\$?(\d+))?$");
                if (!m.Success) throw new ArgumentException("Bad range: " + Cell1);
                int row1 = int.Parse(m.Groups[2].Value), col1 = Column(m.Groups[1].Value);
                return m.Groups[3].Success ? new Range(sheet, row1, col1, int.Parse(m.Groups[4].Value), Column(m.Groups[3].Value)) : new Range(sheet, row1, col1, row1, col1);
            }
        }

        private static int Column(string letters)
        {
            return letters.Aggregate(0, (n, ch) => n * 26 + (ch - 'A' + 1));
        }
    }

    public class Range
    {
        private readonly _Worksheet sheet;
        private readonly int row1, col1, row2, col2;

        internal Range(_Worksheet sheet, int row1, int col1, int row2, int col2)
        {
            this.sheet = sheet; this.row1 = row1; this.col1 = col1; this.row2 = row2; this.col2 = col2;
            Borders = new Borders();
            Interior = new Interior();
        }

        /// <summary>
        /// A single value fills every cell; a 1-D array or a 2-D array fills the range row by
        /// row (a 1-D array lies along the first row).
        /// </summary>
        public object Value2
        {
            // Gives the top-left cell only, where real Excel returns a two-dimensional array for a
            // range of several cells.
            get { return sheet.CellAt(row1, col1).Value; }
            set
            {
                Array array = value as Array;
                for (int r = row1; r <= row2; r++)
                    for (int c = col1; c <= col2; c++)
                    {
                        object v = value;
                        // A 1-D array fills only the first row, cells past an array's end become
                        // null, and arrays must be zero-based; real Excel repeats a 1-D array in
                        // each row, writes #N/A past the array and accepts 1-based arrays.
                        if (array != null && array.Rank == 1) v = r == row1 && c - col1 < array.Length ? array.GetValue(c - col1) : null;
                        else if (array != null) v = r - row1 < array.GetLength(0) && c - col1 < array.GetLength(1) ? array.GetValue(r - row1, c - col1) : null;
                        sheet.CellAt(r, c).Value = v;
                    }
            }
        }

        public object NumberFormat
        {
            // Gives the top-left cell's format even when cells differ, where real Excel returns
            // null for mixed formats.
            get { return sheet.CellAt(row1, col1).NumberFormat; }
            set
            {
                for (int r = row1; r <= row2; r++)
                    for (int c = col1; c <= col2; c++)
                        sheet.CellAt(r, c).NumberFormat = (string)value;
            }
        }

        public Borders Borders { get; private set; }
        public Interior Interior { get; private set; }
        public Range EntireColumn { get { return new Range(sheet, 1, col1, 1048576, col2); } }
        public object AutoFit() { return true; }
        public object BorderAround(object LineStyle, XlBorderWeight Weight = XlBorderWeight.xlThin, XlColorIndex ColorIndex = XlColorIndex.xlColorIndexAutomatic, object Color = null) { return true; }

        /// <summary>The address; with xlR1C1 e.g. "R3C2" or "R3C2:R4C5".</summary>
        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1)
        {
            // Real Excel gives A1 addresses such as "$B$3" by default; this stub throws for them
            // and ignores RowAbsolute and ColumnAbsolute, always writing the absolute R1C1 form.
            if (ReferenceStyle != XlReferenceStyle.xlR1C1) throw new NotSupportedException("Only R1C1 addresses are kept.");
            string first = "R" + row1 + "C" + col1;
            return row1 == row2 && col1 == col2 ? first : first + ":R" + row2 + "C" + col2;
        }
    }

    public class Borders
    {
        private readonly Border all = new Border();
        /// <summary>
        /// Every edge index returns the same Border, so setting one edge sets them all, whereas
        /// real Excel keeps a separate border per edge.
        /// </summary>
        public Border this[XlBordersIndex Index] { get { return all; } }
        public object Weight { get { return all.Weight; } set { all.Weight = value; } }
    }

    public class Border
    {
        public object Weight { get; set; } = XlBorderWeight.xlThin;
        public object LineStyle { get; set; } = XlLineStyle.xlLineStyleNone;
        public object ColorIndex { get; set; } = XlColorIndex.xlColorIndexAutomatic;
    }

    public class Interior
    {
        public object Color { get; set; } = 16777215;
    }

    public interface Name
    {
        string Name { get; }
        Range RefersToRange { get; }
    }

    internal class NamedRange : Name
    {
        private readonly _Worksheet sheet;
        internal NamedRange(_Worksheet sheet, string name, string refersTo) { this.sheet = sheet; Name = name; RefersTo = refersTo; }

        public string Name { get; private set; }
        public string RefersTo { get; private set; }

        /// <summary>The range the name refers to; throws for a name that refers to no range.</summary>
        public Range RefersToRange
        {
            get
            {
                // Only an R1C1 cell or span is understood, and any sheet prefix is skipped so the
                // range lands on the one sheet; real Excel throws a COMException here, not
                // InvalidOperationException.
                Match m = Regex.Match(RefersTo ?? "", @"^=(?:[^!]*!)?R(\d+)C(\d+)(?::R(\d+)C(\d+))?$");
                if (!m.Success) throw new InvalidOperationException("The name " + Name + " refers to no range.");
                int row1 = int.Parse(m.Groups[1].Value), col1 = int.Parse(m.Groups[2].Value);
                return m.Groups[3].Success ? new Range(sheet, row1, col1, int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value)) : new Range(sheet, row1, col1, row1, col1);
            }
        }
    }

    public class Names : IEnumerable
    {
        private readonly List<Name> names = new List<Name>();
        internal void Add(Name name) { names.Add(name); }
        public IEnumerator GetEnumerator() { return names.GetEnumerator(); }
    }
}
