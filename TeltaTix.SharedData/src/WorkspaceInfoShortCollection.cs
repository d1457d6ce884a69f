/*
 * WorkspaceInfoShortCollection is a RecordCollection fixed to WorkspaceInfoShort items and is what
 * the static loaders in WorkspaceInfoShort fill and return. Its typed Add, Find, Remove and
 * indexer calls forward to the base class.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using DataAccessLayer.Connections;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Summary description for WorkspaceInfoShortCollection.
	/// </summary>
	public class WorkspaceInfoShortCollection : RecordCollection
	{
		private Type m_Type = typeof(WorkspaceInfoShort);

		public WorkspaceInfoShortCollection() : base()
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
				// Reassigning WorkspaceInfoShort is a no-op; any other type throws
				// NotImplementedException.
				if (value != m_Type)
				{
					throw new NotImplementedException();
				}
			}			
		}

		public int Add(WorkspaceInfoShort rec)
		{
			return base.Add(rec);
		}

		public int Find(WorkspaceInfoShort rec)
		{
			return base.Find(rec);
		}

		public void Remove(WorkspaceInfoShort rec)
		{
			base.Remove(rec);
		}
        
		public new WorkspaceInfoShort this[int index]
		{
			get
			{
				return (WorkspaceInfoShort)base.Get(index);
			}
		}                
	}
}
