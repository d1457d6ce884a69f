// Stand-in for the maker's Interfaces.Common library (not in the first commit): the errors a
// server call returns to the client, with the message id the client tests.
using System;
using System.Runtime.Serialization;

namespace Interfaces.Common
{
	[Serializable]
	public class InternalException : ApplicationException
	{
		private Messages m_StringId;
		private object[] m_ErrorParameters;
		private string m_Type;

		public InternalException(Messages stringId, string message, params object[] errorParameters)
			: base(message)
		{
			m_StringId = stringId;
			m_ErrorParameters = errorParameters;
			m_Type = GetType().FullName;
		}

		public InternalException(InternalException inner)
			: base(inner.Message, inner)
		{
			m_StringId = inner.StringId;
			m_ErrorParameters = inner.ErrorParameters;
			m_Type = inner.Type;
		}

		public InternalException(Exception inner)
			: base(inner.Message, inner)
		{
			m_Type = inner.GetType().FullName;
		}

		protected InternalException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
			m_StringId = (Messages)info.GetInt32("StringId");
			m_ErrorParameters = (object[])info.GetValue("ErrorParameters", typeof(object[]));
			m_Type = info.GetString("Type");
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("StringId", (int)m_StringId);
			info.AddValue("ErrorParameters", m_ErrorParameters);
			info.AddValue("Type", m_Type);
		}

		public Messages StringId { get { return m_StringId; } }

		public object[] ErrorParameters { get { return m_ErrorParameters; } }

		/// <summary>
		/// Full name of the exception type first raised, kept when the error is wrapped again.
		/// </summary>
		public string Type { get { return m_Type; } }

		public virtual bool MailingNeeded { get { return true; } }
	}

	[Serializable]
	public class BusinessRuleException : InternalException
	{
		public BusinessRuleException(Messages stringId, string message, object[] errorParameters)
			: base(stringId, message, errorParameters) { }

		protected BusinessRuleException(SerializationInfo info, StreamingContext context)
			: base(info, context) { }
	}

	[Serializable]
	public class ServerStateException : InternalException
	{
		public ServerStateException(InternalException inner) : base(inner) { }

		protected ServerStateException(SerializationInfo info, StreamingContext context)
			: base(info, context) { }
	}
}
