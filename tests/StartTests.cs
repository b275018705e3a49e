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
                string folderBase = Ui.ProductFolder;
                Assert.True(File.Exists(Path.Combine(folderBase, "excel templates", "ReportTemplateFileInfoAndData.xlt")));
                Assert.True(File.Exists(Path.Combine(folderBase, "excel templates", "ReportTemplateData.xlt")));
                MenuStrip menu = Ui.Field<MenuStrip>(main, "menuStrip1");
                string[] visible = menu.Items.Cast<ToolStripItem>().Where(i => i.Visible).Select(i => i.Text.Replace("&", "")).ToArray();
                Assert.Superset(new[] { "File", "Parameters", "Window", "Help" }.ToHashSet(), visible.ToHashSet());

                Ui.Field<ToolStripMenuItem>(main, "separateDateTimeToolStripMenuItem").PerformClick();
                Assert.Contains("SeparateDateTime", File.ReadAllText(Path.Combine(folderBase, "settings", "Settings.txt")));
            }
        }
    }
}
