/*
 * Declares the contracts between the schema model and its hosts: load and save notifications,
 * field lookup by path, the dirty flag kept across pseudo transactions, tree rows built by a
 * visualizer, and enum and localization conversions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using CommonLibrary.Gui;

namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// Told of problems while a project is loaded or saved; returning false aborts the operation.
	/// </summary>
	public interface IProcessNotifier
	{
		bool MissingMandatoryFieldValue(Field field);
		bool InvalidValueForFieldSpecified(Field field, object value, FailedConstraint constraint);
		bool TooManyElementsInArray(ArrayField field, FieldCollection excess);
		bool TooFewElementsInArray(ArrayField field);
		bool InvalidComplexFieldFormat(ComplexField field, XmlNode node);
		bool InvalidXmlFieldFound(XmlNode node);
		bool OnMandatoryFieldWasNotFound(Field field);
	}

	public interface IFieldSelector
	{
		Field GetSimpleField(string path);
	}

	public interface IDirtyFlagNotifier
	{
		/// <summary>
		/// ElementFolderWrapper reads this flag when a pseudo transaction begins and writes the
		/// saved value back on rollback.
		/// </summary>
		bool DirtyFlag { get; set; }
	}

	/// <summary>
	/// A row made by an IElementFolderVisualizer for a folder or element.
	/// </summary>
	public interface INode
	{
		string Caption { set; }
		string Description { set; }
		ElementFlags Flags { set; }
		object UniqueName { set; }
		Control Control { get; }
		BindingEx Validator { get; set; }
		Field Field { set; }
	}

	public interface IElementFolderVisualizer
	{
		/// <summary>
		/// ElementFolder passes null as the parent for its top folder node, and the returned node
		/// as the parent for its children, so implementations must accept a null parent.
		/// </summary>
		INode InsertNode(INode parentNode, ControlType controlType);
	}

	public interface IEnumConvertor
	{
		Dictionary<string, EnumValue> StringToObjectMap { get; }
		Dictionary<int, EnumValue> IndexToObjectMap { get; }
	}

	public interface ICustomLocalizationSource
	{
		object ConvertFieldValueToControlValue(UInt32 fieldValue);
		UInt32 ConvertControlValueToFieldValue(object controlValue);
	}

	public interface ILocalizerImpl
	{
		string LoadText(XmlNode node, string name);
		string LoadText(XmlNode node);
		string GetString(string tag);
	}
}
