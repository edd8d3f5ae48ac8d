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
				// Any exception escaping the UI loop lands in the catch below, not just one from a
				// missing runtime.
				Application.Run(new frmMain());
			}
			catch
			{
				MessageBox.Show("Dependency failure.  Are you sure SQL Compact Edition and .net framework 3.5 is installed?");
			}
		}
	}
}
