/*
 * Orders TreeView nodes by looking up each node's DirectoryInfo in DirectoryInfoPool and comparing
 * by node text, recursive size or recursive subdirectory count, ascending or descending. Callers
 * set SortType and SortOrder, or flip the order with InvertSortOrder, and then trigger a sort.
 * RelaxedErrorHandling decides whether a node with no pool entry compares as equal or makes
 * Compare throw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Collections;

namespace DiskSpaceViewer
{
    /// <summary>
    /// A non-generic comparer: both arguments are cast to TreeNode, so any other object type throws
    /// InvalidCastException.
    /// </summary>
    class TreeSorter : IComparer
    {
        /// <summary>
        /// When true, a node whose pool lookup returns null compares as equal to anything instead
        /// of raising KeyNotFoundException.
        /// </summary>
        private bool m_RelaxedErrorHandling;
        private TreeTableSortOrder m_SortOrder;
        private TreeTableSortType m_SortType;

        public TreeSorter()
        {
            // A new sorter orders by name, ascending.
            m_SortOrder = TreeTableSortOrder.Ascending;
            m_SortType  = TreeTableSortType.DirName;
        }

        public bool RelaxedErrorHandling
        {
            get
            {
                return m_RelaxedErrorHandling;
            }
            set
            {
                m_RelaxedErrorHandling = value;
            }
        }

        public TreeTableSortOrder SortOrder 
        { 
            get
            {
                return m_SortOrder;
            }
            set
            {
                m_SortOrder = value;
            }
        }

        public TreeTableSortType SortType
        {
            get
            {
                return m_SortType;
            }
            set
            {
                m_SortType = value;
            }
        }
        
        public void InvertSortOrder()
        {
            // Any value other than Ascending becomes Ascending.
            if (m_SortOrder == TreeTableSortOrder.Ascending)
            {
                m_SortOrder = TreeTableSortOrder.Descending;
            }
            else
            {
                m_SortOrder = TreeTableSortOrder.Ascending;
            }
        }

        public int Compare(Object Obj1, Object Obj2)
        {
            DirectoryInfo DInfo1 = null, DInfo2 = null;
            TreeNode Node1 = (TreeNode)Obj1;
            TreeNode Node2 = (TreeNode)Obj2;
            DInfo1 = DirectoryInfoPool.GetDirectoryInfo(Node1);
            DInfo2 = DirectoryInfoPool.GetDirectoryInfo(Node2);

            // A node that has no pool entry yet ends here, for example one just added to a
            // collection before its DirectoryInfo is registered.
            if (DInfo1 == null || DInfo2 == null)
            {
                if (m_RelaxedErrorHandling)
                {
                    return 0;
                }
                else
                {
                    throw new KeyNotFoundException();
                }
            }
            if (m_SortType == TreeTableSortType.DirName)
            {
                if (m_SortOrder == TreeTableSortOrder.Ascending)
                {
                    // Descending order swaps the arguments instead of negating the result.
                    return String.Compare(Node1.Text, Node2.Text);
                }
                else
                {
                    return String.Compare(Node2.Text, Node1.Text);
                }
            }

            if (m_SortType == TreeTableSortType.Size)
            {
                if (m_SortOrder == TreeTableSortOrder.Ascending)
                {
                    // The long difference is reduced to its sign, e.g. 300 - 500 = -200 gives -1.
                    long Diff = DInfo1.RecursiveSize - DInfo2.RecursiveSize;
                    if (Diff < 0)
                    {
                        return -1;
                    }
                    else
                    {
                        if (Diff == 0)
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                }
                else
                {
                    // The operands are swapped, so the larger size sorts first.
                    long Diff = DInfo2.RecursiveSize - DInfo1.RecursiveSize;
                    if (Diff < 0)
                    {
                        return -1;
                    }
                    else
                    {
                        if (Diff == 0)
                        {
                            return 0;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                }
            }

            if (m_SortType == TreeTableSortType.SubdirectoryCount)
            {
                if (m_SortOrder == TreeTableSortOrder.Ascending)
                {
                    // Returns the count difference itself, cast to int, e.g. 7 - 3 gives 4, which
                    // places Node1 after Node2.
                    return (int)(DInfo1.RecursiveSubdirectoryCount - DInfo2.RecursiveSubdirectoryCount);
                }
                else
                {
                    return (int)(DInfo2.RecursiveSubdirectoryCount - DInfo1.RecursiveSubdirectoryCount);
                }
            }
            // Any other sort type treats every pair as equal.
            return 0;
        }
    }
}
