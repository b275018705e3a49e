/*
 * Shows the given settings in the dialog's controls and lets the user change them through folder,
 * file and color pickers and a checked list of release keys. On OK it writes every control's value
 * back into the same settings object that was passed in, hands that object to the callback and
 * closes the dialog with OK. The constructor also colors and focuses the text box named by the
 * error argument, and shows the local-server check box only in advanced mode.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EcoWatch_Lite
{
    /// <summary>
    /// Edits a copy of the settings that have no other screen. OK hands the copy to the callback;
    /// Cancel changes nothing.
    /// </summary>
    public partial class frmEcoWatchLiteSettings : Form
    {
        public delegate void Delegate_UpdateEcoWatchLiteSettings(EcoWatchLiteSettings s);

        private EcoWatchLiteSettings settings;
        private Delegate_UpdateEcoWatchLiteSettings callback;

        public frmEcoWatchLiteSettings(EcoWatchLiteSettings ecoWatchLiteSettings, ShowSettingsDialogError error, Delegate_UpdateEcoWatchLiteSettings callback, bool AdvancedMode)
        {
            InitializeComponent();
            settings = ecoWatchLiteSettings;
            this.callback = callback;
            Text = Application.ProductName + " options";

            txtUploadFolder.Text = settings.FileUpload.DirPath ?? "";
            txtReportTemplate.Text = settings.ReportTemplatePath ?? "";
            // Setting Value outside Minimum..Maximum throws, so the stored size is clamped first;
            // with a range of 6 to 20, a stored 40 would show as 20 and be saved as 20 on OK.
            nudFontSize.Value = Math.Max(nudFontSize.Minimum, Math.Min(nudFontSize.Maximum, settings.TerminalSettings.FontSize));
            btnFileInfoColor.BackColor = settings.FileInfoBackgroundColor.Color();
            btnDataColor.BackColor = settings.DataBackgroundColor.Color();
            // A null key array shows as an empty list; each key becomes an item that is checked
            // when its Enabled is true.
            foreach (ReleaseKey releaseKey in settings.ReleaseKeys ?? new ReleaseKey[0])
                clbReleaseKeys.Items.Add(releaseKey.Key, releaseKey.Enabled);
            chkUseLocalServer.Checked = settings.UseLocalServer;
            chkUseLocalServer.Visible = AdvancedMode;

            // The setting that the terminal or the Excel export found missing gets the focus and is marked.
            TextBox missing = error == ShowSettingsDialogError.FileUploadLocationInvalid ? txtUploadFolder :
                              error == ShowSettingsDialogError.ReportTemplatePathInvalid ? txtReportTemplate : null;
            // Any other error value marks nothing and leaves the default focus.
            if (missing != null)
            {
                missing.BackColor = Color.MistyRose;
                ActiveControl = missing;
            }
        }

        private void btnUploadFolder_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.SelectedPath = txtUploadFolder.Text;
                if (dlg.ShowDialog(this) == DialogResult.OK) txtUploadFolder.Text = dlg.SelectedPath;
            }
        }

        private void btnReportTemplate_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                // The picker starts in the current template's folder when that file exists,
                // otherwise in a fixed templates folder under the user's Personal folder that is
                // named after the product.
                dlg.InitialDirectory = File.Exists(txtReportTemplate.Text) ? Path.GetDirectoryName(txtReportTemplate.Text) :
                    Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\TALRAREL\\" + Application.ProductName + "\\excel templates";
                dlg.Filter = "Excel templates (*.xlt)|*.xlt|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) == DialogResult.OK) txtReportTemplate.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Used by both color buttons: the button's own BackColor holds the chosen color until
        /// btnOK_Click reads it back.
        /// </summary>
        private void ChooseColor(Button button)
        {
            using (ColorDialog dlg = new ColorDialog())
            {
                dlg.Color = button.BackColor;
                if (dlg.ShowDialog(this) == DialogResult.OK) button.BackColor = dlg.Color;
            }
        }

        private void btnFileInfoColor_Click(object sender, EventArgs e)
        {
            ChooseColor(btnFileInfoColor);
        }

        private void btnDataColor_Click(object sender, EventArgs e)
        {
            ChooseColor(btnDataColor);
        }

        private void btnAddKey_Click(object sender, EventArgs e)
        {
            string key = txtNewKey.Text.Trim();
            // Empty keys and keys already in the list are ignored, and the text box is then left
            // as typed; Contains compares strings by Equals, so "abc" and "ABC" count as different
            // keys.
            if (key == "" || clbReleaseKeys.Items.Contains(key)) return;
            clbReleaseKeys.Items.Add(key, true);
            txtNewKey.Text = "";
        }

        private void btnRemoveKey_Click(object sender, EventArgs e)
        {
            // Does nothing when no key is selected.
            if (clbReleaseKeys.SelectedIndex >= 0) clbReleaseKeys.Items.RemoveAt(clbReleaseKeys.SelectedIndex);
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Both paths are trimmed, so an empty box stores an empty string, not null.
            settings.FileUpload.DirPath = txtUploadFolder.Text.Trim();
            settings.ReportTemplatePath = txtReportTemplate.Text.Trim();
            settings.TerminalSettings.FontSize = (int)nudFontSize.Value;
            settings.FileInfoBackgroundColor = new SerializableColor(btnFileInfoColor.BackColor);
            settings.DataBackgroundColor = new SerializableColor(btnDataColor.BackColor);
            // Rebuilds the key array from the list in display order, pairing each item's text with
            // its check state; items A and B with only B checked give {A, false} and {B, true}.
            settings.ReleaseKeys = Enumerable.Range(0, clbReleaseKeys.Items.Count)
                .Select(i => new ReleaseKey { Key = (string)clbReleaseKeys.Items[i], Enabled = clbReleaseKeys.GetItemChecked(i) }).ToArray();
            settings.UseLocalServer = chkUseLocalServer.Checked;
            // The callback runs before DialogResult is set, so the dialog only closes after the
            // callback returns and stays open if it throws.
            callback(settings);
            DialogResult = DialogResult.OK;
        }
    }
}
