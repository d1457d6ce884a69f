namespace CommonLibrary.Gui
{
	/// <summary>
	/// A value that may be missing, for reference and value types alike.
	/// </summary>
	public class NullableRef<T>
	{
		private readonly T m_Value;
		private readonly bool m_HasValue;

		public NullableRef()
		{
		}

		public NullableRef(T value)
		{
			m_Value = value;
			m_HasValue = true;
		}

		public bool HasValue
		{
			get { return m_HasValue; }
		}

		public T Value
		{
			get { return m_Value; }
		}
	}
}
