/*
 * Displays a directory tree with two extra columns, size in MB and subdirectory count, by
 * owner-drawing the rows of a TreeView whose column widths come from a header-only ListView. Each
 * node is bound to a DirectoryInfo through DirectoryInfoPool and TreeNodeBinding, and children are
 * created lazily: a "<FAKE_NODE>" placeholder makes a node expandable, and the real children
 * replace it on expand. Change notifications arrive through d_DirectoryInfoChanged. INFO changes
 * queue the entry, and the queued rows are repainted in a batch when a notification arrives more
 * than 500 ms after the last flush, or on FLUSH_INFO. Clicking a header column sets the key and
 * order on the shared TreeSorter and re-sorts. Hovering over a row shows a delayed tooltip with
 * the full path, the exact size or the count.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace DiskSpaceViewer
{
    public partial class TreeTable : UserControl
    {
        /// <summary>
        /// Bound to DirectoryInfoChanged in the constructor, so other threads can hand it to
        /// Control.Invoke.
        /// </summary>
        public Delegate_DirectoryInfoChanged d_DirectoryInfoChanged;

        /// <summary>
        /// Pixel step per tree level, used both for the dotted guide lines and for indenting the
        /// numeric columns.
        /// </summary>
        private const int TreeLineLength = 16;

        /// <summary>
        /// Entries whose INFO changed since the last flush; DirectoryInfoChanged drains it and
        /// invalidates each entry's row. The same entry may be queued several times, which only
        /// invalidates it again.
        /// </summary>
        private Queue<DirectoryInfo> m_DirtyFIFO;
        private DateTime m_LastFlushTime;
        /// <summary>
        /// Lets tree_MouseMove ignore repeated events at an unchanged pointer position.
        /// </summary>
        private Point m_LastMouseLocation;
        /// <summary>
        /// Together with the node and text below, identifies the tooltip that is pending or shown;
        /// a change in any of them restarts the hover delay.
        /// </summary>
        private int m_LastToolTipColumn;
        /// <summary>
        /// X and Y hold the pointer position when the delay started; Width and Height come from the
        /// tooltip's Popup event and are used to place it above the pointer.
        /// </summary>
        private Rectangle m_LastToolTipRect;
        private TreeNode m_LastToolTipTreeNode;
        private string m_LastToolTipText;
        /// <summary>
        /// Text computed on each mouse move for the next tooltip.
        /// </summary>
        private string m_ToolTipText;
        /// <summary>
        /// Installed as tree.TreeViewNodeSorter, so tree.Sort uses it.
        /// </summary>
        private TreeSorter m_TreeSorter;

        public TreeTable()
        {
            InitializeComponent();
            d_DirectoryInfoChanged = new Delegate_DirectoryInfoChanged(DirectoryInfoChanged);
            m_DirtyFIFO = new Queue<DirectoryInfo>();
            m_LastFlushTime = System.DateTime.Now;
            m_TreeSorter = new TreeSorter();
            tree.TreeViewNodeSorter = m_TreeSorter;
            // Starting guess for the tooltip height, so the first Show lands roughly above the
            // pointer; tooltip_Popup corrects it.
            m_LastToolTipRect.Height = 20;
        }

        /// <summary>
        /// Precondition: DI.Parent already has a TreeNodeBinding. It returns early for an entry
        /// that already has a node, so repeated expands or notifications do not add duplicates.
        /// </summary>
        protected void AddDirectoryInfoToTree(DirectoryInfo DI)
        {
            if (DI.TreeNodeBinding != null)
            {
                return;
            }

            // Relaxed mode covers the span between Nodes.Add and AddDirectoryInfo, when the sorter
            // may compare the new node before its pool entry exists.
            m_TreeSorter.RelaxedErrorHandling = true;

            TreeNode NewNode      = DI.Parent.TreeNodeBinding.Nodes.Add(DI.DirectoryShortName);   
            DI.TreeNodeBinding    = NewNode;

            DirectoryInfoPool.AddDirectoryInfo(NewNode, DI);

            NewNode.Collapse();

            // The placeholder child makes the expand glyph appear; tree_BeforeExpand replaces it
            // with real nodes.
            if (DI.Children.Count > 0)
            {
                NewNode.Nodes.Add("<FAKE_NODE>");
            }

            m_TreeSorter.RelaxedErrorHandling = false;
        }
        
        /// <summary>
        /// Counting TN and each of its ancestors onto a start of 1 gives Num = depth + 2, e.g. 2
        /// for a top-level node and 3 for its child; the node's own connector sits at x = Left +
        /// (Num-2)*16.
        /// </summary>
        protected void DrawTreeLines(Graphics G, Rectangle Rect, TreeNode TN)
        {
            try
            {
                Pen LinePen       = new Pen(Brushes.Black);
                int Num;
                int MaxX, MidY;
                LinePen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                LinePen.Width     = 1.0f;
                Num = 1;
                for (TreeNode Node = TN; Node != null; Node = Node.Parent)
                {
                    Num++;
                }
                TreeNode N = TN.Parent;
                // From the outermost ancestor level to the innermost, a full-height line is drawn
                // at Left + i*16 when the ancestor at that level has a later sibling, so its
                // branch continues past this row. For a top-level node (Num = 2) nothing is drawn
                // here.
                for (int i = Num-3; i >= 0; i--)
                {
                    if (N.NextNode != null)
                    {
                        G.DrawLine(LinePen, Rect.Left + i*TreeLineLength, Rect.Top, Rect.Left + i*TreeLineLength, Rect.Bottom);
                    }
                    N = N.Parent;
                }
                MidY = (Rect.Top + Rect.Bottom) / 2;
                // A last child's vertical line stops at mid-height; other children run the full
                // row height.
                if (TN.NextNode == null)
                {
                    G.DrawLine(LinePen, Rect.Left + (Num-2)*TreeLineLength, Rect.Top, Rect.Left + (Num - 2) * TreeLineLength, MidY);
                }
                else
                {
                    G.DrawLine(LinePen, Rect.Left + (Num - 2) * TreeLineLength, Rect.Top, Rect.Left + (Num - 2) * TreeLineLength, Rect.Bottom);
                }
                // For a first child, the line also reaches half a row above this row's top, toward
                // the parent's row.
                if (TN.PrevNode == null)
                {
                    G.DrawLine(LinePen, Rect.Left + (Num - 2) * TreeLineLength, Rect.Top, Rect.Left + (Num - 2) * TreeLineLength, Rect.Top - MidY + Rect.Top);
                }
                // A horizontal tick at mid-height runs from just right of the vertical line to the
                // next level's x position.
                G.DrawLine(LinePen, Rect.Left + (Num-2)*TreeLineLength+1, MidY, Rect.Left + (Num-1)*TreeLineLength, MidY);
                LinePen.Dispose();
            }
            catch (NullReferenceException) { }
        }

        private void lvHeader_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // Clicking the active column flips its order; clicking another column switches to it,
            // ascending. Any other index leaves the settings as they are, but the tree is still
            // re-sorted.
            switch (e.Column)
            {
                case 0:
                    if (m_TreeSorter.SortType == TreeTableSortType.DirName)
                    {
                        m_TreeSorter.InvertSortOrder();
                    }
                    else
                    {
                        m_TreeSorter.SortType  = TreeTableSortType.DirName;
                        m_TreeSorter.SortOrder = TreeTableSortOrder.Ascending;
                    }
                    break;
                case 1:
                    if (m_TreeSorter.SortType == TreeTableSortType.Size)
                    {
                        m_TreeSorter.InvertSortOrder();
                    }
                    else
                    {
                        m_TreeSorter.SortType  = TreeTableSortType.Size;
                        m_TreeSorter.SortOrder = TreeTableSortOrder.Ascending;
                    }
                    break;
                case 2:
                    if (m_TreeSorter.SortType == TreeTableSortType.SubdirectoryCount)
                    {
                        m_TreeSorter.InvertSortOrder();
                    }
                    else
                    {
                        m_TreeSorter.SortType = TreeTableSortType.SubdirectoryCount;
                        m_TreeSorter.SortOrder = TreeTableSortOrder.Ascending;
                    }
                    break;
            }
            tree.Sort();
        }

        private void lvHeader_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Before TreeTable_Load adds the three columns, the event is ignored.
            if (lvHeader.Columns.Count != 3)
            {
                return;
            }
            // Keeps the last column filling the rest of the header, e.g. a client width of 640
            // with columns of 320 and 160 gives 160. Setting the width raises this event again;
            // the comparison then finds nothing to change.
            if (lvHeader.Columns[2].Width != lvHeader.ClientSize.Width - lvHeader.Columns[0].Width - lvHeader.Columns[1].Width)
            {
                lvHeader.Columns[2].Width = lvHeader.ClientSize.Width - lvHeader.Columns[0].Width - lvHeader.Columns[1].Width;
            }
            // Repaints all rows so the owner-drawn columns follow the new widths.
            tree.Refresh();
        }

        private void timerTooltip_Tick(object sender, EventArgs e)
        {
            // Stopping the timer makes it fire once per hover. Hiding before showing makes the new
            // position take effect, 4 px above the remembered height.
            timerTooltip.Stop();
            tooltip.Active = true;
            tooltip.Hide(tree);
            tooltip.Show(m_ToolTipText, tree, m_LastToolTipRect.X, m_LastToolTipRect.Y - m_LastToolTipRect.Height - 4);
        }

        private void tooltip_Popup(object sender, PopupEventArgs e)
        {
            m_LastToolTipRect.Width = e.ToolTipSize.Width;
            // Popup reports the real size; if the height differs, the tooltip is shown again so
            // its bottom stays 4 px above the pointer. The second popup then reports the same
            // height and stops here.
            if (m_LastToolTipRect.Height != e.ToolTipSize.Height)
            {
                m_LastToolTipRect.Height = e.ToolTipSize.Height;
                tooltip.Show(m_ToolTipText, tree, m_LastToolTipRect.X, m_LastToolTipRect.Y - m_LastToolTipRect.Height - 4);
            }
        }

        private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            DirectoryInfo DInfo = DirectoryInfoPool.GetDirectoryInfo(e.Node);
            
            // Nothing is rebuilt unless new children were reported; the placeholder is removed
            // only when it is the only child.
            if (!DInfo.ChildrenChanged)
            {
                return;
            }

            if (e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Text == "<FAKE_NODE>")
            {
                e.Node.Nodes.Clear();
            }

            foreach (DirectoryInfo D in DInfo.Children)
            {
                // Already bound children are skipped inside AddDirectoryInfoToTree, so repeated
                // expansions add only the new ones.
                AddDirectoryInfoToTree(D);
            }
        }

        /// <summary>
        /// TreeTable_Load sets OwnerDrawText, so this paints the whole row: the name column with
        /// its icon, then the size and count columns placed by the header widths, with the color,
        /// font and wording chosen from the entry's state.
        /// </summary>
        private void tree_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            if (this.DesignMode)
            {
                return;
            }
            Brush BKGRBrush, FGRBrush = Brushes.Black, LFGRBrush, NFGRBrush;
            DirectoryInfo DInfo;
            Font DrawFont;
            Image Img;
            int XOffset;
            Rectangle Rect = e.Bounds;
            string ValueString;
            string SDCString;
            StringFormat SFormat = new StringFormat();
            // A row whose bounds start left of the client area is not drawn.
            if (Rect.Left < 0)
            {
                SFormat.Dispose();
                return;
            }
            DInfo = DirectoryInfoPool.GetDirectoryInfo(e.Node);
            BKGRBrush = new SolidBrush(Color.FromArgb(240, 240, 240));
            // Rows alternate shades by directory level, with odd levels lighter.
            if (DInfo.GetDirectoryLevel() % 2 == 1)
            {
                BKGRBrush.Dispose();
                BKGRBrush = new SolidBrush(Color.FromArgb(248, 248, 248));
            }
            // Only READY entries get the normal folder icon, and a "[Files]" entry always gets the
            // file icon.
            switch (DInfo.State)
            {
                case DirectoryInfo.States.COMPUTING:
                    Img = pbxFolderImageDisabled.Image; break;
                case DirectoryInfo.States.PENDING:
                    Img = pbxFolderImageDisabled.Image; break;
                case DirectoryInfo.States.READY:
                    Img = pbxFolderImage.Image; break;
                default:
                    Img = pbxFolderImageDisabled.Image; break;
            }
            if (DInfo.IsFiles)
            {
                Img = pbxFileImage.Image;
            }
            switch (DInfo.State)
            {
                case DirectoryInfo.States.COMPUTING:
                    FGRBrush = Brushes.Orange; break;
                case DirectoryInfo.States.PENDING:
                    FGRBrush = Brushes.Green; break;
                case DirectoryInfo.States.READY:
                    FGRBrush = Brushes.Purple; break;
                default:
                    FGRBrush = Brushes.Red; break;
            }
            switch (DInfo.State)
            {
                case DirectoryInfo.States.COMPUTING:
                    DrawFont = tree.Font; break;
                case DirectoryInfo.States.PENDING:
                    DrawFont = tree.Font; break;
                case DirectoryInfo.States.READY:
                    DrawFont = new Font("Courier New", 10); break;
                default:
                    DrawFont = tree.Font; break;
            }

            switch (DInfo.State)
            {
                case DirectoryInfo.States.COMPUTING:
                    // Sizes are shown in MB with one decimal, e.g. 5,242,880 bytes gives 5.0.
                    // While computing, the partial value is shown in brackets.
                    ValueString = "[" + string.Format("{0:0.0}", (DInfo.RecursiveSize / (1024f * 1024f))) + "]"; break;
                case DirectoryInfo.States.PENDING:
                    ValueString = "Pending...";
                    break;
                case DirectoryInfo.States.READY:
                    ValueString = string.Format("{0:0.0}", (DInfo.RecursiveSize / (1024f * 1024f))); break;
                default:
                    ValueString = "N/A";
                    break;
            }

            switch (DInfo.State)
            {
                case DirectoryInfo.States.COMPUTING:
                    SDCString = "[" + DInfo.RecursiveSubdirectoryCount.ToString() + "]";
                    break;
                case DirectoryInfo.States.PENDING:
                    SDCString = "Pending...";
                    break;
                case DirectoryInfo.States.READY:
                    SDCString = DInfo.RecursiveSubdirectoryCount.ToString();
                    break;
                default:
                    SDCString = "N/A";
                    break;
            }

            switch (DInfo.State)
            {
                case DirectoryInfo.States.COMPUTING:
                    SFormat.Alignment = StringAlignment.Near; break;
                case DirectoryInfo.States.PENDING:
                    SFormat.Alignment = StringAlignment.Near; break;
                case DirectoryInfo.States.READY:
                    // READY values are right-aligned within the box measured below; other states
                    // are left-aligned.
                    SFormat.Alignment = StringAlignment.Far; break;
                default:
                    SFormat.Alignment = StringAlignment.Near; break;
            }

            LFGRBrush = FGRBrush;
            NFGRBrush = FGRBrush;
            // Red marks the sibling with the largest size, or with the largest count; entries
            // without a parent are always red.
            if (DInfo.Parent == null || DInfo.Parent.LargestSizeChild == DInfo)
            {
                LFGRBrush = Brushes.Red;
            }
            if (DInfo.Parent == null || DInfo.Parent.LargestSubdirectoryCountChild == DInfo)
            {
                NFGRBrush = Brushes.Red;
            }

            if (e.Node.IsSelected)
            {
                BKGRBrush.Dispose();
                // The shared LightBlue brush replaces the row brush, which is why the final
                // disposal skips selected rows.
                BKGRBrush = Brushes.LightBlue;
                FGRBrush = Brushes.White;
            }

            // Clears the full row width first, so stale text from the numeric columns does not
            // remain.
            e.Graphics.FillRectangle(BKGRBrush, new Rectangle(e.Bounds.Left, e.Bounds.Top, tree.ClientRectangle.Width, e.Bounds.Height));

            // The folder image's height is used as a square size for every icon.
            int IconSize = pbxFolderImage.Image.Height;

            XOffset = 0;
            
            e.Graphics.FillRectangle(BKGRBrush, new Rectangle(XOffset + e.Bounds.Left, e.Bounds.Top, lvHeader.Columns[0].Width - (e.Bounds.Left - XOffset), e.Bounds.Height));
            e.Graphics.DrawImage(Img, XOffset + e.Bounds.Left, e.Bounds.Top + (e.Bounds.Height - IconSize) / 2, IconSize, IconSize);
            // The name is always drawn black in the tree's font, 4 px right of the vertically
            // centred icon.
            e.Graphics.DrawString(e.Node.Text, tree.Font, Brushes.Black, new Point(XOffset + e.Bounds.Left + IconSize + 4, e.Bounds.Top));
            {
                RectangleF Rect2;
                XOffset += lvHeader.Columns[0].Width;
                // The column is indented by level * 16 so the guide lines fit to its left, e.g.
                // level 2 with column 0 at 320 gives X1 = 352 and text at 356.
                int X1 = XOffset + DInfo.GetDirectoryLevel() * TreeLineLength;
                if (DInfo.Parent != null)
                {
                    // Measures the largest sibling's value so siblings share a box width; with far
                    // alignment their numbers line up on the right edge.
                    Rect2 = new RectangleF(new Point(X1 + 4, e.Bounds.Top), e.Graphics.MeasureString(string.Format("{0:0.0}", (DInfo.Parent.LargestSizeChild.RecursiveSize / (1024f * 1024f))), DrawFont));
                }
                else
                {
                    Rect2 = new RectangleF(new Point(X1 + 4, e.Bounds.Top), e.Graphics.MeasureString(ValueString, DrawFont));
                }
                if (DInfo.State == DirectoryInfo.States.COMPUTING || DInfo.State == DirectoryInfo.States.PENDING)
                {
                    // A pending or computing value gets a box as wide as the control, so
                    // "Pending..." or a bracketed partial value is not clipped.
                    Rect2 = new RectangleF(X1 + 4, e.Bounds.Top, this.Width, e.Bounds.Height);
                }
                // The background covers the column minus the indent; the guide lines and then the
                // value are drawn over it.
                e.Graphics.FillRectangle(BKGRBrush, new Rectangle(XOffset, e.Bounds.Top, lvHeader.Columns[1].Width - (X1 - XOffset), e.Bounds.Height));
                DrawTreeLines(e.Graphics, new Rectangle(XOffset, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height), e.Node);
                e.Graphics.DrawString(ValueString, DrawFont, LFGRBrush, Rect2, SFormat);

                XOffset += lvHeader.Columns[1].Width;
                // The count column repeats the same layout, starting after the size column.
                X1 = XOffset + DInfo.GetDirectoryLevel() * TreeLineLength;
                if (DInfo.Parent != null)
                {
                    Rect2 = new RectangleF(new Point(X1 + 4, e.Bounds.Top), e.Graphics.MeasureString(DInfo.Parent.LargestSubdirectoryCountChild.RecursiveSubdirectoryCount.ToString(), DrawFont));
                }
                else
                {
                    Rect2 = new RectangleF(new Point(X1 + 4, e.Bounds.Top), e.Graphics.MeasureString(SDCString, DrawFont));
                }
                if (DInfo.State == DirectoryInfo.States.COMPUTING || DInfo.State == DirectoryInfo.States.PENDING)
                {
                    Rect2 = new RectangleF(X1 + 4, e.Bounds.Top, this.Width, e.Bounds.Height);
                }
                e.Graphics.FillRectangle(BKGRBrush, new Rectangle(XOffset, e.Bounds.Top, lvHeader.Columns[2].Width - (X1 - XOffset), e.Bounds.Height));
                DrawTreeLines(e.Graphics, new Rectangle(XOffset, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height), e.Node);
                e.Graphics.DrawString(SDCString, DrawFont, NFGRBrush, Rect2, SFormat);
            }
            // Only what this method created is disposed; the selected row's brush and the tree's
            // font are shared.
            SFormat.Dispose();
            if (!e.Node.IsSelected)
            {
                BKGRBrush.Dispose();
            }
            if (DrawFont != tree.Font)
            {
                DrawFont.Dispose();
            }
        }

        private void tree_MouseLeave(object sender, EventArgs e)
        {
            // Cancels any pending tooltip and clears the last text, so re-entering over the same
            // node starts the delay again.
            timerTooltip.Stop();
            tooltip.Active = false;
            m_LastToolTipText = null;
        }

        private void tree_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_LastMouseLocation == e.Location)
            {
                return;
            }
            m_LastMouseLocation = e.Location;

            TreeNode HoverNode = tree.GetNodeAt(e.Location);

            // Off any row, clearing the last text forces a fresh delay when a row is next hit.
            if (HoverNode == null)
            {
                tooltip.Active = false;
                m_LastToolTipText = null;
                return;
            }

            DirectoryInfo DInfo = DirectoryInfoPool.GetDirectoryInfo(HoverNode);
            int Column = -1;
            // The column is chosen by x against the header widths, and later checks override
            // earlier ones. At x = 0, Column stays -1 and the previous text is kept.
            if (e.X > 0)
            {
                m_ToolTipText = DInfo.DirectoryURL;
                Column = 0;
            }

            if (e.X >= lvHeader.Columns[0].Width)
            {
                // Units switch above 1024 and above 1048576 bytes, e.g. 1536 gives "1.500 KB" and
                // 3145728 gives "3.000 MB". Only PENDING replaces the number; a computing entry
                // shows its partial size.
                float Bytes = DInfo.RecursiveSize;
                m_ToolTipText = string.Format("{0:0}", Bytes) + " bytes";
                if (Bytes > 1024f)
                {
                    m_ToolTipText = string.Format("{0:0.000}", Bytes / 1024f) + " KB";
                }
                if (Bytes > 1048576f)
                {
                    m_ToolTipText = string.Format("{0:0.000}", Bytes / 1048576f) + " MB";
                }
                switch (DInfo.State)
                {
                    case DirectoryInfo.States.PENDING:
                        m_ToolTipText = "Pending...";
                        break;              
                }
                Column = 1;
            }

            if (e.X >= lvHeader.Columns[0].Width + lvHeader.Columns[1].Width)
            {
                m_ToolTipText = DInfo.RecursiveSubdirectoryCount.ToString() + " subdirectories";
                switch (DInfo.State)
                {
                    case DirectoryInfo.States.PENDING:
                        m_ToolTipText = "Pending...";
                        break;
                }
                Column = 2;
            }

            // The hover delay restarts only when the node, column or text changes, or the pointer
            // left the rows, so a steady hover shows the tooltip once.
            if (m_LastToolTipTreeNode != HoverNode || m_LastToolTipText != m_ToolTipText || Column != m_LastToolTipColumn)
            {
                m_LastToolTipColumn   = Column;
                m_LastToolTipText     = m_ToolTipText;
                m_LastToolTipTreeNode = HoverNode;
                tooltip.Active        = false;
                m_LastToolTipRect.X   = e.X;
                m_LastToolTipRect.Y   = e.Y;
                timerTooltip.Stop();
                timerTooltip.Start();                              
            }
        }

        private void TreeTable_Load(object sender, EventArgs e)
        {
            lvHeader.View = View.Details;
            lvHeader.Columns.Add("Directory");
            lvHeader.Columns.Add("Size (MB)");
            lvHeader.Columns.Add("Subdirectories");

            // The header is split into 1/2, 1/4 and 1/4 of its width.
            lvHeader.Columns[0].Width = lvHeader.Width / 2;
            lvHeader.Columns[1].Width = lvHeader.Width / 4;
            lvHeader.Columns[2].Width = lvHeader.Width / 4;

            // Owner-draw mode makes tree_DrawNode paint every row.
            tree.DrawMode = TreeViewDrawMode.OwnerDrawText;

            timerTooltip.Interval = 500;

            // Raises Resize, which runs TreeTable_Resize once with the initial size.
            OnResize(null);
        }

        private void TreeTable_Resize(object sender, EventArgs e)
        {
            // The header is an 18 px strip across the top, and the tree fills the space below it.
            lvHeader.SetBounds(0, 0, ClientRectangle.Width, 18);

            if (lvHeader.Columns.Count == 3)
            {
                // Column 0 absorbs size changes, so the numeric columns keep their width; setting
                // it raises ColumnWidthChanged, which refits column 2.
                lvHeader.Columns[0].Width = lvHeader.ClientSize.Width - lvHeader.Columns[1].Width - lvHeader.Columns[2].Width;
            }

            int YOffset = lvHeader.Top + lvHeader.Height;
            tree.SetBounds(0, YOffset, ClientRectangle.Width, ClientRectangle.Height - YOffset);
        }

        public void AddRootNode(DirectoryInfo DI)
        {
            // Top-level nodes get no placeholder; their children appear through CHILD_ADDED
            // notifications.
            TreeNode Node                        = tree.Nodes.Add(DI.DirectoryShortName);
            DI.TreeNodeBinding                   = Node;
            DirectoryInfoPool.AddDirectoryInfo(Node, DI);
        }

        public void Expand(DirectoryInfo DI)
        {
            // Precondition: DI already has a node.
            DI.TreeNodeBinding.Expand();
        }

        public TreeNodeCollection GetTreeNodes()
        {
            return tree.Nodes;
        }

        public void RemoveAll()
        {
            // Only the tree nodes are removed; pool entries and TreeNodeBinding values are not
            // touched here.
            tree.Nodes.Clear();
        }

        public void DirectoryInfoChanged(DirectoryInfo DI, DirectoryInfoChangeType CT)
        {
            // For CHILD_ADDED, a parent without a node is ignored, because expanding it later adds
            // the child. An expanded parent gets the child at once, and a collapsed parent with no
            // children gets a placeholder so it can be expanded.
            switch (CT)
            {
                case DirectoryInfoChangeType.CHILD_ADDED:
                    if (DI.Parent.TreeNodeBinding == null)
                    {
                        return;
                    }
                    if (DI.Parent.TreeNodeBinding.IsExpanded)
                    {
                        AddDirectoryInfoToTree(DI);
                    }
                    else if (DI.Parent.TreeNodeBinding.Nodes.Count == 0)
                    {
                        DI.Parent.TreeNodeBinding.Nodes.Add("<FAKE_NODE>");
                    }
                    break;
            }
            if (CT == DirectoryInfoChangeType.INFO)
            {
                m_DirtyFIFO.Enqueue(DI);
            }
            // Any notification can trigger the flush once 500 ms have passed; FLUSH_INFO forces
            // it, and its null entry is never read.
            if ((CT == DirectoryInfoChangeType.FLUSH_INFO) || (System.DateTime.Now - m_LastFlushTime).TotalMilliseconds > 500)
            {
                while (m_DirtyFIFO.Count > 0)
                {
                    DirectoryInfo Dirty = m_DirtyFIFO.Dequeue();
                    if (Dirty.TreeNodeBinding != null)
                    {
                        // Invalidates from the row's left edge to the tree's right edge so the
                        // numeric columns repaint; entries without a node are dropped from the
                        // queue.
                        Rectangle Rect = Dirty.TreeNodeBinding.Bounds;
                        Rect.Width = tree.Width - Rect.Left;
                        tree.Invalidate(Rect);
                    }
                }
                m_LastFlushTime = System.DateTime.Now;
            }
        }

        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }
    }
}
