/*
 * UI tests of the main window. The window is built through Ui.NewMainWindow, shown and driven by
 * clicking menu items found by field name. Effects are checked on disk, in open forms, or in the
 * messages Ui collects. One test closes a window and builds a plain new one to see its location
 * and size come back, and another drives ParameterEquations directly.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EcoWatch_Lite;
using Xunit;

namespace Tests
{
    public class StartTests
    {
        [Fact]
        public void MainWindowStartsAndCreatesItsFolders()
        {
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                // Showing the window is expected to create both Excel templates under the product
                // folder.
                string folderBase = Ui.ProductFolder;
                Assert.True(File.Exists(Path.Combine(folderBase, "excel templates", "ReportTemplateFileInfoAndData.xlt")));
                Assert.True(File.Exists(Path.Combine(folderBase, "excel templates", "ReportTemplateData.xlt")));
                MenuStrip menu = Ui.Field<MenuStrip>(main, "menuStrip1");
                string[] visible = menu.Items.Cast<ToolStripItem>().Where(i => i.Visible).Select(i => i.Text.Replace("&", "")).ToArray();
                // The visible top-level menu texts, with '&' removed, must include File,
                // Parameters, Window and Help. Other visible items are allowed.
                Assert.Superset(new[] { "File", "Parameters", "Window", "Help" }.ToHashSet(), visible.ToHashSet());

                // This menu toggle is expected to write its setting to settings/Settings.txt at
                // once.
                Ui.Field<ToolStripMenuItem>(main, "separateDateTimeToolStripMenuItem").PerformClick();
                Assert.Contains("SeparateDateTime", File.ReadAllText(Path.Combine(folderBase, "settings", "Settings.txt")));
            }
        }
    }
}

namespace Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void HelpAboutOpensAndHelpTestReportsNoDeployment()
        {
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                Ui.Field<ToolStripMenuItem>(main, "aboutToolStripMenuItem").PerformClick();
                Form about = Application.OpenForms.OfType<AboutEcoWatchLite>().Single();
                Assert.Contains(about.Controls.Cast<Control>(), c => c.Text == "Release type: IDE");
                about.Close();

                ToolStripMenuItem test = Ui.Field<ToolStripMenuItem>(main, "testToolStripMenuItem");
                Ui.Messages.Clear();
                // The click runs inside Ui.Answering with an answer that does nothing, and the
                // message text it shows is collected in Ui.Messages.
                Ui.Answering(f => { }, () => test.PerformClick());
                Assert.Equal(new[] { "Can't get CurrentDeployment." }, Ui.Messages);
            }
        }

        [Fact]
        public void TheWindowComesBackWhereItWasLeft()
        {
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                main.Location = new System.Drawing.Point(40, 30);
                main.Size = new System.Drawing.Size(700, 500);
            }
            // A second window, built directly and not through Ui.NewMainWindow, must take the
            // bounds the first one left.
            using (frmEcoWatchLite main = new frmEcoWatchLite())
            {
                Assert.Equal(new System.Drawing.Point(40, 30), main.Location);
                Assert.Equal(new System.Drawing.Size(700, 500), main.Size);
            }
        }

        [Fact]
        public void ParameterEquationsConvertUnitsFromTheValuesSet()
        {
            ParameterEquations pe = new ParameterEquations();
            pe.SetParam((int)ParaType.TempC, 20f);
            // 20 °C is 20·9/5 + 32 = 68 °F and 20 + 273.15 = 293.15 K, and the formatted value has
            // two decimals.
            Assert.Equal(68f, pe.GetParam(ParaType.TempF), 3);
            Assert.Equal(293.15f, pe.GetParam(ParaType.TempK), 3);
            Assert.Equal("68.00", pe.GetFormattedParam(ParaType.TempF));
            // After ResetCache, each conversion starts only from the value set next. With nothing
            // set, TempC reads 25.
            pe.ResetCache();
            pe.SetParam((int)ParaType.TempF, 212f);
            Assert.Equal(100f, pe.GetParam(ParaType.TempC), 3);
            pe.ResetCache();
            Assert.Equal(25f, pe.GetParam(ParaType.TempC));
            pe.SetParam((int)ParaType.DepthMeters, 3.048f);
            // At 0.3048 m per foot, 3.048 m is 10 ft. An unknown parameter number formats as empty
            // text.
            Assert.Equal(10f, pe.GetParam(ParaType.DepthFeet), 3);
            Assert.Equal("", pe.GetFormattedParam(100000));
        }
    }
}
