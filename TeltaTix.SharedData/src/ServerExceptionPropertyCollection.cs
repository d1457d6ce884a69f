/*
 * ServerExceptionPropertyCollection is a serializable RecordCollection fixed to
 * ServerExceptionProperty items. Its typed Add, Find and Remove upcast each item to DatabaseRecord
 * before calling the base class, and the indexer casts back.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Metadata;
using DataAccessLayer.Connections;
using DataAccessLayer.Query;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Exception information collection
	/// </summary>
	[Serializable]
	public class ServerExceptionPropertyCollection : RecordCollection
	{
		private Type m_Type = typeof(ServerExceptionProperty);

		public ServerExceptionPropertyCollection() : base()
		{
		}

		public override Type ObjectType 
		{
			get
			{
				return m_Type;
			}
			set
			{
				// Setting the same type again does nothing; any other type throws
				// NotImplementedException.
				if (value != m_Type)
				{
					throw new NotImplementedException();
				}
			}			
		}

		public int Add(ServerExceptionProperty rec)
		{
			// The explicit cast selects the base overload that takes a DatabaseRecord, since this
			// class's own Add shares the name.
			return base.Add((DatabaseRecord)rec);
		}

		public int Find(ServerExceptionProperty rec)
		{
			return base.Find((DatabaseRecord)rec);
		}

		public void Remove(ServerExceptionProperty rec)
		{
			base.Remove((DatabaseRecord)rec);
		}

		public new ServerExceptionProperty this[int index]
		{
			get
			{
				return (ServerExceptionProperty)base.Get(index);
			}
		}		
	}
}
