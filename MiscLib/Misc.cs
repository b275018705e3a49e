/*
 * Assorted helpers: a most-recently-used list update, lenient parsers for decimal, hex and float
 * text, hex formatting, a sinc-filter gain, directory creation with an optional access rule, and a
 * timestamp conversion. Most of the code loads Intel HEX records into a byte image. LoadHex opens
 * a text reader or a DES-decrypting stream and calls GetHexLine for each record. GetHexLine reads
 * through one of the two ReadHexLine overloads and applies address records to a shared segment
 * offset. LoadHex then copies data records into the image and tracks the range of addresses
 * written.
 */
using System; 
using System.IO;
using System.Text.RegularExpressions;
using System.Media;
using System.Security.AccessControl; 
using System.Security.Principal; 

namespace MiscLib {

    public class Misc {

        /// <summary>
        /// 6000 and 6010 applications use a fixed length array. Trim to used items now.
        /// </summary>
        public static void AddUniqueToBeginning(ref string[] array, string itemToAdd, int maxItems) {
            // In case maximum items has been adjusted since the last call,
            // resize the array down to the current value...
            if(array.Length > maxItems) {
                // Entries beyond maxItems are dropped here, and both branches below keep the
                // result within maxItems.
                Array.Resize(ref array, maxItems);
            }
            int ix = 0;
            for(; ix<array.Length; ix++) {
                if(array[ix]==itemToAdd) {
                    break;
                }
            }
            string[] newArray;
            // A match moves to the front and the items before it shift down one slot:
            // {"a","b","c"} plus "b" becomes {"b","a","c"}.
            if(ix<array.Length) {
	            newArray = new string[array.Length];
	            newArray[0] = itemToAdd;
	            Array.Copy(array, 0, newArray, 1, ix);
	            Array.Copy(array, ix+1, newArray, ix+1, array.Length - (ix+1));		
            } else {
                // A new item grows the array by one up to maxItems, dropping the last entry when
                // full: {"a","b","c"} plus "d" with maxItems 3 becomes {"d","a","b"}.
                newArray = new string[Math.Min(array.Length + 1, maxItems)];
                newArray[0] = itemToAdd;
                Array.Copy(array, 0, newArray, 1, newArray.Length - 1);
            }
            array = newArray;
        }

        /// <summary>
        /// Takes string s and returns the first data item (eliminates any leading whitespace,
        /// and returns the first contiguous non-whitespace string
        /// </summary>
        public static string Word(string s) {
            Match m = Regex.Match(s, @"\S+");
            if(!m.Success) {
                return "";
            }
            return m.Value;
        }

        /// <summary>
        /// Plays windows default beep sound
        /// </summary>
        public static void Beep() {
            SystemSounds.Beep.Play();
        }

        /// <summary>
        /// Returns value of str as an integer; eliminates leading whitespace, recognizes
        /// leading + or - and stops at the first non-numeric character
        /// </summary>
        public static int intVal(string s) {
            // The match takes only leading whitespace, sign characters and the leading digits, so
            // " 42abc" gives 42 and text with no leading digits gives 0; a digit run beyond the
            // int range makes int.Parse throw.
            Match match = Regex.Match(s, @"^\s*[+-]*\d+");
            if(!match.Success) { return 0; }
            return int.Parse(match.Value);
        }

        public static long longVal(string s) {
            Match match = Regex.Match(s, @"^\s*[+-]*\d+");
            if(!match.Success) { return 0; }
            return long.Parse(match.Value);
        }

        /// <summary>
        /// Returns value of hex string s as an integer; returns 0 if s is not a valid hex number
        /// </summary>
        public static int HexVal(string s) {
            try {
                // Convert.ToInt32 with base 16 reads at most eight hex digits; any exception it
                // throws becomes 0, so callers cannot tell invalid text from a real zero.
                return Convert.ToInt32(s, 16);
            } catch {
                return 0;
            }
        }

