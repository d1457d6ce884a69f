// Stand-in for the maker's CommonLibrary log (not in the first commit): messages go to the
// subscribers of NewLogEvent (the studio's windows) and, when no subscriber handles them, to
// standard error; Category sets how much is logged.
using System;

namespace CommonLibrary
{
	public static class Log
	{
		/// <summary>
		/// The value of each category is the ARGB colour its messages are shown in.
		/// </summary>
		public enum MessageCategory : int
		{
			Information = unchecked((int)0xFF000000),
			Warning = unchecked((int)0xFFB8860B),
			Error = unchecked((int)0xFFFF0000),
			Debug = unchecked((int)0xFF808080)
		}

		/// <summary>
		/// What is logged: nothing, errors, information and warnings too, or also debug messages.
		/// </summary>
		public enum LogCategory
		{
			None,
			Error,
			Information,
			Debug
		}

		public class LogEventArgs : EventArgs
		{
			public string Message;
			public string ProcessId;
			public MessageCategory MessageCategory;
			public bool Handled;
		}

		public delegate void OnLogDebugEvent(LogEventArgs arg);

		public static event OnLogDebugEvent NewLogEvent;

		private static LogCategory m_Category = LogCategory.Information;

		public static LogCategory Category
		{
			get { return m_Category; }
			set { m_Category = value; }
		}

		public static void LogInfo(string message, string processId, MessageCategory category)
		{
			LogCategory level = category == MessageCategory.Error ? LogCategory.Error :
				category == MessageCategory.Debug ? LogCategory.Debug : LogCategory.Information;
			if (level > m_Category)
				return;
			LogEventArgs arg = new LogEventArgs();
			arg.Message = message;
			arg.ProcessId = processId;
			arg.MessageCategory = category;
			OnLogDebugEvent handler = NewLogEvent;
			if (handler != null)
				handler(arg);
			if (!arg.Handled)
				Console.Error.WriteLine("{0} {1}: {2}", category, processId, message);
		}

		public static void LogError(string format, params object[] args)
		{
			LogInfo(string.Format(format, args), string.Empty, MessageCategory.Error);
		}

		public static void LogError(Exception ex, string format, params object[] args)
		{
			LogInfo(string.Format(format, args) + ": " + ex.Message, string.Empty, MessageCategory.Error);
		}

		public static void LogDebug(string format, params object[] args)
		{
			LogInfo(string.Format(format, args), string.Empty, MessageCategory.Debug);
		}
	}
}
