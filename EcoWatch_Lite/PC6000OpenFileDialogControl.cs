/*
 * Adds a "File info" panel to a file dialog that previews the selected PC6000 file in a PC6000Info
 * grid. When the chosen file name changes, a ".dat" file is loaded, and if the load succeeds it is
 * shown using AllParameters for channel names and FileInfoBackgroundColor for the cells. The OK
 * button is enabled only after a successful load. Changing folders hides the preview.
 */
#region Using directives

using System;
using System.Windows.Forms;
using System.Drawing;

#endregion
namespace EcoWatch_Lite
{
	/// <summary>
	/// An OpenFileDialog control that previews the selected PC6000 file
	/// </summary>
	public class PC6000OpenFileDialogControl : FileDialogExtenders.FileDialogControlBase
	{
		private EcoWatchLiteParameters AllParameters;
		public Color FileInfoBackgroundColor;
		private System.ComponentModel.IContainer components;
		private PC6000Info pC6000Info1;
		private System.Windows.Forms.GroupBox grpFileInfo;
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="AllParameters"></param>
		public PC6000OpenFileDialogControl(EcoWatchLiteParameters AllParameters)
		{
			InitializeComponent();
			this.AllParameters = AllParameters;
		}
		private void MyOpenFileDialogControl_FileNameChanged(IWin32Window sender, string filePath)
		{
			// OK starts disabled on every change, and its final state also decides whether the
			// preview is visible, so a failed load hides the stale preview.
			FileDlgEnableOkBtn = false;
			// The extension test is case-insensitive, so "LOG.DAT" matches.
			if (filePath.ToLower().EndsWith(".dat"))
			{
				PC6000File pc6000File = new PC6000File();
				if (pc6000File.LoadFile(filePath))
				{
					pC6000Info1.Show(pc6000File, AllParameters, FileInfoBackgroundColor);
					FileDlgEnableOkBtn = true;
				}
			}
			pC6000Info1.Visible = FileDlgEnableOkBtn;
		}
		private void MyOpenFileDialogControl_ClosingDialog(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Closing is never cancelled here.
			e.Cancel = false;
		}
		private void MyOpenFileDialogControl_FolderNameChanged(IWin32Window sender, string filePath)
		{
			pC6000Info1.Visible = false;
		}
		private void MyOpenFileDialogControl_HelpRequested(object sender, HelpEventArgs hlpevent)
		{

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
			this.grpFileInfo = new System.Windows.Forms.GroupBox();
			this.pC6000Info1 = new PC6000Info();
			this.grpFileInfo.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpFileInfo
			// 
			this.grpFileInfo.Controls.Add(this.pC6000Info1);
			this.grpFileInfo.Dock = System.Windows.Forms.DockStyle.Fill;
			this.grpFileInfo.Location = new System.Drawing.Point(0, 0);
			this.grpFileInfo.Name = "grpFileInfo";
			this.grpFileInfo.Size = new System.Drawing.Size(303, 390);
			this.grpFileInfo.TabIndex = 11;
			this.grpFileInfo.TabStop = false;
			this.grpFileInfo.Text = "File info";
			// 
			// pC6000Info1
			// 
			this.pC6000Info1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pC6000Info1.Location = new System.Drawing.Point(3, 18);
			this.pC6000Info1.Name = "pC6000Info1";
			this.pC6000Info1.Size = new System.Drawing.Size(297, 369);
			this.pC6000Info1.TabIndex = 10;
			// 
			// PC6000OpenFileDialogControl
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.grpFileInfo);
			this.FileDlgCaption = "Open";
			this.FileDlgDefaultViewMode = Win32Types.FolderViewMode.Details;
			this.FileDlgEnableOkBtn = false;
			this.FileDlgFilter = "";
			this.FileDlgFilterIndex = 2;
			this.FileDlgOkCaption = "Open";
			this.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.Name = "PC6000OpenFileDialogControl";
			this.Size = new System.Drawing.Size(303, 390);
			this.EventFileNameChanged += new FileDialogExtenders.FileDialogControlBase.PathChangedEventHandler(this.MyOpenFileDialogControl_FileNameChanged);
			this.EventFolderNameChanged += new FileDialogExtenders.FileDialogControlBase.PathChangedEventHandler(this.MyOpenFileDialogControl_FolderNameChanged);
			this.EventClosingDialog += new System.ComponentModel.CancelEventHandler(this.MyOpenFileDialogControl_ClosingDialog);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.MyOpenFileDialogControl_HelpRequested);
			this.Controls.SetChildIndex(this.grpFileInfo, 0);
			this.grpFileInfo.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
