/*
 * Unit tests for the helper library, the encryption and manifest helpers, the math types, the
 * custom controls and the form helpers, with one xUnit class for each area. Each test builds its
 * inputs in memory or in a fresh folder from Ui.NewFolder, calls the library and checks the
 * results. A few tests use real resources. LoadHex reads files built from records made by Rec, and
 * the serial test writes to a pty pair from Ui.PtyPair. The control tests put controls on a shown
 * form or render them with DrawToBitmap. Members that are not public are reached by name through
 * Ui.Field and Ui.Call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using FancyControls;
using MiscLib;
using Xunit;

namespace Tests
{
    public class MiscTests
    {
        [Fact]
        public void NumberParsersTakeTheLeadingNumberAndGiveZeroForJunk()
        {
            // intVal skips leading spaces, reads an optional sign and the digits after it, and
            // stops at the first other character. So "  42 baud" gives 42 and "+3x" gives 3, while
            // text with no leading number gives 0.
            Assert.Equal(42, Misc.intVal("  42 baud"));
            Assert.Equal(-7, Misc.intVal("-7"));
            Assert.Equal(3, Misc.intVal("+3x"));
            Assert.Equal(0, Misc.intVal(""));
            Assert.Equal(0, Misc.intVal("abc"));
            Assert.Equal(9876543210L, Misc.longVal("9876543210 bytes"));
            Assert.Equal(3.5f, Misc.floatVal("3.5 C"));
            // A missing integer part is accepted, so "-.5" reads as minus one half.
            Assert.Equal(-0.5f, Misc.floatVal("-.5"));
            Assert.Equal(0f, Misc.floatVal("abc"));
            // HexVal reads hex digits with no prefix: "ff" is 15 × 16 + 15 = 255.
            Assert.Equal(255, Misc.HexVal("ff"));
            Assert.Equal(0, Misc.HexVal("xyz"));
            // The thread switches to a culture that writes a comma for the decimal point, and
            // floatVal must still read "3.5" as three and a half. The finally restores the
            // thread's culture so later tests on this thread see the old one.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try { Assert.Equal(3.5f, Misc.floatVal("3.5 C")); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
            // Hex writes lowercase digits with no prefix and no leading zeros, for int and long
            // alike: 65536 is 0x10000.
            Assert.Equal("ff", Misc.Hex(255));
            Assert.Equal("10000", Misc.Hex(65536L));
            // Word skips leading spaces and returns the first whitespace-separated word, or empty
            // text when there is none.
            Assert.Equal("COM3", Misc.Word("  COM3 (USB)"));
            Assert.Equal("", Misc.Word(" "));
        }

        [Fact]
        public void AddUniqueToBeginningMovesAPresentItemAndCapsTheLength()
        {
            // Traced: moving "b" from index 1 to the front gives b, a, c at the same length.
            // Adding "d" with a cap of 3 pushes "c" off the end. A cap of 2 then keeps only the
            // two newest entries.
            string[] folders = { "a", "b", "c" };
            Misc.AddUniqueToBeginning(ref folders, "b", 5);
            Assert.Equal(new[] { "b", "a", "c" }, folders);
            Misc.AddUniqueToBeginning(ref folders, "d", 3);
            Assert.Equal(new[] { "d", "b", "a" }, folders);
            Misc.AddUniqueToBeginning(ref folders, "e", 2);
            Assert.Equal(new[] { "e", "d" }, folders);
        }

        [Fact]
        public void TimeStampsCountSecondsFromMarch1984AndEnsurePathCreatesFolders()
        {
            // 86460 seconds is one day (86400) plus 60 seconds. Counting from midnight on 1 March
            // 1984 that lands at 00:01 on 2 March.
            Assert.Equal(new DateTime(1984, 3, 2, 0, 1, 0), Misc.SixSeriesTimeStampToDateTime(86460));
            // Two missing folder levels under a fresh folder check that EnsurePath builds the
            // whole chain and reports success.
            string path = Path.Combine(Ui.NewFolder(), "a", "b");
            Assert.True(Misc.EnsurePath(path, true));
            Assert.True(Directory.Exists(path));
            Assert.Equal(1.0, Misc.SincCombFilter(4, 1, 3), 9);
        }

        /// <summary>
        /// Builds one Intel HEX line: the byte count, two address bytes (high first), the record
        /// type, the data, then a checksum that makes all bytes sum to zero modulo 256. For Rec(0,
        /// 0x10, 1, 2, 3) the bytes 03 00 10 00 01 02 03 sum to 25, so the checksum is (-25) &amp;
        /// 0xFF = 0xE7.
        /// </summary>
        static string Rec(int type, int addr, params byte[] data)
        {
            byte[] b = new byte[] { (byte)data.Length, (byte)(addr >> 8), (byte)addr, (byte)type }.Concat(data).ToArray();
            return ":" + string.Concat(b.Select(x => x.ToString("X2"))) + ((-b.Sum(x => x)) & 0xFF).ToString("X2");
        }

        /// <summary>
        /// Writes the lines to a fresh file and loads it into a 128 KiB image with a new AddrInfo.
        /// It returns LoadHex's error text, where empty text means success.
        /// </summary>
        static string LoadHex(string[] lines, out byte[] image, out Misc.AddrInfo info)
        {
            string path = Path.Combine(Ui.NewFolder(), "f.hex");
            File.WriteAllLines(path, lines);
            image = new byte[0x20000];
            info = new Misc.AddrInfo();
            return Misc.LoadHex(path, false, null, ref image, ref info);
        }

        [Fact]
        public void LoadHexReadsDataAndSegmentRecordsUpToTheEndRecord()
        {
            byte[] image;
            Misc.AddrInfo info;
            // The type 2 record sets segment 0x1000, which shifted left four bits is 0x10000, so
            // the data byte at offset 4 lands at 0x10004. The type 3 and type 4 records carry zero
            // values and pass. The data record after the type 1 end record must not be loaded.
            Assert.Equal("", LoadHex(new[] { Rec(0, 0x10, 1, 2, 3), Rec(2, 0, 0x10, 0x00), Rec(0, 0x4, 9), Rec(3, 0, 0, 0, 0, 0), Rec(4, 0, 0, 0, 0, 0), Rec(1, 0), Rec(0, 0x20, 7) }, out image, out info));
            Assert.Equal(new byte[] { 1, 2, 3 }, image.Skip(0x10).Take(3).ToArray());
            Assert.Equal(9, image[0x10004]);
            // The buffer started all zero, yet 0xFF is expected at 0x20. So LoadHex fills the
            // image itself, and the record after the end record did not overwrite it.
            Assert.Equal(0xFF, image[0x20]);
            // Low and High are the lowest and highest addresses written. High is the address of
            // the last byte itself (0x10004), not one past it.
            Assert.Equal(0x10, info.Low);
            Assert.Equal(0x10004, info.High);
        }

        [Fact]
        public void LoadHexReportsBadRecordsAndAMissingFile()
        {
            byte[] image;
            Misc.AddrInfo info;
            // Nonzero start and linear address values are refused with an error text, and so is
            // the unknown record type 7.
            Assert.StartsWith("CSIP value not zero", LoadHex(new[] { Rec(3, 0, 0, 0, 1, 0) }, out image, out info));
            Assert.StartsWith("ULBA value not zero", LoadHex(new[] { Rec(4, 0, 0, 1, 0, 0) }, out image, out info));
            Assert.StartsWith("bad record type", LoadHex(new[] { Rec(7, 0) }, out image, out info));
            // A new AddrInfo keeps the missing-file case from starting with what the previous load
            // left in it.
            info = new Misc.AddrInfo();
            Assert.StartsWith("file not found", Misc.LoadHex("/no/such.hex", false, null, ref image, ref info));
        }

        /// <summary>
        /// The peer end of a pty pair is never read, so writes to the port stall and time out: the
        /// send thread stops, and a Write waiting on the full send buffer returns.
        /// </summary>
        [Fact]
        public void SerialPortHelperStopsSendingWhenAWriteTimesOut()
        {
            string folder = Ui.NewFolder();
            using (System.Diagnostics.Process socat = Ui.PtyPair(folder))
            using (System.IO.Ports.SerialPort port = new System.IO.Ports.SerialPort(folder + "/port") { WriteTimeout = 500 })
            {
                try
                {
                    // socat creates the port link on its own schedule, so the test waits for it
                    // before opening the port.
                    Assert.True(Ui.WaitFor(() => File.Exists(folder + "/port")));
                    SerialPortHelper helper = new SerialPortHelper(port);
                    helper.Open();
                    // A megabyte sent to a peer that never reads cannot all be taken, so this
                    // Write has to wait until the send thread gives up. The 30 second bound turns
                    // a hang into a failure.
                    System.Threading.Tasks.Task write = System.Threading.Tasks.Task.Run(() => helper.Write(new byte[1 << 20], 0, 1 << 20));
                    Assert.True(write.Wait(30000));
                    Assert.True(Ui.WaitFor(() => !helper.IsRunning()));
                }
                finally { socat.Kill(); }
            }
        }

        [Serializable]
        public class Sample { public string Name; public int[] Values; }

        [Fact]
        public void ObjectCopierClonesDeeplyAndRoundTripsAFile()
        {
            Sample s = new Sample { Name = "x", Values = new[] { 1, 2 } };
            Sample copy = s.Clone();
            // Changing the copy's array leaves the original at 1, so Clone copied the array
            // instead of sharing it.
            copy.Values[0] = 9;
            Assert.Equal(1, s.Values[0]);
            string path = Path.Combine(Ui.NewFolder(), "s.xml");
            s.SaveToFile(path);
            Sample loaded = new Sample().LoadFromFile(path);
            Assert.Equal("x", loaded.Name);
            Assert.Equal(new[] { 1, 2 }, loaded.Values);
            // LoadFromFile on a missing file returns the very object it was called on, so defaults
            // set beforehand survive.
            Sample fallback = new Sample { Name = "kept" };
            Assert.Same(fallback, fallback.LoadFromFile(Path.Combine(Ui.NewFolder(), "none.xml")));
        }

        [Fact]
        public void FriendlyNamesPutThePortFirstAndForEachVisitsAll()
        {
            // The port name inside the trailing parentheses moves to the front, and the
            // description goes into parentheses after it.
            Assert.Equal("COM3 (USB Serial Port)", "USB Serial Port (COM3)".ToFriendlyName());
            List<int> seen = new List<int>();
            new[] { 1, 2, 3 }.ForEach(seen.Add);
            Assert.Equal(new[] { 1, 2, 3 }, seen);
        }
    }

    public class SecurityTests
    {
        /// <summary>
        /// The same eight bytes serve as the cipher key, as the initialization vector and as the
        /// HMAC key for the manifest and file hashes.
        /// </summary>
        static readonly byte[] key = { 1, 2, 3, 4, 5, 6, 7, 8 };

        [Fact]
        public void EncryptedStringsRoundTripAndKeynamesNeedTheValidForm()
        {
            // The plain text has three fields split by '|'. GetKeyname returns the middle one only
            // when the last field reads "valid". It gives empty text when the last field differs,
            // when the input is not hex, or when the key differs.
            byte[] cipher = EncryptString.EncryptStringToBytes("text|beta|valid", key, key);
            Assert.Equal("text|beta|valid", EncryptString.DecryptStringFromBytes(cipher, key, key));
            string hex = EncryptString.ByteArrayToHex(cipher);
            Assert.Equal(cipher, EncryptString.HexToByteArray(hex));
            Assert.Equal("beta", EncryptString.GetKeyname(hex, key));
            Assert.Equal("", EncryptString.GetKeyname(EncryptString.ByteArrayToHex(EncryptString.EncryptStringToBytes("text|beta|void", key, key)), key));
            Assert.Equal("", EncryptString.GetKeyname("not hex", key));
            Assert.Equal("", EncryptString.GetKeyname(hex, new byte[] { 8, 7, 6, 5, 4, 3, 2, 1 }));
        }

        /// <summary>
        /// Writes the 20-byte HMAC-SHA1 of the XML body followed by the body itself, the layout
        /// LoadManifest verifies.
        /// </summary>
        static string WriteManifest(params ManifestHexFileInfo[] files)
        {
            MemoryStream xml = new MemoryStream();
            new XmlSerializer(typeof(Manifest)).Serialize(xml, new Manifest { files = files });
            byte[] body = xml.ToArray();
            string path = Path.Combine(Ui.NewFolder(), "manifest");
            File.WriteAllBytes(path, new HMACSHA1(key).ComputeHash(body).Concat(body).ToArray());
            return path;
        }

        [Fact]
        public void ManifestLoadsSortedWhenSignedAndRefusesACorruptOrMissingOne()
        {
            // The newer entry is written first, so a result in ascending order shows that
            // LoadManifest sorted by version.
            ManifestHexFileInfo newer = new ManifestHexFileInfo { InstType = "6600", Lang = "English", Version = "320", Release = "pre", VersionDateTime = "b" };
            ManifestHexFileInfo older = new ManifestHexFileInfo { InstType = "6600", Lang = "English", Version = "312", Release = "rel", VersionDateTime = "a" };
            HexManifest.ManifestPath = WriteManifest(newer, older);
            Manifest manifest;
            // Return codes as these asserts use them: 0 means loaded, 2 a signature mismatch and 1
            // a missing file.
            Assert.Equal(0, HexManifest.LoadManifest(key, out manifest));
            Assert.Equal(new[] { "312", "320" }, manifest.files.Select(f => f.Version).ToArray());
            // Version "312" is shown as 3.12 and release "rel" as Released, followed by the
            // VersionDateTime text. Filename joins the type, language and version with
            // underscores.
            Assert.Equal("6600 English ver 3.12 Released a", manifest.files[0].ToString());
            Assert.Equal("6600_English_312.bin", manifest.files[0].Filename());

            byte[] bytes = File.ReadAllBytes(HexManifest.ManifestPath);
            // Flipping one bit ten bytes from the end changes the XML body but not the stored
            // HMAC, so the signature computed again no longer matches.
            bytes[bytes.Length - 10] ^= 1;
            File.WriteAllBytes(HexManifest.ManifestPath, bytes);
            Assert.Equal(2, HexManifest.LoadManifest(key, out manifest));
            HexManifest.ManifestPath = Path.Combine(Ui.NewFolder(), "none");
            Assert.Equal(1, HexManifest.LoadManifest(key, out manifest));
        }

        [Fact]
        public void FileHashesMatchOnlyForTheSameContent()
        {
            string path = Path.Combine(Ui.NewFolder(), "f.bin");
            File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
            // The same content hashes alike, a one-byte change does not, and a different array is
            // not matched.
            byte[] hash = HexManifest.GetFileHash(key, path);
            Assert.True(HexManifest.HashsMatch(hash, HexManifest.GetFileHash(key, path)));
            File.WriteAllBytes(path, new byte[] { 1, 2, 4 });
            Assert.False(HexManifest.HashsMatch(hash, HexManifest.GetFileHash(key, path)));
            Assert.False(HexManifest.HashsMatch(hash, new byte[3]));
        }
    }

    public class MathTests
    {
        [Fact]
        public void ComplexOperatorsFollowComplexArithmetic()
        {
            // With a = 1+2i and b = 3−i: a·b = 3 − i + 6i − 2i² = 5+5i, and a/b = (1+2i)(3+i)/10 =
            // (1+7i)/10 = 0.1+0.7i.
            Complex a = new Complex(1, 2), b = new Complex(3, -1);
            Assert.Equal(new Complex(4, 1), a + b);
            Assert.Equal(new Complex(-2, 3), a - b);
            Assert.Equal(new Complex(5, 5), a * b);
            Complex q = a / b;
            Assert.Equal(0.1, q.re, 9);
            Assert.Equal(0.7, q.im, 9);
            // A double divided by a Complex: 2/(2i) = −i.
            Complex inv = 2.0 / new Complex(0, 2);
            Assert.Equal(-1.0, inv.im, 9);
            // Two values of 2 combined with | give 1, as two equal resistances in parallel do.
            Complex parallel = new Complex(2, 0) | new Complex(2, 0);
            Assert.Equal(1.0, parallel.re, 9);
            Assert.Equal(5.0, new Complex(3, 4).Mag(), 9);
            Assert.Equal(90.0, new Complex(0, 1).Degrees(), 9);
            // Norm scales 3+4i by its magnitude of 5, giving 0.6+0.8i, and zero stays zero.
            Assert.Equal(0.6, new Complex(3, 4).Norm().re, 9);
            Assert.True(new Complex(0, 0).Norm().EqualsZero());
            // DotProduct treats both values as vectors: 1·3 + 2·4 = 11.
            Assert.Equal(11.0, a.DotProduct(new Complex(3, 4)), 9);
            Assert.Equal("1.00+2.00i", a.ToString("0.00"));
        }

        [Fact]
        public void PolyFitRecoversTheCoefficientsOfAQuadratic()
        {
            // PolyTransform fills y from x with these coefficients, in the order PolyFit returns
            // them. A degree-2 fit over ten exact points must give them back to six places.
            double[] co = { 1.5, -2, 0.25 };
            double[] x = Enumerable.Range(0, 10).Select(i => (double)i).ToArray();
            double[] y = new double[10];
            MathFit.PolyTransform(x, ref y, 10, co);
            double[] fit;
            bool error;
            MathFit.PolyFit(10, x, y, out fit, 2, out error);
            Assert.False(error);
            for (int i = 0; i < 3; i++) Assert.Equal(co[i], fit[i], 6);
            // All x at zero: the sums of x are zero, so the system has no solution.
            MathFit.PolyFit(10, new double[10], y, out fit, 2, out error);
            Assert.True(error);
        }

        [Fact]
        public void FitExpRecoversTauGainAndOffset()
        {
            // y[n] = 2·0.8ⁿ + 1, so FitExp should report the ratio p = 0.8, the gain a1 = 2 and
            // the offset c = 1.
            double[] y = Enumerable.Range(0, 40).Select(n => 2 * Math.Pow(0.8, n) + 1).ToArray();
            bool error;
            double p, a1, c;
            MathFit.FitExp(40, y, out error, out p, out a1, out c);
            Assert.False(error);
            Assert.Equal(0.8, p, 4);
            Assert.Equal(2.0, a1, 3);
            Assert.Equal(1.0, c, 3);
        }
    }

    public class FancyControlsTests
    {
        [Fact]
        public void ColorShiftClampsEachChannel()
        {
            // CornflowerBlue is (100, 149, 237). Adding 30 gives 130 and 179, and blue's 267 is
            // held at 255. Subtracting 50 from (10, 20, 30) takes each channel below zero, so each
            // becomes 0.
            Assert.Equal(Color.FromArgb(255, 130, 179, 255), FancyUtils.ColorShift(Color.CornflowerBlue, 30));
            Assert.Equal(Color.FromArgb(255, 0, 0, 0), FancyUtils.ColorShift(Color.FromArgb(10, 20, 30), -50));
        }

        [Fact]
        public void FancyButtonPaintsItsRoundedFace()
        {
            using (Form form = new Form())
            using (FancyButton button = new FancyButton { Size = new Size(80, 30), BtnText = "Go" })
            using (Bitmap bmp = new Bitmap(80, 30))
            {
                form.Controls.Add(button);
                form.Show();
                button.DrawToBitmap(bmp, new Rectangle(0, 0, 80, 30));
                // Near the bottom centre, inside the rounded corners, the face is expected in
                // CornflowerBlue.
                Assert.Equal(Color.CornflowerBlue.ToArgb(), bmp.GetPixel(40, 25).ToArgb());
            }
        }

        [Fact]
        public void ProgressBarShowsPercentOrTimeLeftAndRecordsHistoryWhileRunning()
        {
            FancyProgressBar bar = new FancyProgressBar { Value = 0.25f, TextMode = FancyProgressBar.ProgressBarTextMode.Percent };
            // TextToShow is called by name through Ui.Call. In Percent mode, 0.25 shows as 25%.
            Assert.Equal("25%", Ui.Call(bar, "TextToShow"));
            // With no text mode, the control's own Text is shown.
            bar.TextMode = FancyProgressBar.ProgressBarTextMode.None;
            bar.Text = "Busy";
            Assert.Equal("Busy", Ui.Call(bar, "TextToShow"));
            bar.Value = 0.5f;
            // A value set before Start is not recorded as a history point.
            Assert.Equal(0, bar.progressPointsIndex);
            bar.Start();
            bar.Value = 0.6f;
            bar.Value = 0.7f;
            bar.Stop();
            bar.Value = 0.8f;
            // Only the two values set between Start and Stop, 0.6 and 0.7, were recorded. The 0.8
            // set after Stop was not.
            Assert.Equal(2, bar.progressPointsIndex);
            bar.TextMode = FancyProgressBar.ProgressBarTextMode.Timeleft;
            bar.ViewMode = FancyProgressBar.ProgressBarViewMode.History;
            using (Bitmap bmp = new Bitmap(100, 20))
            {
                bar.Size = new Size(100, 20);
                bar.DrawToBitmap(bmp, new Rectangle(0, 0, 100, 20));
                // In History view, a DeepPink pixel is expected near the top right corner of the
                // 100 by 20 bar.
                Assert.Equal(Color.DeepPink.ToArgb(), bmp.GetPixel(98, 1).ToArgb());
            }
        }

        [Fact]
        public void FastGridScrolledToTheEndShowsTheLastRowAtTheBottom()
        {
            using (Form form = new Form())
            {
                // SetRow fills row r with its number and a fixed second cell.
                FastGrid grid = new FastGrid { ColumnCount = 2, RowCount = 100 };
                for (int r = 0; r < 100; r++) grid.SetRow(new[] { r.ToString(), "x" }, r);
                form.Controls.Add(grid);
                form.Show();
                VScrollBar bar = Ui.Field<VScrollBar>(grid, "vScrollBar1");
                // The client height is twelve rows of 15 pixels plus the horizontal scrollbar's
                // height plus one pixel. Rendering the grid brings the vertical scrollbar's values
                // up to date before they are read.
                grid.ClientSize = new Size(300, 15 * 12 + Ui.Field<HScrollBar>(grid, "hScrollBar1").Height + 1);
                using (Bitmap bmp = new Bitmap(grid.Width, grid.Height)) grid.DrawToBitmap(bmp, grid.ClientRectangle);
                Assert.Equal(12, bar.LargeChange);
                // The last value the user can scroll to.
                bar.Value = bar.Maximum - bar.LargeChange + 1;
                // As with any WinForms scrollbar, the largest Value the user can reach is Maximum
                // − LargeChange + 1. The top row is then 88, so rows 88 to 99 fill the twelve
                // visible lines.
                Assert.Equal(100 - 12, grid.TopRow);

                // Lower than its scrollbar, the grid shows no rows.
                grid.ClientSize = new Size(300, 1);
                using (Bitmap bmp = new Bitmap(grid.Width, grid.Height)) grid.DrawToBitmap(bmp, grid.ClientRectangle);
                // One pixel of height leaves no room for a row, and LargeChange drops to zero.
                Assert.Equal(0, bar.LargeChange);
            }
        }
    }

    public class MiscFormTests
    {
        [Fact]
        public void PortsAreMatchedByTheirFirstWord()
        {
            // ShowSelectedPort compares the wanted name with the first word of each item. It
            // selects the match and returns true, or returns false when no item starts with that
            // port.
            ComboBox combo = new ComboBox();
            combo.Items.AddRange(new object[] { "COM1", "COM3 (USB Serial Port)" });
            Assert.True(MiscForm.ShowSelectedPort(combo, "COM3"));
            Assert.Equal("COM3 (USB Serial Port)", combo.Text);
            Assert.False(MiscForm.ShowSelectedPort(combo, "COM9"));
            ToolStripDropDownButton button = new ToolStripDropDownButton();
            // The same lookup works on a drop-down button's items. An entry is added by hand, so
            // the result does not depend on the ports this machine has.
            MiscForm.FillDropDownButtonWithFriendlyPortNames(button.DropDownItems);
            button.DropDownItems.Add("COM5 (Modem)");
            Assert.True(MiscForm.ShowSelectedPort(button, "COM5"));
            Assert.Equal("COM5 (Modem)", button.Text);
        }

        [Fact]
        public void PathsUnderSpecialFoldersKeepTheirNamesHere()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "x.dat");
            // A file directly under the personal folder comes back unchanged, and null passes
            // through as null.
            Assert.Equal(path, MiscForm.SmartPathName(path));
            Assert.Null(MiscForm.SmartPathName(null));
        }

        [Fact]
        public void SavedBoundsAreClampedToTheScreenAndOnlyNormalBoundsAreKept()
        {
            using (Form form = new Form { StartPosition = FormStartPosition.Manual })
            {
                Rectangle area = Screen.PrimaryScreen.WorkingArea;
                Point location = new Point(area.Width + 500, 10);
                Size size = new Size(area.Width + 100, 300);
                // A saved width wider than the working area is cut to that width, and a location
                // past the right edge is moved to 0.
                MiscForm.MoveFormFromSettings(form, ref location, ref size);
                Assert.Equal(area.Width, size.Width);
                Assert.Equal(0, location.X);
                form.Show();
                form.Size = new Size(400, 300);
                // UpdateLocationAndSize copies the bounds of a 400 by 300 window into the saved
                // values and returns true. For a 50 by 50 window it returns false.
                Assert.True(MiscForm.UpdateLocationAndSize(form, ref location, ref size));
                Assert.Equal(new Size(400, 300), size);
                form.Size = new Size(50, 50);
                Assert.False(MiscForm.UpdateLocationAndSize(form, ref location, ref size));
            }
            using (Bitmap bmp = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericMonospace, 10))
            {
                // Trailing spaces count toward the width, so "a  " measures wider than "a".
                Assert.True(MiscForm.MeasureStringWidthWithoutBias(g, "a  ", font) > MiscForm.MeasureStringWidthWithoutBias(g, "a", font));
            }
        }

        [Fact]
        public void ThreadSafeRunsTheCallbackOnTheControlsThread()
        {
            using (Form form = new Form())
            {
                form.Show();
                // Built on the UI thread, ThreadSafe runs the callback before its constructor
                // returns.
                int uiThread = System.Threading.Thread.CurrentThread.ManagedThreadId, ranOn = 0;
                new ThreadSafe(form, () => ranOn = System.Threading.Thread.CurrentThread.ManagedThreadId);
                Assert.Equal(uiThread, ranOn);
                ranOn = 0;
                // Built on a pool thread, the callback still runs on the UI thread. ranOn is
                // polled rather than read right after Wait, so the check holds whether the
                // callback runs before or after the task ends.
                System.Threading.Tasks.Task.Run(() => new ThreadSafe(form, () => ranOn = System.Threading.Thread.CurrentThread.ManagedThreadId)).Wait();
                Assert.True(Ui.WaitFor(() => ranOn != 0));
                Assert.Equal(uiThread, ranOn);
            }
        }
    }
}
