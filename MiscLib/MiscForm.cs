/*
 * Keeps a form's saved position and size within the primary screen's working area, and reads them
 * back from the form when it is in a usable state. Turns paths under special folders into shell
 * display names, and lists serial ports. Port names from SerialPort.GetPortNames are matched
 * against WMI device captions. The resulting list fills combo boxes or drop-down buttons, and a
 * port is selected again by the first word of each item's text. Other helpers give the
 * executable's folder and a text width with MeasureString's fixed overhead removed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Management;
using System.Text.RegularExpressions;
using System.IO.Ports;
using System.Linq;

//******************************************************************************

// COM port functions:
//   FillComboWithPortNames      - fill existing comboBox with available ports
//   ShowSelectedPort            - show selected port in comboBox

//******************************************************************************

namespace MiscLib
{
    /// <summary>
    /// Pairs a port name such as COM3 with a display text: the WMI caption rewritten by
    /// ToFriendlyName, or the port name itself when no caption matched.
    /// </summary>
    public struct ComInfo
    {
        public string FriendlyName;
        public string PortName;
    }

    public class MiscForm
    {
        /// <summary>
        /// Shell file-info record filled by SHGetFileInfo; its marshalled size is passed as
        /// cbFileInfo, so the fixed string lengths must match the native buffers.
        /// </summary>
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// Wraps the HRESULT returned by SHGetFolderLocation; the sign decides the outcome, with
        /// negative codes as failures and zero or positive as success.
        /// </summary>
        public struct HResult
        {
            private int _value;

            public int Value
            {
                get { return _value; }
            }

            public Exception Exception
            {
                get { return Marshal.GetExceptionForHR(_value); }
            }

            public bool IsSuccess
            {
                get { return _value >= 0; }
            }

            public bool IsFailure
            {
                get { return _value < 0; }
            }
        }
        const uint FILE_ATTRIBUTE_NORMAL = 0x00000080;
        const uint SHGFI_DISPLAYNAME = 0x000000200;
        const uint SHGFI_PIDL = 0x000000008;

        [DllImport("shell32")]
        private static extern int SHGetFileInfo(IntPtr pidl, uint dwFileAttributes, out SHFILEINFO psfi, uint cbFileInfo, uint flags);
        [DllImport("shell32")]
        private static extern HResult SHGetFolderLocation(IntPtr hwnd, int nFolder, IntPtr token, int dwReserved, out IntPtr pidl);
        [DllImport("shell32", EntryPoint = "ILFree")]
        private static extern void ILFree(IntPtr pidl);

        //******************************************************************************

        public static void MoveFormFromSettings(Form form, ref Point Location, ref Size Size)
        {
            // Size is clamped first so the position clamp below uses the final size; e.g. a
            // 1920x1040 area and a saved 2000x900 give a width of 1920.
            Rectangle rect = Screen.PrimaryScreen.WorkingArea;
            Size.Width = Math.Min(Size.Width, rect.Width);
            Size.Height = Math.Min(Size.Height, rect.Height);

            // Keeps the origin between 0 and area minus size, counted from 0 rather than the
            // area's Left or Top; with width 1920 and X 500 the result is 0.
            Location.X = Math.Max(0, Math.Min(Location.X, rect.Width - Size.Width));
            Location.Y = Math.Max(0, Math.Min(Location.Y, rect.Height - Size.Height));

            // The ref values are updated even when not applied; sizes of 10 or less, such as an
            // empty default, leave the form untouched.
            if (Size.Width > 10 && Size.Height > 10)
            {
                form.Location = Location;
                form.Size = Size;
            }
        }

        //******************************************************************************

        public static bool UpdateLocationAndSize(Form form, ref Point Location, ref Size Size)
        {
            // Copies the bounds only for a normal (not minimized or maximized) window larger than
            // 100 in both directions; returns whether the ref values were overwritten.
            if (form.WindowState == FormWindowState.Normal &&
                form.Location.X != -32000 &&                        // this check is necessary becouse
                form.Location.Y != -32000 &&                        // our form sometimes has been moving
                form.Size.Width > 100 && form.Size.Height > 100)    // to (-32000,-32000) on some event
            {
                Location = new Point(form.Location.X, form.Location.Y);
                Size = new Size(form.Size.Width, form.Size.Height);
                return true;
            }

            return false;
        }

        //******************************************************************************

        public static string SmartPathName(string path)
        {
            if (path == null)
                return null;

            // Returns on the first special folder, in enum order, whose path is a prefix of the
            // given path, so "...\Documents\a.txt" can become "Documents\a.txt".
            foreach (Environment.SpecialFolder specialFolder in Enum.GetValues(typeof(Environment.SpecialFolder)))
            {
                string specialPath = Environment.GetFolderPath(specialFolder);
                // Folders with no path give an empty string, which would match every path, so they
                // are skipped.
                if (specialPath != null && specialPath.Length > 0 && path.StartsWith(specialPath))
                {
                    string specialDisplayName = GetDisplayName(specialFolder);
                    // Without a display name the loop goes on to later folders; if none fits, the
                    // path is returned unchanged.
                    if (specialDisplayName != null)
                    {
                        return specialDisplayName + path.Substring(specialPath.Length);
                    }
                }
            }

            return path;
        }

        //******************************************************************************

        public static string GetDisplayName(Environment.SpecialFolder specialFolder)
        {
            // Starts at Zero so the finally block frees only a PIDL that was actually returned.
            IntPtr pidl = IntPtr.Zero;
            try
            {
                // SpecialFolder values are CSIDL numbers, so the enum is passed straight through
                // as nFolder.
                HResult hResult = SHGetFolderLocation(IntPtr.Zero, (int)specialFolder, IntPtr.Zero, 0, out pidl);
                if (hResult.IsFailure)
                    return null;

                SHFILEINFO shFileInfo;
                // SHGFI_PIDL makes the first argument be read as a PIDL; a nonzero return means
                // szDisplayName was filled.
                if (SHGetFileInfo(pidl, FILE_ATTRIBUTE_NORMAL, out shFileInfo, (uint)Marshal.SizeOf(typeof(SHFILEINFO)),
                       SHGFI_PIDL | SHGFI_DISPLAYNAME) != 0)
                    return shFileInfo.szDisplayName;

                return null;
            }
            finally
            {
                // Freeing in finally covers both early returns and exceptions.
                if (pidl != IntPtr.Zero)
                    ILFree(pidl);
            }
        }

        //******************************************************************************

        public static void FillComboWithPortNames(ComboBox.ObjectCollection items)
        {
            // Clearing first makes repeated calls replace the list; all four fill methods differ
            // only in target collection and field used.
            items.Clear();
            GetComInfos().ForEach((info) => { items.Add(info.PortName); });
        }

        public static void FillDropDownButtonWithPortNames(ToolStripItemCollection items)
        {
            items.Clear();
            GetComInfos().ForEach((info) => { items.Add(info.PortName); });
        }

        public static void FillComboWithFriendlyPortNames(ComboBox.ObjectCollection items)
        {
            items.Clear();
            GetComInfos().ForEach((info) => { items.Add(info.FriendlyName); });
        }

        public static void FillDropDownButtonWithFriendlyPortNames(ToolStripItemCollection items)
        {
            items.Clear();
            GetComInfos().ForEach((info) => { items.Add(info.FriendlyName); });
        }

        public static IEnumerable<ComInfo> GetComInfos()
        {
            // Matches PnP devices whose caption contains "(COM", e.g. "USB Serial Port (COM3)".
            using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Caption like '%(COM%'"))
            using (var found = searcher.Get())
            {
                // ToList reads the captions now, disposing each WMI object once read and the
                // results and searcher after.
                var ports = found.Cast<ManagementBaseObject>().Select(p => { using (p) return p["Caption"].ToString(); }).ToList();

                // The query is deferred: GetPortNames runs each time the result is enumerated, but
                // only against the captions already read. With "(COM3)" in a caption, FriendlyName
                // becomes "COM3 (USB Serial Port)". Sorting is by string, so COM10 comes before
                // COM2.
                return from n in SerialPort.GetPortNames()
                       let caption = ports.FirstOrDefault(s => s.Contains("(" + n + ")"))
                       select new ComInfo { PortName = n, FriendlyName = caption != null ? caption.ToFriendlyName() : n } into c
                       orderby c.PortName
                       select c;
            }
        }

        /// <summary>
        /// Compares the first word of each item's text, so both "COM3" and "COM3 (USB Serial Port)"
        /// match "COM3". The loop does not stop, so the last match wins; returns true if any item
        /// matched.
        /// </summary>
        public static bool ShowSelectedPort(ToolStripDropDownButton tsddbComm, string PortName)
        {
            bool ans = false;

            for (int i = 0; i < tsddbComm.DropDownItems.Count; i++ )
                if (Word(tsddbComm.DropDownItems[i].ToString()) == PortName)
                {
                    tsddbComm.DropDownItems[i].Select();
                    tsddbComm.Text = tsddbComm.DropDownItems[i].ToString();
                    ans = true;
                }

            return ans;
        }

        public static bool ShowSelectedPort(ComboBox cboCommPorts, string PortName)
        {
            bool ans = false;

            for (int i = 0; i < cboCommPorts.Items.Count; i++)
                if (Word(cboCommPorts.Items[i].ToString()) == PortName)
                {
                    cboCommPorts.Text = cboCommPorts.Items[i].ToString();
                    ans = true;
                }

            return ans;
        }

        /// <summary>
        /// Returns the leading run of non-space characters, e.g. "COM3" from "COM3 (USB Serial
        /// Port)", or "" when the text is empty or starts with whitespace.
        /// </summary>
        static string Word(string s)
        {
            Match match = Regex.Match(s, @"^\S+");
            if (!match.Success)
                return "";
            return match.Value;
        }

        //******************************************************************************

        public static string AppPath()
        {
            // Cuts at the last backslash, giving the folder without a trailing separator:
            // "C:\App\run.exe" gives "C:\App".
            string path = Application.ExecutablePath;
            int pos = path.LastIndexOf("\\");
            return path.Substring(0, pos);
        }

        //******************************************************************************

        public static float MeasureStringWidthWithoutBias(Graphics g, string text, Font font)
        {
            // MeasureString adds the same overhead to every string, so measuring text plus "." and
            // subtracting the width of "." alone cancels it: (w + d + p) - (d + p) = w.
            SizeF TextWithX = g.MeasureString(text + ".", font);
            SizeF X = g.MeasureString(".", font);
            return TextWithX.Width - X.Width;
        }
    }
}
