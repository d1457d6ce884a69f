// Stand-in for the maker's object-relational library: connections and transactions, over
// PostgreSQL through Npgsql.
using System;
using System.Collections;
using System.Data;
using DataAccessLayer.Common;
using DataAccessLayer.Query;
using Npgsql;

namespace DataAccessLayer.Connections
{
	/// <summary>A DbConnection or a Transaction.</summary>
	public interface IConnection
	{
	}

	/// <summary>An open connection made from Database.DefaultConnectionString.</summary>
	public class DbConnection : IConnection, IDisposable
	{
		internal readonly NpgsqlConnection Connection;
		internal NpgsqlTransaction Tran;

		public DbConnection()
		{
			Connection = new NpgsqlConnection(Database.DefaultConnectionString);
			Connection.Open();
		}

		public IDataReader ExecuteReader(SqlQuery query)
		{
			return Command(query).ExecuteReader();
		}

		/// <summary>The values of the first row, column by column.</summary>
		public ArrayList ExecuteColumnArray(SqlQuery query)
		{
			ArrayList res = new ArrayList();
			using (IDataReader r = ExecuteReader(query))
			{
				if (r.Read())
					for (int i = 0; i < r.FieldCount; i++)
						res.Add(r.GetValue(i));
			}
			return res;
		}

		internal NpgsqlCommand Command(SqlQuery query)
		{
			NpgsqlCommand cmd = new NpgsqlCommand(null, Connection, Tran);
			cmd.CommandText = query.Build(cmd.Parameters);
			return cmd;
		}

		public void Dispose()
		{
			Connection.Dispose();
		}

		/// <summary>Runs the action on the given connection, or on a new one when none is given.</summary>
		internal static void Use(IConnection conn, Action<DbConnection> action)
		{
			Transaction tran = conn as Transaction;
			if (tran != null)
				action(tran.Connection);
			else if (conn != null)
				action((DbConnection)conn);
			else
				using (DbConnection c = new DbConnection())
					action(c);
		}
	}

	/// <summary>A connection with an open transaction; disposing it uncommitted rolls back.</summary>
	public class Transaction : IConnection, IDisposable
	{
		internal readonly DbConnection Connection;
		bool m_Committed;

		public Transaction()
		{
			Connection = new DbConnection();
			Connection.Tran = Connection.Connection.BeginTransaction();
		}

		public void Commit()
		{
			Connection.Tran.Commit();
			m_Committed = true;
		}

		public void Dispose()
		{
			if (!m_Committed)
				Connection.Tran.Rollback();
			Connection.Dispose();
		}
	}
}
