// Stand-in for the instrument update server (the firmware download server). At start it builds
// the firmware files from the plain Intel HEX samples beside it (a file name gives InstType, Lang,
// Version and Release: 6600_English_312_rel.hex), encrypted, hashed and listed in a signed
// manifest the way HexManifest and Misc.LoadHex read them, then serves the manifest and the files
// over HTTP on a local address.
// Usage: UpdateServer.exe [--port 8086] [--folder DIR]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Xml.Serialization;
using MiscLib;

namespace UpdateServer
{
    static class Program
    {
        /// <summary>The format key the updater shares with its server (not a release key).</summary>
        static readonly byte[] key = { 0x3A, 0x91, 0x5C, 0x27, 0xE4, 0x68, 0xB3, 0x1D };

        static int Main(string[] args)
        {
            int port = args.Contains("--port") ? int.Parse(args[Array.IndexOf(args, "--port") + 1]) : 8086;
            string folder = args.Contains("--folder") ? args[Array.IndexOf(args, "--folder") + 1] : Path.Combine(Path.GetTempPath(), "update-server");
            Directory.CreateDirectory(folder);
            string samples = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples");

            List<ManifestHexFileInfo> files = new List<ManifestHexFileInfo>();
            foreach (string hex in Directory.GetFiles(samples, "*.hex").OrderBy(f => f))
            {
                string[] parts = Path.GetFileNameWithoutExtension(hex).Split('_');
                ManifestHexFileInfo info = new ManifestHexFileInfo { InstType = parts[0], Lang = parts[1], Version = parts[2], Release = parts[3],
                                                                     VersionDateTime = File.GetLastWriteTime(hex).ToString("yyyy-MM-dd") };
                string bin = Path.Combine(folder, info.Filename());
                File.WriteAllBytes(bin, Encrypt(Records(hex)));
                info.Filesize = new FileInfo(bin).Length;
                info.Hash = HexManifest.GetFileHash(key, bin);
                files.Add(info);
            }
            MemoryStream xml = new MemoryStream();
            new XmlSerializer(typeof(Manifest)).Serialize(xml, new Manifest { files = files.ToArray() });
            byte[] manifest = HexManifest.GetHash(key, new MemoryStream(xml.ToArray())).Concat(xml.ToArray()).ToArray();
            File.WriteAllBytes(Path.Combine(folder, "manifest"), manifest);

            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            Console.WriteLine("Serving {0} firmware files from {1} on http://127.0.0.1:{2}/", files.Count, folder, port);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string path = Path.Combine(folder, Path.GetFileName(context.Request.Url.AbsolutePath));
                if (File.Exists(path))
                {
                    byte[] body = File.ReadAllBytes(path);
                    context.Response.ContentLength64 = body.Length;
                    context.Response.OutputStream.Write(body, 0, body.Length);
                }
                else
                {
                    context.Response.StatusCode = 404;
                }
                context.Response.Close();
            }
        }

        /// <summary>
        /// Each Intel HEX line as the binary record Misc.ReadHexLine reads: length, address high,
        /// address low, type, data (no checksum).
        /// </summary>
        static byte[] Records(string hexPath)
        {
            MemoryStream records = new MemoryStream();
            foreach (string line in File.ReadAllLines(hexPath).Where(l => l.StartsWith(":")))
            {
                byte[] rec = Enumerable.Range(0, (line.Length - 1) / 2).Select(i => Convert.ToByte(line.Substring(1 + 2 * i, 2), 16)).ToArray();
                records.Write(rec, 0, rec.Length - 1);
            }
            return records.ToArray();
        }

        static byte[] Encrypt(byte[] plain)
        {
            using (DESCryptoServiceProvider des = new DESCryptoServiceProvider { Key = key, IV = key })
            {
                return des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length);
            }
        }
    }
}
