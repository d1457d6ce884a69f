using System;
using System.Collections.Generic;
using CommonLibrary.Gui.Controls;
using Interfaces.ProtectionSchema;
using ProtectionStudio;

namespace ProtectionStudio2.Utility
{
	/// <summary>
	/// Helpers the settings pages share to tie controls to schema fields and to check them.
	/// </summary>
	internal static class GuiManager
	{
		private static Dictionary<DayHourCtrl, Field.OnFieldValueChanged> m_DHMFields = new Dictionary<DayHourCtrl, Field.OnFieldValueChanged>();
		private static Dictionary<DayHourCtrl, EventHandler> m_DHMControls = new Dictionary<DayHourCtrl, EventHandler>();
		private static Dictionary<DayHourCtrl, UInt64Field> m_DHMAttached = new Dictionary<DayHourCtrl, UInt64Field>();

		/// <summary>
		/// Shows the minutes held by field in the control and writes the control's changes back.
		/// The format field tells how the limit was entered; the control keeps minutes, so it is
		/// left as it is.
		/// </summary>
		public static void AttachDHMControl(DayHourCtrl ctrl, UInt64Field field, StringField format)
		{
			if (!field.IsNull)
				ctrl.TotalTimePerMinutes = field.Value;
			Field.OnFieldValueChanged toCtrl = delegate(Field f) { if (!f.IsNull) ctrl.TotalTimePerMinutes = field.Value; };
			EventHandler toField = delegate(object s, EventArgs e) { if (field.IsNull || field.Value != ctrl.TotalTimePerMinutes) field.Value = ctrl.TotalTimePerMinutes; };
			field.FieldValueChanged += toCtrl;
			ctrl.TotalTimePerMinutesChanged += toField;
			m_DHMFields[ctrl] = toCtrl;
			m_DHMControls[ctrl] = toField;
			m_DHMAttached[ctrl] = field;
		}

		public static void DetachDHMControl(DayHourCtrl ctrl)
		{
			UInt64Field field;
			if (!m_DHMAttached.TryGetValue(ctrl, out field))
				return;
			field.FieldValueChanged -= m_DHMFields[ctrl];
			ctrl.TotalTimePerMinutesChanged -= m_DHMControls[ctrl];
			m_DHMFields.Remove(ctrl);
			m_DHMControls.Remove(ctrl);
			m_DHMAttached.Remove(ctrl);
		}

		/// <summary>
		/// Adds an "ErrorAPOElement" error for each element of the folder, and of its subfolders,
		/// whose control holds a value its field rejects.
		/// </summary>
		public static void ValidateAPO(List<ErrorInformation> errors, ElementFolder folder, PageType page)
		{
			if (folder == null)
				return;
			foreach (ElementFolder sub in folder.Folders)
				ValidateAPO(errors, sub, page);
			foreach (Element element in folder.Elements)
			{
				INode node = element.ElementNode;
				if (node != null && node.Validator != null && !node.Validator.IsValid)
					errors.Add(new ErrorInformation("ErrorAPOElement", Severity.Error, page, new string[] { element.Caption }));
			}
		}
	}
}
