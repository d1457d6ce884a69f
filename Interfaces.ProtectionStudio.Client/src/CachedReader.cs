using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;

namespace Interfaces.ProtectionStudio.Client
{
	/// <summary>
	/// This is a serializable implementation of the IDataReader of ADO.Net.
	/// This implementation will load all the data of an ADO.Net data reader
	/// into memory, and the IDataReader implementation will use this dataset
	/// to provide the data to the rest of the ADO.Net framework.
	/// WARNING : to be used only in SMALL data sets.  All data will be loaded
	/// into memory !
	/// </summary>
	[Serializable]
	public class CachedReader : IDataReader
	{
		#region Subclasses / Constructor
		/// <summary>
		/// Holds one result set. Rows are stored as ArrayLists in Values, and CurrentRow starts at
		/// -1 so the first Read moves to row 0.
		/// </summary>
		[Serializable]
		// *********************************************************************
		/// <summary>
		/// This class contains information about a table.  The field count,
		/// the number of rows updated/inserted by the query, the field names,
		/// and the data inside the table.
		/// The informtion is stored non-copyied because the data read from
		/// the database will not be referenced from anywhere else.
		/// </summary>
		// *********************************************************************
		private class Result
		{
			public int FieldCount;
			public int RecordsAffected;
			public List<string> Names = new List<string>();
			public int CurrentRow = -1;
			public List<object> Values = new List<object>();
		}

		// *********************************************************************
		/// <summary>
		/// A data reader has one or more resultsets.  We store this information
		/// in a sequence of results.  We have the complete information in memory
		/// for this reader.
		/// </summary>
		// *********************************************************************
		private int m_CurrentResult = 0;
		/// <summary>
		/// Holds Result items, one for each result set of the source, in source order. The reader
		/// starts on index 0, so the first set is current without calling NextResult.
		/// </summary>
		private ArrayList m_Results = new ArrayList();

		// *********************************************************************
		/// <summary>
		/// Here is the constructor, where we build the internal data of the
		/// object.  This class will not hold a reference to the original reader.
		/// </summary>
		/// <param name="source">The reader where the data was read from</param>
		// *********************************************************************
		public CachedReader(IDataReader source)
		{
			// Build a data structure that contains all the data of the
			// data reader.
			BuildCache(source);
		}
		#endregion
		#region Cache

		// *********************************************************************
		/// <summary>
		/// Gets the currently executed result set.  A result set is a table
		/// returned by a command reference by a reader.
		/// </summary>
		/// <value>The result object.</value>
		// *********************************************************************
		private Result CurrentResult
		{
			get
			{
				// Throws once NextResult has moved past the last set.
				return (Result)m_Results[m_CurrentResult];
			}
		}

		// *********************************************************************
		/// <summary>
		/// Reads every bytes of the data reader and stores it inside the
		/// internal results structure.  All access to the database data is done
		/// here.
		/// </summary>
		/// <param name="source"></param>
		// *********************************************************************
		private void BuildCache(IDataReader source)
		{
			// A do-while loop, so the first result set is always captured, even one with no fields
			// or rows. The source must be positioned before its first result and must not be
			// closed.
			Result res;
			do
			{
				// Create a result strcuture for this step of execution plan.
				res = new Result();
				res.FieldCount = source.FieldCount;
				res.RecordsAffected = source.RecordsAffected;

				// Get the field names
				for (int i = 0; i < res.FieldCount; i++)
					res.Names.Add(source.GetName(i));

				// Get Rows of the result set
				while(source.Read())
				{
					// Each row copies the values by field index. The source reader is not kept
					// after the constructor.
					ArrayList arrayItem = new ArrayList();
					for (int i = 0; i < res.FieldCount; i++)
						arrayItem.Add(source.GetValue(i));
					res.Values.Add(arrayItem);
				}

				// Save this result, and continue reading for next result sets.
				m_Results.Add(res);
			}
			while (source.NextResult());
		}
		#endregion

		#region IDataRecord Members

		// *********************************************************************
		/// <summary>
		/// These metadata accessors are not supported because they do not make
		/// sense here.
		/// </summary>
		/// <param name="i"></param>
		// *********************************************************************
		public Type GetFieldType(int i)
		{
			throw new NotImplementedException();
		}
		public string GetDataTypeName(int i)
		{
			throw new NotImplementedException();
		}

		// *********************************************************************
		/// <summary>
		/// Gets the name of the given field index.
		/// </summary>
		/// <param name="i">the index of the field</param>
		/// <returns>the name of the given field</returns>
		// *********************************************************************
		public string GetName(int i)
		{
			return CurrentResult.Names[i];
		}

		// *********************************************************************
		/// <summary>
		/// Gets the index of a field given its name
		/// </summary>
		/// <param name="name">the name of the field to find</param>
		/// <returns>the index of the field, of -1 if not found</returns>
		// *********************************************************************
		public int GetOrdinal(string name)
		{
			// Matching is exact and case-sensitive. The first duplicate name wins. Returns -1 when
			// the name is absent.
			return CurrentResult.Names.IndexOf(name);
		}

		// *********************************************************************
		/// <summary>
		/// Nested data readers are not supported.
		/// </summary>
		/// <param name="i">the field index</param>
		// *********************************************************************
		public IDataReader GetData(int i)
		{
			throw new NotImplementedException();
		}

