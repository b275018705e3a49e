/*
 * Reads a binary PC6000 data file into memory. LoadFile reads one header record coded 'A', then
 * any run of channel records coded 'B', then data records coded 'C' or 'D', always in that order.
 * The three structs mirror those records field by field. PC6000File keeps the parsed header, the
 * channel array and a data array whose first NumRecords entries are valid. The number of 'B'
 * records found sets how many floats each data record holds.
 */
using System;
using System.Text;

namespace EcoWatch_Lite
{
    public struct PC6000HeaderRecord
    {
        public char Rcode;
        public UInt16 Instr;
        public UInt32 Sig;
        public UInt16 Progver;
        public string Serno;
        public string Sitename;
        public string Pad1;
        public UInt32 Interval;
        public UInt32 Studytime;
        public UInt32 Firsttime;
        public string Pad2;
    }
    public struct PC6000ChannelRecord
    {
        public char Rcode;
        public UInt16 Schan;
        public UInt16 Sen;
        public UInt16 Probe;
        public float Zero;
        public float Full;
    }
    public struct PC6000DataRecord
    {
        public char Rcode;
        public UInt32 TimeStamp;
        public float[] Data;
    }
    public class PC6000File
    {
        public PC6000HeaderRecord Header;
        public PC6000ChannelRecord[] ChannelRecords;
        /// <summary>
        /// Grows in steps of 128 entries, so its Length is usually larger than the count of kept
        /// records; only the first NumRecords entries are valid.
        /// </summary>
        public PC6000DataRecord[] DataRecords;
        public int NumRecords;
        public string Path;
        public PC6000File()
        {
            ChannelRecords = new PC6000ChannelRecord[0];
            DataRecords = new PC6000DataRecord[0];
        }

        /// <summary>
        /// Parses the file at path and returns true once the header code is 'A' and reading ends
        /// without an outer exception. Each call first clears earlier results. A missing file
        /// returns false with no message, and a wrong first code shows a message box. Any other
        /// read error returns false, keeping whatever records were already stored.
        /// </summary>
        public bool LoadFile(string path)
        {
            Path = path;
            ChannelRecords = new PC6000ChannelRecord[0];
            DataRecords = new PC6000DataRecord[0];
            NumRecords = 0;

            if (!System.IO.File.Exists(path))
            {
                return false;
            }
            System.IO.BinaryReader binReader = null;
            try
            {
                // BinaryReader's default UTF-8 encoding governs ReadChar and PeekChar, so the
                // single-byte record codes are read as characters. The file is only read, and
                // may be read-only or open in another program.
                binReader = new System.IO.BinaryReader(System.IO.File.Open(path, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite));
                char rcode;
                int i;
                int peek;

                // On an empty file ReadChar throws, and the outer catch turns that into false.
                rcode = binReader.ReadChar();
                if (rcode != 'A')
                {
                    System.Windows.Forms.MessageBox.Show(System.Windows.Forms.Application.ProductName 
                        + " could not open the file '" + path + "' because it is not a PC6000 file.",
                        System.Windows.Forms.Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK,
                        System.Windows.Forms.MessageBoxIcon.Information);
                    binReader.Close();
                    return false;
                }
                // After the code byte the header takes 110 bytes: 2, 4 and 2 for the numbers, text
                // fields of 16, 32 and 6 bytes, three 4-byte values, then 36 bytes of text, read
                // in exactly this order.
                Header.Instr = binReader.ReadUInt16();
                Header.Sig = binReader.ReadUInt32();
                Header.Progver = binReader.ReadUInt16();
                Header.Serno = ReadString(binReader, 16);
                Header.Sitename = ReadString(binReader, 32);
                Header.Pad1 = ReadString(binReader, 6);
                Header.Interval = binReader.ReadUInt32();
                Header.Studytime = binReader.ReadUInt32();
                Header.Firsttime = binReader.ReadUInt32();
                Header.Pad2 = ReadString(binReader, 36);
                int numChannels = 0;
                i = 0;
                string channelNames = "";
                // Each channel record is the code plus 14 bytes. The loop stops at the first byte
                // that is not 'B', and PeekChar's -1 at end of file ends it too.
                while ((peek = binReader.PeekChar()) == 'B')
                {
                    i = numChannels;
                    numChannels++;
                    // Resized by one per record, so ChannelRecords.Length matches numChannels once
                    // the loop ends.
                    Array.Resize(ref ChannelRecords, numChannels);
                    rcode = binReader.ReadChar();
                    ChannelRecords[i].Schan = binReader.ReadUInt16();
                    ChannelRecords[i].Sen = binReader.ReadUInt16();
                    ChannelRecords[i].Probe = binReader.ReadUInt16();
                    ChannelRecords[i].Zero = binReader.ReadUInt32();
                    ChannelRecords[i].Full = binReader.ReadUInt32();
                    if (channelNames.Length > 0)
                    {
                        channelNames += ", ";
                    }

                }
                bool bad;
                // Each data record is the code, a 4-byte timestamp and one 4-byte float per
                // channel; with 3 channels a record is 1 + 4 + 12 = 17 bytes.
                while ((peek = binReader.PeekChar()) == 'C' || peek == 'D')
                {
                    // i is the slot for this record. When a record is dropped NumRecords is
                    // decremented, so the next record reuses and overwrites the same slot.
                    i = NumRecords;
                    NumRecords++;
                    if (DataRecords.Length < NumRecords)
                    {
                        Array.Resize(ref DataRecords, DataRecords.Length + 128);
                    }
                    rcode = binReader.ReadChar();
                    // Array.Resize allocates a new array when Data is still null, giving one float
                    // per channel.
                    Array.Resize(ref DataRecords[i].Data, numChannels);
                    bad = false;
                    try
                    {
                        DataRecords[i].TimeStamp = binReader.ReadUInt32();

                        for (int j = 0; j < numChannels; j++)
                        {
                            DataRecords[i].Data[j] = binReader.ReadSingle();
                            if (float.IsNaN(DataRecords[i].Data[j]))
                            {
                                bad = true;
                            }
                        }
                        // A record holding a NaN value in any channel is not counted.
                        if (bad)
                        {
                            NumRecords--;
                        }
                    }
                    catch
                    {
                        // A record cut short by end of file is dropped and reading stops, keeping
                        // the records read before it.
                        NumRecords--;
                        break;
                    }
                }
                binReader.Close();
            }
            catch
            {
                // Reached when the header or a channel record cannot be read in full.
                if (binReader != null) binReader.Close();
                return false;
            }


            return true;
        }

        /// <summary>
        /// Reads count bytes and returns the ASCII text before the first byte below 32, so
        /// zero-padded fields come back without their padding; bytes 'A', 'B', 0, 0 give "AB".
        /// </summary>
        private string ReadString(System.IO.BinaryReader binReader, int count)
        {
            byte[] barray = binReader.ReadBytes(count);
            int i;
            for(i = 0; i < count; i++)
            {
                if (barray[i] < 32)
                {
                    break;
                }
            }
            System.Text.Encoding enc = new System.Text.ASCIIEncoding();
            return enc.GetString(barray, 0, i);
        }
    }
}
