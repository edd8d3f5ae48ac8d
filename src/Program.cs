using System;
using System.Windows.Forms;

namespace PriteTra
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[MTAThread]
		static void Main()
		{
			try
			{
				frmMain f_Main = new frmMain();

				// The constructor closes the form, before any message loop runs, when the clock is
				// not set or there is no database to open; then the program ends here.
				if (!f_Main.IsDisposed)
				{
					Application.Run(f_Main);
				}
			}
			catch (Exception ex)
			{
				// Any exception escaping the UI loop lands here. Only an assembly that cannot be
				// loaded is a missing dependency; any other error is shown as it is.
				if (ex is System.IO.FileNotFoundException || ex is TypeLoadException)
				{
					MessageBox.Show("Dependency failure.  Are you sure SQL Compact Edition and .net framework 3.5 is installed?");
				}
				else
				{
					MessageBox.Show(ex.ToString());
				}
			}
		}
	}
}
