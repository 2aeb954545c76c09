/*
 * Walks a directory tree, creating a DirectoryInfo child for each subdirectory, summing file
 * lengths and reporting each step to a TreeTable. Every report goes through TreeTable.Invoke,
 * which runs DirectoryInfoChanged on the control's UI thread and waits for it to return.
 * ScanRootDirectories lists only the first level, while ScanDirectories does the full depth-first
 * scan and ends with FLUSH_INFO. Cancel sets a flag that is checked each time a directory is
 * entered.
 */
using System;
using System.IO;
using System.Collections;

namespace DiskSpaceViewer
{
    class Worker
    {
        /// <summary>
        /// Once set, each later recursive call returns at once and leaves its entry with zero size
        /// and count.
        /// </summary>
        private bool               m_Cancel;
        private Hashtable          m_DirectoryInfoTable;
        private DirectoryInfo      m_RootDirectoryInfo;
        private string             m_RootDir;
        private TreeTable          m_TreeTable;

        public Worker(TreeTable TT, string RootDirectoryURL)
        {
            m_Cancel             = false;
            m_DirectoryInfoTable = new Hashtable();
            m_RootDir            = RootDirectoryURL;
            // The root entry is created from the path; the scan methods add its children.
            m_RootDirectoryInfo  = new DirectoryInfo(m_RootDir);
            m_TreeTable          = TT;
        }

        public DirectoryInfo RootDirectoryInfo
        {
            get
            {
                return m_RootDirectoryInfo;
            }
            set
            {
                m_RootDirectoryInfo = value;
            }
        }

        public void Cancel()
        {
            m_Cancel = true;
        }

        public void ScanRootDirectories()
        {
            // Lists the first level only and announces each entry as CHILD_ADDED; exceptions from
            // GetDirectories are not caught here.
            string[] RootDirs = Directory.GetDirectories(m_RootDir);

            for (int Index = 0; Index < RootDirs.Length; Index++)
            {
                DirectoryInfo DirInfo = m_RootDirectoryInfo.AddChild(RootDirs[Index]);

                m_TreeTable.Invoke(m_TreeTable.d_DirectoryInfoChanged, new object[] { DirInfo, DirectoryInfoChangeType.CHILD_ADDED });
            }
        }

        public void ScanDirectories()
        {
            ScanDirectoriesRecursive(m_RootDirectoryInfo);
            // The null entry with FLUSH_INFO makes the control repaint everything still queued.
            m_TreeTable.Invoke(m_TreeTable.d_DirectoryInfoChanged, new object[] { null, DirectoryInfoChangeType.FLUSH_INFO });
        }

        protected void ScanDirectoriesRecursive(DirectoryInfo DI)
        {
            // The reset happens before the cancel check, so a cancelled entry keeps zero values.
            DI.Size = 0;
            DI.SubdirectoryCount = 0;
            if (m_Cancel)
            {
                return;
            }
            DI.SetState(DirectoryInfo.States.COMPUTING);
            string[] Subdirs;
            try
            {
                Subdirs = Directory.GetDirectories(DI.DirectoryURL);
            }
            catch (UnauthorizedAccessException)
            {
                // Unreadable or failing directories are treated as having no subdirectories.
                Subdirs = new string[0];
            }
            catch (IOException)
            {
                Subdirs = new string[0];
            }
            DI.SubdirectoryCount = Subdirs.Length;
            for (int Index = 0; Index < Subdirs.Length; Index++)
            {
                DirectoryInfo DInfo = DI.AddChild(Subdirs[Index]);
                // Each child is fully scanned before it is announced, so the scan is depth-first.
                ScanDirectoriesRecursive(DInfo);
                m_TreeTable.Invoke(m_TreeTable.d_DirectoryInfoChanged, new object[] { DInfo, DirectoryInfoChangeType.CHILD_ADDED }); 
            }

            string[] Files;

            try
            {
                Files = Directory.GetFiles(DI.DirectoryURL);
            }
            catch (UnauthorizedAccessException)
            {
                Files = new string[0];
            }
            catch (IOException)
            {
                Files = new string[0];
            }
            long CumulatedFileSizes = 0;
            for (int Index = 0; Index < Files.Length; Index++)
            {
                // A file that is gone, unreadable or whose path is too long is left out of the sum.
                try
                {
                    FileInfo FInfo = new FileInfo(Files[Index]);
                    CumulatedFileSizes += FInfo.Length;
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (IOException)
                {
                }
            }
            // A leaf directory keeps its file total as its own size. With subdirectories present,
            // a nonzero total goes to a separate "[Files]" child marked IsFiles and READY, which
            // appears as a row beside them.
            if (Subdirs.Length == 0)
            {
                DI.Size = CumulatedFileSizes;
            }
            else
            {
                if (CumulatedFileSizes > 0)
                {
                    DirectoryInfo DInfo = DI.AddChild("[Files]");
                    DInfo.IsFiles = true;
                    DInfo.Size    = CumulatedFileSizes;
                    DInfo.SetState(DirectoryInfo.States.READY);
                    m_TreeTable.Invoke(m_TreeTable.d_DirectoryInfoChanged, new object[] { DInfo, DirectoryInfoChangeType.CHILD_ADDED });
                }
            }

            DI.SetState(DirectoryInfo.States.READY);

            // INFO is sent for this entry and each ancestor up to the root, so their rows repaint
            // with the new totals.
            for (DirectoryInfo DInfo = DI; DInfo != null; DInfo = DInfo.Parent)
            {
                m_TreeTable.Invoke(m_TreeTable.d_DirectoryInfoChanged, new object[] { DInfo, DirectoryInfoChangeType.INFO }); 
            }
        }
    }
}
