// Stand-in for the maker's object-relational library: queries that are turned into PostgreSQL
// text with parameters. Names are folded to lower case, as PostgreSQL folds unquoted names;
// a stored procedure is a PostgreSQL function that returns its rows.
using System;
using System.Collections;
using System.Text;
using DataAccessLayer.Objects;
using Npgsql;
using NpgsqlTypes;

namespace DataAccessLayer.Query
{
	public abstract class SqlQuery
	{
		internal abstract string Build(NpgsqlParameterCollection ps);

		internal static string Quote(string name)
		{
			return "\"" + name.ToLowerInvariant() + "\"";
		}

		/// <summary>Adds the value as a parameter and returns its placeholder.</summary>
		internal static string Param(NpgsqlParameterCollection ps, object value, Type type)
		{
			NpgsqlParameter p = new NpgsqlParameter("p" + ps.Count, Mapper.ToDb(value));
			if (value is UtcDate)
				p.NpgsqlDbType = NpgsqlDbType.Date;
			else if (p.Value == DBNull.Value && type != null)
				p.NpgsqlDbType = Mapper.DbType(type);
			ps.Add(p);
			return "@" + p.ParameterName;
		}
	}

	/// <summary>Named values of a query, in the order they were added.</summary>
	public class QueryValues
	{
		internal readonly ArrayList Names = new ArrayList();
		internal readonly ArrayList Values = new ArrayList();
		internal readonly ArrayList Types = new ArrayList();

		public void Add(string name, object value, Type type)
		{
			Names.Add(name.TrimStart('@'));
			Values.Add(value);
			Types.Add(type);
		}
	}

	/// <summary>A call of a stored procedure (a PostgreSQL function) with its parameters in order.</summary>
	public class SpQuery : SqlQuery
	{
		QueryValues m_Parameters = new QueryValues();

		public SpQuery() { }
		public SpQuery(string name) { Name = name; }

		public string Name { get; set; }
		public QueryValues Parameters { get { return m_Parameters; } }

		internal override string Build(NpgsqlParameterCollection ps)
		{
			string[] args = new string[m_Parameters.Values.Count];
			for (int i = 0; i < args.Length; i++)
				args[i] = Param(ps, m_Parameters.Values[i], (Type)m_Parameters.Types[i]);
			return "SELECT * FROM " + SqlQuery.Quote(Name) + "(" + string.Join(", ", args) + ")";
		}
	}

	public class InsertQuery : SqlQuery
	{
		QueryValues m_Fields = new QueryValues();
		internal string Table, Returning;

		public QueryValues Fields { get { return m_Fields; } }

		internal override string Build(NpgsqlParameterCollection ps)
		{
			string[] cols = new string[m_Fields.Names.Count], vals = new string[cols.Length];
			for (int i = 0; i < cols.Length; i++)
			{
				cols[i] = Quote((string)m_Fields.Names[i]);
				vals[i] = Param(ps, m_Fields.Values[i], (Type)m_Fields.Types[i]);
			}
			string sql = "INSERT INTO " + Quote(Table) + (cols.Length == 0 ? " DEFAULT VALUES"
				: " (" + string.Join(", ", cols) + ") VALUES (" + string.Join(", ", vals) + ")");
			return Returning == null ? sql : sql + " RETURNING " + Quote(Returning);
		}
	}

	public class UpdateQuery : SqlQuery
	{
		QueryValues m_Fields = new QueryValues();
		internal string Table;
		internal Group Where;

		public QueryValues Fields { get { return m_Fields; } }

		internal override string Build(NpgsqlParameterCollection ps)
		{
			string[] sets = new string[m_Fields.Names.Count];
			for (int i = 0; i < sets.Length; i++)
				sets[i] = Quote((string)m_Fields.Names[i]) + " = " + Param(ps, m_Fields.Values[i], (Type)m_Fields.Types[i]);
			return "UPDATE " + Quote(Table) + " SET " + string.Join(", ", sets) + Where.Build(ps);
		}
	}

	/// <summary>SELECT * or DELETE over one table, with an optional condition.</summary>
	internal class TableQuery : SqlQuery
	{
		string m_Verb, m_Table;
		Group m_Where;

		internal TableQuery(string verb, string table, Group where)
		{
			m_Verb = verb;
			m_Table = table;
			m_Where = where;
		}

		internal override string Build(NpgsqlParameterCollection ps)
		{
			return m_Verb + " FROM " + Quote(m_Table) + (m_Where == null ? "" : m_Where.Build(ps));
		}
	}

	public class Criteria
	{
		internal string Field;
		internal object Value;

		public static Criteria Equals(string field, object value)
		{
			Criteria c = new Criteria();
			c.Field = field;
			c.Value = value;
			return c;
		}
	}

	/// <summary>Criteria that all must hold.</summary>
	public class Group
	{
		Criteria[] m_Items;

		public static Group And(params Criteria[] items)
		{
			Group g = new Group();
			g.m_Items = items;
			return g;
		}

		internal string Build(NpgsqlParameterCollection ps)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Criteria c in m_Items)
			{
				sb.Append(sb.Length == 0 ? " WHERE " : " AND ").Append(SqlQuery.Quote(c.Field));
				if (c.Value == null)
					sb.Append(" IS NULL");
				else
					sb.Append(" = ").Append(SqlQuery.Param(ps, c.Value, null));
			}
			return sb.ToString();
		}
	}
}
