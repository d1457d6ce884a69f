// Stand-in for the maker's object-relational library: a list of records of one type, with the
// records removed since it was read, saved together by Update.
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Xml;
using DataAccessLayer.Common;
using DataAccessLayer.Connections;
using DataAccessLayer.DataProviders;
using DataAccessLayer.Query;

namespace DataAccessLayer.Objects
{
	[Serializable]
	public abstract class RecordCollection : IEnumerable
	{
		ArrayList m_List = new ArrayList();
		ArrayList m_Removed = new ArrayList();
		[NonSerialized]
		IRecordsetDataProvider m_Provider;

		protected RecordCollection() { }

		protected RecordCollection(IRecordsetDataProvider provider)
		{
			m_Provider = provider;
		}

		public abstract Type ObjectType { get; set; }

		public IRecordsetDataProvider IRecordsetDataProvider
		{
			get { return m_Provider ?? Database.DefaultRecordsetDataProvider; }
			set { m_Provider = value; }
		}

		protected ArrayList InnerList { get { return m_List; } }

		public int Count { get { return m_List.Count; } }

		public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }

		public int Add(DatabaseRecord record) { return m_List.Add(record); }

		public int Find(DatabaseRecord record) { return m_List.IndexOf(record); }

		/// <summary>A stored record that is removed is deleted by the next Update.</summary>
		public void Remove(DatabaseRecord record)
		{
			m_List.Remove(record);
			if (record.CurrentState != RecordState.New)
				m_Removed.Add(record);
		}

		public DatabaseRecord Get(int index) { return (DatabaseRecord)m_List[index]; }

		public void CopyFrom(RecordCollection source)
		{
			m_List.Clear();
			m_List.AddRange(source.m_List);
		}

		public Array ToArray(Type type)
		{
			return m_List.ToArray(type.IsArray ? type.GetElementType() : type);
		}

		public ArrayList RemovedRecords { get { return m_Removed; } }

		/// <summary>The new and the changed records, which the next Update writes.</summary>
		public IEnumerable PendingRecords
		{
			get
			{
				ArrayList res = new ArrayList();
				foreach (DatabaseRecord r in m_List)
					if (r.CurrentState != RecordState.Unchanged)
						res.Add(r);
				return res;
			}
		}

		/// <summary>Forgets the removed records.</summary>
		public void Cleanup()
		{
			m_Removed.Clear();
		}

		/// <summary>The query that a runtime foreign key of a parent record names; null loads
		/// nothing.</summary>
		public virtual Group GetRuntimeForeignKeyQuery(string foreignKeyName) { return null; }

		public virtual void OnBeforeRecordLoad(DatabaseRecord record) { }
		public virtual void OnAfterRecordLoad(DatabaseRecord record) { }

		/// <summary>Reads every row of the table.</summary>
		public void Retrieve(IConnection conn)
		{
			DbConnection.Use(conn, delegate(DbConnection c) { Retrieve(c, null); });
		}

		internal void Retrieve(DbConnection c, Group where)
		{
			IRecordsetDataProvider.Retrieve(this, c, where);
		}

		public void RetrieveByQuery(IConnection conn, SqlQuery query)
		{
			DbConnection.Use(conn, delegate(DbConnection c) { RetrieveByQuery(c.ExecuteReader(query), c); });
		}

		/// <summary>Reads the rows of the reader, closes it, then reads each record's children.</summary>
		public void RetrieveByQuery(IDataReader reader, IConnection conn)
		{
			m_List.Clear();
			m_Removed.Clear();
			using (reader)
				while (reader.Read())
				{
					DatabaseRecord rec = (DatabaseRecord)Activator.CreateInstance(ObjectType, true);
					OnBeforeRecordLoad(rec);
					rec.Fill(reader);
					OnAfterRecordLoad(rec);
					m_List.Add(rec);
				}
			DbConnection.Use(conn, delegate(DbConnection c)
			{
				foreach (DatabaseRecord rec in m_List)
					rec.LoadChildren(c);
			});
		}

		/// <summary>Deletes the removed records, then inserts or updates the others.</summary>
		public void Update(IConnection conn)
		{
			DbConnection.Use(conn, delegate(DbConnection c)
			{
				foreach (DatabaseRecord rec in m_Removed)
					rec.Delete(c);
				m_Removed.Clear();
				foreach (DatabaseRecord rec in m_List)
					rec.Save(c);
			});
		}

		public void WriteAsXml(XmlWriter w)
		{
			WriteXml(w, false);
		}

		internal void WriteXml(XmlWriter w, bool publicOnly)
		{
			foreach (DatabaseRecord rec in m_List)
				rec.WriteXml(w, rec.GetType().Name, publicOnly);
		}

		public string ToPublicXml(string elementName)
		{
			using (StringWriter sw = new StringWriter())
			{
				XmlTextWriter w = new XmlTextWriter(sw);
				w.WriteStartElement(elementName);
				WriteXml(w, true);
				w.WriteEndElement();
				w.Close();
				return sw.ToString();
			}
		}

		/// <summary>Reads the records under the node, one per child element.</summary>
		public void ReadFromXml(XmlNode node)
		{
			m_List.Clear();
			if (node == null)
				return;
			foreach (XmlNode n in node.ChildNodes)
			{
				if (n.NodeType != XmlNodeType.Element)
					continue;
				DatabaseRecord rec = (DatabaseRecord)Activator.CreateInstance(ObjectType, true);
				rec.ReadFromXml(n);
				m_List.Add(rec);
			}
		}
	}
}
