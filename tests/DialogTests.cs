/*
 * Drives the Options and parameter-template dialogs of the main window through their menu items,
 * answering each modal dialog with Ui.Answering. Each test then reloads the settings or template
 * file the dialog saved and checks its contents. Every GUI test starts with Ui.NewMainWindow,
 * which deletes the saved settings folder first, so each one begins from the defaults.
 * ParameterTests also calls EcoWatchLiteParameters and Parameter directly to check selection
 * cleanup, the date entry placed first, and how a custom name or units replace the original pair.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EcoWatch_Lite;
using MiscLib;
using Xunit;

namespace Tests
{
    public class OptionsDialogTests
    {
        static string SettingsPath { get { return Path.Combine(Ui.ProductFolder, "settings", "Settings.txt"); } }

        [Fact]
        public void OptionsOkSavesTheSettingsAndCancelChangesNothing()
        {
            string folder = Ui.NewFolder();
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                // The menu item is read by reflection from the form's field. Clicking it is the
                // action passed to Answering, so the lambda above fills in the dialog that the
                // click opens.
                ToolStripMenuItem options = Ui.Field<ToolStripMenuItem>(main, "optionsToolStripMenuItem");
                Ui.Answering(dialog =>
                {
                    Ui.Find(dialog, "txtUploadFolder").Text = folder;
                    ((NumericUpDown)Ui.Find(dialog, "nudFontSize")).Value = 14;
                    Ui.Find(dialog, "btnDataColor").BackColor = Color.Khaki;
                    // The key is entered through the text box and the Add button, so the saved
                    // list should hold exactly this one key, enabled.
                    Ui.Find(dialog, "txtNewKey").Text = "0011AABB";
                    ((Button)Ui.Find(dialog, "btnAddKey")).PerformClick();
                    ((Button)Ui.Find(dialog, "btnOK")).PerformClick();
                }, () => options.PerformClick());

                // The file is read back from disk rather than from the form's copy, so these
                // asserts show that OK wrote every changed field.
                EcoWatchLiteSettings saved = ObjectCopier.LoadFromFile(default(EcoWatchLiteSettings), SettingsPath);
                Assert.Equal(folder, saved.FileUpload.DirPath);
                Assert.Equal(14, saved.TerminalSettings.FontSize);
                // Colors are compared as ARGB values because a named Color and an unnamed Color
                // with the same channels are not Equal.
                Assert.Equal(Color.Khaki.ToArgb(), saved.DataBackgroundColor.Color().ToArgb());
                Assert.Equal("0011AABB", saved.ReleaseKeys.Single().Key);
                Assert.True(saved.ReleaseKeys.Single().Enabled);

                // The file text is captured before a cancelled edit; any change to it afterwards
                // would mean Cancel wrote the settings.
                string before = File.ReadAllText(SettingsPath);
                Ui.Answering(dialog =>
                {
                    Ui.Find(dialog, "txtUploadFolder").Text = "elsewhere";
                    ((Button)Ui.Find(dialog, "btnCancel")).PerformClick();
                }, () => options.PerformClick());
                Assert.Equal(before, File.ReadAllText(SettingsPath));
            }
        }

        [Fact]
        public void EnabledReleasesAreReleasedPlusWhatEnabledKeysUnlock()
        {
            byte[] secretkey = new byte[8];
            EcoWatchLiteSettings settings = new EcoWatchLiteSettings();
            // Fresh settings with no release keys report only "rel".
            Assert.Equal(new[] { "rel" }, settings.EnabledReleases(secretkey));
            settings.ReleaseKeys = new[] { new ReleaseKey { Key = "0011AABB", Enabled = true }, new ReleaseKey { Key = "zz", Enabled = false } };
            Assert.Equal(new[] { "rel" }, settings.EnabledReleases(secretkey));
        }
    }

    public class ParameterTests
    {
        /// <summary>
        /// Builds parameters with the full list enabled and the selection reset from the defaults;
        /// the selection test starts from this.
        /// </summary>
        static EcoWatchLiteParameters All()
        {
            EcoWatchLiteParameters p = new EcoWatchLiteParameters();
            p.ParaList.InitializeParameterList();
            p.ParaList.EnableAll();
            p.ResetSelectedFromDefault();
            return p;
        }

        [Fact]
        public void SelectionKeepsOneDateFirstAndOneMemberOfEachGroup()
        {
            EcoWatchLiteParameters p = All();
            // The input holds two temperature units and two date formats, out of order. Cleanup
            // keeps the first member of each group and moves the date to the front, so TempC,
            // TempF, pH, DateYMD, DateDMY becomes DateYMD, TempC, pH.
            p.SelectedParams = new[] { (int)ParaType.TempC, (int)ParaType.TempF, (int)ParaType.pH, (int)ParaType.DateYMD, (int)ParaType.DateDMY };
            p.CleanSelectedAndAvailableParams();
            Assert.Equal(new[] { (int)ParaType.DateYMD, (int)ParaType.TempC, (int)ParaType.pH }, p.SelectedParams);
            // TempF, whose group already has TempC selected, is not offered; Orp, which is not
            // selected, is.
            Assert.DoesNotContain((int)ParaType.TempF, p.AvailableParams);
            Assert.Contains((int)ParaType.Orp, p.AvailableParams);

            // A source with no date still gets one in front, DateMDY, as the first entry.
            p.ResetSelectedFromSource(new[] { (int)ParaType.pH });
            Assert.Equal((int)ParaType.DateMDY, p.SelectedParams[0]);
        }

        [Fact]
        public void NameAndUnitsComeFromTheCustomPairOnceEitherIsSet()
        {
            // With both custom fields empty, the original name and units are shown joined by a
            // space, and State is 0.
            Parameter p = new Parameter { OriginalName = "Temp", OriginalUnits = "C", NewName = "", NewUnits = "" };
            Assert.Equal("Temp C", p.ToString());
            Assert.Equal(0, p.State());
            // Setting only the name switches to the custom pair. The empty NewUnits therefore
            // hides the original "C" and State becomes 1. Clearing the name again falls back to
            // the original pair.
            p.NewName = "Water";
            Assert.Equal("Water", p.ToString());
            Assert.Equal("", p.Units());
            Assert.Equal(1, p.State());
            p.NewName = "";
            Assert.Equal("Temp C", p.ToString());
        }

        /// <summary>Parameters > My template...: remove pH, Temp to F, rename Temp, then OK.</summary>
        [Fact]
        public void MyTemplateDialogSavesTheEditedTemplate()
        {
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                EcoWatchLiteParameters before = Ui.Field<EcoWatchLiteParameters>(main, "DefaultParameters");
                Assert.Contains((int)ParaType.pH, before.SelectedParams);
                Ui.Answering(dialog =>
                {
                    ListBox selected = (ListBox)Ui.Find(dialog, "lstSelected");
                    // Items are matched by their displayed text. pH is found by prefix because its
                    // units follow the name.
                    selected.SelectedIndex = selected.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith("pH"));
                    ((Button)Ui.Find(dialog, "btnRemove")).PerformClick();
                    // The edits below apply to the entry selected here, "Temp C": its unit is
                    // switched to Temp F and it is renamed Water with units F.
                    selected.SelectedIndex = selected.Items.Cast<string>().ToList().IndexOf("Temp C");
                    ComboBox units = (ComboBox)Ui.Find(dialog, "cboUnits");
                    units.SelectedIndex = units.Items.Cast<object>().ToList().FindIndex(u => u.ToString() == "Temp F");
                    Ui.Find(dialog, "txtName").Text = "Water";
                    Ui.Find(dialog, "txtUnits").Text = "F";
                    ((Button)Ui.Find(dialog, "btnOK")).PerformClick();
                }, () => Ui.Field<ToolStripMenuItem>(main, "defaultParametersToolStripMenuItem").PerformClick());

                // The edited template is read back from settings/Parameters.prm. A removed
                // parameter moves from the selected list to the available one.
                EcoWatchLiteParameters saved = ObjectCopier.LoadFromFile(new EcoWatchLiteParameters(), Path.Combine(Ui.ProductFolder, "settings", "Parameters.prm"));
                Assert.DoesNotContain((int)ParaType.pH, saved.SelectedParams);
                Assert.Contains((int)ParaType.pH, saved.AvailableParams);
                Assert.Contains((int)ParaType.TempF, saved.SelectedParams);
                Assert.DoesNotContain((int)ParaType.TempC, saved.SelectedParams);
                saved.ParaList.CleanNumInGroupAndParaIndex();
                // The custom name and units entered in the dialog belong to TempF, the unit chosen
                // for that row, not to TempC.
                Assert.Equal("Water F", saved.ParaList.Items[saved.ParaList.ParaIndex(ParaType.TempF)].ToString());
            }
        }

        /// <summary>Parameters > This file template...: remove a parameter from the active data window's template.</summary>
        [Fact]
        public void ThisFileTemplateIsSavedBesideTheDataFile()
        {
            string folder = Ui.NewFolder();
            // The data file has Temp, pH and Orp channels. Its folder becomes the upload folder so
            // the Open dialog lists it.
            string path = DatFile.Write(folder, "lake.dat", new[] { (ushort)ParaType.TempC, (ushort)ParaType.pH, (ushort)ParaType.Orp }, 2);
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                EcoWatchLiteSettings settings = Ui.Field<EcoWatchLiteSettings>(main, "ecoWatchLiteSettings");
                settings.FileUpload.DirPath = folder;
                // The method is found by name and parameter count through reflection and invoked,
                // so the form picks up the changed folder.
                Ui.Call(main, "UpdateEcoWatchLiteSettings", settings);
                frmFile window = DataWindowTests.Open(main, path);
                Assert.Contains(Ui.Field<DataGridView>(window, "dgvFile").Columns.Cast<DataGridViewColumn>(), c => c.Name.StartsWith("Orp"));
                // This file template acts on the active MDI child, so the test waits until the new
                // window is active before opening the dialog.
                Ui.WaitFor(() => main.ActiveMdiChild == window);
                Ui.Answering(dialog =>
                {
                    ListBox selected = (ListBox)Ui.Find(dialog, "lstSelected");
                    selected.SelectedIndex = selected.Items.Cast<string>().ToList().FindIndex(s => s.StartsWith("Orp"));
                    ((Button)Ui.Find(dialog, "btnRemove")).PerformClick();
                    ((Button)Ui.Find(dialog, "btnOK")).PerformClick();
                }, () => Ui.Field<ToolStripMenuItem>(main, "thisFileParametersToolStripMenuItem").PerformClick());
                // The per-file template is saved beside the data file under the same base name,
                // lake.prm, and the open window's grid loses its Orp column.
                EcoWatchLiteParameters saved = ObjectCopier.LoadFromFile(new EcoWatchLiteParameters(), Path.Combine(folder, "lake.prm"));
                Assert.DoesNotContain((int)ParaType.Orp, saved.SelectedParams);
                Assert.DoesNotContain(Ui.Field<DataGridView>(window, "dgvFile").Columns.Cast<DataGridViewColumn>(), c => c.Name.StartsWith("Orp"));
            }
        }
    }
}
