using System;

namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// Display hints for an element, named in the schema overrides file (Project.LoadSchemaOverrides).
	/// </summary>
	[Flags]
	public enum ElementFlags
	{
		None = 0,
		Date = 1,
		DateTime = 2,
		Hexadecimal = 4
	}

	/// <summary>
	/// The kind of control a visualizer inserts for a folder or element.
	/// </summary>
	public enum ControlType
	{
		Hidden,
		Folder,
		Line,
		Edit,
		EditHex,
		Combo,
		DropListCombo,
		DatePicker,
		DateTimePicker,
		DateTimePicker_Extended,
		SaveDialog
	}

	[Flags]
	public enum SerializationFlags
	{
		None = 0,
		OnlyBuilderVisibleFields = 1
	}

	/// <summary>
	/// Get returns null for a missing field, Read throws, Create makes it.
	/// </summary>
	public enum ProcessFieldOptions
	{
		Get,
		Read,
		Create
	}

	/// <summary>
	/// How a type or field of a later schema joins the earlier one (the "Merge" attribute).
	/// </summary>
	public enum MergeType
	{
		Default,
		Add,
		Remove
	}

	/// <summary>
	/// The first constraint a value breaks, or None.
	/// </summary>
	public enum FailedConstraint
	{
		None,
		MinimumValue,
		MaximumValue,
		AllowedSet
	}
}
