// Stand-in for FileDialogExtenders (outside code that extends the Windows common file dialog
// through Win32 hooks; no registry serves it and it cannot run under Mono). Only the members the
// program's two dialog controls and their callers use. ShowDialog shows a plain modal file
// dialog of its own with the derived control docked beside the file list.
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Win32Types
{
    public enum FolderViewMode { Default = 0, Icon = 1, SmallIcon = 2, List = 3, Details = 4, Thumbnails = 5, Title = 6, Thumbstrip = 7 }
    public enum FileDialogType { OpenFileDlg, SaveFileDlg }
}

namespace FileDialogExtenders
{
    public class FileDialogControlBase : UserControl
    {
        public delegate void PathChangedEventHandler(IWin32Window sender, string path);
        public event PathChangedEventHandler EventFileNameChanged;
        public event PathChangedEventHandler EventFolderNameChanged;
        public event CancelEventHandler EventClosingDialog;

        public string FileDlgCaption { get; set; } = "Open";
        public string FileDlgOkCaption { get; set; } = "&Open";
        public string FileDlgFilter { get; set; } = "";
        public int FileDlgFilterIndex { get; set; } = 1;
        public string FileDlgInitialDirectory { get; set; } = "";
        public string FileDlgFileName { get; set; } = "";
        public bool FileDlgCheckFileExists { get; set; } = true;
        public Win32Types.FolderViewMode FileDlgDefaultViewMode { get; set; }
        public Win32Types.FileDialogType FileDlgType { get; set; }
        public bool FileDlgShowRecentFolders { get; set; }
        public string[] RecentFolders { get; set; } = new string[0];

        /// <summary>The dialog's result: FileName holds the chosen path after OK.</summary>
        public FileDialog MSDialog { get; private set; }

        private bool enableOkBtn = true;
        public bool FileDlgEnableOkBtn
        {
            get { return enableOkBtn; }
            set { enableOkBtn = value; if (btnOK != null) btnOK.Enabled = OkAllowed(); }
        }

        private Form form;
        private ListView lvFiles;
        private ListBox lbRecent;
        private TextBox txtFolder, txtFileName;
        private ComboBox cboFilter;
        private Button btnOK;
        private string folder;

        public DialogResult ShowDialog(IWin32Window owner)
        {
            // The FileDialog created here is never shown; Accept only sets its FileName, while the
            // form built below does the showing that the Windows common dialog does in the real
            // library.
            MSDialog = FileDlgType == Win32Types.FileDialogType.SaveFileDlg ? (FileDialog)new SaveFileDialog() : new OpenFileDialog();
            BuildForm();
            string start = Directory.Exists(FileDlgInitialDirectory) ? FileDlgInitialDirectory : Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            txtFileName.Text = FileDlgFileName ?? "";
            ShowFolder(start);
            try
            {
                return form.ShowDialog(owner);
            }
            finally
            {
                form.Controls.Remove(this);
                form.Dispose();
                form = null;
                btnOK = null;
            }
        }

        private bool OkAllowed()
        {
            return FileDlgType == Win32Types.FileDialogType.SaveFileDlg || enableOkBtn;
        }

