/*
 * Narrows RecordCollection to DbString items. Each member casts its argument to the base record or
 * collection type and forwards the call to the base class, and the indexer casts stored records
 * back to DbString.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Connections;

namespace ProtectionStudio.MessageEditor.DbStrings
{
	public class DbStringCollection : RecordCollection
	{
		Type m_Type = typeof( DbString );

		public DbStringCollection()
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
				// Assigning any type other than DbString throws; assigning DbString again changes
				// nothing.
				if( value != m_Type )
					throw new NotImplementedException();
			}
		}

		public int Add( DbString str )
		{
			return base.Add( (DatabaseRecord)str );
		}

		public int Find(DbString str)
		{
			return base.Find((DatabaseRecord)str);
		}
		
		public void Remove(DbString str)
		{
			base.Remove((DatabaseRecord)str);
		}

		public void CopyFrom( DbStringCollection sc )
		{
			base.CopyFrom( (RecordCollection)sc );
		}

		public DbString this[int index]
		{
			get
			{
				return (DbString)base.Get( index );
			}
		}
	}
}
