/*
 * Builds synthetic PC6000 data files in memory with a BinaryWriter, then writes them to disk,
 * optionally with the tail cut off. Write lays out the parts in a fixed order: the header, one
 * channel record per sensor, then one data record per row. Value supplies each data float, so
 * tests can recompute any expected reading. Stamp turns a time into whole seconds since 1 March
 * 1984, and every timestamp written uses it.
 */
using System;
using System.IO;
using System.Text;

namespace Tests
{
    /// <summary>
    /// Writes PC6000 .dat files: an 'A' header, one 'B' record per channel (its sensor type),
    /// then one 'D' record per row (a timestamp, one float per channel).
    /// </summary>
    static class DatFile
    {
        public static uint Stamp(DateTime t) { return (uint)(t - new DateTime(1984, 3, 1)).TotalSeconds; }

        public static string Write(string folder, string name, ushort[] sensors, int rows, char recordCode = 'A', int cutLastRecordBytes = 0, int nanRow = -1)
        {
            string path = Path.Combine(folder, name);
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)recordCode);
            w.Write((ushort)6600);
            w.Write((uint)0x12345678);
            w.Write((ushort)312);
            w.Write(Fixed("SN0042", 16));
            w.Write(Fixed("Lake Test", 32));
            w.Write(new byte[6]);
            w.Write((uint)900);
            w.Write((uint)0);
            w.Write(Stamp(new DateTime(2024, 5, 17, 8, 0, 0)));
            w.Write(new byte[36]);
            for (int c = 0; c < sensors.Length; c++)
            {
                w.Write((byte)'B');
                w.Write((ushort)c);
                w.Write(sensors[c]);
                w.Write((ushort)0);
                w.Write((uint)0);
                w.Write((uint)100);
            }
            for (int r = 0; r < rows; r++)
            {
                w.Write((byte)'D');
                // Rows are 15 minutes apart starting at 08:00, so row 3 is stamped 08:45, the time
                // the Excel test expects in its last data row.
                w.Write(Stamp(new DateTime(2024, 5, 17, 8, 0, 0).AddMinutes(15 * r)));
                // nanRow writes NaN into every channel of one row; the default -1 matches no row.
                for (int c = 0; c < sensors.Length; c++) w.Write(r == nanRow ? float.NaN : Value(r, c));
            }
            w.Flush();
            byte[] bytes = ms.ToArray();
            // cutLastRecordBytes trims bytes from the end. With 3 channels a data record is 1 + 4
            // + 12 = 17 bytes, so a cut of 3 leaves the last 'D' record 14 bytes long.
            File.WriteAllBytes(path, bytes.Take(bytes.Length - cutLastRecordBytes));
            return path;
        }

        /// <summary>The value of row r, channel c.</summary>
        public static float Value(int r, int c) { return 10 + c + r * 0.25f; }

        static byte[] Take(this byte[] bytes, int n) { byte[] res = new byte[n]; Array.Copy(bytes, res, n); return res; }

        static byte[] Fixed(string s, int n)
        {
            byte[] res = new byte[n];
            Encoding.ASCII.GetBytes(s).CopyTo(res, 0);
            return res;
        }
    }
}