        /// <summary>
        /// Returns value of str as a float; eliminates leading whitespace, recognizes
        /// leading + or - and stops at the first non-numeric character
        /// </summary>
        public static float floatVal(string s) {
            // regular number such as 123 -1.043
            Match match = Regex.Match(s, @"^\s*[+-]*\d+\.*\d*");
            // The first pattern needs a digit before any point; when it fails, the second accepts
            // a leading point, so "  .5x" is read as 0.5.
            if(!match.Success) {
                // a number such as .4959
                match = Regex.Match(s, @"^\s*[+-]*\.*\d*");
            }
            if(!match.Success) { return 0; }
            if(match.Value == "") { return 0f; } // -. (invalid)
            return float.Parse(match.Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Takes number and returns it as a hex string
        /// </summary>
        public static string Hex(int i) {
            // Lowercase digits with no padding or prefix; a negative value shows its
            // two's-complement form, so -1 gives "ffffffff".
            return String.Format("{0:x}", i);
        }

        public static string Hex(long i) {
            return String.Format("{0:x}", i);
        }

        public static double SincCombFilter(int SamplesPerCycle, int OSR, int NumFilters) {

            // Ratio of sin(π/SamplesPerCycle) to OSR·sin(π/(SamplesPerCycle·OSR)), raised to
            // NumFilters; for large SamplesPerCycle both sines approach their arguments, so the
            // ratio approaches 1.
            return Math.Pow(Math.Sin(Math.PI / SamplesPerCycle) / (OSR * Math.Sin(Math.PI / (SamplesPerCycle * OSR))), NumFilters);
        }

        public static bool EnsurePath(string path, bool AllowAllAccess) {
            // Returns true when the directory already exists, without touching its access rules;
            // returns false only when creation throws.
            if(!Directory.Exists(path)) {
                try {
                    Directory.CreateDirectory(path);
                } catch(Exception) {
                    return false;
                }
                if(AllowAllAccess) {
                    try {
                        // Grants the Everyone group (WorldSid) read, write, delete and execute
                        // rights that propagate to child folders and files; any failure here is
                        // swallowed and the method still returns true.
                        DirectorySecurity dirSecurity = Directory.GetAccessControl(path);
                        SecurityIdentifier everyoneFullRights = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                        dirSecurity.AddAccessRule(new FileSystemAccessRule(everyoneFullRights,
                            FileSystemRights.ReadData | FileSystemRights.WriteData | FileSystemRights.AppendData 
                            | FileSystemRights.ReadExtendedAttributes | FileSystemRights.WriteExtendedAttributes 
                            | FileSystemRights.ExecuteFile | FileSystemRights.ReadAttributes | FileSystemRights.WriteAttributes
                            | FileSystemRights.Delete | FileSystemRights.ReadPermissions | FileSystemRights.Synchronize
                            , InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit
                            , PropagationFlags.None
                            , AccessControlType.Allow
                        ));
                        Directory.SetAccessControl(path, dirSecurity);
                    } catch(Exception) {
                    }
                }
            }
            return true; 
        }

        /// <summary>
        /// Convert a timestamp as used by the 6000-series instruments to a date/time structure
        /// </summary>
        public static DateTime SixSeriesTimeStampToDateTime(uint TimeStamp) {
            // The stamp counts seconds from the fixed epoch given here; the int cast turns stamps
            // above int.MaxValue into negative offsets.
            return new DateTime(1984, 3, 1) + new TimeSpan(0, 0, 0, (int)TimeStamp);
        }

        /// <summary>
        /// One record: the count of data bytes in n, a 16-bit address, the record type, and a data
        /// buffer whose size is fixed at construction and must cover n.
        /// </summary>
        public struct HexLine {

            public int rectype;
            public int n;
            public int addr;
            public byte[] dat;
            public HexLine(int size) {
                rectype = 0;
                n = 0;
                addr = 0;
                dat = new byte[size];
            }

        }

        public static string ReadHexLine(StreamReader infile, ref HexLine hexLine, ref long RunningPosition) {
            string l = infile.ReadLine();
            if(l == null) { return "missing EOF record"; }
            RunningPosition += l.Length + 2;
            if(!l.StartsWith(":")) {
                return "line doesn't start with ':'\r\n" + l;
            }
            int checksum;
            // Fields follow the Intel HEX layout: count at characters 1–2, address at 3–6, type at
            // 7–8, then data, then a checksum byte. len and chk are the address's high and low
            // bytes, read separately only for the checksum.
            hexLine.n = HexVal(l.Substring(1, 2));
            int len = HexVal(l.Substring(3, 2));
            int chk = HexVal(l.Substring(5, 2));
            hexLine.addr = HexVal(l.Substring(3, 4));
            hexLine.rectype = HexVal(l.Substring(7, 2));
            checksum = (hexLine.n + len + chk + hexLine.rectype);		// get initial checksum
        
            // Get the data
            for(int ff = 0; ff < hexLine.n; ff++) {
                int b = HexVal(l.Substring(9 + ff * 2, 2));
                hexLine.dat[ff] = (byte)b;
                checksum = (checksum + b) & 0xff;
            }
            // Adding the record's own checksum byte must bring the 8-bit sum to zero; for
            // ":0300300002337A1E" the bytes 03+00+30+00+02+33+7A sum to E2, and E2+1E = 100, so
            // the line passes.
            if(((checksum + HexVal(l.Substring(9 + hexLine.n * 2, 2))) & 0xff) != 0) {
                return "checksum error in line:\r\n" + l;
            }
            return "";

        }

        public static string ReadHexLine(Stream infile, ref HexLine hexLine, ref long RunningPosition) {

            // Checksum is not read
            hexLine.n = infile.ReadByte();
            // Binary records carry no ':' or line ending: four header bytes (count, address high,
            // address low, type) plus n data bytes.
            RunningPosition += hexLine.n + 4;
            int i1 = infile.ReadByte();
            int i2 = infile.ReadByte();
            hexLine.addr = (i1 * 256) + i2;
            hexLine.rectype = infile.ReadByte();

            // Get the data
            for(int ff = 0; ff < hexLine.n; ff++) {
                int i = infile.ReadByte();
                hexLine.dat[ff] = (byte)i;
            }

            return "";
        }

        public static string GetHexLine(object infile, ref HexLine hexLine, ref int segoffset, ref long RunningPosition) {
            
            // Read the line out of the file
            if(infile is StreamReader) {
                string lineError = ReadHexLine((StreamReader)infile, ref hexLine, ref RunningPosition);
                if(lineError != "") { return lineError; }
            } else if(infile is Stream) {
                ReadHexLine((Stream)infile, ref hexLine, ref RunningPosition);
            } else if(infile is System.Security.Cryptography.CryptoStream) {
                ReadHexLine((Stream)infile, ref hexLine, ref RunningPosition);
            } else {
                return "Unknown stream type: " + infile.ToString();
            }

            switch(hexLine.rectype) {
            case 1:			// EOF record
                break;
            case 2:			// record segment
                int b1 = hexLine.dat[0];
                int b2 = hexLine.dat[1];
                // Type 2 gives a segment base that is multiplied by 16 and added to later data
                // addresses; data 12 00 gives (0x12·256 + 0)·16 = 0x12000.
                segoffset = ((b1 * 256) + b2) * 16;
                break;
            // Types 3 and 4 are accepted only with a zero value, so images that need a start
            // segment or an upper linear address are rejected.
            case 3:
                uint segoffVal = Dat2UInt32(hexLine.dat);
                if(segoffVal != 0) {
                    return "CSIP value not zero:\r\n" + segoffVal.ToString();
                }
                break;
            case 4:			// record segment
                uint ulba = (uint)(hexLine.dat[0] * 256 + hexLine.dat[1]);
                if(ulba != 0) {
                    return "ULBA value not zero:\r\n" + ulba.ToString();
                }
                break;
            case 0: // data
                break;
            default:
                return "bad record type in line:\r\n" + hexLine.rectype.ToString();
            }
            return "";
        }

        private static uint Dat2UInt32(byte[] dat) {
            uint v = 0;
            for(int ix=0; ix<4; ix++) {
                v = v * 256 + dat[ix];
            }
            return v;
        }

        public struct AddrInfo {
            public long Low;
            public long High;
            public long Last; // last non-0xff address
            public int segoffset;
        }

        /// <summary>
        /// Load a file into a memory image
        /// </summary>
        public static string LoadHex(string fn, bool encrypted, byte[] key, ref byte[] MemImage, ref AddrInfo addrInfo) {

            // Every byte not written by a data record stays 0xff, and this fill happens even when
            // the file is missing.
            for(int i = 0; i < MemImage.Length; i++) {
                MemImage[i] = 0xff;
            }

            if(!File.Exists(fn)) {
                return "file not found:" + fn;
            }

            // Low starts at int.MaxValue so the first data byte lowers it. Low tracks every
            // written address, while High rises only for bytes other than 0xff.
            addrInfo.Low = int.MaxValue;
            addrInfo.High = 0;
            addrInfo.Last = -1;

            object infile;
            System.Security.Cryptography.CryptoStream cstream = null;
            
            if(encrypted) {
                infile = new FileStream(fn, FileMode.Open, FileAccess.Read);
                // Decryption uses DES with the key bytes also as the IV; the decrypted stream is
                // read as binary records, not as text.
                var tdes = new System.Security.Cryptography.DESCryptoServiceProvider();
                tdes.Key = key;
                tdes.IV = key;
                System.Security.Cryptography.ICryptoTransform desdecrypt = tdes.CreateDecryptor();
                cstream = new System.Security.Cryptography.CryptoStream((FileStream)infile,
                                     desdecrypt, System.Security.Cryptography.CryptoStreamMode.Read);
            } else {
                infile = new StreamReader(fn);
            }

            var hexLine = new Misc.HexLine(256);
            addrInfo.segoffset = 0x0000; // hardcode to 0
            string errors = "";
            long RunningPosition = 0;
            while(true) {
                if(encrypted) {
                    errors = GetHexLine(cstream, ref hexLine, ref addrInfo.segoffset, ref RunningPosition);
                    if(errors != "") {
                        ((FileStream)infile).Close();
                        return errors;
                    }
                } else {
                    errors = GetHexLine((StreamReader)infile, ref hexLine, ref addrInfo.segoffset, ref RunningPosition);
                    if(errors != "") {
                        ((StreamReader)infile).Close();
                        return errors;
                    }
                }
                // The loop ends only on an EOF record or an error string; record types 2–4 only
                // update or check state inside GetHexLine.
                if(hexLine.rectype == 1) { // EOF
                    break;
                } else if(hexLine.rectype == 0) {
                    hexLine.addr += addrInfo.segoffset;
                    for(int ia = 0; ia < hexLine.n; ia++) {
                        int index = hexLine.addr + ia;
                        MemImage[index] = hexLine.dat[ia];
                        if(hexLine.dat[ia] != 0xff) {
                            addrInfo.High = Math.Max(addrInfo.High, hexLine.addr + ia);
                        }
                        addrInfo.Low = Math.Min(addrInfo.Low, hexLine.addr + ia);
                    }
                }
            }

            if(encrypted) {
                ((FileStream)infile).Close();
            } else {
                ((StreamReader)infile).Close();
            }

            return ""; // success
        }

    }

}
