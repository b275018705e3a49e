#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;

#endregion
namespace EcoWatch_Lite
{
	/// <summary>
	/// A SaveFileDialog control for the exports, with a check box beside the file list
	/// </summary>
	public class PC6000SaveFileDialogControl : FileDialogExtenders.FileDialogControlBase
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox checkBox1;
		/// <summary>
		/// Constructor
		/// </summary>
		public PC6000SaveFileDialogControl()
		{
			InitializeComponent();
		}
		/// <summary>
		/// The check box, set by the caller to show the Separate Date/Time setting
		/// </summary>
		public bool FileDlgCheckBox1Checked
		{
			get { return checkBox1.Checked; }
			set { checkBox1.Checked = value; }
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
			this.checkBox1 = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// checkBox1
			// 
			this.checkBox1.AutoSize = true;
			this.checkBox1.Location = new System.Drawing.Point(8, 8);
			this.checkBox1.Name = "checkBox1";
			this.checkBox1.TabIndex = 10;
			this.checkBox1.Text = "Separate Date/Time";
			// 
			// PC6000SaveFileDialogControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.checkBox1);
			this.FileDlgCaption = "Save As";
			this.FileDlgDefaultViewMode = Win32Types.FolderViewMode.Details;
			this.FileDlgType = Win32Types.FileDialogType.SaveFileDlg;
			this.FileDlgFilter = "";
			this.FileDlgFilterIndex = 1;
			this.FileDlgOkCaption = "Save";
			this.Name = "PC6000SaveFileDialogControl";
			this.Size = new System.Drawing.Size(180, 390);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
