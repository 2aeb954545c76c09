/*
 * Tests that drive Worker, TreeTable, TreeSorter, DirectoryInfo, frmMain and AboutBox against a
 * small folder tree built fresh in the temp directory for each test. The constructor builds the
 * folders and a shown form; Start joins a Worker to the table and shows the root's rows, and each
 * test then runs the full scan itself. Protected event methods are raised, and the private tooltip
 * text is read, by reflection. Exceptions raised on the UI thread are collected rather than lost.
 * Parallel runs are turned off because the tests share Application-wide state such as
 * ThreadException and OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using DirectoryInfo = DiskSpaceViewer.DirectoryInfo;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DiskSpaceViewer.Tests
{
    /// <summary>
    /// Each test gets a folder of its own and a shown TreeTable, joined to a Worker the way
    /// frmMain_Load joins them.
    /// </summary>
    public class JobTests : IDisposable
    {
        /// <summary>
        /// Unique temp folder for this test, deleted with everything under it in Dispose.
        /// </summary>
        private string m_Root;
        private Form m_Form;
        private TreeTable m_TreeTable;
        private TreeView m_Tree;
        private ListView m_Header;
        /// <summary>
        /// Filled by RecordError from Application.ThreadException, so UI-thread failures can be
        /// asserted on.
        /// </summary>
        private List<Exception> m_Errors = new List<Exception>();

        /// <summary>
        /// Sizes are chosen to show each unit: 1572864 bytes is 1.5 × 1024 × 1024, 3072 is 3 ×
        /// 1024, and 100 stays below 1 KB.
        /// </summary>
        public JobTests()
        {
            // root: big (1.5 MB), small (100 bytes), deep (3072 bytes beside a/b), root.txt (50 bytes)
            m_Root = Path.Combine(Path.GetTempPath(), "dsv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(m_Root, "deep", "a", "b"));
            Directory.CreateDirectory(Path.Combine(m_Root, "big"));
            Directory.CreateDirectory(Path.Combine(m_Root, "small"));
            File.WriteAllBytes(Path.Combine(m_Root, "big", "f"), new byte[1572864]);
            File.WriteAllBytes(Path.Combine(m_Root, "small", "f"), new byte[100]);
            File.WriteAllBytes(Path.Combine(m_Root, "deep", "f"), new byte[3072]);
            File.WriteAllBytes(Path.Combine(m_Root, "root.txt"), new byte[50]);

            // Hooked before the form exists so that errors raised while it is built or painted are
            // recorded too.
            Application.ThreadException += RecordError;
            m_Form = new Form();
            m_Form.ClientSize = new Size(640, 360);
            m_TreeTable = new TreeTable();
            m_TreeTable.Size = new Size(600, 300);
            m_Form.Controls.Add(m_TreeTable);
            // Showing the form creates the control handles, which node bounds and header widths
            // rely on; the TreeTable is expected to hold exactly one TreeView and one ListView.
            m_Form.Show();
            m_Tree = m_TreeTable.Controls.OfType<TreeView>().Single();
            m_Header = m_TreeTable.Controls.OfType<ListView>().Single();
        }

        public void Dispose()
        {
            // ThreadException is a static event, so the handler is removed to keep it from
            // outliving this instance.
            Application.ThreadException -= RecordError;
            m_Form.Dispose();
            Directory.Delete(m_Root, true);
        }

        private void RecordError(object Sender, ThreadExceptionEventArgs E)
        {
            m_Errors.Add(E.Exception);
        }

        /// <summary>
        /// Adds the root row before the root scan and expands it, so the child rows exist for Row
        /// lookups, but leaves ScanDirectories to each test so rows can be checked in the Pending
        /// state first.
        /// </summary>
        private Worker Start()
        {
            Worker W = new Worker(m_TreeTable, m_Root);
            m_TreeTable.RemoveAll();
            m_TreeTable.AddRootNode(W.RootDirectoryInfo);
            W.ScanRootDirectories();
            m_TreeTable.Expand(W.RootDirectoryInfo);
            return W;
        }

        /// <summary>
        /// Single fails the test if no child, or more than one, has that text.
        /// </summary>
        private static TreeNode Row(TreeNode Parent, string Text)
        {
            return Parent.Nodes.Cast<TreeNode>().Single(N => N.Text == Text);
        }

        private static string[] Names(TreeNode Parent)
        {
            return Parent.Nodes.Cast<TreeNode>().Select(N => N.Text).ToArray();
        }

        /// <summary>
        /// Calls a protected OnXxx method directly, standing in for real mouse or header input.
        /// </summary>
        private static void Raise(Control C, string Method, EventArgs E)
        {
            C.GetType().GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(C, new object[] { E });
        }

        /// <summary>
        /// Y is two pixels below the row top so the point falls inside the row; X picks the column
        /// whose tooltip is read back.
        /// </summary>
        private string HoverText(TreeNode Node, int X)
        {
            Raise(m_Tree, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, X, Node.Bounds.Top + 2, 0));
            return (string)typeof(TreeTable).GetField("m_ToolTipText", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_TreeTable);
        }

        [Fact]
        public void ScanFillsTreeWithSizesAndCounts()
        {
            Worker W = Start();
            W.ScanDirectories();
            m_Form.Refresh();
            Application.DoEvents();

            DirectoryInfo Root = W.RootDirectoryInfo;
            TreeNode RootNode = m_Tree.Nodes.Cast<TreeNode>().Single();
            Assert.Equal(Path.GetFileName(m_Root), RootNode.Text);
            // Ordinal order puts "[Files]" first, since '[' comes before lowercase letters.
            Assert.Equal(new[] { "[Files]", "big", "deep", "small" }, Names(RootNode).OrderBy(N => N, StringComparer.Ordinal));
            Assert.Equal(DirectoryInfo.States.READY, Root.State);
            // 1572864 + 100 + 3072 + 50 = 1576086 bytes over the whole tree.
            Assert.Equal(1572864 + 100 + 3072 + 50, Root.RecursiveSize);
            // Five folders in all: big, small, deep, deep/a and deep/a/b.
            Assert.Equal(5, Root.RecursiveSubdirectoryCount);
            Assert.Equal("big", Root.LargestSizeChild.DirectoryShortName);
            Assert.Equal("deep", Root.LargestSubdirectoryCountChild.DirectoryShortName);
            Assert.Empty(m_Errors);
        }

        [Fact]
        public void ScanGoesOnPastPathsTooLongToRead()
        {
            // x holds a file and a folder whose full paths pass the 4096-character limit once x
            // is moved under a chain of long folder names.
            string Chain = Path.Combine(m_Root, "chain", string.Join("/", Enumerable.Repeat(new string('d', 200), 19)));
            Directory.CreateDirectory(Chain);
            Directory.CreateDirectory(Path.Combine(m_Root, "x", new string('e', 250)));
            File.WriteAllBytes(Path.Combine(m_Root, "x", new string('f', 250)), new byte[0]);
            // x and its entries are made where their paths are short, then moved under the chain
            // so their full paths pass the limit.
            Directory.Move(Path.Combine(m_Root, "x"), Path.Combine(Chain, "x"));
            try
            {
                Worker W = Start();
                W.ScanDirectories();
                Assert.Equal(DirectoryInfo.States.READY, W.RootDirectoryInfo.State);
                // The total still holds because the unreadable entries are an empty file and an
                // empty folder; the point is that the scan reaches READY.
                Assert.Equal(1572864 + 100 + 3072 + 50, W.RootDirectoryInfo.RecursiveSize);
            }
            finally
            {
                // Puts x back at a short path before Dispose deletes the tree.
                Directory.Move(Path.Combine(Chain, "x"), Path.Combine(m_Root, "x"));
            }
        }

        /// <summary>
        /// Each child has size 1, so RecursiveSize should never exceed the number of children seen
        /// after it is read.
        /// </summary>
        [Fact]
        public void SizesReadWhileScanThreadAddsChildren()
        {
            DirectoryInfo Parent = new DirectoryInfo(m_Root);
            Thread Adder = new Thread(() =>
            {
                for (int Index = 0; Index < 50000; Index++)
                {
                    Parent.AddChild(Path.Combine(m_Root, Index.ToString())).Size = 1;
                }
            });
            Adder.Start();
            // Spins until adding is well under way, so the reads below overlap it.
            while (Parent.Children.Count < 1000)
            {
            }
            for (int Reads = 0; Reads < 200 && Adder.IsAlive; Reads++)
            {
                // RecursiveSize is read before Count, and Count only grows, so the size can't be
                // larger.
                Assert.True(Parent.RecursiveSize <= Parent.Children.Count);
                Assert.NotEqual(Parent, Parent.LargestSizeChild);
            }
            Adder.Join();
            // After the join, all 50000 children of size 1 are counted.
            Assert.Equal(50000, Parent.RecursiveSize);
        }

        [Fact]
        public void ExpandShowsSubfoldersAndFiles()
        {
            Worker W = Start();
            W.ScanDirectories();
            TreeNode Deep = Row(m_Tree.Nodes[0], "deep");
            // Before expansion, a placeholder child stands in for the real rows; expanding
            // replaces it.
            Assert.Equal(new[] { "<FAKE_NODE>" }, Names(Deep));

            Deep.Expand();
            Assert.Equal(new[] { "[Files]", "a" }, Names(Deep).OrderBy(N => N, StringComparer.Ordinal));
            Row(Deep, "a").Expand();
            Assert.Equal(new[] { "b" }, Names(Row(Deep, "a")));
        }

        [Fact]
        public void HoverGivesPathSizeOrCountByColumn()
        {
            Worker W = Start();
            TreeNode RootNode = m_Tree.Nodes[0];
            // SizeX lands 2 pixels into the second column and CountX the same distance into the
            // third, since the header columns line up with the tree.
            int SizeX = m_Header.Columns[0].Width + 2, CountX = SizeX + m_Header.Columns[1].Width;
            // Before ScanDirectories, both the size and count columns report Pending.
            Assert.Equal("Pending...", HoverText(Row(RootNode, "big"), SizeX));
            Assert.Equal("Pending...", HoverText(Row(RootNode, "big"), CountX));

            W.ScanDirectories();
            // X = 5 falls in the name column, whose tooltip is the full path.
            Assert.Equal(Path.Combine(m_Root, "big"), HoverText(Row(RootNode, "big"), 5));
            Assert.Equal("1.500 MB", HoverText(Row(RootNode, "big"), SizeX));
            Assert.Equal("3.000 KB", HoverText(Row(RootNode, "deep"), SizeX));
            Assert.Equal("100 bytes", HoverText(Row(RootNode, "small"), SizeX));
            Assert.Equal("2 subdirectories", HoverText(Row(RootNode, "deep"), CountX));
        }

        [Fact]
        public void HeaderClickSortsAndSecondClickReverses()
        {
            Start().ScanDirectories();
            TreeNode RootNode = m_Tree.Nodes[0];

            // Sorting by size ascending: [Files] 50, small 100, deep 3072, big 1572864; the second
            // click on the same column reverses it.
            Raise(m_Header, "OnColumnClick", new ColumnClickEventArgs(1));
            Assert.Equal(new[] { "[Files]", "small", "deep", "big" }, Names(RootNode));
            Raise(m_Header, "OnColumnClick", new ColumnClickEventArgs(1));
            Assert.Equal(new[] { "big", "deep", "small", "[Files]" }, Names(RootNode));
            // By count, deep has two subfolders against none for big and small, so it sorts last.
            Raise(m_Header, "OnColumnClick", new ColumnClickEventArgs(2));
            Assert.Equal("deep", Names(RootNode).Last());
            // By name the folders come in alphabetical order; where [Files] lands is not checked.
            Raise(m_Header, "OnColumnClick", new ColumnClickEventArgs(0));
            Assert.Equal(new[] { "big", "deep", "small" }, Names(RootNode).Where(N => N != "[Files]"));
        }

        [Fact]
        public void SorterRefusesRowsOutsideThePoolUnlessRelaxed()
        {
            TreeSorter Sorter = new TreeSorter();
            // Nodes not known to the sorter throw unless RelaxedErrorHandling is set, in which
            // case they compare as equal.
            Assert.Throws<KeyNotFoundException>(() => Sorter.Compare(new TreeNode("a"), new TreeNode("b")));
            Sorter.RelaxedErrorHandling = true;
            Assert.Equal(0, Sorter.Compare(new TreeNode("a"), new TreeNode("b")));
        }

        [Fact]
        public void ResizeGivesWidthChangeToNameColumnAndLaysOutMainForm()
        {
            // A 100-pixel widening goes entirely to the name column, and the tree keeps the full
            // client width.
            int[] Widths = m_Header.Columns.Cast<ColumnHeader>().Select(C => C.Width).ToArray();
            m_TreeTable.Width += 100;
            Assert.Equal(new[] { Widths[0] + 100, Widths[1], Widths[2] }, m_Header.Columns.Cast<ColumnHeader>().Select(C => C.Width));
            Assert.Equal(m_TreeTable.ClientSize.Width, m_Tree.Width);

            using (frmMain Main = new frmMain())
            {
                Main.ClientSize = new Size(500, 400);
                Label Instructions = Main.Controls.OfType<Label>().Single();
                TreeTable Table = Main.Controls.OfType<TreeTable>().Single();
                // Margins are 8 pixels: 500 − 16 = 484 wide, and the height runs from 8 below the
                // label to 8 above the bottom edge.
                Assert.Equal(new Point(8, Main.MainMenuStrip.Height + 8), Instructions.Location);
                Assert.Equal(new Rectangle(8, Instructions.Bottom + 8, 484, 392 - Instructions.Bottom - 8), Table.Bounds);
            }
        }

        [Fact]
        public void CancelledScanEndsWhileUiThreadPumps()
        {
            // Cancelling before the thread starts means the scan should stop at once and leave the
            // root PENDING; the UI thread keeps pumping messages meanwhile, with a 10-second
            // deadline.
            Worker W = Start();
            Thread ScanThread = new Thread(W.ScanDirectories);
            W.Cancel();
            ScanThread.Start();
            DateTime Deadline = DateTime.Now.AddSeconds(10);
            while (ScanThread.IsAlive && DateTime.Now < Deadline)
            {
                Application.DoEvents();
            }
            Assert.False(ScanThread.IsAlive);
            Assert.Equal(DirectoryInfo.States.PENDING, W.RootDirectoryInfo.State);
        }

        [Fact]
        public void HelpAboutShowsNameAndVersionAndOkCloses()
        {
            // PerformClick on the menu item blocks while the About box is shown modally; the timer
            // ticks inside that modal loop, checks every 100 ms for the box, records its title and
            // label, then clicks OK.
            using (frmMain Main = new frmMain())
            {
                string Shown = null;
                System.Windows.Forms.Timer Closer = new System.Windows.Forms.Timer();
                Closer.Interval = 100;
                Closer.Tick += (S, E) =>
                {
                    AboutBox Box = Application.OpenForms.OfType<AboutBox>().FirstOrDefault();
                    if (Box == null)
                    {
                        return;
                    }
                    Closer.Stop();
                    Shown = Box.Text + "|" + Box.Controls.OfType<Label>().Single().Text;
                    ((Button)Box.AcceptButton).PerformClick();
                };
                Closer.Start();
                ((ToolStripMenuItem)Main.MainMenuStrip.Items[0]).DropDownItems[0].PerformClick();
                Assert.Equal("About Disk Space Viewer|Disk Space Viewer\nVersion 1.0.0", Shown);
                // Clicking OK closed the box.
                Assert.Empty(Application.OpenForms.OfType<AboutBox>());
            }
        }

        [Fact]
        public void ShortNameIsLastPartOfPath()
        {
            // A trailing backslash is ignored, and a drive root keeps its "C:" name.
            Assert.Equal("alpha", new DirectoryInfo(Path.Combine(m_Root, "alpha")).DirectoryShortName);
            Assert.Equal("Windows", new DirectoryInfo("C:\\Windows\\").DirectoryShortName);
            Assert.Equal("C:", new DirectoryInfo("C:\\").DirectoryShortName);
        }
    }
}
