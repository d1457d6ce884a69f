using System;
using DataAccessLayer.Objects;

namespace ProtectionStudio.MessageEditor.DbStrings
{
	/// <summary>
	/// Collection of TranslatedStringFull records.
	/// </summary>
	public class TranslatedStringFullCollection : RecordCollection
	{
		/// <summary>
		/// The collection is bound to this one record type; ObjectType cannot be switched to any
		/// other.
		/// </summary>
		private Type m_Type = typeof(TranslatedStringFull);

		/// <summary>
		/// Get and Set the collection type
		/// </summary>
		public override System.Type ObjectType 
		{
			get
			{
				return this.m_Type;
			}
			set
			{
				// Assigning the same type is a no-op; any other type throws
				// NotImplementedException.
				if (value != this.m_Type)
				{
					throw new NotImplementedException();
				}
			}
		}

		/// <summary>
		/// Adds a new TranslatedStringFull to the collection
		/// </summary>
		public int Add(TranslatedStringFull tstr)
		{
			return base.Add(tstr);
		}

		/// <summary>
		/// Finds a specific TranslatedStringFull or return -1 if not present in
		/// the collection
		/// </summary>
		public int Find(TranslatedStringFull tstr)
		{
			return base.Find(tstr);
		}

		/// <summary>
		/// Removes a specific TranslatedStringFull from the collection
		/// </summary>
		public void Remove(TranslatedStringFull tstr)
		{
			base.Remove (tstr);
		}

		/// <summary>
		/// Copies the contents from another collection
		/// </summary>
		public void CopyFrom(TranslatedStringFullCollection tsc)
		{
			base.CopyFrom(tsc);
		}

		/// <summary>
		/// Get a specific object
		/// </summary>
		public TranslatedStringFull this[int index]
		{
			get
			{
				// Items are stored untyped in the base collection and cast back to
				// TranslatedStringFull here.
				return (TranslatedStringFull)(base.Get(index));
			}
		}
	}
}
