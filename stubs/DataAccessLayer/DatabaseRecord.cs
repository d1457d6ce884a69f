// Stand-in for the maker's object-relational library: a record is one row of the table that its
// TableName names, with its child collections (ForeignKey) and linked records (LinkedRecord).
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Xml;
using DataAccessLayer.Common;
using DataAccessLayer.Connections;
using DataAccessLayer.DataProviders;
using DataAccessLayer.Query;

namespace DataAccessLayer.Objects
{
	public enum RecordState
	{
		New,
		Unchanged,
		Modified,
		Deleted
	}

	[Serializable]
	public class DatabaseRecord
	{
		protected int m_Id;
		RecordState m_State = RecordState.New;
		object[] m_Snapshot;
		// Keys of linked records whose column no property holds.
		Hashtable m_Links = new Hashtable();
		[NonSerialized]
		IRecordDataProvider m_Provider;

		public DatabaseRecord()
		{
			foreach (Child ch in Map.Children)
				if (ch.Linked && ch.Property.CanWrite && ch.Property.GetValue(this, null) == null)
					ch.Property.SetValue(this, Activator.CreateInstance(ch.Property.PropertyType, true), null);
		}

		/// <summary>Loads the row with this key, then its children and linked records.</summary>
		public DatabaseRecord(int id, IConnection conn)
			: this()
		{
			DbConnection.Use(conn, delegate(DbConnection c)
			{
				if (!Load(id, c))
					throw new ArgumentException(string.Format("No row {0} in {1}", id, Map.Table));
			});
		}

		internal Mapper Map { get { return Mapper.Get(GetType()); } }

		public int RecordId { get { return m_Id; } }

		public RecordState CurrentState
		{
			get
			{
				if (m_State == RecordState.Unchanged && m_Snapshot != null)
				{
					object[] now = Values();
					for (int i = 0; i < now.Length; i++)
						if (!Equals(now[i], m_Snapshot[i]))
							return RecordState.Modified;
				}
				return m_State;
			}
		}

		public IRecordDataProvider IRecordDataProvider
		{
			get { return m_Provider ?? Database.DefaultRecordDataProvider; }
			set { m_Provider = value; }
		}

		public IEnumerable LinkedRecords { get { return ChildValues(true); } }

		public IEnumerable Recordsets { get { return ChildValues(false); } }

		ArrayList ChildValues(bool linked)
		{
			ArrayList res = new ArrayList();
			foreach (Child ch in Map.Children)
			{
				object v = ch.Property.GetValue(this, null);
				if (ch.Linked == linked && v != null)
					res.Add(v);
			}
			return res;
		}

		object[] Values()
		{
			ArrayList cols = Map.Columns;
			object[] res = new object[cols.Count];
			for (int i = 0; i < cols.Count; i++)
				res[i] = ((Column)cols[i]).Property.GetValue(this, null);
			return res;
		}

		protected virtual void ValidateObjectState() { }
		protected virtual void OnBeforeInsert() { }
		protected virtual void OnBeforeUpdate() { }
		protected virtual void OnBeforeDelete() { }

		/// <summary>Runs the action with the state set to loaded, so that setters which check new
		/// records do not reject stored values, then restores the state.</summary>
		void AsLoaded(Action action)
		{
			RecordState old = m_State;
			m_State = RecordState.Unchanged;
			try { action(); }
			finally { m_State = old; }
		}

		internal void Loaded()
		{
			m_State = RecordState.Unchanged;
			m_Snapshot = Values();
		}

		internal bool Load(int id, DbConnection c)
		{
			Mapper map = Map;
			using (IDataReader r = c.ExecuteReader(new TableQuery("SELECT *", map.Table, Group.And(Criteria.Equals(map.Key.Name, id)))))
			{
				if (!r.Read())
					return false;
				Fill(r);
			}
			LoadChildren(c);
			return true;
		}

