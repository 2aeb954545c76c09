using System;
using System.Windows.Forms;

namespace DiskSpaceViewer
{
	static class Program
	{
		/// <summary>
		/// Entry point: runs the main form
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.Run(new frmMain());
		}
	}
}
