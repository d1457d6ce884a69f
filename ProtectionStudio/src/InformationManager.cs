using System.Drawing;
using System.Windows.Forms;
using CommonLibrary;
using Interfaces.ProtectionStudio.Client;

namespace ProtectionStudio
{
	/// <summary>
	/// The message log the services write to: each message goes to the log with the id of the
	/// service or process that wrote it, and progress goes to PercentChange.
	/// </summary>
	public static class InformationManager
	{
		public static event OnPercentChange PercentChange;

		public static void AddMessage(string message, string id, Log.MessageCategory category)
		{
			Log.LogInfo(message, id, category);
		}

		/// <summary>
		/// Adds the resource text of key, formatted with args.
		/// </summary>
		public static void AddResourceMessage(string key, string id, Log.MessageCategory category, params object[] args)
		{
			AddMessage(string.Format(ResManager.GetString(key), args), id, category);
		}

		/// <summary>
		/// Adds a builder's one-way message: its type names the category (Information when it
		/// names none), and a message without a value adds nothing.
		/// </summary>
		public static void AddBuilderMessage(BuilderOneWayMessage msg, string id)
		{
			Log.MessageCategory category = Log.MessageCategory.Information;
			if (msg.MessageType != null && System.Enum.IsDefined(typeof(Log.MessageCategory), msg.MessageType))
				category = (Log.MessageCategory)System.Enum.Parse(typeof(Log.MessageCategory), msg.MessageType);
			if (msg.MessageValue != null)
				AddMessage(msg.MessageValue, id, category);
		}

		/// <summary>
		/// Shows the log's messages in the box, in their category's colour, until the form closes.
		/// </summary>
		internal static void ShowLog(Form form, RichTextBox box)
		{
			Log.OnLogDebugEvent show = null;
			show = delegate(Log.LogEventArgs arg)
			{
				if (box.InvokeRequired)
				{
					box.BeginInvoke(show, arg);
					return;
				}
				box.SelectionStart = box.TextLength;
				box.SelectionColor = Color.FromArgb((int)arg.MessageCategory);
				box.AppendText(arg.Message + "\n");
			};
			Log.NewLogEvent += show;
			form.FormClosed += delegate { Log.NewLogEvent -= show; };
		}

		public static void SetPercent(string id, int percent)
		{
			if (PercentChange != null)
				PercentChange(id, percent);
		}
	}
}
