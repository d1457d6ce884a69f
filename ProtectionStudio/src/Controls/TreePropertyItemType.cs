namespace ProtectionStudio.Controls
{
	/// <summary>
	/// Kind of row in the property tree; set by each TreePropertyItem class.
	/// </summary>
	public enum TreePropertyItemType
	{
		None,
		FolderItem,
		EditItem,
		ComboItem,
		DateTimeItem,
	}
}
