/*
 * Read-only usage counts for one serial number, filled by its int constructor from the
 * SerialNumbers_GetStatistic stored procedure. The parameterless constructor leaves both counts at
 * 0.
 */
using DataAccessLayer.Connections;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;

namespace TeltaTix.SharedData
{
	public class SerialNumberStatistic : DatabaseRecord
	{
		private int		m_UsedMachines;
		private int		m_UsedActivations;

		public SerialNumberStatistic()
		{}

		public SerialNumberStatistic(int serialNumberId)
		{
			SpQuery q = new SpQuery("SerialNumbers_GetStatistic");
			q.Parameters.Add("@fkSerialNumber", serialNumberId, typeof(int));

			using(DbConnection conn = new DbConnection())
			{
				// The first value returned is taken as the activation count and the second as the
				// machine count. Fewer than two values, or a value that is not a boxed int, raises
				// an exception here.
				System.Collections.ArrayList stat = conn.ExecuteColumnArray(q);
				m_UsedActivations = (int)stat[0];
				m_UsedMachines = (int)stat[1];
			}
		}

		public int UsedMachines
		{
			get
			{
				return m_UsedMachines;
			}
		}

		public int UsedActivations
		{
			get
			{
				return m_UsedActivations;
			}
		}
	}
}
