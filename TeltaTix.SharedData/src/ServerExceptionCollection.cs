/*
 * Typed collection of ServerException records. Add, Find, Remove and the indexer pass straight to
 * RecordCollection with casts. Setting ObjectType to anything other than ServerException throws
 * NotImplementedException.
 */
using System;
using System.Collections.Generic;
using DataAccessLayer.Objects;
using DataAccessLayer.Filters;
using DataAccessLayer.Query;

namespace TeltaTix.SharedData
{
	[Serializable]
	public class ServerExceptionCollection : RecordCollection 
	{
		private Type m_Type = typeof(ServerException);
		public override Type ObjectType{get { return m_Type; } set { if(value != m_Type) throw new NotImplementedException(); }}

		public int Add(ServerException rec)
		{
			return base.Add(rec);
		}

		public int Find(ServerException rec)
		{
			return base.Find(rec);
		}

		public void Remove(ServerException rec)
		{
			base.Remove(rec);
		}

		public new ServerException this[int index]
		{
			get { return ((ServerException)(base.Get(index))); }
		}

	 }
}
