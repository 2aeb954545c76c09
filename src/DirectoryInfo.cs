using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace DiskSpaceViewer
{
	/// <summary>
	/// Event called in ScanSubdirectories when new information is available
	/// </summary>
	/// <remarks></remarks>
	public delegate void Delegate_DirectoryInfoChanged(DirectoryInfo DI, DirectoryInfoChangeType CT);

	/// <summary>
	/// Kind of change reported for a directory
	/// </summary>
	public enum DirectoryInfoChangeType
	{
		CHILD_ADDED = 0,
		INFO = 1,
		FLUSH_INFO = 2
	}

	/// <summary>
	/// An instance of this class is created for every directory.
	/// </summary>
	/// <remarks></remarks>
	public class DirectoryInfo
	{
		
		/// <summary>
		/// Different states of obtaining a directory files/size data
		/// </summary>
		/// <remarks></remarks>
		public enum States
		{
			/// <summary>
			/// The size of the files in the directory and its subdirectories has not been
			/// determined yet.
			/// </summary>
			/// <remarks></remarks>
			PENDING = 0,
			/// <summary>
			/// The size of the files is being determined.  SetState will be called with the
			/// ready status when the information is complete.
			/// </summary>
			/// <remarks></remarks>
			COMPUTING = 1,
			/// <summary>
			/// The total size of the files has been computed and the
			/// RecursiveSize and RecursiveSubDirCount properties of this directory
			/// can be used.
			/// </summary>
			/// <remarks></remarks>
			READY = 2
		}

		private Dictionary<string, DirectoryInfo> m_Children;
		private bool m_ChildrenChanged;
		private string m_DirectoryShortName;
		private string m_DirectoryURL;
		private bool m_IsFiles;
		private DirectoryInfo m_LargestSizeChild;
		private DirectoryInfo m_LargestSubdirectoryCountChild;
		private DirectoryInfo m_Parent;
		private long m_Size;
		private long m_RecursiveSubdirectoryCount;
		private long m_SubdirectoryCount;
		private States m_State;
		private long m_RecursiveSize;
		private System.Windows.Forms.TreeNode m_TreeNodeBinding;

		/// <summary>
		/// Create an object that manages tehs scanning within a directory
		/// </summary>
		/// <param name="DirURL">Directory path</param>
		/// <remarks></remarks>
		public DirectoryInfo(string DirURL)
		{
			m_Children = new Dictionary<string, DirectoryInfo>();
			m_ChildrenChanged = false;
			m_DirectoryShortName = GenerateDirectoryShortName(DirURL);
			m_DirectoryURL = DirURL;
			m_LargestSizeChild = null;
			m_LargestSubdirectoryCountChild = null;
			m_Parent = null;
			m_Size = 0;
			m_State = States.PENDING;
			m_SubdirectoryCount = 0;
			m_TreeNodeBinding = null;
		}

		protected long CalculateRecursiveSize()
		{
			// Starts from this directory's own file size and adds each child's total; while not
			// READY, each child recomputes its own total, so the walk covers the whole subtree.
			// The child dictionary is locked, as the scan thread adds to it while the UI thread
			// reads the totals.
			lock (m_Children) {
				m_RecursiveSize = m_Size;
				foreach (System.Collections.Generic.KeyValuePair<string, DirectoryInfo> DI in m_Children)
					m_RecursiveSize += DI.Value.RecursiveSize;
				return m_RecursiveSize;
			}
		}

		protected long CalculateRecursiveSubdirectoryCount()
		{
			lock (m_Children) {
				m_RecursiveSubdirectoryCount = m_SubdirectoryCount;
				foreach (System.Collections.Generic.KeyValuePair<string, DirectoryInfo> DI in m_Children)
					m_RecursiveSubdirectoryCount += DI.Value.RecursiveSubdirectoryCount;
				return m_RecursiveSubdirectoryCount;
			}
		}

		/// <summary>
		/// Keeps any previous winner, so a child that was largest earlier stays the baseline; with
		/// no children the result stays null.
		/// </summary>
		protected DirectoryInfo CalculateLargestSizeChild()
		{
			lock (m_Children) {
				foreach (System.Collections.Generic.KeyValuePair<string, DirectoryInfo> DI in m_Children) {
					if (m_LargestSizeChild == null)
						m_LargestSizeChild = DI.Value;
					if (DI.Value.RecursiveSize > m_LargestSizeChild.RecursiveSize)
						m_LargestSizeChild = DI.Value;
				}
				return m_LargestSizeChild;
			}
		}

		protected DirectoryInfo CalculateLargestSubdirectoryCountChild()
		{
			lock (m_Children) {
				foreach (System.Collections.Generic.KeyValuePair<string, DirectoryInfo> DI in m_Children) {
					if (m_LargestSubdirectoryCountChild == null)
						m_LargestSubdirectoryCountChild = DI.Value;
					if (DI.Value.RecursiveSubdirectoryCount > m_LargestSubdirectoryCountChild.RecursiveSubdirectoryCount)
						m_LargestSubdirectoryCountChild = DI.Value;
				}
				return m_LargestSubdirectoryCountChild;
			}
		}


		public List<DirectoryInfo> Children
		{
			// Returns a copy, so callers can enumerate without holding the child dictionary.
			get { lock (m_Children) return new List<DirectoryInfo>(m_Children.Values); }
		}

		public bool ChildrenChanged
		{
			get { return m_ChildrenChanged; }
			set { m_ChildrenChanged = value; }
		}

		public string DirectoryShortName
		{
			get { return m_DirectoryShortName; }
			set { m_DirectoryShortName = value; }
		}

		public string DirectoryURL
		{
			get { return m_DirectoryURL; }
			set { m_DirectoryURL = value; }
		}

		public bool IsFiles
		{
			get { return m_IsFiles; }
			set { m_IsFiles = value; }
		}

		public DirectoryInfo LargestSizeChild
		{
			// Before READY the value is recomputed on every read, because children may still be
			// added; once READY the value cached by SetState is returned.
			get
			{
				if (m_State != States.READY)
					return CalculateLargestSizeChild();
				return m_LargestSizeChild;
			}
		}

		public DirectoryInfo LargestSubdirectoryCountChild
		{
			get
			{
				if (m_State != States.READY)
					return CalculateLargestSubdirectoryCountChild();
				return m_LargestSubdirectoryCountChild;
			}
		}

		public DirectoryInfo Parent
		{
			get { return m_Parent; }
			set { m_Parent = value; }
		}

		public long RecursiveSize
		{
			get
			{
				if (m_State != States.READY)
					return CalculateRecursiveSize();
				return m_RecursiveSize;
			}

		}

		public long RecursiveSubdirectoryCount
		{
			get
			{
				if (m_State != States.READY)
					return CalculateRecursiveSubdirectoryCount();
				return m_RecursiveSubdirectoryCount;
			}
		}

		public long Size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		public States State
		{
			get { return m_State; }
		}

		public long SubdirectoryCount
		{
			get { return m_SubdirectoryCount; }
			set { m_SubdirectoryCount = value; }
		}

		public System.Windows.Forms.TreeNode TreeNodeBinding
		{
			get { return m_TreeNodeBinding; }
			set { m_TreeNodeBinding = value; }
		}

		/// <summary>
		/// Add a child object
		/// </summary>
		/// <param name="DirURL">Path of the child directory</param>
		/// <remarks></remarks>
		public DirectoryInfo AddChild(string DirURL)
		{
			// Children are keyed by full path, so adding the same path twice returns the existing
			// child and does not mark the children as changed.
			if (m_Children.ContainsKey(DirURL))
				return m_Children[DirURL];
			
			DirectoryInfo createdInfo = new DirectoryInfo(DirURL);
			createdInfo.Parent = this;
			lock (m_Children)
				m_Children.Add(createdInfo.DirectoryURL, createdInfo);
			// Set only when a new child is created; readers clear it through the setter.
			m_ChildrenChanged = true;

			return createdInfo;
		}

		/// <summary>
		/// Generate a short name for a directory from its url
		/// </summary>
		/// <param name="DirURL"></param>
		/// <returns></returns>
		/// <remarks></remarks>
		private static string GenerateDirectoryShortName(string DirURL)
		{
			// A trailing backslash is dropped first, so "C:\" gives "C:" and "C:\Windows\" gives
			// "Windows".
			if (DirURL.EndsWith("\\"))
				DirURL = DirURL.Substring(0, DirURL.Length - 1);
			string[] arrNames = DirURL.Split('\\', System.IO.Path.DirectorySeparatorChar);
			return arrNames[arrNames.Length - 1];
		}

		public int GetDirectoryLevel()
		{
			int result = 0;
			DirectoryInfo dirInfo;
			// Counts this node and every ancestor, so a root directory is level 1 and its children
			// level 2.
			for (dirInfo = this; dirInfo != null; dirInfo = dirInfo.Parent)
				result++;
			return result;
		}

		/// <summary>
		/// Called to notify that this object's state changed
		/// </summary>
		/// <param name="NewState"></param>
		/// <remarks></remarks>
		public void SetState(States NewState)
		{
			// Totals and largest children are computed before the state changes, so when State
			// reads READY the cached values are already filled in.
			if (NewState == States.READY) {
				CalculateRecursiveSize();
				CalculateRecursiveSubdirectoryCount();
				CalculateLargestSizeChild();
				CalculateLargestSubdirectoryCountChild();
			}
			m_State = NewState;
		}
	}

	/// <summary>
	/// Holds instances of the DirectoryInfo class by holding a 
	/// dictionary that uses the related TreeNode class instance
	/// as a key.  The values are instances of the DirectoryInfo class.
	/// </summary>
	internal class DirectoryInfoPool
	{
		/// <summary>
		/// Shared by all instances; every access goes through m_Gate so the scan thread and the UI
		/// thread can use it together.
		/// </summary>
		private static Dictionary<System.Windows.Forms.TreeNode, DirectoryInfo> m_Dictionary = new Dictionary<System.Windows.Forms.TreeNode, DirectoryInfo>();
		private static readonly object m_Gate = new object();

		public static DirectoryInfo GetDirectoryInfo(System.Windows.Forms.TreeNode TN)
		{
			lock (m_Gate) {
				if (m_Dictionary.ContainsKey(TN))
					return m_Dictionary[TN];
			}
			return null;
		}

		public static void AddDirectoryInfo(System.Windows.Forms.TreeNode TN, DirectoryInfo DI)
		{
			// Dictionary.Add throws if the same TreeNode is added twice.
			lock (m_Gate)
				m_Dictionary.Add(TN, DI);
		}

	}

}
