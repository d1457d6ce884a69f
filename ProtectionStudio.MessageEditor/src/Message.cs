using System.Collections;
using System.Windows.Forms;
using System.Xml;
using ProtectionStudio.MessageEditor.Properties;

namespace ProtectionStudio.MessageEditor
{
	public class Message
	{
		string m_Name;
		string m_OldComment;
		string m_NewComment;
		int m_Id;
		Hashtable m_Attributes = new Hashtable();
		Hashtable m_Messages = new Hashtable();
		Hashtable m_Todo = new Hashtable();
		TreeNode m_TreeNode;

		public Message()
		{
			OldComment = Comment = Name = NewComment = string.Empty;
		}

		/// <summary>
		/// Expects an element named msg plus the name, with an Id child holding 0x followed by hex
		/// digits; a name shorter than three characters or a missing Id throws.
		/// </summary>
		public Message(XmlNode node, Hashtable languageCompactNames)
		{
			NewComment = OldComment = string.Empty;
			Name = node.Name.Substring(3);
			foreach (XmlAttribute att in node.Attributes)
			{
				Attributes[att.Name] = att.Value;
			}

			XmlNode comment = node.SelectSingleNode("comment()");
			if (comment != null) OldComment = comment != null ? comment.InnerText : string.Empty;

			XmlNode newComment = node.SelectSingleNode("Comment");
			if (newComment != null) NewComment = newComment != null ? newComment.InnerText : string.Empty;

			// Drops the 0x prefix and parses base 16; for example, 0x0000002A gives 42.
			Id = System.Convert.ToInt32(node.SelectSingleNode("Id").InnerText.Substring(2), 16);
			foreach (XmlNode lng in node.SelectNodes("*[starts-with(name(),'L_')]"))
			{
				Messages[lng.Name] = PrepareForLoad(lng.InnerText);
				if (lng.Attributes["todo"] != null && lng.Attributes["todo"].Value == "1") Todo[lng.Name] = true;
			}

			foreach (string lng in languageCompactNames.Keys)
			{
				if (!Messages.ContainsKey(lng))
				{
					Messages[lng] = string.Empty;
					Todo[lng] = true;
				}
			}
		}

		public void RefreshIcon()
		{
			TreeNode.ImageIndex = TreeNode.SelectedImageIndex = (0 == Todo.Count) ? (int)MainForm.NodeImage.Message : (int)MainForm.NodeImage.TodoMessage;
		}

		/// <summary>
		/// Turns the literal sequences backslash-r-backslash-n and backslash-n-backslash-r into a
		/// newline. PrepareForSave always writes backslash-r-backslash-n, so either form loads and
		/// is saved as the first.
		/// </summary>
		public static string PrepareForLoad(string s)
		{
			return s.Replace("\\r\\n", "\n").Replace("\\n\\r", "\n");
		}

		public static string PrepareForSave(string s)
		{
			return s.Replace("\n", "\\r\\n");
		}

		public static string PrepareForWeb(string s)
		{
			return s.Replace("\n", "<br>");
		}

		/// <summary>
		/// Writes both image indexes only when the new value differs; TreeNode must already be set.
		/// </summary>
		public MainForm.NodeImage TreeNodeImage
		{
			set
			{
				if (TreeNode.ImageIndex != (int)value)
					TreeNode.SelectedImageIndex = TreeNode.ImageIndex = (int)value;
			}
		}

		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}
		/// <summary>
		/// Alias for OldComment; NewComment is kept in a separate field.
		/// </summary>
		public string Comment
		{
			get { return OldComment; }
			set { OldComment = value; }
		}
		public int Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		/// <summary>
		/// key - lng + value - string
		/// </summary>
		public Hashtable Messages
		{
			get { return m_Messages; }
			set { m_Messages = value; }
		}
		
		public Hashtable Todo
		{
			get { return m_Todo; }
			set { m_Todo = value; }
		}
		public TreeNode TreeNode
		{
			get { return m_TreeNode; }
			set { m_TreeNode = value; }
		}
		public string NewComment
		{
			get { return m_NewComment; }
			set { m_NewComment = value; }
		}
		public string OldComment
		{
			get { return m_OldComment; }
			set { m_OldComment = value; }
		}
		public Hashtable Attributes
		{
			get { return m_Attributes; }
			set { m_Attributes = value; }
		}
	}
}
