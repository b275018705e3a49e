/*
 * Tests the Kermit receiver by feeding it hand-built packets one byte at a time, recording the
 * packets it sends back, and checking the files left in the upload folder. xUnit builds a new
 * class instance per test, so each test gets a fresh folder and receiver. The send callback
 * appends each reply to sent, and the second callback always returns DialogResult.Cancel.
 * TerminalUploadTests instead runs gkermit and LiteTerminal on the two ends of a socat pty pair.
 * It then checks the stored file and how the terminal draws a wide line and menu hot spots.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using JalmeTix;
using Xunit;

namespace Tests
{
    public class KermitReceiverTests
    {
        readonly List<string> sent = new List<string>();
        readonly string folder = Ui.NewFolder();
        readonly Kermit kermit;

        public KermitReceiverTests()
        {
            kermit = new Kermit((buf, n) => sent.Add(Encoding.ASCII.GetString(buf, 0, n)), () => DialogResult.Cancel);
            kermit.SetUploadFolder(folder);
        }

        /// <summary>A packet with the 1-byte block check: mark, length, sequence, type, data, check.</summary>
        static byte[] Packet(int seq, char type, string data, int checkError = 0)
        {
            // The length character counts the sequence, type and check characters after it plus
            // the data, and each field is offset by 32 to stay printable. For data "lake.txt" that
            // gives 32 + 3 + 8 = 43, which is '+'.
            string body = (char)(32 + 3 + data.Length) + "" + (char)(32 + seq) + type + data;
            int s = body.Sum(c => c);
            // This is the one-character block check: the body's character sum with its top two
            // bits folded into the low six, masked to 0..63, then offset by 32. A nonzero
            // checkError shifts the result to make a bad check.
            char check = (char)(32 + (((s + ((s & 192) >> 6)) & 63) + checkError) % 64);
            // Each packet starts with Ctrl-A as its mark and ends with a carriage return.
            return Encoding.ASCII.GetBytes("\x01" + body + check + "\r");
        }

        void Feed(byte[] packet)
        {
            foreach (byte b in packet) kermit.Input(b);
        }

        /// <summary>The types of the packets sent back, e.g. "YYN".</summary>
        string Answers() { return string.Concat(sent.Select(p => p[3])); }

        [Fact]
        public void ReceivesAFileAndAcksEachPacket()
        {
            // The sequence is send-init, file header, two data packets, end of file and end of
            // transmission, numbered 0 to 5, and each gets one Y acknowledgement.
            Feed(Packet(0, 'S', " % @-#N1"));
            Feed(Packet(1, 'F', "lake.txt"));
            Feed(Packet(2, 'D', "first line "));
            Feed(Packet(3, 'D', "second"));
            Feed(Packet(4, 'Z', ""));
            Feed(Packet(5, 'B', ""));
            Assert.Equal("first line second", File.ReadAllText(Path.Combine(folder, "lake.txt")));
            Assert.Equal("YYYYYY", Answers());
        }

        [Fact]
        public void APacketWithABadBlockCheckIsIgnoredAndARepeatIsNotWrittenTwice()
        {
            Feed(Packet(0, 'S', " % @-#N1"));
            Feed(Packet(1, 'F', "lake.txt"));
            // The corrupted packet draws no reply at all, so only the two earlier acks are
            // counted.
            Feed(Packet(2, 'D', "bad!", checkError: 1));
            Assert.Equal("YY", Answers());
            Feed(Packet(2, 'D', "good"));
            // A repeat of sequence 2 is acked again, but its data is not appended a second time.
            Feed(Packet(2, 'D', "good"));
            Feed(Packet(3, 'Z', ""));
            Assert.Equal("good", File.ReadAllText(Path.Combine(folder, "lake.txt")));
            Assert.Equal("YYYYY", Answers());
        }

        [Fact]
        public void AFileNameThatLeavesTheUploadFolderIsRefused()
        {
            Ui.Messages.Clear();
            Ui.Answering(f => { }, () =>
            {
                Feed(Packet(0, 'S', " % @-#N1"));
                // This name climbs out of the upload folder, so the receiver refuses it with a
                // message box, closed by Answering, and sends an E packet as its last reply.
                Feed(Packet(1, 'F', "../escaped.txt"));
                Feed(Packet(2, 'D', "data"));
            });
            Assert.Contains("Error trying to open file", Ui.Messages.Single());
            // Checks the parent of the upload folder, where ../ would have led.
            Assert.False(File.Exists(Path.Combine(Path.GetDirectoryName(folder), "escaped.txt")));
            Assert.Equal('E', Answers().Last());
        }

        [Fact]
        public void CancellingAnOverwriteKeepsTheExistingFile()
        {
            // A file with that name already exists, so the overwrite question is answered by the
            // constructor's callback, which returns Cancel.
            File.WriteAllText(Path.Combine(folder, "lake.txt"), "kept");
            Ui.Answering(f => { }, () =>
            {
                Feed(Packet(0, 'S', " % @-#N1"));
                Feed(Packet(1, 'F', "lake.txt"));
                Feed(Packet(2, 'D', "data"));
            });
            Assert.Equal("kept", File.ReadAllText(Path.Combine(folder, "lake.txt")));
        }
    }

    public class TerminalUploadTests
    {
        /// <summary>
        /// A real Kermit sender (gkermit) on one end of a pty pair, LiteTerminal on the other: the
        /// file arrives in the upload folder through the terminal's own receive path.
        /// </summary>
        [Fact]
        public void KermitUploadThroughTheTerminalStoresTheSentFile()
        {
            string folder = Ui.NewFolder(), upload = Ui.NewFolder();
            // 200 rows over three channels make 200 × 17 bytes plus the header, which is large
            // enough to span many data packets.
            string sentFile = DatFile.Write(folder, "lake01.dat", new ushort[] { 1, 6, 18 }, 200);
            using (Process socat = Ui.PtyPair(folder))
            using (Form form = new Form())
            {
                Assert.True(Ui.WaitFor(() => File.Exists(folder + "/port") && File.Exists(folder + "/peer")));
                LiteTerminal terminal = new LiteTerminal { Dock = DockStyle.Fill };
                form.Controls.Add(terminal);
                form.Show();
                bool? error = null;
                // The error callback must have run with false by the next assert, because a null
                // value fails Assert.False too.
                terminal.Open(folder + "/port", 9600, 10, null, null, e => error = e);
                terminal.SetUploadFolder(upload);
                Assert.False(error);
                // gkermit reads from and writes to the peer end through the shell's redirections,
                // sending lake01.dat from the working folder.
                using (Process sender = Process.Start(new ProcessStartInfo("sh", "-c 'gkermit -i -P -q -s lake01.dat < peer > peer'") { WorkingDirectory = folder, UseShellExecute = false }))
                {
                    Assert.True(Ui.WaitFor(() => sender.HasExited, 30000));
                }
                // Pumps messages for half a second so the terminal finishes storing the last
                // packets before the bytes are compared.
                Ui.WaitFor(() => false, 500);
                Assert.Equal(File.ReadAllBytes(sentFile), File.ReadAllBytes(Path.Combine(upload, "lake01.dat")));

                // A line wider than the window is drawn, and an indented menu entry is clickable
                // where it is drawn.
                using (FileStream peer = new FileStream(folder + "/peer", FileMode.Open, FileAccess.Write))
                {
                    // Sends a 300-character line, then a menu line whose entries are indented
                    // three spaces, then the prompt text that the buffer check waits for.
                    byte[] text = Encoding.ASCII.GetBytes("\r\n" + new string('x', 300) + "\r\n   1-Status   2-File\r\nSelect option (0 for previous menu): ");
                    peer.Write(text, 0, text.Length);
                }
                Assert.True(Ui.WaitFor(() => new string(Ui.Field<char[]>(terminal, "TerminalBuffer")).Contains("Select option")));
                Assert.True(Ui.WaitFor(() => Ui.Field<int>(terminal, "numHotSpots") > 0));
                LiteTerminal.HotSpot status = Ui.Field<LiteTerminal.HotSpot[]>(terminal, "hotSpots").Take(Ui.Field<int>(terminal, "numHotSpots")).Single(h => h.key == '1');
                // The '1' hot spot must start at least three character widths in, matching the
                // three spaces drawn before it.
                Assert.True(status.XLow >= 3 * Ui.Field<float>(terminal, "TerminalCharWidth"));
                terminal.CloseLT(() => { });
                socat.Kill();
            }
        }
    }
}
