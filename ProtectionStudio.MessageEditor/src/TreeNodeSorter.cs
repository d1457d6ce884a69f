/*
 * Orders tree nodes: a Messages-tagged node sorts after a Languages-tagged node, Language nodes
 * sort by EnglishName, and every other pair compares equal.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace ProtectionStudio.MessageEditor
{

	internal class TreeNodeSorter : IComparer
	{
		public int Compare(object node1, object node2)
		{
			TreeNode tn1 = (TreeNode)node1;
			TreeNode tn2 = (TreeNode)node2;

			if (tn1.Tag is Messages && tn2.Tag is Languages) return 1;
			if (tn1.Tag is Language && tn2.Tag is Language)
				return ((Language)tn1.Tag).EnglishName.CompareTo(((Language)tn2.Tag).EnglishName);

			return 0;
		}
	}
}
