namespace DiskSpaceViewer
{
    partial class TreeTable
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeTable));
            this.tree = new System.Windows.Forms.TreeView();
            this.lvHeader = new System.Windows.Forms.ListView();
            this.pbxFolderImage = new System.Windows.Forms.PictureBox();
            this.pbxFolderImageDisabled = new System.Windows.Forms.PictureBox();
            this.tooltip = new System.Windows.Forms.ToolTip(this.components);
            this.timerTooltip = new System.Windows.Forms.Timer(this.components);
            this.pbxFileImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFolderImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFolderImageDisabled)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFileImage)).BeginInit();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tree.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.FullRowSelect = true;
            this.tree.Location = new System.Drawing.Point(3, 23);
            this.tree.Name = "tree";
            this.tree.Size = new System.Drawing.Size(609, 304);
            this.tree.TabIndex = 0;
            this.tree.DrawNode += new System.Windows.Forms.DrawTreeNodeEventHandler(this.tree_DrawNode);
            this.tree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tree_BeforeExpand);
            this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
            this.tree.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tree_MouseMove);
            this.tree.MouseLeave += new System.EventHandler(this.tree_MouseLeave);
            // 
            // lvHeader
            // 
            this.lvHeader.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvHeader.Location = new System.Drawing.Point(0, 0);
            this.lvHeader.Name = "lvHeader";
            this.lvHeader.Scrollable = false;
            this.lvHeader.Size = new System.Drawing.Size(640, 20);
            this.lvHeader.TabIndex = 1;
            this.lvHeader.UseCompatibleStateImageBehavior = false;
            this.lvHeader.View = System.Windows.Forms.View.Details;
            this.lvHeader.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.lvHeader_ColumnWidthChanged);
            this.lvHeader.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvHeader_ColumnClick);
            // 
            // pbxFolderImage
            // 
            this.pbxFolderImage.Image = ((System.Drawing.Image)(resources.GetObject("pbxFolderImage.Image")));
            this.pbxFolderImage.Location = new System.Drawing.Point(423, 222);
            this.pbxFolderImage.Name = "pbxFolderImage";
            this.pbxFolderImage.Size = new System.Drawing.Size(37, 22);
            this.pbxFolderImage.TabIndex = 2;
            this.pbxFolderImage.TabStop = false;
            this.pbxFolderImage.Visible = false;
            // 
            // pbxFolderImageDisabled
            // 
            this.pbxFolderImageDisabled.Image = ((System.Drawing.Image)(resources.GetObject("pbxFolderImageDisabled.Image")));
            this.pbxFolderImageDisabled.Location = new System.Drawing.Point(302, 154);
            this.pbxFolderImageDisabled.Name = "pbxFolderImageDisabled";
            this.pbxFolderImageDisabled.Size = new System.Drawing.Size(37, 22);
            this.pbxFolderImageDisabled.TabIndex = 3;
            this.pbxFolderImageDisabled.TabStop = false;
            this.pbxFolderImageDisabled.Visible = false;
            // 
            // tooltip
            // 
            this.tooltip.Active = false;
            this.tooltip.Popup += new System.Windows.Forms.PopupEventHandler(this.tooltip_Popup);
            // 
            // timerTooltip
            // 
            this.timerTooltip.Tick += new System.EventHandler(this.timerTooltip_Tick);
            // 
            // pbxFileImage
            // 
            this.pbxFileImage.Image = ((System.Drawing.Image)(resources.GetObject("pbxFileImage.Image")));
            this.pbxFileImage.Location = new System.Drawing.Point(310, 162);
            this.pbxFileImage.Name = "pbxFileImage";
            this.pbxFileImage.Size = new System.Drawing.Size(37, 22);
            this.pbxFileImage.TabIndex = 4;
            this.pbxFileImage.TabStop = false;
            this.pbxFileImage.Visible = false;
            // 
            // TreeTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pbxFileImage);
            this.Controls.Add(this.pbxFolderImageDisabled);
            this.Controls.Add(this.pbxFolderImage);
            this.Controls.Add(this.lvHeader);
            this.Controls.Add(this.tree);
            this.DoubleBuffered = true;
            this.Name = "TreeTable";
            this.Size = new System.Drawing.Size(640, 330);
            this.Load += new System.EventHandler(this.TreeTable_Load);
            this.Resize += new System.EventHandler(this.TreeTable_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pbxFolderImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFolderImageDisabled)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbxFileImage)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TreeView tree;
        private System.Windows.Forms.ListView lvHeader;
        private System.Windows.Forms.PictureBox pbxFolderImage;
        private System.Windows.Forms.PictureBox pbxFolderImageDisabled;
        private System.Windows.Forms.ToolTip tooltip;
        private System.Windows.Forms.Timer timerTooltip;
        private System.Windows.Forms.PictureBox pbxFileImage;
    }
}
