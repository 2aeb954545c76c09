using System;
using System.Windows.Forms;

namespace DiskSpaceViewer
{
	/// <summary>
	/// Main form
	/// </summary>
	/// <remarks></remarks>
	public partial class frmMain : System.Windows.Forms.Form
	{
		private Worker m_Worker;
		private System.Threading.Thread m_WorkerThread;

		/// <summary>
		/// Ctor
		/// </summary>
		/// <remarks></remarks>
		public frmMain()
		{
			this.InitializeComponent();
			lblInstructions.Text = "\nThe tree below shows how much disk space is used by each directory.\nYou can open the levels on the tree to show the size of individual subdirectories.\n\n";
		}

		/// <summary>
		/// Stop the directory scanner in the form is closing
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <remarks></remarks>
		private void frmMain_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// Cancel only signals the worker; the loop then waits for its thread to end, pumping
			// messages so any UI updates it is waiting on can still run.
			m_Worker.Cancel();
			while ((m_WorkerThread != null) && m_WorkerThread.IsAlive) {
				Application.DoEvents();
			}
		}

		private void frmMain_Load(System.Object sender, System.EventArgs e)
		{
			// Setup the tree view
			m_Worker = new Worker(treeTable1, Environment.GetCommandLineArgs().Length > 1 ? Environment.GetCommandLineArgs()[1] : "C:\\");
			treeTable1.RemoveAll();
			treeTable1.AddRootNode(m_Worker.RootDirectoryInfo);
			m_Worker.ScanRootDirectories();
			treeTable1.Expand(m_Worker.RootDirectoryInfo);
			// ScanDirectories runs on its own thread; FormClosing waits for it, so closing the
			// window ends the scan before the form goes away.
			m_WorkerThread = new System.Threading.Thread(m_Worker.ScanDirectories);
			m_WorkerThread.Start();
			OnResize(null);
		}

		// Event handler called when the window is resized
		private void frmMain_Resize(object sender, System.EventArgs e)
		{
			// Lays out top to bottom below the menu with an 8 pixel margin; the tree takes all
			// height left over.
			int t = MainMenuStrip.Height + 8;
			// Resize the instructions label
			lblInstructions.SetBounds(8, t, ClientRectangle.Width - 16, lblInstructions.Height);
			t = lblInstructions.Top + lblInstructions.Height + 8;
			// Resize the tree table
			treeTable1.SetBounds(8, t, ClientRectangle.Width - 16, ClientRectangle.Height - t - 8);
		}

		private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
		{
			new AboutBox().ShowDialog();
		}

	}

}