		/// <summary>Sets the columns that the current row of the reader holds.</summary>
		internal void Fill(IDataReader r)
		{
			AsLoaded(delegate
			{
				for (int i = 0; i < r.FieldCount; i++)
				{
					Column c = Map.Find(r.GetName(i));
					if (c != null)
						c.Property.SetValue(this, Mapper.FromDb(c, r.GetValue(i)), null);
					else if (!r.IsDBNull(i))
						foreach (Child ch in Map.Children)
							if (ch.Linked && string.Compare(ch.Name, r.GetName(i), true, CultureInfo.InvariantCulture) == 0)
								m_Links[ch.Name] = Convert.ToInt32(r.GetValue(i));
				}
			});
			Loaded();
		}

		internal void LoadChildren(DbConnection c)
		{
			foreach (Child ch in Map.Children)
			{
				object v = ch.Property.GetValue(this, null);
				if (ch.Linked)
				{
					object key = GetLink(ch.Name);
					if (key == null || !ch.Property.CanWrite)
						continue;
					DatabaseRecord rec = (DatabaseRecord)Activator.CreateInstance(ch.Property.PropertyType, true);
					if (rec.Load(Convert.ToInt32(key), c))
						ch.Property.SetValue(this, rec, null);
					continue;
				}
				RecordCollection col = (RecordCollection)v;
				if (col == null)
					ch.Property.SetValue(this, col = (RecordCollection)Activator.CreateInstance(ch.Property.PropertyType, true), null);
				Group where = ch.Runtime ? col.GetRuntimeForeignKeyQuery(ch.Name) : Group.And(Criteria.Equals(ch.Name, m_Id));
				if (where != null)
					col.Retrieve(c, where);
			}
		}

		object GetLink(string column)
		{
			Column c = Map.Find(column);
			return c != null ? c.Property.GetValue(this, null) : m_Links[column];
		}

		internal void SetLink(string column, int id)
		{
			Column c = Map.Find(column);
			if (c != null)
				c.Property.SetValue(this, id, null);
			else
				m_Links[column] = id;
		}

		internal IEnumerable Links { get { return m_Links; } }

		/// <summary>Inserts a new record or updates a changed one, after its linked records and
		/// before its children.</summary>
		internal void Save(DbConnection c)
		{
			bool isNew = m_State == RecordState.New;
			if (isNew)
				OnBeforeInsert();
			else
				OnBeforeUpdate();
			foreach (Child ch in Map.Children)
			{
				DatabaseRecord rec = ch.Property.GetValue(this, null) as DatabaseRecord;
				if (ch.Linked && rec != null)
				{
					rec.Save(c);
					SetLink(ch.Name, rec.RecordId);
				}
			}
			if (isNew || CurrentState == RecordState.Modified)
			{
				ValidateObjectState();
				if (isNew)
					IRecordDataProvider.Insert(this, c);
				else
					IRecordDataProvider.Update(this, c);
				Loaded();
			}
			foreach (Child ch in Map.Children)
			{
				RecordCollection col = ch.Property.GetValue(this, null) as RecordCollection;
				if (ch.Linked || col == null)
					continue;
				if (!ch.Runtime)
					foreach (DatabaseRecord rec in col)
						rec.SetLink(ch.Name, m_Id);
				col.Update(c);
			}
		}

		internal void Delete(DbConnection c)
		{
			OnBeforeDelete();
			IRecordDataProvider.Delete(this, c);
			m_State = RecordState.Deleted;
		}

