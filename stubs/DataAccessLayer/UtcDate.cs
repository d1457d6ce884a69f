// Stand-in for the maker's object-relational library: UTC date and date-time values that are
// null by default (stored as NULL).
using System;

namespace DataAccessLayer
{
	[Serializable]
	public struct UtcDateTime
	{
		DateTime m_Value;
		bool m_HasValue;

		internal UtcDateTime(DateTime utc)
		{
			m_Value = DateTime.SpecifyKind(utc, DateTimeKind.Utc);
			m_HasValue = true;
		}

		public static UtcDateTime Now { get { return new UtcDateTime(DateTime.UtcNow); } }

		public static UtcDateTime FromLocalTime(DateTime local) { return new UtcDateTime(local.ToUniversalTime()); }

		public bool IsNull { get { return !m_HasValue; } }

		internal DateTime Value { get { return m_Value; } }

		public override string ToString() { return m_HasValue ? m_Value.ToString() : string.Empty; }
	}

	[Serializable]
	public struct UtcDate
	{
		DateTime m_Value;
		bool m_HasValue;

		public static UtcDate Null { get { return new UtcDate(); } }

		public static UtcDate Now { get { return FromUtcTime(DateTime.UtcNow); } }

		public static UtcDate FromUtcTime(DateTime utc)
		{
			UtcDate d = new UtcDate();
			d.m_Value = DateTime.SpecifyKind(utc.Date, DateTimeKind.Utc);
			d.m_HasValue = true;
			return d;
		}

		public bool IsNotNull { get { return m_HasValue; } }

		public DateTime ToDateTime() { return m_Value; }

		public static bool operator <=(UtcDate a, UtcDate b) { return a.m_Value <= b.m_Value; }
		public static bool operator >=(UtcDate a, UtcDate b) { return a.m_Value >= b.m_Value; }
		public static TimeSpan operator -(UtcDate a, UtcDate b) { return a.m_Value - b.m_Value; }

		public override string ToString() { return m_HasValue ? m_Value.ToShortDateString() : string.Empty; }
	}
}
