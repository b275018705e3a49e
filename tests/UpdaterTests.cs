/*
 * Integration tests of the firmware updater control and the terminal window, run against local
 * processes. A class fixture starts three processes: an update server serving a folder, a socat
 * pty pair whose /port end the code opens, and a Python instrument script on the other end that
 * writes each image it receives to Image. Tests open an updater or a connection on that port and
 * use controls reached by field name. They check the status text, the listed files and the
 * received image. xUnit builds one fixture per test class and disposes it after that class's
 * tests, so a test that changes a shared file puts it back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JalmeTix;
using MiscLib;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The stand-in update server on the local address of the tests' App.config, and the stand-in
    /// instrument on a pty pair.
    /// </summary>
    public class UpdateStandIns : IDisposable
    {
        /// <summary>
        /// Four levels up from the test binaries' folder, where the server and instrument scripts
        /// are looked up.
        /// </summary>
        static readonly string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", ".."));
        public readonly string ServerFolder = Ui.NewFolder(), Line = Ui.NewFolder(), Image;
        readonly Process server, socat, instrument;

        public UpdateStandIns()
        {
            Image = Path.Combine(Line, "image.bin");
            server = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(root, "stubs/UpdateServer/bin/Release/net48/UpdateServer.exe") + "\" --port 8086 --folder " + ServerFolder)
                                   { UseShellExecute = false, RedirectStandardOutput = true });
            // Reading the first output line waits until the server has written it, before any test
            // uses the server.
            server.StandardOutput.ReadLine();
            // Two linked ptys: the code opens the /port end and the instrument script the
            // /instrument end.
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,ignoreeof,link=" + Line + "/port pty,raw,echo=0,ignoreeof,link=" + Line + "/instrument") { UseShellExecute = false });
            // The instrument script is started only after both links exist.
            Ui.WaitFor(() => File.Exists(Line + "/port") && File.Exists(Line + "/instrument"));
            instrument = Process.Start(new ProcessStartInfo("python3", Path.Combine(root, "stubs/instrument/instrument.py") + " " + Line + "/instrument --files " + Line + "/files --image-out " + Image) { UseShellExecute = false });
        }

        /// <summary>
        /// Runs the instrument script in image mode on a sample hex file and returns its standard
        /// output, the image the instrument is expected to end up with.
        /// </summary>
        public byte[] SampleImage(string name)
        {
            Process p = Process.Start(new ProcessStartInfo("python3", Path.Combine(root, "stubs/instrument/instrument.py") + " --image " + Path.Combine(root, "stubs/UpdateServer/samples", name))
                                      { UseShellExecute = false, RedirectStandardOutput = true });
            MemoryStream image = new MemoryStream();
            p.StandardOutput.BaseStream.CopyTo(image);
            p.WaitForExit();
            return image.ToArray();
        }

        public void Dispose()
        {
            // The processes are killed in reverse order of starting, and errors from ones that
            // have already exited are ignored.
            foreach (Process p in new[] { instrument, socat, server }) { try { p.Kill(); } catch { } }
        }
    }

    public class UpdaterTests : IClassFixture<UpdateStandIns>
    {
        readonly UpdateStandIns standIns;
        public UpdaterTests(UpdateStandIns standIns) { this.standIns = standIns; }

        /// <summary>
        /// The texts of the updater's file list, in display order.
        /// </summary>
        static string[] Files(Updatr6Series updater) { return Ui.Field<ListBox>(updater, "lstFiles").Items.Cast<object>().Select(f => f.ToString()).ToArray(); }

        Updatr6Series Open(Form form, string language, string[] releases, bool useLocalServer, Action<string> languageChanged = null)
        {
            Updatr6Series updater = new Updatr6Series { Dock = DockStyle.Fill };
            form.Controls.Add(updater);
            form.Show();
            bool? error = null;
            // The port is opened at 9600 baud. The error callback must have reported false by the
            // time Open returns, since Assert.False also fails on null.
            updater.Open(standIns.Line + "/port", 9600, language, releases, useLocalServer, l => { if (languageChanged != null) languageChanged(l); }, e => error = e);
            Assert.False(error);
            return updater;
        }

        static string Update(Updatr6Series updater, int index)
        {
            Ui.Field<ListBox>(updater, "lstFiles").SelectedIndex = index;
            Ui.Field<Button>(updater, "btnUpdate").PerformClick();
            Label status = Ui.Field<Label>(updater, "lblStatus");
            // Waits up to a minute for the update thread to end. A condition that never holds then
            // gives a 100 ms pause before the status text is read.
            Ui.WaitFor(() => !Ui.Field<System.Threading.Thread>(updater, "threadUpdate").IsAlive, 60000);
            Ui.WaitFor(() => false, 100);
            return status.Text;
        }

        [Fact]
        public void UpdateSendsTheChosenReleasedFirmwareToTheInstrument()
        {
            using (Form form = new Form())
            {
                string saved = null;
                Updatr6Series updater = Open(form, "English", new[] { "rel" }, true, l => saved = l);
                // Only the released 3.12 firmware is listed. The first 30 characters cut off the
                // text that follows "Released".
                Assert.Equal(new[] { "6600 English ver 3.12 Released" }, Files(updater).Select(f => f.Substring(0, 30)).ToArray());

                ComboBox language = Ui.Field<ComboBox>(updater, "cboLanguage");
                // Selecting French calls the languageChanged callback and lists that language's
                // file instead.
                language.SelectedItem = "French";
                Assert.Equal("French", saved);
                Assert.StartsWith("6600 French ver 3.12 Released", Files(updater).Single());
                language.SelectedItem = "English";

                // The old image is deleted, so its return proves this update wrote it.
                File.Delete(standIns.Image);
                Assert.Equal("Update complete.", Update(updater, 0));
                Assert.True(Ui.WaitFor(() => File.Exists(standIns.Image)));
                // The received bytes must equal what the script makes of the same release's sample
                // hex file.
                Assert.Equal(standIns.SampleImage("6600_English_312_rel.hex"), File.ReadAllBytes(standIns.Image));
                updater.Close(() => { });
            }
        }

        [Fact]
        public void EnabledReleasesFilterTheListAndAMismatchedHashSendsNothing()
        {
            using (Form form = new Form())
            {
                Updatr6Series updater = Open(form, "English", new[] { "rel" }, true);
                Assert.Single(Files(updater));
                // Enabling pre-releases as well adds a Pre-released entry to the list.
                updater.SetEnabledReleases(new[] { "rel", "pre" });
                Assert.Equal(2, Files(updater).Length);
                Assert.Contains(Files(updater), f => f.Contains("Pre-released"));

                string bin = Path.Combine(standIns.ServerFolder, "6600_English_320.bin");
                byte[] original = File.ReadAllBytes(bin), tampered = (byte[])original.Clone();
                // Flipping one byte of the served binary makes its hash differ from the
                // manifest's, so the update must stop without sending anything. The finally
                // restores the file for later tests using the same fixture.
                tampered[3] ^= 0xFF;
                File.WriteAllBytes(bin, tampered);
                File.Delete(standIns.Image);
                try
                {
                    int pre = Array.FindIndex(Files(updater), f => f.Contains("Pre-released"));
                    Assert.Contains("hash does not match", Update(updater, pre));
                    Assert.False(File.Exists(standIns.Image));
                }
                finally { File.WriteAllBytes(bin, original); }
                updater.Close(() => { });
            }
        }

        [Fact]
        public void WithNoServerAddressTheStatusSaysSo()
        {
            using (Form form = new Form())
            {
                Updatr6Series updater = Open(form, "English", new[] { "rel" }, false);
                // Opened without the local server, the updater has no address, so the status says
                // so and the list stays empty.
                Assert.Equal("No update server address is set.", Ui.Field<Label>(updater, "lblStatus").Text);
                Assert.Empty(Files(updater));
                updater.Close(() => { });
            }
        }
    }
}

namespace Tests
{
    using EcoWatch_Lite;

    public class ConnectionWindowTests : IClassFixture<UpdateStandIns>
    {
        readonly UpdateStandIns standIns;
        public ConnectionWindowTests(UpdateStandIns standIns) { this.standIns = standIns; }

        static void SetPort(frmEcoWatchLite main, string port)
        {
            // Sets the port and the upload folder in the window's private settings, then applies
            // them through its private update method.
            EcoWatchLiteSettings settings = Ui.Field<EcoWatchLiteSettings>(main, "ecoWatchLiteSettings");
            settings.CommSettings.PortName = port;
            settings.FileUpload.DirPath = Ui.NewFolder();
            Ui.Call(main, "UpdateEcoWatchLiteSettings", settings);
        }

        /// <summary>
        /// The terminal's character buffer as one string, searched for what the instrument has
        /// shown.
        /// </summary>
        static string Screen(LiteTerminal terminal) { return new string(Ui.Field<char[]>(terminal, "TerminalBuffer")); }

        [Fact]
        public void NewConnectionShowsTheInstrumentsMenuAndKeepsTheTextSize()
        {
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                SetPort(main, standIns.Line + "/port");
                Ui.Field<ToolStripMenuItem>(main, "newToolStripMenuItem").PerformClick();
                TerminalAndUpdater window = main.MdiChildren.OfType<TerminalAndUpdater>().Single();
                // The window's menu merges into the main menu, its Instrument update item included.
                Assert.Contains(Ui.Field<MenuStrip>(main, "menuStrip1").Items.Cast<ToolStripItem>(), i => i.Text == "Instrument update" && i.Visible && i.Enabled);
                LiteTerminal terminal = Ui.Field<LiteTerminal>(window, "liteTerminal");
                Ui.Field<ToolStripMenuItem>(terminal, "toolStripMenuItemTypeMenu").PerformClick();
                // The Type menu item makes the instrument script answer with its menu prompt,
                // which then shows on the terminal.
                Assert.True(Ui.WaitFor(() => Screen(terminal).Contains("Select option (0 for previous menu)")));
                Ui.Field<ToolStripMenuItem>(terminal, "toolStripMenuItemTextSizePlus").PerformClick();
                // One step up from the starting font size is saved to the settings file as 11.
                Assert.Equal(11, ObjectCopier.LoadFromFile(default(EcoWatchLiteSettings), Path.Combine(Ui.ProductFolder, "settings", "Settings.txt")).TerminalSettings.FontSize);

                // Closing the window releases the port: a second connection opens it again.
                window.Close();
                Assert.True(Ui.WaitFor(() => main.MdiChildren.Length == 0));
                Ui.Field<ToolStripMenuItem>(main, "newToolStripMenuItem").PerformClick();
                terminal = Ui.Field<LiteTerminal>(main.MdiChildren.OfType<TerminalAndUpdater>().Single(), "liteTerminal");

                // File > Exit while connected: the terminal closes its port and stops sending first.
                Ui.Field<ToolStripMenuItem>(main, "exitToolStripMenuItem").PerformClick();
                Assert.True(Ui.WaitFor(() => main.IsDisposed));
                // After Exit, the port is closed and the send thread of the terminal's
                // SerialPortHelper has ended.
                Assert.False(Ui.Field<System.IO.Ports.SerialPort>(terminal, "spCommPort").IsOpen);
                Assert.True(Ui.WaitFor(() => !Ui.Field<System.Threading.Thread>(Ui.Field<SerialPortHelper>(terminal, "serialPortHelper"), "threadSendCommBytes").IsAlive));
            }
        }

        [Fact]
        public void ASavedPortThatDoesNotOpenIsChosenAgainOrNothingOpens()
        {
            using (frmEcoWatchLite main = Ui.NewMainWindow())
            {
                main.Show();
                SetPort(main, "/dev/ttyNOPE");
                ToolStripMenuItem newConnection = Ui.Field<ToolStripMenuItem>(main, "newToolStripMenuItem");
                // A port that will not open brings up the port dialog. Cancelling it opens no
                // window.
                Ui.Answering(dialog => ((Button)Ui.Find(dialog, "btnCancel")).PerformClick(), () => newConnection.PerformClick());
                Assert.Empty(main.MdiChildren);

                Ui.Answering(dialog =>
                {
                    Ui.Find(dialog, "cboCommPorts").Text = standIns.Line + "/port";
                    ((Button)Ui.Find(dialog, "btnOK")).PerformClick();
                }, () => newConnection.PerformClick());
                // Choosing the working port and clicking OK saves it in the settings and opens one
                // connection window.
                Assert.Equal(standIns.Line + "/port", Ui.Field<EcoWatchLiteSettings>(main, "ecoWatchLiteSettings").CommSettings.PortName);
                Assert.Single(main.MdiChildren.OfType<TerminalAndUpdater>());
                // The window is closed so the port is free again for the next test.
                main.MdiChildren[0].Close();
                Ui.WaitFor(() => main.MdiChildren.Length == 0);
            }
        }
    }
}