		// *********************************************************************
		/// <summary>
		/// Indicates that a value is a database null, i.e. not know
		/// </summary>
		/// <param name="i">the field index</param>
		/// <returns>true if the value is a DBNull.Value</returns>
		// *********************************************************************
		public bool IsDBNull(int i)
		{
			// DBNull.Value is a singleton, so reference equality is enough.
			return GetValue(i) == DBNull.Value;
		}

		// *********************************************************************
		/// <summary>
		/// Indexer uses by .Net to retreive a field from the internal data
		/// using an index
		/// </summary>
		/// <param name="i">the index</param>
		/// <returns>the value of the field ad this index</returns>
		// *********************************************************************
		public object this[int i]
		{
			get { return GetValue(i); }
		}

		// *********************************************************************
		/// <summary>
		/// Indexer uses by .Net to retreive a field from the internal data
		/// using a field name
		/// </summary>
		/// <param name="name">the name</param>
		/// <returns>the value of the field ad the name</returns>
		// *********************************************************************
		public object this[string name]
		{
			// An unknown name gives index -1, and GetValue then throws.
			get { return GetValue(GetOrdinal(name)); }
		}
		#endregion
		#region IDataReader Members

		// *********************************************************************
		/// <summary>
		/// Close has no effect on a cached reader.
		/// </summary>
		// *********************************************************************
		public void Close()
		{
		}

		// *********************************************************************
		/// <summary>
		/// Moves to the next result set, ie the next table acquired by the
		/// command.
		/// </summary>
		/// <returns>true if there is a next result set</returns>
		// *********************************************************************
		public bool NextResult()
		{
			// The index keeps rising even past the end, so every later access to CurrentResult
			// throws.
			m_CurrentResult++;
			return m_CurrentResult < m_Results.Count;
		}

		// *********************************************************************
		/// <summary>
		/// Dispose of this instance.  Nothing to free.
		/// </summary>
		// *********************************************************************
		public void Dispose()
		{
		}

		// *********************************************************************
		/// <summary>
		/// These accessors do not do anything valid.
		/// </summary>
		// *********************************************************************
		public int Depth
		{
			get { throw new NotImplementedException(); }
		}
		
		// *********************************************************************
		/// <summary>
		/// Moves to next row, it the correct result set being acquired
		/// </summary>
		/// <returns>true if there is a next row</returns>
		// *********************************************************************
		public bool Read()
		{
			// Example: with 2 rows, CurrentRow goes from -1 to 0, 1 and 2. Read returns true,
			// true, then false.
			CurrentResult.CurrentRow++;
			return CurrentResult.CurrentRow < CurrentResult.Values.Count;
		}

		// *********************************************************************
		/// <summary>
		/// returns the count of fields in the current result
		/// </summary>
		// *********************************************************************
		public int FieldCount
		{
			get { return CurrentResult.FieldCount; }
		}

		public int RecordsAffected
		{
			get { return CurrentResult.RecordsAffected; }
		}

		public bool IsClosed
		{
			get { return false; }
		}

		public DataTable GetSchemaTable()
		{
			throw new NotImplementedException();
		}
		#endregion

		#region IDataRecord Members
		public long GetBytes(int i, long fieldOffset, byte[] buffer, int bufferoffset, int length)
		{
			throw new NotImplementedException();
		}
		public long GetChars(int i, long fieldoffset, char[] buffer, int bufferoffset, int length)
		{
			throw new NotImplementedException();
		}

		public bool GetBoolean(int i)
		{
			return Convert.ToBoolean(GetValue(i));
		}
		public byte GetByte(int i)
		{
			return Convert.ToByte(GetValue(i));
		}
		public char GetChar(int i)
		{
			return Convert.ToChar(GetValue(i));
		}
		public Guid GetGuid(int i)
		{
			// This is an unboxing cast, so the stored value must already be a Guid. A DBNull
			// throws.
			return (Guid)GetValue(i);
		}
		public short GetInt16(int i)
		{
			return Convert.ToInt16(GetValue(i));
		}
		public int GetInt32(int i)
		{
			return Convert.ToInt32(GetValue(i));
		}
		public long GetInt64(int i)
		{
			return Convert.ToInt64(GetValue(i));
		}
		public float GetFloat(int i)
		{
			// Converts through double, then narrows. Values outside the float range become
			// infinity.
			return (float)Convert.ToDouble(GetValue(i));
		}
		public double GetDouble(int i)
		{
			return Convert.ToDouble(GetValue(i));
		}

		public string GetString(int i)
		{
			return Convert.ToString(GetValue(i));
		}
		public decimal GetDecimal(int i)
		{
			return Convert.ToDecimal(GetValue(i));
		}
		public DateTime GetDateTime(int i)
		{
			return Convert.ToDateTime(GetValue(i));
		}

		public object GetValue(int i)
		{
			// Valid only after Read has returned true. Before the first Read, CurrentRow is -1 and
			// this throws.
			ArrayList t = (ArrayList)CurrentResult.Values[CurrentResult.CurrentRow];
			return t[i];
		}

		public int GetValues(object[] values)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
