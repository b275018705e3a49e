using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>
    /// Reaches the program's own controls and answers its dialogs the way a user would.
    /// </summary>
    static class Ui
    {
        /// <summary>A private field of a form or control, e.g. a menu item.</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(owner);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            return owner.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance)
                .First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(owner, args);
        }

        /// <summary>The texts of the message boxes that Answering closed.</summary>
        public static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Runs action, answering each modal form that opens meanwhile with answer (called with
        /// the form on the UI thread); message boxes are closed and their texts kept in Messages.
        /// </summary>
        public static void Answering(Action<Form> answer, Action action)
        {
            System.Collections.Generic.HashSet<Form> seen = new System.Collections.Generic.HashSet<Form>(Application.OpenForms.Cast<Form>());
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && !seen.Contains(f));
                if (dialog == null) return;
                seen.Add(dialog);
                if (dialog.GetType().Name == "MessageBoxForm")
                {
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    Messages.Add(text == null ? dialog.Text : (string)text.GetValue(dialog));
                    dialog.Close();
                }
                else dialog.BeginInvoke(new Action(() => answer(dialog)));
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
        }

        public static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true).First();
        }

        /// <summary>Pumps messages until the condition holds or the time is up.</summary>
        public static bool WaitFor(Func<bool> condition, int ms = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            return condition();
        }

        /// <summary>~/TALRAREL/&lt;product name&gt;, the program's own folder.</summary>
        public static string ProductFolder
        {
            get
            {
                string product = typeof(EcoWatch_Lite.frmEcoWatchLite).Assembly.GetCustomAttribute<AssemblyProductAttribute>().Product;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "TALRAREL", product);
            }
        }

        /// <summary>The main window as a first start makes it: no saved settings or template.</summary>
        public static EcoWatch_Lite.frmEcoWatchLite NewMainWindow()
        {
            string settings = Path.Combine(ProductFolder, "settings");
            if (Directory.Exists(settings)) Directory.Delete(settings, true);
            return new EcoWatch_Lite.frmEcoWatchLite();
        }

        /// <summary>A pty pair from socat: folder/port for the program, folder/peer for the other end.</summary>
        public static System.Diagnostics.Process PtyPair(string folder)
        {
            System.Diagnostics.Process socat = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("socat", "pty,raw,echo=0,link=" + folder + "/port pty,raw,echo=0,link=" + folder + "/peer") { UseShellExecute = false });
            WaitFor(() => File.Exists(folder + "/port") && File.Exists(folder + "/peer"));
            return socat;
        }

        public static string NewFolder()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
