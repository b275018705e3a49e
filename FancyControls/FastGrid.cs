/*
 * Paints rows of strings directly onto a UserControl. Callers set RowCount, which allocates an
 * empty row table, then fill the rows with SetRow. OnPaint draws rows from TopRow downward in
 * fixed 15 px rows and 100 px columns and recomputes the vertical scrollbar's range each time;
 * moving that scrollbar sets TopRow, which repaints. Every row that comes into view must already
 * hold at least ColumnCount cells, since OnPaint reads each of them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FancyControls
{
    public class FastGrid : UserControl
    {
        private int _ColumnCount;
        private int _RowCount;

        private int rowHeight;
        private string[][] data;
        private int topRow;
        private int leftColumn;
        private Font _font;

        private VScrollBar vScrollBar1;
        private HScrollBar hScrollBar1;
        private System.ComponentModel.IContainer components;

        public int ColumnCount
        {
            get { return this._ColumnCount; }

            set {
                if (this._ColumnCount != value)
                {
                    this._ColumnCount = value;
                    this.Invalidate();
                }
            }
        }

        public int RowCount
        {
            get { return this._RowCount; }

            set
            {
                if( this._RowCount != value)
                {
                    this._RowCount = value;
                    // Any change in count discards all stored rows; they stay null until SetRow
                    // refills them, so set RowCount before filling.
                    data = new string[this._RowCount][];
                    this.Invalidate();
                }
            }
        }

        public int TopRow
        {
            get { return this.topRow; }

            set {
                if (this.topRow != value)
                {
                    this.topRow = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Copies into a new array, so later edits to rowData do not reach the grid; row must be
        /// below RowCount.
        /// </summary>
        public void SetRow(string[] rowData, int row)
        {
            data[row] = new string[rowData.Length];
            for (int column = 0; column < rowData.Length; column++)
            {
                data[row][column] = rowData[column];
            }
        }

        public FastGrid()
            : base()
        {
            this.InitializeComponent();


            this._font = new Font("Arial", 10.0f);
            this.rowHeight = 15;
            this.vScrollBar1 = new VScrollBar();
            this.vScrollBar1.Dock = DockStyle.Right;
            this.Controls.Add(vScrollBar1);

            // The range stays empty until the first paint sets Maximum and LargeChange from the
            // data and the client size.
            this.vScrollBar1.Minimum = 0;
            this.vScrollBar1.Maximum = 0;
            this.vScrollBar1.Value = 0;

            this.vScrollBar1.ValueChanged += this.vScrollBar1_ValueChanged;

            this.hScrollBar1 = new HScrollBar();
            this.hScrollBar1.Dock = DockStyle.Bottom;
            this.Controls.Add(hScrollBar1);

            this.hScrollBar1.Minimum = 0;
            this.hScrollBar1.Maximum = 0;
            this.hScrollBar1.Value = 0;

            // With no rows, painting draws nothing: rowsToDraw becomes min(fit, 0 - 0) = 0.
            data = new string[0][];
        }

        private void vScrollBar1_ValueChanged(object sender, EventArgs e)
        {
            // Goes through TopRow so that a changed value repaints.
            this.TopRow = this.vScrollBar1.Value;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle rectangle = this.ClientRectangle;
            // Leaves out the docked scrollbars plus 1 px, so the border drawn with DrawRectangle
            // stays inside the visible area.
            rectangle.Width -= this.vScrollBar1.Width + 1;
            rectangle.Height -= this.hScrollBar1.Height + 1;
            g.FillRectangle(Brushes.LightSteelBlue, rectangle);
            g.DrawRectangle(Pens.Black, rectangle);

            // Partial rows are not drawn. For example, 182 px at a rowHeight of 15 shows 12 rows;
            // a client lower than the scrollbar shows none.
            int rowsThatCanFitOnScreen = Math.Max(0, rectangle.Height / this.rowHeight);
            // Also limited by the rows left below topRow: with 100 rows, a top row of 95 and 12
            // rows that fit, 5 rows are drawn.
            int rowsToDraw = Math.Min(rowsThatCanFitOnScreen, this._RowCount - topRow);
            // Refreshed on every paint so the range follows RowCount and resizing. Value tops out
            // at Maximum - LargeChange + 1; for example, 100 rows with 12 visible allows a top row
            // of 88, so the last screen ends with the last row.
            this.vScrollBar1.LargeChange = rowsThatCanFitOnScreen;
            this.vScrollBar1.Maximum = this._RowCount - 1;

            Brush fgBrush = Brushes.Black;
            for (int r = 0; r < rowsToDraw; r++)
            {
                for (int c = 0; c < this._ColumnCount; c++)
                {
                    // Positions are relative to the client's top-left corner; text is not clipped
                    // to its 100 px column.
                    g.DrawString(this.data[topRow + r][c], this._font, fgBrush, (c - this.leftColumn) * 100, r * this.rowHeight);
                }                
            }
        }

        /// <summary>
        /// Left empty so the base background erase does not run; OnPaint fills the grid area
        /// itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing) _font.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
