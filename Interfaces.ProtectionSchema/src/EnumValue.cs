/*
 * Holds one named constant of an enum together with a display caption, which reads "??" until code
 * in this assembly sets it. Values compare by their constant alone. A proxy object is created on
 * first request and reused afterwards; its ToString returns the caption rather than the name.
 */
using System;

namespace Interfaces.ProtectionSchema
{
	public class EnumValue : IComparable<EnumValue>
	{
		#region Constructors

		internal EnumValue(string enumString, int enumConstant)
		{
			m_String = enumString;
			m_Constant = enumConstant;
		}

		#endregion Constructors

		#region Properties

		public string String
		{
			get { return m_String; }
		}

		public int Constant
		{
			get { return m_Constant; }
		}

        public string Caption
        {
            get { return m_Caption; }
            internal set { m_Caption = value; }
        }

		public EnumValueProxy Proxy
		{
			get
			{
				// Created on first access and cached, so repeated reads of Proxy return the same
				// object.
				if (m_Proxy == null)
					m_Proxy = new EnumValueProxy(this);
				return m_Proxy;
			}
		}

		#endregion Properties

		#region Overrides

		public override string ToString()
		{
			// A value named Low with constant 2 prints as "(Low=2)".
			return string.Format("({0}={1})", m_String, m_Constant);
		}

		#endregion Overrides

		#region IComparable<EnumValue> Members

		public int CompareTo(EnumValue other)
		{
		    // A null argument sorts after every value, because any value compared with null gives
		    // -1.
		    if (other == null)
		        return -1;
			return Constant.CompareTo(other.Constant);
		}

		#endregion

		#region Private fields

		private int m_Constant;
		private string m_String;
		private EnumValueProxy m_Proxy;
        /// <summary>
        /// Placeholder caption that stays in place until a caption is loaded for this value.
        /// </summary>
        private string m_Caption = "??";

		#endregion Private fields
	}

	/// <summary>
	/// Wraps an enum value; its ToString returns the caption of the enum value.
	/// </summary>
	public class EnumValueProxy
	{
		#region Constructors

		internal EnumValueProxy(EnumValue ev)
		{
			m_EnumValue = ev;
		}

		#endregion Constructors

		#region Overrides

		public override string ToString()
		{
			return m_EnumValue.Caption;
		}

		#endregion Overrides

		public EnumValue EnumValue
		{
			get { return m_EnumValue; }
		}

		private EnumValue m_EnumValue;
	}
}
