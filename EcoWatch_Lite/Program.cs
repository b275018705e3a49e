/*
 * Starts the application on an STA thread, installs a domain-wide unhandled-exception handler and
 * runs the main form.
 */
using System;
using System.Windows.Forms;

namespace EcoWatch_Lite
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			// An exception that escapes Application.Run on this thread ends in a message box
			// showing only its message text.
			try
			{
				AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(new frmEcoWatchLite());
			}
			catch (Exception exc)
			{
				MessageBox.Show(string.Format("An exception has occurred within this program. The error is:\r\n{0}", exc.Message));
			}
		}
		static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
		{
			Exception ex = (Exception)args.ExceptionObject;
		}
	}
}
