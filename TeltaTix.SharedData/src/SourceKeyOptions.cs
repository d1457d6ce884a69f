/*
 * A serializable set of options for a source key: lifetime and execution time as TimeSpans, a run
 * count, feature mask, user-defined field and hardware binding level, with no checks on any value.
 */
using System;

namespace TeltaTix.SharedData
{
	[Serializable()]
	public class SourceKeyOptions
	{
		private string m_SourceKey;
		private TimeSpan m_Lifetime, m_ExecutionTime;
		private int m_RunCount, m_FeatureMask, m_UserDefinedField;
		private HardwareBindingLevel m_Threshold;

		public string SourceKey
		{
			get {return m_SourceKey;}
			set {m_SourceKey = value;}
		}
		
		public TimeSpan Lifetime
		{
			get {return m_Lifetime;}
			set {m_Lifetime = value;}
		}

		public TimeSpan ExecutionTime
		{
			get {return m_ExecutionTime;}
			set {m_ExecutionTime = value;}
		}
		
		public int RunCount
		{
			get {return m_RunCount;}
			set {m_RunCount = value;}
		}
		
		public int FeatureMask
		{
			get {return m_FeatureMask;}
			set {m_FeatureMask = value;}
		}
		
		public int UserDefinedField
		{
			get {return m_UserDefinedField;}
			set {m_UserDefinedField = value;}
		}

		/// <summary>
		/// Backed by the field m_Threshold; only the name differs, and no conversion takes place.
		/// </summary>
		public HardwareBindingLevel HardwareBindingLevel
		{
			get {return m_Threshold;}
			set {m_Threshold = value;}
		}
	}
}