        private void BuildForm()
        {
            form = new Form { Name = "FileDialog", Text = FileDlgCaption, Size = new Size(900, 520), StartPosition = FormStartPosition.CenterScreen,
                              MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false };
            txtFolder = new TextBox { Dock = DockStyle.Fill, ReadOnly = true };
            Button btnUp = new Button { Text = "Up", Dock = DockStyle.Right, Width = 60 };
            btnUp.Click += (s, e) => { DirectoryInfo parent = Directory.GetParent(folder); if (parent != null) ShowFolder(parent.FullName); };
            Panel top = new Panel { Dock = DockStyle.Top, Height = 26 };
            top.Controls.Add(txtFolder);
            top.Controls.Add(btnUp);

            lvFiles = new ListView { Name = "lvFiles", Dock = DockStyle.Fill, View = FileDlgDefaultViewMode == Win32Types.FolderViewMode.Details ? View.Details : View.List,
                                     FullRowSelect = true, MultiSelect = false, HideSelection = false };
            lvFiles.Columns.Add("Name", 260);
            lvFiles.Columns.Add("Date modified", 150);
            lvFiles.SelectedIndexChanged += (s, e) =>
            {
                if (lvFiles.SelectedItems.Count == 1 && lvFiles.SelectedItems[0].Tag is FileInfo)
                    ChooseFile(((FileInfo)lvFiles.SelectedItems[0].Tag).FullName);
            };
            lvFiles.ItemActivate += (s, e) =>
            {
                if (lvFiles.SelectedItems.Count != 1) return;
                object tag = lvFiles.SelectedItems[0].Tag;
                if (tag is DirectoryInfo) ShowFolder(((DirectoryInfo)tag).FullName);
                else if (btnOK.Enabled) Accept();
            };

            lbRecent = new ListBox { Name = "lbRecent", Dock = DockStyle.Left, Width = 180, Visible = FileDlgShowRecentFolders };
            lbRecent.Items.AddRange(RecentFolders.Where(Directory.Exists).Cast<object>().ToArray());
            lbRecent.SelectedIndexChanged += (s, e) => { if (lbRecent.SelectedItem != null) ShowFolder((string)lbRecent.SelectedItem); };

            txtFileName = new TextBox { Name = "txtFileName", Dock = DockStyle.Fill };
            txtFileName.KeyDown += (s, e) =>
            {
                if (e.KeyCode != Keys.Enter) return;
                e.SuppressKeyPress = true;
                string typed = FullPath(txtFileName.Text);
                if (Directory.Exists(typed)) { ShowFolder(typed); txtFileName.Text = ""; return; }
                if (File.Exists(typed)) { ShowFolder(Path.GetDirectoryName(typed)); ChooseFile(typed); }
                if (btnOK.Enabled) Accept();
            };
            cboFilter = new ComboBox { Dock = DockStyle.Right, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList };
            string[] filterParts = (FileDlgFilter ?? "").Split('|');
            for (int i = 0; i + 1 < filterParts.Length; i += 2) cboFilter.Items.Add(filterParts[i]);
            if (cboFilter.Items.Count > 0) cboFilter.SelectedIndex = Math.Max(0, Math.Min(FileDlgFilterIndex - 1, cboFilter.Items.Count - 1));
            cboFilter.SelectedIndexChanged += (s, e) => ShowFolder(folder);
            btnOK = new Button { Name = "btnOK", Text = FileDlgOkCaption.Replace("&", ""), Dock = DockStyle.Right, Width = 80, Enabled = OkAllowed() };
            btnOK.Click += (s, e) => Accept();
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Dock = DockStyle.Right, Width = 80, DialogResult = DialogResult.Cancel };
            Panel bottom = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            bottom.Controls.Add(txtFileName);
            bottom.Controls.Add(cboFilter);
            bottom.Controls.Add(btnOK);
            bottom.Controls.Add(btnCancel);

            Dock = DockStyle.Right;
            form.Controls.Add(lvFiles);
            form.Controls.Add(lbRecent);
            form.Controls.Add(this);
            form.Controls.Add(top);
            form.Controls.Add(bottom);
            form.CancelButton = btnCancel;
        }

        private string[] Patterns()
        {
            string[] filterParts = (FileDlgFilter ?? "").Split('|');
            int index = cboFilter.SelectedIndex < 0 ? 0 : cboFilter.SelectedIndex;
            return 2 * index + 1 < filterParts.Length ? filterParts[2 * index + 1].Split(';') : new[] { "*.*" };
        }

        private void ShowFolder(string path)
        {
            folder = Path.GetFullPath(path);
            txtFolder.Text = folder;
            lvFiles.Items.Clear();
            DirectoryInfo dir = new DirectoryInfo(folder);
            try
            {
                foreach (DirectoryInfo sub in dir.GetDirectories().OrderBy(d => d.Name))
                    lvFiles.Items.Add(new ListViewItem(new[] { sub.Name, sub.LastWriteTime.ToString() }) { Tag = sub });
                foreach (FileInfo file in Patterns().SelectMany(p => dir.GetFiles(p.Trim())).Distinct().OrderBy(f => f.Name))
                    lvFiles.Items.Add(new ListViewItem(new[] { file.Name, file.LastWriteTime.ToString() }) { Tag = file });
            }
            catch (UnauthorizedAccessException)
            {
            }
            if (EventFolderNameChanged != null) EventFolderNameChanged(this, folder);
        }

        private void ChooseFile(string path)
        {
            txtFileName.Text = Path.GetFileName(path);
            if (EventFileNameChanged != null) EventFileNameChanged(this, path);
        }

        private string FullPath(string name)
        {
            return Path.IsPathRooted(name) ? name : Path.Combine(folder, name);
        }

        private void Accept()
        {
            if (txtFileName.Text.Trim() == "") return;
            string path = FullPath(txtFileName.Text.Trim());
            if (FileDlgType == Win32Types.FileDialogType.SaveFileDlg && Path.GetExtension(path) == "")
            {
                string ext = Patterns()[0].Trim().TrimStart('*');
                if (ext != ".*") path += ext;
            }
            // A missing file only leaves the dialog open with no message, where the Windows common
            // dialog warns that the file does not exist.
            if (FileDlgCheckFileExists && !File.Exists(path)) return;
            CancelEventArgs closing = new CancelEventArgs();
            if (EventClosingDialog != null) EventClosingDialog(this, closing);
            if (closing.Cancel) return;
            MSDialog.FileName = path;
            string chosenFolder = Path.GetDirectoryName(path);
            RecentFolders = new[] { chosenFolder }.Concat(RecentFolders.Where(f => f != chosenFolder)).ToArray();
            form.DialogResult = DialogResult.OK;
        }
    }
}
