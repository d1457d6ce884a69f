using System;
using System.Windows.Forms;
using System.Xml;

namespace ProtectionStudio.MessageEditor
{
    public class Language
    {
        private string m_CompactName;
        private int m_Id;
        private string m_EnglishName;
        private string m_Name;
        private int m_CharSet;
        private bool m_Valid;
        private TreeNode m_TreeNode;
        private int m_TodoMessageCounter = 0;

        public Language(XmlNode node)
        {
            // Id, EnglishName, Name and CharSet are required: if any is missing, SelectSingleNode
            // returns null and reading InnerText throws.
            CompactName      = node.Name;
            // Drops the first two characters and parses the rest as hex, so "0x0407" becomes
            // "0407", which is 1031.
            Id          = Convert.ToInt32(node.SelectSingleNode("Id").InnerText.Substring(2), 16);
            EnglishName = node.SelectSingleNode("EnglishName").InnerText;
            Name        = node.SelectSingleNode("Name").InnerText;
            CharSet     = Convert.ToInt32(node.SelectSingleNode("CharSet").InnerText);
            // A missing Valid element means false. Convert.ToBoolean accepts "true" or "false" in
            // any case and throws on other text.
            if( node.SelectSingleNode("Valid") != null )
                Valid       = Convert.ToBoolean(node.SelectSingleNode("Valid").InnerText);
            else
                Valid       = false;
        }

        /// <summary>
        /// Leaves every field at its default. The caller fills the properties.
        /// </summary>
        public Language()
        {
        }


        public string CompactName
        {
            get { return m_CompactName; }
            set { m_CompactName = value; }
        }


        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        

        public string EnglishName
        {
            get { return m_EnglishName; }
            set { m_EnglishName = value; }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int CharSet
        {
            get { return m_CharSet; }
            set { m_CharSet = value; }
        }

        public bool Valid
        {
            get { return m_Valid; }
            set { m_Valid = value; }
        }

        public TreeNode TreeNode
        {
            get { return m_TreeNode; }
            set { m_TreeNode = value; }
        }

        public int TodoMessageCounter
        {
            get { return m_TodoMessageCounter; }
            set { m_TodoMessageCounter = value; }
        }

        /// <summary>
        /// Both image indexes are set, so the icon does not change when the node is selected. The
        /// assignment is skipped when the index already matches, which avoids a redraw.
        /// </summary>
        public void RefreshIcon()
        {
            // TreeNode must be set before this is called.
            int imageIndex = m_TodoMessageCounter == 0 ? (int)MainForm.NodeImage.Language : (int)MainForm.NodeImage.TodoLanguage;
            if( TreeNode.ImageIndex != imageIndex ) 
                TreeNode.SelectedImageIndex = TreeNode.ImageIndex = imageIndex;
        }

        public void RefreshNodeText()
        {
            TreeNode.Text = string.Format("{0} ({1})", EnglishName, TodoMessageCounter);
        }


        /// <summary>
        /// "de-AT" becomes "DE-AT" and then "L_DE_AT". The name must not be null.
        /// </summary>
        public static string GetCompactName(string name)
        {
            return "L_" + name.ToUpper().Replace("-", "_");
        }

        /// <summary>
        /// Reverses GetCompactName by dropping the two-character prefix and restoring hyphens:
        /// "L_DE_AT" gives "DE-AT", and culture lookup ignores case, so the result is 3079. A name
        /// that is not a known culture throws.
        /// </summary>
        public static int GetId(string compactName)
        {
            System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo(compactName.Substring(2).Replace("_", "-"));
            return cultureInfo.LCID;
        }



    }
}
