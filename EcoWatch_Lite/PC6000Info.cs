/*
 * Fills a two-column, read-only grid with label and value rows that summarize a loaded PC6000File.
 * Show first resets the row counter and the per-column width tracking. It then calls ShowItem once
 * per row, and each call stores the pair in matrixData and widens maxWidth to fit the measured
 * text. Only after every row is collected does Show set the grid's row count, column widths and
 * cell values. It finally makes the control visible.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;

#endregion
namespace EcoWatch_Lite
{
	/// <summary>
	/// A user control used to show a summary of a single PC6000 File's information
	/// </summary>
	public class PC6000Info : UserControl
	{
		private const int numCols = 2;
		/// <summary>
		/// Widest measured text seen in each column since the last reset, padding included; Show
		/// reads it to size the grid columns.
		/// </summary>
		private int[] maxWidth = new int[numCols];
		/// <summary>
		/// Next free row in matrixData; once every row has been added it equals the number of rows
		/// to display.
		/// </summary>
		private int items;
		private string[,] matrixData;
		private System.ComponentModel.IContainer components;
		private FancyControls.DoubleBufferedDataGridView dataGridView1;

		/// <summary>
		/// Constructor
		/// </summary>
		public PC6000Info()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Updates GUI to show information from the given PC6000File.
		/// </summary>
		/// <param name="pc6000File"></param>
		/// <param name="AllParameters"></param>
		/// <param name="clr"></param>
		public void Show(PC6000File pc6000File, EcoWatchLiteParameters AllParameters, System.Drawing.Color clr)
		{
			for (int colIndex = 0; colIndex < numCols; ++colIndex)
				maxWidth[colIndex] = 0;
			items = 0;
			// Room for the ten fixed rows plus one per channel.
			matrixData = new string[10 + pc6000File.ChannelRecords.Length, numCols];

			ShowItem("Model", pc6000File.Header.Instr.ToString());
			ShowItem("ID", pc6000File.Header.Serno);
			// Progver is read as hundredths, so 215 is shown as "2.15".
			ShowItem("Revision", (pc6000File.Header.Progver / 100f).ToString("0.00"));
			ShowItem("Site name", pc6000File.Header.Sitename);
			ShowItem("Samples", pc6000File.NumRecords.ToString());
			// The timing and channel rows index the first and last data record, so they are only
			// added when there is at least one sample; otherwise only five rows are shown.
			if (pc6000File.NumRecords > 0)
			{
				int last = pc6000File.NumRecords - 1;
				DateTime first = MiscLib.Misc.SixSeriesTimeStampToDateTime(pc6000File.DataRecords[0].TimeStamp);
				DateTime lastDate = MiscLib.Misc.SixSeriesTimeStampToDateTime(pc6000File.DataRecords[last].TimeStamp);
				// Interval is taken as whole seconds, so 900 is shown as 00:15:00.
				TimeSpan rate = new TimeSpan(0, 0, (int)pc6000File.Header.Interval);
				ShowItem("Rate", rate.ToString());
				ShowItem("First", first.ToString());
				ShowItem("Last", lastDate.ToString());
				TimeSpan duration = lastDate - first;
				ShowItem("Duration", duration.ToString());
				ShowItem("Parameters:", "");
				for (int i = 0; i < pc6000File.ChannelRecords.Length; ++i)
				{
					// A ParaIndex of 0 is treated as "not found", and the row then shows "???"
					// followed by the raw sensor code.
					int paraIndex = AllParameters.ParaList.ParaIndex(pc6000File.ChannelRecords[i].Sen);
					if (paraIndex != 0) ShowItem((i + 1).ToString(), AllParameters.ParaList.Items[paraIndex].ToString());
					else ShowItem((i + 1).ToString(), "???" + pc6000File.ChannelRecords[i].Sen.ToString());
				}
			}

			this.dataGridView1.ColumnCount = numCols;
			// The row count comes from the rows actually added, so with no samples the unused
			// matrix rows are never read.
			this.dataGridView1.RowCount = items;
			// With a control 300 wide and column 0 needing 90, column 1 becomes at least 300 - 90
			// - 3 = 207.
			maxWidth[1] = Math.Max(this.Width - maxWidth[0] - 3, maxWidth[1]);  // Make col1 fill all remaining width from col0
			for (int colIndex = 0; colIndex < numCols; ++colIndex) dataGridView1.Columns[colIndex].Width = maxWidth[colIndex];
			for (int colIndex = 0; colIndex < numCols; ++colIndex)
			{
				dataGridView1.Columns[colIndex].SortMode = DataGridViewColumnSortMode.NotSortable;
				dataGridView1.Columns[colIndex].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
				dataGridView1.Columns[colIndex].DefaultCellStyle.Alignment = DataGridViewContentAlignment.TopLeft;
			}
			for (int rowIndex = 0; rowIndex < items; ++rowIndex)
			{
				for (int colIndex = 0; colIndex < numCols; ++colIndex)
				{
					dataGridView1.Rows[rowIndex].Cells[colIndex].Value = matrixData[rowIndex, colIndex];
					dataGridView1.Rows[rowIndex].Cells[colIndex].Style.BackColor = clr;
				}
			}
			this.Visible = true;
		}

		private void ShowItem(string name, string Value)
		{
			// Text is measured on the grid's own Graphics with the grid's font, so widths match
			// what the grid draws; the Graphics is disposed before the row is counted.
			System.Drawing.Graphics g = dataGridView1.CreateGraphics();
			matrixData[items, 0] = name;
			matrixData[items, 1] = Value;
			for (int n = 0; n < numCols; ++n)
			{
				// The text width is rounded to the nearest pixel and 16 is added as padding, so
				// 73.4 becomes 89.
				int thisWidth = 16 + (int)(.5f + g.MeasureString(matrixData[items, n], dataGridView1.Font).Width);
				maxWidth[n] = Math.Max(maxWidth[n], thisWidth);
			}
			g.Dispose();
			++items;
		}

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

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dataGridView1 = new FancyControls.DoubleBufferedDataGridView(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.AllowUserToResizeColumns = false;
			this.dataGridView1.AllowUserToResizeRows = false;
			this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.ColumnHeadersVisible = false;
			this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dataGridView1.Location = new System.Drawing.Point(0, 0);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.ReadOnly = true;
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.RowTemplate.Height = 24;
			this.dataGridView1.Size = new System.Drawing.Size(210, 164);
			this.dataGridView1.TabIndex = 2;
			// 
			// PC6000Info
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.dataGridView1);
			this.Name = "PC6000Info";
			this.Size = new System.Drawing.Size(210, 164);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
