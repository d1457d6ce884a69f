/*
 * Records a serial-number deactivation from SnDeactivations_View: the activation it refers to
 * through fkSnActivation, the hardware and deactivation codes, and the run count and execution
 * time used. SnDeactivationCollection is its typed list and accepts no other object type.
 */
using System;
using DataAccessLayer;
using DataAccessLayer.Connections;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("SnDeactivations_View")]
	public class SnDeactivation : RequestBasedRecordNoRepl
	{
		public SnDeactivation()
		{
		}
	
		public SnDeactivation(int id, IConnection conn) : base (id, conn)
		{
			
		}
	
		[TableIgnore()]
		public override string ObjectName
		{
			get { return "SnDeactivation";}
		}

		private string m_HardwareCode;
		private string m_DeactivationCode;
		private int m_UsedRunCount;
		private long m_UsedExecutionTime;
		private int m_fkSnActivation;
	
		[TableColumn("pkSnDeactivation"), PrimaryKey()]
		public int Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

    public int fkSnActivation
    {
      get { return m_fkSnActivation; }
      set { m_fkSnActivation = value; }
    }

		public string DeactivationCode
		{
			get { return m_DeactivationCode; }
			set { m_DeactivationCode = value; }
		}
		
    public string HardwareCode
    {
      get { return m_HardwareCode; }
      set { m_HardwareCode = value; }
    }

		/// <summary>
		/// TableNull(-1) pairs -1 with a database null for this column, and UsedExecutionTime below
		/// is marked the same way.
		/// </summary>
		[TableNull(-1)]
		public int UsedRunCount
		{
			get { return m_UsedRunCount; }
			set { m_UsedRunCount = value; }
		}

		[TableNull(-1)]
		public long UsedExecutionTime
		{
			get { return m_UsedExecutionTime; }
			set { m_UsedExecutionTime = value; }
		}
    
	}


	public class SnDeactivationCollection : RecordCollection
	{
		private Type m_Type = typeof(SnDeactivation);

		/// <summary>
		/// Fixed to SnDeactivation: assigning the same type is ignored, and any other type throws
		/// NotImplementedException.
		/// </summary>
		public override Type ObjectType
		{
			get {	return m_Type; }
			set { 
				if (value != m_Type)
				{
					throw new System.NotImplementedException();
				}
			}
		}

		public int Add(SnDeactivation rec)
		{
			return base.Add (rec);
		}

		public int Find(SnDeactivation rec)
		{
			return base.Find (rec);
		}

		public void Remove(SnDeactivation rec)
		{
			 base.Remove (rec);
		}

		/// <summary>
		/// Casts each stored item to SnDeactivation; a non-matching item throws
		/// InvalidCastException.
		/// </summary>
		public SnDeactivation this[int index]
		{
			get {	return (SnDeactivation)base.Get(index);	}
		}
	}
}
