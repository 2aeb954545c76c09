using System.Drawing;
using System.Windows.Forms;

namespace DiskSpaceViewer
{
	/// <summary>
	/// Sort order of the tree
	/// </summary>
	/// <remarks></remarks>
	enum TreeTableSortOrder
	{
		/// <summary>
		/// Direction in which the tree's rows are ordered.
		/// </summary>
		Ascending,
		Descending,
	}

	/// <summary>
	/// Tree sort type
	/// </summary>
	/// <remarks></remarks>
	enum TreeTableSortType
	{
		/// <summary>
		/// Column that decides row order: name, total size, or subfolder count.
		/// </summary>
		DirName,
		Size,
		SubdirectoryCount,
	}
}
