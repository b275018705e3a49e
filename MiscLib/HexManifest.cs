/*
 * Describes manifest entries and checks files against keyed HMAC-SHA1 hashes. LoadManifest opens
 * the file at ManifestPath, whose leading bytes are an HMAC of the rest; VerifySecuredfile checks
 * it and leaves the stream just past it, then the remainder is deserialized as XML and the entries
 * sorted with ManifestHexFileInfo.CompareTo. GetHash and GetFileHash hash whole streams or files,
 * and HashsMatch compares two results.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Security.Cryptography;

namespace MiscLib
{
    public struct ManifestHexFileInfo : IComparable<ManifestHexFileInfo>
    {
        public String InstType;
        public String Lang;
        public String Version;
		public String VersionDateTime;
		public String Release;
		public byte[] Hash;
		public Int64 Filesize;
        public String Filename()
        {
			// For InstType "A", Lang "en", Version "123" this gives "A_en_123.bin"; the raw
			// Version is used, not VersionWithDot.
			return InstType + "_" + Lang + "_" + Version + ".bin";
		}
        public int CompareTo(ManifestHexFileInfo rhs)
        //We sort according to order in main loader ddl: sorting by type, version/release, and then language
        {
            //If digit, use intVal rather than string
            int iLHS = Misc.intVal(InstType);
            int iRHS = Misc.intVal(rhs.InstType);

            int res = 0;
            // Falls back to a culture-sensitive string comparison when either Misc.intVal result
            // is 0; otherwise the two integers decide.
            if (iLHS == 0 || iRHS == 0)
            {
                res = InstType.CompareTo(rhs.InstType);
            }
            else
            {
                res = iLHS.CompareTo(iRHS);
            }
            if (res != 0)
                return res;

            // After type, ties are broken by dotted version, displayed release text, language,
            // then VersionDateTime compared as a string.
            res = VersionWithDot().CompareTo(rhs.VersionWithDot());
            if (res != 0)
                return res;

            res = ShowRelease(this.Release).CompareTo(ShowRelease(rhs.Release));
            if (res != 0)
                return res;

            res = Lang.CompareTo(rhs.Lang);
            if (res != 0)
                return res;

            return VersionDateTime.CompareTo(rhs.VersionDateTime);
        }
        public override string ToString()
        {
			return String.Format("{0} {1} ver {2} {3} {4}", InstType, Lang, VersionWithDot(), ShowRelease(Release), VersionDateTime);
		}
        public string VersionWithDot()
        {
			String res = Version==null?"":Version;
            // Only a three-character version without a dot is reformatted: "123" becomes "1.23";
            // "1.2" and "1234" pass through, and null becomes "".
            if ((res.Length==3) && (res.IndexOf(".")==-1))
				res = res.Substring(0,1) + "." + res.Substring(1,2);
			return res;
		}
        public static String ShowRelease(String release)
        {
			if (release == "rel")
				return "Released";
			if (release == "pre")
				return "Pre-released";
			return release;
		}
	}

    public class HexManifest
    {
        public static String ManifestPath { get { return manifestPath; } set { manifestPath = value; } }
        public static int VerifySecuredfile(byte[] key, FileStream inStream)
        {
            HMACSHA1 hmacsha1 = new HMACSHA1(key);
			byte[] hashValue = new byte[hmacsha1.HashSize/8];
			// The first HashSize/8 bytes, 20 for HMAC-SHA1, hold the stored MAC; the hash is then
			// computed over everything after them.
			inStream.Read(hashValue, 0, hashValue.Length);
			long streamPos = inStream.Position;
            byte[] newHashValue = hmacsha1.ComputeHash(inStream);
            for (int i = 0; i < hashValue.Length; i++)
            {
                if (newHashValue[i] != hashValue[i])
                {
                    // On a mismatch the stream is left at its end; only a match rewinds to just
                    // past the MAC so the caller can read the payload.
                    return 1;
                }
			}
			inStream.Position=streamPos;
			return 0;
		}
        /// <summary>
        /// Must be set before LoadManifest is called, which otherwise reports a missing file.
        /// </summary>
        static string manifestPath = "";
 		public static int LoadManifest(byte[] key, out Manifest manifest)
		{
            manifest = new Manifest();

            // Return codes: 1 for a missing file, 2 for a MAC mismatch, 0 when loaded; on both
            // failures manifest stays a default value.
            if (!File.Exists(manifestPath))
            {
                System.Console.WriteLine("Can't find Manifest file at:" + manifestPath);
                return 1;
            }
			FileStream fs = new FileStream(manifestPath, FileMode.Open);
            int res = VerifySecuredfile(key, fs);
            if (res != 0)
            {
                fs.Close();
                System.Console.WriteLine("Manifest corrupt.");
                return 2;
            }
            XmlSerializer mySerializer = new XmlSerializer(typeof(MiscLib.Manifest));
			// Reads from where VerifySecuredfile left the stream, so the XML starts right after
			// the MAC.
			manifest = (MiscLib.Manifest)mySerializer.Deserialize(fs);
			fs.Close();

            Array.Sort<ManifestHexFileInfo>(manifest.files);
            return 0;
		}
        public static byte[] GetHash(byte[] key, Stream inStream)
        {
            using (HMACSHA1 hmacsha1 = new HMACSHA1(key))
            {
                // Rewinds before and after, so the whole stream is hashed wherever it was
                // positioned and is left ready to reread.
                inStream.Position = 0;
                byte[] res = hmacsha1.ComputeHash(inStream);
                inStream.Position = 0;
                return res;
            }
        }
        public static byte[] GetFileHash(byte[] key, String fn)
        {
            FileStream fs = new FileStream(fn, FileMode.Open, FileAccess.Read);
            byte[] res = GetHash(key, fs);
            fs.Close();
            return res;
        }
        public static bool HashsMatch(byte[] hash1, byte[] hash2)
        {
            if (hash1.Length != hash2.Length)
            {
                return false;
            }
            else
            {
                for (int i = 0; i < hash1.Length; i++)
                {
                    if (hash1[i] != hash2[i])
                        return false;

                }
            }
            return true;
        }
    }
}
