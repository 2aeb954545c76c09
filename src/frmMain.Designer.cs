using System.Windows.Forms;
using System.Drawing;

namespace DiskSpaceViewer
{
	public partial class frmMain : System.Windows.Forms.Form
	{
		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components;
		
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.
		[System.Diagnostics.DebuggerStepThrough()]private void InitializeComponent()
		{
			this.lblInstructions = new System.Windows.Forms.Label();
			this.statusBar = new System.Windows.Forms.StatusStrip();
			this.menuStrip1 = new System.Windows.Forms.MenuStrip();
			this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.treeTable1 = new DiskSpaceViewer.TreeTable();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			//
			//lblInstructions
			//
			this.lblInstructions.AutoSize = true;
			this.lblInstructions.Location = new System.Drawing.Point(119, 34);
			this.lblInstructions.Name = "lblInstructions";
			this.lblInstructions.Size = new System.Drawing.Size(35, 13);
			this.lblInstructions.TabIndex = 7;
			this.lblInstructions.Text = "label1";
			//
			//statusBar
			//
			this.statusBar.Location = new System.Drawing.Point(0, 593);
			this.statusBar.Name = "statusBar";
			this.statusBar.Size = new System.Drawing.Size(764, 22);
			this.statusBar.TabIndex = 8;
			this.statusBar.Text = "statusStrip1";
			//
			//menuStrip1
			//
			this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.helpToolStripMenuItem
			});
			this.menuStrip1.Location = new System.Drawing.Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new System.Drawing.Size(764, 24);
			this.menuStrip1.TabIndex = 9;
			this.menuStrip1.Text = "menuStrip1";
			//
			//helpToolStripMenuItem
			//
			this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.aboutToolStripMenuItem
			});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			//
			//aboutToolStripMenuItem
			//
			this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
			this.aboutToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
			this.aboutToolStripMenuItem.Text = "&About";
			this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
			//
			//treeTable1
			//
			this.treeTable1.Location = new System.Drawing.Point(62, 60);
			this.treeTable1.Name = "treeTable1";
			this.treeTable1.Size = new System.Drawing.Size(565, 488);
			this.treeTable1.TabIndex = 6;
			//
			//frmMain
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(764, 615);
			this.Controls.Add(this.statusBar);
			this.Controls.Add(this.menuStrip1);
			this.Controls.Add(this.lblInstructions);
			this.Controls.Add(this.treeTable1);
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "frmMain";
			this.Text = "Disk Space Viewer";
			this.Load += new System.EventHandler(this.frmMain_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmMain_FormClosing);
			this.Resize += new System.EventHandler(this.frmMain_Resize);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private DiskSpaceViewer.TreeTable treeTable1;
		private System.Windows.Forms.Label lblInstructions;
		private System.Windows.Forms.StatusStrip statusBar;
		private System.Windows.Forms.MenuStrip menuStrip1;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
		
	}
	
}
