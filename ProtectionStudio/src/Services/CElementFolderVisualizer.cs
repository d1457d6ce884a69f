/*
 * Builds tree items for schema nodes. InsertNode maps a ControlType to an edit, combo, date-time
 * or folder item, sets its icon and adds it under the parent folder in the wrapped
 * TreeListPropertyView. It then returns the item as an INode. A Line type gets an item that is not
 * added to the list, and any other type gets null.
 */
using Interfaces.ProtectionSchema;
using ProtectionStudio.Controls;

namespace ProtectionStudio.Services
{
    class CElementFolderVisualizer : IElementFolderVisualizer
    {
        private ProtectionStudio2.Controls.TreeListPropertyView m_list = null;
        public CElementFolderVisualizer(ProtectionStudio2.Controls.TreeListPropertyView ctrl)
        {
            m_list = ctrl;
        }
        #region IElementFolderVisualizer Members

        public INode InsertNode(INode parentNode, ControlType controlType)
        {
            // A parent that is not a TreePropertyItemFolder becomes null here and is passed to
            // AddItem as is.
            TreePropertyItemFolder parentFolder = parentNode as TreePropertyItemFolder;

            if (controlType == ControlType.Edit || controlType == ControlType.SaveDialog)
            {                
                // The constructor flag is true only for SaveDialog, so one edit item class serves
                // both control types.
                TreePropertyItemEdit item = new TreePropertyItemEdit(controlType == ControlType.SaveDialog);
                item.ImageIndex = 2;
                m_list.AddItem(parentFolder, item);
                return item;
            }
            else if (controlType == ControlType.Combo)
            {                
                // DropDownList lets the user pick only listed values, with no free-text entry.
                TreePropertyItemCombo item = new TreePropertyItemCombo(System.Windows.Forms.ComboBoxStyle.DropDownList);
                item.ImageIndex = 2;
                m_list.AddItem(parentFolder, item);
                return item;
            }
            else if (controlType == ControlType.DateTimePicker || controlType == ControlType.DateTimePicker_Extended)
            {
                System.Windows.Forms.DateTimePickerFormat format = System.Windows.Forms.DateTimePickerFormat.Short;
                string formatString = string.Empty;
                // Extended pickers show day, month and year with 24-hour time to the second; plain
                // pickers use the short date format.
                if (controlType == ControlType.DateTimePicker_Extended)
                {
                    format = System.Windows.Forms.DateTimePickerFormat.Custom;
                    formatString = "dd-MM-yyyy HH:mm:ss";
                }

                TreePropertyItemDateTime item = new TreePropertyItemDateTime(format, formatString);
                item.ImageIndex = 2;
                m_list.AddItem(parentFolder, item);
                return item;
            }
            else if (controlType == ControlType.Folder)
            {
                TreePropertyItemFolder item = new TreePropertyItemFolder();
                // Folders use image 0 when collapsed and 1 when expanded, while leaf items use
                // image 2.
                item.CollapseImageIndex = 0;
                item.ExpandImageIndex = 1;
                m_list.AddItem(parentFolder, item);
                return item;
            }
            else if (controlType == ControlType.Line)
            {
                // The item is returned without a call to AddItem, so it never appears in the list.
                return new TreePropertyItemBase(); 
            }

            // Callers get null for control types not handled above and must check for it.
            return null;
        }

        #endregion
    }
}