		/// <summary>A new record with the same values, linked records and children (copied too), and
		/// the same data providers; its key is left unset.</summary>
		public DatabaseRecord Copy()
		{
			DatabaseRecord r = (DatabaseRecord)Activator.CreateInstance(GetType(), true);
			r.m_Provider = m_Provider;
			r.AsLoaded(delegate
			{
				foreach (Column c in Map.Columns)
					if (c != Map.Key)
						c.Property.SetValue(r, c.Property.GetValue(this, null), null);
				foreach (Child ch in Map.Children)
				{
					object v = ch.Property.GetValue(this, null);
					if (v == null || !ch.Property.CanWrite)
						continue;
					if (ch.Linked)
					{
						ch.Property.SetValue(r, ((DatabaseRecord)v).Copy(), null);
						continue;
					}
					RecordCollection src = (RecordCollection)v;
					RecordCollection dst = (RecordCollection)Activator.CreateInstance(v.GetType(), true);
					dst.IRecordsetDataProvider = src.IRecordsetDataProvider;
					foreach (DatabaseRecord rec in src)
						dst.Add(rec.Copy());
					ch.Property.SetValue(r, dst, null);
				}
			});
			return r;
		}

		/// <summary>Writes an element named after the class, with one element per column and per
		/// child.</summary>
		public void WriteAsXml(XmlWriter w)
		{
			WriteXml(w, GetType().Name, false);
		}

		/// <summary>As WriteAsXml, under the given name and without the NoPublic members.</summary>
		public string ToPublicXml(string elementName)
		{
			using (StringWriter sw = new StringWriter())
			{
				XmlTextWriter w = new XmlTextWriter(sw);
				WriteXml(w, elementName, true);
				w.Close();
				return sw.ToString();
			}
		}

		internal void WriteXml(XmlWriter w, string name, bool publicOnly)
		{
			w.WriteStartElement(name);
			foreach (Column c in Map.Columns)
			{
				string s = Mapper.ToXml(c.Property.GetValue(this, null));
				if (s != null && (publicOnly ? c.Public : c.Xml))
					w.WriteElementString(c.Property.Name, s);
			}
			foreach (Child ch in Map.Children)
			{
				object v = ch.Property.GetValue(this, null);
				if (v == null || !(publicOnly ? ch.Public : ch.Xml))
					continue;
				w.WriteStartElement(ch.Property.Name);
				if (ch.Linked)
					((DatabaseRecord)v).WriteXml(w, v.GetType().Name, publicOnly);
				else
					((RecordCollection)v).WriteXml(w, publicOnly);
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

		/// <summary>Reads the element that WriteAsXml writes.</summary>
		public void ReadFromXml(XmlNode node)
		{
			AsLoaded(delegate
			{
				foreach (XmlNode n in node.ChildNodes)
				{
					if (n.NodeType != XmlNodeType.Element)
						continue;
					foreach (Column c in Map.Columns)
						if (c.Xml && c.Property.Name == n.Name)
							c.Property.SetValue(this, Mapper.FromXml(n.InnerText, c.Property.PropertyType), null);
					foreach (Child ch in Map.Children)
					{
						if (!ch.Xml || ch.Property.Name != n.Name)
							continue;
						object v = ch.Property.GetValue(this, null) ?? Activator.CreateInstance(ch.Property.PropertyType, true);
						if (ch.Linked)
							((DatabaseRecord)v).ReadFromXml(n.FirstChild);
						else
							((RecordCollection)v).ReadFromXml(n);
						if (ch.Property.CanWrite)
							ch.Property.SetValue(this, v, null);
					}
				}
			});
		}
	}

	/// <summary>A record of a replicated table: a row version time and a row guid.</summary>
	[Serializable]
	public class ReplicatedDatabaseRecord : DatabaseRecord
	{
		UtcDateTime m_Timestamp;
		Guid m_RGuid = Guid.NewGuid();

		public ReplicatedDatabaseRecord() { }

		public ReplicatedDatabaseRecord(int id, IConnection conn)
			: base(id, conn)
		{
		}

		public virtual UtcDateTime Timestamp
		{
			get { return m_Timestamp; }
			set { m_Timestamp = value; }
		}

		public virtual Guid RGuid
		{
			get { return m_RGuid; }
			set { m_RGuid = value; }
		}
	}
}
