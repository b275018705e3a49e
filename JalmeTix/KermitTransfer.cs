/*
 * Receives a file over a byte stream using the Kermit protocol, as a WinForms control fed one byte
 * at a time through Input. Each byte goes through the running checksum and then a byte-level state
 * machine held in processKermitByte (length, sequence, type, data, check bytes). A packet that
 * passes its check goes to processKermitPacket, a second state machine that waits for S, then F,
 * then writes D packets to a file until Z, then waits for another F or B. Replies are framed by
 * kersend and handed to the kermitOut callback, and progress is raised through the two events.
 * Kermitvars holds the link state both machines share, and Close and Reset return to idle with
 * default parameters.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MiscLib;

using System.IO;

namespace JalmeTix
{
	public class KermitTransferEventArgs : EventArgs
	{
		string status;
		public KermitTransferEventArgs(string status)
		{
			this.status = status;
		}
		public string Status { get { return status; } }
	}
	public class KermitBytesTransferedEventArgs : EventArgs
	{
		long bytes;
		long lines;
		/// <summary>
		/// Close raises this with -1 for both values to signal that the transfer has ended.
		/// </summary>
		public KermitBytesTransferedEventArgs(long bytes, long lines)
		{
			this.bytes = bytes;
			this.lines = lines;
		}
		public long Bytes { get { return bytes; } }
		public long Lines { get { return lines; } }
	}
	public delegate void KermitTransferEventHandler(object sender, KermitTransferEventArgs e);
	public delegate void KermitBytesTransferedEventHandler(object sender, KermitBytesTransferedEventArgs e);

	public class Kermit : UserControl
	{
		private const byte KERMARK = 1;
		private const short KERPOLY = 4225;
		private const byte sizeof_ker_rec_buff = 80;
		/// <summary>
		/// kersend sends this as the reply to the S packet after its first byte is set to 's', its
		/// second byte to the timeout, and its eighth byte to the agreed check type.
		/// </summary>
		private const string strKerinit = " % @-#N3N";
		public delegate void Delegate_KermitOut(byte[] SendBuf, byte numBytes);
		private delegate void Delegate_ProcessKermitByte(byte b);
		/// <summary>
		/// The struct is held in this field and changed in place through it, so both state machines
		/// see the same values.
		/// </summary>
		private Kermitvars kermit;

		private string strKermitUploadFolder = "";
		private string fullfilename;
		public bool active;
		private long bytesReceived;
		private long linesReceived;
		System.IO.FileStream fsKermitUpload;
		BinaryWriter bwKermitUpload;
		private Delegate_ProcessKermitByte processKermitByte = null;
		private delegate void Delegate_ProcessKermitPacket();
		private Delegate_ProcessKermitPacket processKermitPacket = null;

		private Delegate_KermitOut kermitOut = null;

		public delegate DialogResult Delegate_ShowSettingsDialog();
		private Delegate_ShowSettingsDialog showSettingsDialog = null;

		private string KermitStatusHeader = "";
		
		/// <summary>
		/// InitKermit runs here, so the buffers exist and both state machines start idle before any
		/// byte arrives.
		/// </summary>
		public Kermit(Delegate_KermitOut callbackKermitOut, Delegate_ShowSettingsDialog callbackShowSettingsDialog)
		{
			kermitOut = callbackKermitOut;
			showSettingsDialog = callbackShowSettingsDialog;
			InitKermit();
		}
		public event KermitTransferEventHandler KermitTransfer;
		protected virtual void OnKermitTransfer(KermitTransferEventArgs e)
		{
			if (KermitTransfer != null)
				KermitTransfer(this, e);
		}
		public event KermitBytesTransferedEventHandler KermitBytesTransfered;
		protected virtual void OnKermitBytesTransfered(KermitBytesTransferedEventArgs e)
		{
			if (KermitBytesTransfered != null)
				KermitBytesTransfered(this, e);
		}
		public void InitKermit()
		{
			kermit.data = new byte[256];
			kermit.cdata = new char[256];
			kermit.SendBuf = new byte[256];
			Reset();
		}

		public void SetUploadFolder(string folder)
		{
			strKermitUploadFolder = folder;			
		}

		public void Reset()
		{
			kermit.abort = false;
			active = false;
			bytesReceived = 0;
			linesReceived = 0;
			SetKermitDefaults();
			processKermitByte = KermitGetIdle;
			processKermitPacket = KermitPacketWaitForStart;
			KermitStatusHeader = "";
		}
		public void Abort()
		{
			kermit.abort = true;
		}


		// Returns true if characters are being processed for Kermit
		public bool Input(byte b)
		{
			kerchk(b);

			if (b == KERMARK)
			{
				processKermitByte = KermitGetAsize;
				kermit.csum = 0;
			}
			else
			{
				if (processKermitByte != null)
					processKermitByte(b);
			}
			// This reports whether a transfer is under way (after a valid S packet), not whether
			// this byte belonged to a packet.
			return active;
		}

		private void SetKermitDefaults()
		{
			kermit.maxlen=80;
			kermit.timeout=5;		// Amount of time to wait for a turn. I heard 5 was about right for basic kermit-to-kermit over a less than perfect phone line communication...
			kermit.numpad=0;
			kermit.padchr=0;		// Nulls, my friend.  7-bit NULLs.
			kermit.eol=13;
			kermit.qctrl=255;
			kermit.futqctrl = kermit.qctrl;
			// This evaluates to 1, so packets use the single-character additive check until an S
			// packet asks for another type.
			kermit.chktype=3 - 2;	// Char- 1 byte additive checksum
			kermit.futchktype = kermit.chktype;			// Char- 1 byte additive checksum
			kermit.seq=0;
			kermit.aseq=0;
			kermit.bytcnt=0;
		}
		private void KermitGetIdle(byte b)
		{
			return;
		}
		private void KermitGetAsize(byte b)
		{
			byte min;
			
			// With check type 1 the minimum length character is 35, so LEN may describe a packet
			// with no data.
			min = (byte)('"' + kermit.chktype);
			if (b < min || b > '~')
			{
				processKermitByte = KermitGetIdle;
			}
			else
			{
				// LEN counts the sequence, type, data and check bytes. For example, '+' (43) with
				// check type 1 gives 43 - 32 - 2 - 1 = 8 data bytes.
				kermit.bytesLeft = (byte) (b - ' ' - 2 - kermit.chktype);
				processKermitByte = KermitGetSeq;
			}
		}
		private void KermitGetSeq(byte b)
		{

			if (b < ' ' || b > '_')
			{
				processKermitByte = KermitGetIdle;
			}
			else
			{
				// Sequence characters 32..95 map to 0..63.
				kermit.aseq = (byte) (b - ' ');
				processKermitByte = KermitGetPacketType;
			}
		}
		private void KermitGetPacketType(byte b)
		{
			if (b < ' ' || b > '_' || !"SFDZBYNE".Contains((char)b))
			{
				processKermitByte = KermitGetIdle;
			}
			else
			{
				kermit.ptype  = b;
				kermit.index = 0;
				processKermitByte = KermitGetData;
			}
		}

		private void kerchk(byte b)
		{
			kermit.csumLast = kermit.csum;
			if (kermit.chktype <= 2)
				kermit.csum += b;
			else
			{
				// The CRC is fed four bits at a time, low nibble first and then high nibble.
				kermit.csum = (ushort)((kermit.csum >> 4) ^ ((((kermit.csum & 15) ^ (b)) & 15) * KERPOLY));
				kermit.csum = (ushort)((kermit.csum >> 4) ^ ((((kermit.csum & 15) ^ (b>>4)) & 15) * KERPOLY));
			}
		}

		/// <summary>
		/// Once bytesLeft reaches zero the next byte is the first check byte. csumLast holds the
		/// sum taken before that byte, because kerchk has already added it.
		/// </summary>
		private void KermitGetData(byte b)
		{
			if (kermit.bytesLeft > 0)
			{
				byte ub;
				ub = (byte) (b & 127);
				/* Remove unprefixed control chars & DEL. */

				if (ub < 32 || ub ==127)
				{
					processKermitByte = KermitGetIdle;
					return;
				}
				// The default qctrl of 255 is never matched here, because 255 masks to 127 and is
				// rejected above. Prefix decoding therefore stays off until KermitProcessF copies
				// futqctrl.
				if (b == kermit.qctrl)
				{
					processKermitByte = KermitGetDataCtrl;
				}
				else
				{
					KermitGetStoreDataByte(b);
				}
			}
			else
			{
				byte csr;

				kermit.csumFinal = kermit.csumLast;

				kermit.asize = kermit.index;

				switch (kermit.chktype)
				{
					case 1:
						csr = calc_1byte_kercsum(kermit.csumFinal);
						if (csr != b)
						{
							processKermitByte = KermitGetIdle;
						}
						else
						{
							KermitProcessPacket();
						}

						break;

					// Type 2 has no top check character, so this byte is already the middle one.
					case 2:
						KermitGetMidSum(b);
						break;

					case 3:
						csr = calc_crc(kermit.csumFinal, 12);
						if (csr != b)
						{
							MessageBox.Show("bad top");
							processKermitByte = KermitGetIdle;
						}
						else
						{
							processKermitByte = KermitGetMidSum;
						}
						break;
				}
			}
		}
		private void KermitGetMidSum(byte b)
		{
			if (calc_crc(kermit.csumFinal, 6) != b)
			{
				MessageBox.Show("bad mid");
				processKermitByte = KermitGetIdle;
			}
			else
			{
				processKermitByte = KermitGetLowSum;
			}
		}
		private void KermitGetLowSum(byte b)
		{
			if (calc_crc(kermit.csumFinal, 0) != b)
			{
				MessageBox.Show("bad low");
				processKermitByte = KermitGetIdle;
			}
			else
			{
				KermitProcessPacket();
			}
		}
		private byte calc_1byte_kercsum(ushort bc)
		{
			byte csr;
			// This adds bits 6-7 of the sum into the low six bits and then makes the result
			// printable. For example, a sum of 200 gives (200 + 3) & 63 = 11, and 11 + 32 = 43.
			csr = (byte) ((bc + ((bc & 0b11000000) >> 6) & 0b00111111) + 32);
			return csr;
		}
		public byte calc_crc(ushort bc, int shifts)
		{
			// This takes six bits starting at the given shift and adds 32. Shifts 12, 6 and 0 give
			// the top, middle and low check characters.
			return (byte)((bc >> shifts & 0b00111111) + 32);
		}
		private void KermitGetDataCtrl(byte b)
		{
			byte ctrl;
			ctrl = (byte)(b & 127);
			// Only 63..95 are flipped back to control codes. For example, 'J' (74) ^ 64 = 10.
			// Other prefixed bytes, such as the prefix character itself, are stored unchanged.
			if (ctrl>62 && ctrl<96)
				b ^= 64;
			// The prefix byte counts toward the packet length, so it is deducted here and the
			// stored byte is deducted again in KermitGetStoreDataByte.
			kermit.bytesLeft--;
			processKermitByte = KermitGetData;
			KermitGetStoreDataByte(b);
		}
		private void KermitGetStoreDataByte(byte b)
		{
			kermit.cdata[kermit.index] = (char)b;
			kermit.data[kermit.index++] = b;
			kermit.bytesLeft--;
		}
		private void KermitProcessPacket()
		{
			processKermitByte = KermitGetIdle;
			if (processKermitPacket != null)
				processKermitPacket();
		}
		private void KermitPacketWaitForStart()
		{
			byte b;
			// Anything other than an S packet with sequence 0 is answered with N until
			// ker_abort_check ends the session.
			if (kermit.ptype != 'S' || kermit.aseq != 0)
			{
				if (ker_abort_check())
					return;
				kersend('N',null,0);
				return;
			}
			kermit.retries=0;
			proc_s_packet();
			if (kermit.asize > 5)
			{
				b = kermit.data[5];
				// A requested prefix character is accepted only in 33..62 or 96..126, and takes
				// effect only once the F packet arrives.
				if ( b > 32 && b < 63 )
					kermit.futqctrl = b;
				if ( b > 95 && b < 127 )
					kermit.futqctrl = b;
			}
			if (kermit.asize > 7)
			{
				b = kermit.data[7];
				if (b > 48 && b < 52)
					kermit.futchktype = (byte)(b - 48);
			}
			kermit.sbuf = copy_kerinit_to_general_ptr();
			b = 32;
			b += kermit.timeout;
			// The reply timeout is moved 2 away from the peer's. For example, 5 gives 32 + 5 + 2 =
			// 39, and 10 gives 32 + 10 - 2 = 40, because the byte addition of -2 wraps.
			b +=  (byte)((kermit.timeout < 6) ? 2 : -2);
			kermit.sbuf[1] = b;
			kermit.sbuf[7] = (byte)(48+kermit.futchktype);
			KermitSendSAck();				// Yea
			active = true;
			ShowStatus("Initiating Kermit transfer...");
		}

		private void ShowStatus(string text)
		{
			OnKermitTransfer(new KermitTransferEventArgs(KermitStatusHeader + "\r\n\r\n" + text));
		}
		private void ShowBytesTransfered(long bytes, long lines)
		{
			OnKermitBytesTransfered(new KermitBytesTransferedEventArgs(bytes, lines));
		}
		private void KermitSendSAck()
		{
			// The S ack must use the check type that was in force when the S packet was received,
			// so the agreed type is set only after this send.
			kermit.chktype = 1;  // Oddly enough, we have to send ack for S packet using 1-byte checksum because the other end doesn't know yet what chktype is going to be.
			kersend('Y', kermit.sbuf, 0);
			kermit.chktype = kermit.futchktype;
			processKermitPacket = KermitPacketWaitForF;
			ShowStatus("Getting file name...");
		}
		private void KermitPacketWaitForF()
		{
			if (kermit.ptype != 'F' || kermit.aseq != 1)
			{
				if (ker_abort_check())
					return;
				// Until the F packet with sequence 1 arrives, the S ack is repeated, which also
				// counts toward the retry limit.
				KermitSendSAck();
				return;
			}

			KermitProcessF();
		}
		private void KermitProcessF()
		{
			kermit.retries=0;
			kermit.seq = kermit.aseq;

			kermit.qctrl = kermit.futqctrl;
			string filename = new string(kermit.cdata,0,kermit.asize);
			KermitStatusHeader = "Filename:\r\n" + filename;
			// The ack goes out before the folder and file checks. An abort set below only sets the
			// flag, and the E packet is sent when the next packet reaches ker_abort_check in
			// KermitPacketGetFileBytes.
			kersend('Y', null, 0);
			processKermitPacket = KermitPacketGetFileBytes;

			// Make sure upload folder is valid
			while (!System.IO.Directory.Exists(strKermitUploadFolder))
			{
				if (showSettingsDialog == null)
				{
					MessageBox.Show("Cannot show settings dialog");
					kermit.abort = true;
					return;
				}
				if (showSettingsDialog() == DialogResult.Cancel)
				{
					kermit.abort = true;
					return;
				}
			}
			// Set full path and file name
			fullfilename = strKermitUploadFolder + "\\" + filename;
			// This rejects names that resolve outside the upload folder, for example names that
			// contain "..".
			if (!IsInsideFolder(strKermitUploadFolder, fullfilename))
			{
				MessageBox.Show("Error trying to open file " + fullfilename, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				kermit.abort = true;
				return;
			}
			// Check if file exists
			if (File.Exists(fullfilename))
			{
				string msg = filename + " already exists. Overwrite?";
				string _n = "\r\n";
				msg += _n;
				msg += _n + "Select Yes to overwrite.";
				msg += _n + "Select No to chose a new name.";
				msg += _n + "Select Cancel to abort.";

				DialogResult result = MessageBox.Show(msg, Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.Cancel)
				{
					kermit.abort = true;
					return;
				}
				if (result == DialogResult.No)
				{
					SaveFileDialog saveFileDialog = new SaveFileDialog();
					saveFileDialog.InitialDirectory = strKermitUploadFolder;
					
					// Grab the extension from the file that exists, and use
					// it for the initial filter
					int dotpos = filename.LastIndexOf(".");
					if (dotpos != -1)
					{
						string fileExt = filename.Substring(dotpos + 1);
						saveFileDialog.Filter = string.Format("{0} files (*.{0})|*.{0}|All files (*.*)|*.*", fileExt);
						saveFileDialog.FilterIndex = 1;
					}
					if (saveFileDialog.ShowDialog() != DialogResult.OK)
					{
						kermit.abort = true;
						return;
					}
					fullfilename = saveFileDialog.FileName;
				}
			}
			// Open the file for writing
			try
			{
				// FileMode.Create truncates an existing file, so reaching this line means the
				// overwrite was accepted or a new name was chosen.
				fsKermitUpload = new System.IO.FileStream(fullfilename, System.IO.FileMode.Create);
				bwKermitUpload = new System.IO.BinaryWriter(fsKermitUpload);
			}
			catch
			{
				MessageBox.Show("Error trying to open file " + fullfilename, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				kermit.abort = true;
				return;
			}
			KermitStatusHeader = "Uploading to:\r\n" + MiscForm.SmartPathName(fullfilename);
			ShowStatus("Receiving...");
		}

		private static bool IsInsideFolder(string folder, string path)
		{
			try
			{
				string baseFull = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
				string full = Path.GetFullPath(path);
				return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
			}
			catch
			{
				return false;
			}
		}
		
		void KermitPacketGetFileBytes()
		{
			if (ker_abort_check())
				return;
			// A packet whose sequence is not the next one is acked with the unchanged seq at the
			// end. This repeats the last ack, so the sender retransmits or moves on without the
			// data being written twice.
			if (kermit.aseq == KerNextSeq())
			{
				if (kermit.ptype == 'D')
				{
					bytesReceived += kermit.asize;
					for (int i=0; i < kermit.asize; i++)
						if (kermit.data[i] == 10)
							linesReceived++;
					bwKermitUpload.Write(kermit.data, 0, kermit.asize);
					ShowBytesTransfered(bytesReceived, linesReceived);
					ShowStatus("Bytes received:" + bytesReceived.ToString());
					kermit.retries = 0;
					kermit.seq = kermit.aseq;
					kersend('Y', null, 0);
					return;
				}
				else if (kermit.ptype == 'Z')
				{
					kermit.retries = 0;
					kermit.seq = kermit.aseq;
					kersend('Y', null, 0);
					processKermitPacket = KermitPacketGetZAck;
					ShowStatus("Transfer complete.");
					// The stream is set to null here, so a later abort in Close does not delete
					// the completed file.
					fsKermitUpload.Close();
					fsKermitUpload = null;
					return;
				}
			}
			kersend('Y', null, 0);
		}
		void KermitPacketGetZAck()
		{
			kermit.retries++;

			// Another F packet starts the next file in the same session, and B ends the session.
			if (kermit.aseq == KerNextSeq() && kermit.ptype == 'F')
				KermitProcessF();
			else if (kermit.ptype == 'B')	// EOT
				KermitDone();
			else
			{
				if (ker_abort_check())
					return;
				kersend('Y', null, 0);
			}
		}
		private bool ker_abort_check()
		{
			// This counts every call, and successful packet handlers reset the count to zero. More
			// than 8 consecutive failed packets end the session.
			kermit.retries++;
			bool doquitK = ((kermit.ptype == 'B') || (kermit.ptype == 'E')) ||	// Doquitk condition for closing the terminal connection
							(kermit.abort) ||
							(kermit.retries > 8);
			if ( doquitK )
				KermitDone();
			return doquitK;
		}
		private void KermitDone()
		{
			kermit.seq = kermit.aseq;
			// The reply is Y only when the peer ended the session with B or E and no local abort
			// was requested. Otherwise it is E.
			kersend((!kermit.abort && ((kermit.ptype == 'B') || (kermit.ptype == 'E'))) ? 'Y' : 'E', null, 0);
			Close();
		}
		public void Close()
		{
			processKermitPacket = null;
			active = false;
			// The -1 values tell listeners that no transfer is running.
			ShowBytesTransfered(-1,-1);
			ShowStatus("Closing Kermit connection.");
			try
			{
				// Only a file this transfer opened is deleted on abort, so no partial copy is
				// left and a file the user chose to keep is not touched.
				if (fsKermitUpload != null)
				{
					fsKermitUpload.Close();
					if (kermit.abort)
						File.Delete(fullfilename);
				}
			}
			catch { }
			fsKermitUpload = null;
			// Reset also restores the default check type and sequence numbers, so the next session
			// must begin with an S packet again.
			Reset();
		}
		private void KerIncSeq()
		{
			kermit.seq = KerNextSeq();
		}
		private byte KerNextSeq()
		{
			// Sequence numbers wrap modulo 64. For example, 63 is followed by 0.
			return (byte) ( (kermit.seq + 1) & 63);
		}

		byte[] copy_kerinit_to_general_ptr()
		{
			byte[] s = Encoding.ASCII.GetBytes(strKerinit);
			s[0] = (byte) 's';
			return s;
		}
		private int kersend(char ptype, byte[] dptr, byte dlen)
		{
			kermit.SendBufIndex = 0;
			int i, numAdded;
			byte b, eightbs, bc;
  
			i=0;
			// This is the number of extra '#' prefix bytes that quoting adds. Together with i it
			// sets the LEN character.
			numAdded=0;  // Added by switching to quote due to need to quote.  This and
						//  size affect length of packet.

			if (dptr!=null) // not a null pointer
			{
				if (dlen>0)  // Length is available or can be calcluated
				{
					// Count characters to be quoted and the number of extra chars needed for quoting
					bc=0;
					for ( i=0;
					  i < dlen && i+numAdded < (kermit.maxlen - kermit.chktype - 3);  // Must fit within their MAXL
					  i++ )
					{
						b = (byte)(dptr[bc++] & 127);
						if ( b < 32 || b == '#' || b == 127  )
						  numAdded++;
					}
				}
				else
				  i=dptr.Length;
			}
			kerout(KERMARK);
			// The checksum restarts after the mark, so the mark is left out of the check, matching
			// how Input treats received packets.
			kermit.csum = 0;
			// LEN = 32 + 2 + data bytes + check bytes, the inverse of KermitGetAsize.
			kerout(34 + i + numAdded + kermit.chktype);
			kerout(32 + kermit.seq);
			kerout((int)ptype);
			if (dlen!=0)
			{
				for (eightbs=0,bc=0; eightbs<i; eightbs++)
				{
					b = (byte)(dptr[bc] & 127);
					if ( b < 32 || b == 127 )
					{
						// Control bytes and DEL go out as '#' followed by the byte XORed with 64,
						// and '#' itself is doubled. Outgoing prefixing uses '#' whatever qctrl
						// holds.
						kerout('#');
						kerout(dptr[bc++] ^ 64);
					}
					else
					{
						if ( b == '#' )
							kerout('#');
						kerout(dptr[bc++]);
					}
				}
			}
			else // not quoted dlen, just quote dptr (so assume is C-style string)
			{
				if (dptr!=null)
				{
					for (bc=0; bc < dptr.Length; bc++)
						kerout(dptr[bc]);
				}
			}
			ushort cs = kermit.csum;
			if ( kermit.chktype == 1 )
				kerout(32 + ((cs + ((cs & 0b11000000)>>6)) & 0b00111111));
			else
			{
				if ( kermit.chktype==3 )
					kerout(calc_crc(cs,12));
				// Type 2 sends only the middle and low characters of the additive sum. Type 3
				// sends all three CRC characters.
				kerout(calc_crc(cs,6));
				kerout(calc_crc(cs,0));
			}

			// EOL and padding
			kerout(kermit.eol);
			for ( eightbs=0; eightbs < kermit.numpad; eightbs++ )
			  kerout(kermit.padchr);

			// SendBufIndex is the number of bytes framed, including EOL and padding.
			kermitOut(kermit.SendBuf, kermit.SendBufIndex);

			// This returns the number of source bytes included, which can be fewer than dlen if
			// maxlen cut the data short.
			return(i);
		}
		private void kerout(byte b)
		{
			kerchk(b);
			kermit.SendBuf[kermit.SendBufIndex++] = b;
		}
		private void kerout(int b) { kerout((byte) b); }	// Added 27 Jul 08 to make work in places that use char easily, even with overflow.
		// Proc_s_packet
		private void proc_s_packet()
		{
			byte b;
			if ( kermit.asize > 0 )
			{
				b = kermit.data[0];
				// Each S-packet field is accepted only if it is present and in range. Otherwise
				// the default from SetKermitDefaults stays in force.
				if ( b > 41 && b < 127)
					kermit.maxlen = (byte)(b - ' ');
			}
			if ( kermit.asize > 1 )
			{
				b = kermit.data[1];
				if ( b > ' ' && b < 127)
					kermit.timeout = (byte)(b - ' ');
			}
			if ( kermit.asize > 2 )
			{
				b = kermit.data[2];
				if ( b < 127 )
					kermit.numpad = (byte)(b - ' ');
			}
			if ( kermit.asize > 3 )
			{
				b = kermit.data[3];
				if ( b < 127 )
					kermit.padchr = (byte)(b ^ 64);
			}
			if ( kermit.asize > 4 )
			{
				b = kermit.data[4];
				// EOL is sent as a printable character. For example, '-' (45) gives 13.
				if ( b > 33 && b < 64)
					kermit.eol = (byte)(b - ' ');
			}
		}
		public struct Kermitvars
		{  
			public byte index;          /* Array index */
			public byte bytesLeft;       /* Data left */
			/// <summary>
			/// The number of data bytes stored after prefixes are removed, which is what is written
			/// to the file.
			/// </summary>
			public byte asize;           /* Actual data size */
			public byte ptype;           /* Packet type */
			public byte[]    data;
			public char[] cdata;
			
			/// <summary>
			/// csum accumulates over every received or sent byte. csumLast is its value before the
			/// latest byte, and csumFinal is csumLast frozen at the first check byte.
			/// </summary>
			public ushort csum;
			public ushort csumLast;
			public ushort csumFinal;

			public byte maxlen;
			public byte timeout;
			public byte numpad;
			public byte padchr;
			public byte eol;
			public byte qctrl;
			/// <summary>
			/// futqctrl and futchktype hold values agreed in the S exchange until the point where
			/// each takes effect.
			/// </summary>
			public byte futqctrl;
			public byte chktype;
			public byte futchktype;
			public byte seq;             /* Packet sequence */
			public byte aseq;            /* Received packet sequence */
			public long bytcnt;          /* Bytes transfered */

			public byte[] SendBuf;
			public byte SendBufIndex;
			public bool abort;
			public int retries;
			public int info;
			public byte[] sbuf;
		}
	}
}
