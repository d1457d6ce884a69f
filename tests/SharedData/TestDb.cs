using System;
using Npgsql;

namespace ProtectionStudio.Tests.SharedData
{
    /// <summary>
    /// The PostgreSQL test database made from TeltaTix.SharedData/sql/schema.sql (.ci/run creates
    /// it); PS_TEST_DB overrides the connection string.
    /// </summary>
    static class TestDb
    {
        public static readonly string ConnectionString = Environment.GetEnvironmentVariable("PS_TEST_DB")
            ?? "Host=127.0.0.1;Username=ps;Password=ps;Database=ps_test";

        /// <summary>Runs the SQL with the arguments as @p0, @p1... and returns the first value.</summary>
        public static object Scalar(string sql, params object[] args)
        {
            using (NpgsqlConnection conn = new NpgsqlConnection(ConnectionString))
            {
                conn.Open();
                NpgsqlCommand cmd = new NpgsqlCommand(sql, conn);
                for (int i = 0; i < args.Length; i++)
                    cmd.Parameters.AddWithValue("p" + i, args[i] ?? DBNull.Value);
                return cmd.ExecuteScalar();
            }
        }

        public static int Insert(string sql, params object[] args)
        {
            return Convert.ToInt32(Scalar(sql, args));
        }
    }
}
