/*
 * Holds a group's name and condition string, both given at construction, together with the tree
 * node it is linked to; all three can be set later.
 */
using System.Windows.Forms;

namespace ProtectionStudio.MessageEditor
{
	public class MessageGroup
	{
		string m_Name;
		string m_Condition;
		TreeNode m_TreeNode;

		public MessageGroup(string name, string condition)
		{
			Name = name;
			Condition = condition;
		}

		public string Condition
		{
			get { return m_Condition; }
			set { m_Condition = value; }
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public TreeNode TreeNode
		{
			get { return m_TreeNode; }
			set { m_TreeNode = value; }
		}
	}
}
