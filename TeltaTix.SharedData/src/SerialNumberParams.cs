/*
 * Holds the serial-number and license settings of one SerialNumberParams_View row and checks them
 * in stages. Setters reject negative counts and minute spans one value at a time. The overridden
 * ValidateObjectState rechecks those ranges and then cross-checks deadline, birth date and
 * lifetimes against each other. Validate compares the settings with limits from a
 * LicensingRestrictions object, with extra rules for trial records. DisableValidation is not
 * stored and turns off the cross-field checks and the setter's deadline check.
 */
namespace TeltaTix.SharedData {
    using DataAccessLayer;
    using DataAccessLayer.Objects;
    using DataAccessLayer.Metadata;
    using DataAccessLayer.DataProviders;
    using DataAccessLayer.DataProviders.Containers;
	using DataAccessLayer.Connections;
	using DataAccessLayer.Data;
    using System;
    using System.Xml.Serialization;
    using System.ComponentModel;



    ///<summary> 
    ///Represents a record of the SerialNumberParams_View view, which allows read-only access to the SerialNumberParams table
    ///</summary>
    [TableName( "SerialNumberParams_View" )]
    [System.Serializable]
    public  class SerialNumberParams:ImpersonatedDatabaseRecord{		
		//field for RunCount
		private int m_RunCount = -1; 
		//field for SnLifetimeMinutes
		private int m_SnLifetimeMinutes = -1;
		//field for UserDefinedValue
		private int m_UserDefinedValue = -1;
		//field for LicenseLifetime
		private int m_LicenseLifetimeMinutes = -1;
		//field for LicenseDeadline
		private UtcDate m_LicenseDeadline;
		//field for LicenseBirthDate
		private UtcDate m_LicenseBirthDate;
		//field for IsTest
		private bool m_IsTest;
		//field for IsTrial
		private bool m_IsTrial;
		//field for MachineCount
		private int m_MachineCount = -1;
		//field for HardLevel
		private HardwareBindingLevel m_BindingLevel; 
		//field for TimeBetweenReactivations
		private int m_TimeBetweenReactivationsMinutes = -1;
		private int m_MaxActivations = -1;
		// default value for GeoRestrictions field is set within the declaration

		private GeoRestrictionsCollection m_GeoRestrictions = new GeoRestrictionsCollection();

		private int m_FeatureMask ;

		private int m_ExecutionTimeMinutes = -1;

		private int m_AllowedWP;

		private bool m_DisableValidation;


		/// <summary>
		/// Replaces the -1 field initializers with 0 and sets binding level Medium, matching the
		/// DefaultValue attributes. RunCount and MachineCount go through their properties, so the
		/// RunCount range check runs. The id-and-connection constructor does not reset these
		/// values.
		/// </summary>
		public SerialNumberParams() {
			RunCount=0;
			MachineCount=0;
            m_SnLifetimeMinutes =0;
			m_UserDefinedValue =0;
			m_LicenseLifetimeMinutes =0;
			m_BindingLevel = HardwareBindingLevel.Medium;
			m_TimeBetweenReactivationsMinutes =0;
			m_ExecutionTimeMinutes=0;
			m_MaxActivations=0;
		}
		///<summary> 
		///Initializes a new instance of SerialNumberParams and represents the View record with the specified Id
		///</summary>
		///<param name="id">The Id of the View record to represent</param>
		public SerialNumberParams( int id, IConnection conn) : base( id, conn ){    }
		///<summary>
		///Returns the database View name that is used to access the database 
		///</summary>
		[TableIgnore]
		public override string ObjectName{
			get{
				return "SerialNumberParams";
			}
		}

		/// <summary>
		/// Ignored for table, SOAP and XML mapping, so the flag is never written to the table or to
		/// XML or SOAP output.
		/// </summary>
		[TableIgnore]
		[SoapIgnore]
		[XmlIgnore]
		public bool DisableValidation{
			get{
				return m_DisableValidation;
			}
			set{
				m_DisableValidation = value;
			}
		}
		
		[TableColumn( "pkSerialNumberParams" )]
		[PrimaryKey]
		public int Id{
			get{
				return m_Id;
			}
			set{
				m_Id = value;
			}
		}
		[TableNull( 0 )]
		[DefaultValue(0)]
		public int MachineCount{
			get{
				return  m_MachineCount;
			}
			// The setter accepts negative values; only ValidateObjectState rejects a MachineCount
			// below 0.
			set{
                m_MachineCount = value;
			}
		}
		//MaxActivations

		public int MaxActivations{
			get{
				return  m_MaxActivations;
			}
			// No range check here or in ValidateObjectState; only Validate compares MaxActivations
			// with the restriction limits.
			set{
				m_MaxActivations = value;
			}
		}

		
		
		[TableNull( 0 )]
		[DefaultValue(0)]
		[TableColumn( "TimeBetweenReactivations" )]
		public int TimeBetweenReactivationsMinutes{
			get{
				return  m_TimeBetweenReactivationsMinutes;
			}
			set{
				if(value<0)
					throw new System.ArgumentException("TimeBetweenReactivationsMinutes<0");

				m_TimeBetweenReactivationsMinutes = value;
			}
		}


		[DefaultValue(0)]
		[TableColumn( "LicenseLifetime" )]
		[TableNull( 0 )]
		public int LicenseLifetimeMinutes{
			get{
				return  m_LicenseLifetimeMinutes;
			}
			set{
				if(value<0)
					throw new System.ArgumentException("LicenseLifetimeMinutes<0");
				m_LicenseLifetimeMinutes = value;
			}
		}


		[TableNull(-1)]
		public UtcDate LicenseDeadline{
			get{
				return  m_LicenseDeadline;
			}
			set{
				// Only a new record rejects a deadline that is set and not after the current date.
				// A loaded record may keep a past deadline, and a null date is always accepted.
				// DisableValidation turns this check off here but not in ValidateObjectState's
				// first deadline check.
				if (!m_DisableValidation && base.CurrentState == RecordState.New && value <= UtcDate.Now && value.IsNotNull)
					throw new System.ArgumentException("LicenseDeadline<=CurrentDate");

					m_LicenseDeadline = value;

			}
		}

		
		[DefaultValue(0)]
		[TableColumn( "SnLifetime" )]
		[TableNull( 0 )]
		public int SnLifetimeMinutes{
			get{
				return  m_SnLifetimeMinutes;
			}
			set{
				if(value<0)
					throw new System.ArgumentException("SnLifeTimeMinutes<0");

				m_SnLifetimeMinutes = value;
			}
		}

		[TableNull(-1)]
		[TableColumn( "LicenseBirthDate" )]
		public UtcDate LicenseBirthDate{
			get{
				return  m_LicenseBirthDate;
			}
			set{
				m_LicenseBirthDate = value;
			}
		}

		public bool IsTest{
			get{
				return  m_IsTest;
			}
			set{
				m_IsTest = value;
			}
		}
		public bool IsTrial{
			get{
				return  m_IsTrial;
			}
			set{
				m_IsTrial = value;
			}
		}

		[TableColumn( "HardLevel" )]
		[DefaultValue(HardwareBindingLevel.Medium)]
		public HardwareBindingLevel BindingLevel{
			get{
				return  m_BindingLevel;
			}
			set{
				m_BindingLevel = value;
			}
		}

		
		[TableNull( 0 )]
		[DefaultValue(0)]
		[TableColumn( "UserDefinedValue" )]
		public int UserDefinedValue{
			get{
				return  m_UserDefinedValue;
			}
			set{
				m_UserDefinedValue = value;
			}
		}
		
		[TableNull( 0 )]
		[DefaultValue(0)]
		public int RunCount{
			get{
				return  m_RunCount;
			}
			set{
				if(value<0)
					throw new System.ArgumentException("RunCount<0");
				m_RunCount = value;
			}
		}


		[ForeignKey("fkSerialNumberParams", false)]
		public GeoRestrictionsCollection GeoRestrictions{
			
			get{ return  m_GeoRestrictions;}
			set{
				m_GeoRestrictions = value;
			}
			
		}
		public int FeatureMask{
			get{
				return  m_FeatureMask;
			}
			set{
				m_FeatureMask = value;
			}
		}
		
		[ DefaultValue(0)]
		[TableNull( 0)]
		[TableColumn( "ExecutionTime" )]
		public int ExecutionTimeMinutes{
			get{
				return  m_ExecutionTimeMinutes;
			}
			set{
				if(value<0)
					throw new System.ArgumentException("ExecutionTimeMinutes<0");

				m_ExecutionTimeMinutes = value;
			}
		}
		
		[DefaultValue(0)]
		[TableNull(-1)]
		public int AllowedWP
		{
			get{
				return  m_AllowedWP;
			}
			set{
				m_AllowedWP = value;
			}
		}

		/// <summary>
		/// A non-trial record is checked only on MaxActivations. For a trial, a zero limit or a
		/// zero value skips that comparison. The restriction lifetimes are multiplied by 1440
		/// (minutes per day) to compare with the minute fields; for example, a limit of 30 allows
		/// up to 43200 minutes.
		/// </summary>
		public void Validate( LicensingRestrictions lr)
		{
			if(!m_IsTrial)
			{
            	
				if( m_MaxActivations > lr.MaxActivationsCount)
					throw new System.ArgumentException("error validating expression MaxActivations<=MaxActivationsCount");			
			}
			else
			{
				//activations
				if (lr.TrialMaxActivations != 0 && m_MaxActivations > lr.TrialMaxActivations)
            		throw new System.ArgumentException("error validating expression MaxActivations<=MaxActivationsCount");			
				//lic lifetime
				if(m_LicenseLifetimeMinutes!=0 && m_LicenseLifetimeMinutes > lr.TrialMaxActivationKeyLifetime*1440)
					throw new System.ArgumentException("error validating expression LicenseLifetime<=TrialMaxActivationKeyLifetime");			
				//exec time
				if(m_ExecutionTimeMinutes!=0 && m_ExecutionTimeMinutes > lr.TrialMaxApplicationOperationTime*1440)
					throw new System.ArgumentException("error validating expression ExecutionTime<=TrialMaxApplicationOperationTime");			
				//run count
				if(m_RunCount!=0 && m_RunCount > lr.TrialMaxNumberOfRuns)
					throw new System.ArgumentException("error validating expression NumberOfRuns<=MaxNumberOfRuns");			

				// Every trial must have at least one of license lifetime, execution time or run
				// count set, or it has no bound at all.
				if(m_LicenseLifetimeMinutes==0 && m_ExecutionTimeMinutes==0 && m_RunCount==0)
					throw new System.ArgumentException("At least one parameter from the following list should be specified: Serial Number expiration date, Activation Key lifetime, Total operation time of the application");

			}
			
			// Applies to test records whether or not they are trials.
			if(m_IsTest && m_SnLifetimeMinutes > lr.TestSnLifetimeMinutes)
					throw new System.ArgumentException("error validating expression SnLifetimeMinutes<=TestSnLifetimeMinutes");			

		}

		/// <summary>
		/// The range checks and the first new-record deadline check run even when DisableValidation
		/// is set; everything after the early return is skipped then.
		/// </summary>
		protected override void ValidateObjectState()
		{
			if (m_TimeBetweenReactivationsMinutes < 0)
				throw new System.ArgumentException("TimeBetweenReactivationsMinutes<0");

			if(m_SnLifetimeMinutes < 0)
				throw new System.ArgumentException("SnLifeTimeMinutes<0");


			if (base.CurrentState == RecordState.New && m_LicenseDeadline <= UtcDate.Now && m_LicenseDeadline.IsNotNull)
				throw new System.ArgumentException("LicenseDeadline<=CurrentDate");


			if(m_LicenseLifetimeMinutes<0)
				throw new System.ArgumentException("LicenseLifetimeMinutes<0");

			if(m_RunCount<0)
				throw new System.ArgumentException("RunCount<0");

			if(m_MachineCount<0)
				throw new System.ArgumentException("MachineCount<0");

			if(m_ExecutionTimeMinutes<0)
				throw new System.ArgumentException("ExecutionTime<0");

		
		if (m_DisableValidation)
				return;

			if((base.CurrentState == RecordState.New) && (m_LicenseDeadline <= UtcDate.Now && m_LicenseDeadline.IsNotNull))
				throw new System.ArgumentException("LicenseDeadline<=CurrentDate");


			// A non-zero serial-number lifetime must fit in the span from the birth date to the
			// deadline. With no birth date, a new record measures from now instead, and a loaded
			// record skips the check. Example: a new record with a deadline 10 days ahead gives
			// about 14400 minutes, so 20000 throws and 10000 passes.
			if(	  m_SnLifetimeMinutes!=0 &&  m_LicenseDeadline.IsNotNull)
			{
				if(m_LicenseBirthDate.IsNotNull)
				{
					TimeSpan testTS= m_LicenseDeadline- m_LicenseBirthDate;

					if( m_SnLifetimeMinutes > testTS.TotalMinutes
						)
						throw new System.ArgumentException("error validating expression SnLifeTimeMinutes<=(LicenseDeadline-LicenseBirthDate)");			
				}
				else if (base.CurrentState == RecordState.New)
				{
				    TimeSpan testTS= m_LicenseDeadline- UtcDate.Now;

					if( m_SnLifetimeMinutes > testTS.TotalMinutes
						)
						throw new System.ArgumentException("error validating expression SnLifeTimeMinutes<=(LicenseDeadline-LicenseBirthDate)");			
				}  
	
			}

			// The birth date must be strictly before the deadline; this is checked only for new
			// records that have both dates.
			if(		m_LicenseBirthDate.IsNotNull && base.CurrentState == RecordState.New  
                && m_LicenseDeadline.IsNotNull && m_LicenseBirthDate>= m_LicenseDeadline)
				throw new System.ArgumentException("error validating expression  LicenseBirthDate<LicenseDeadline");			
			// License lifetime gets the same span check as the serial-number lifetime, and only
			// when it is non-zero.
			if(m_LicenseLifetimeMinutes!=0)
			{
				if(		m_LicenseDeadline.IsNotNull)
				{
					if(m_LicenseBirthDate.IsNotNull)
					{
						TimeSpan testTS= m_LicenseDeadline- m_LicenseBirthDate;

						if( m_LicenseLifetimeMinutes > testTS.TotalMinutes
							)
							throw new System.ArgumentException("error validating expression LicenseLifetimeMinutes<=(LicenseDeadline-LicenseBirthDate)");			
					}
					else if (base.CurrentState == RecordState.New)
					{
						TimeSpan testTS= m_LicenseDeadline- UtcDate.Now;

						if( m_LicenseLifetimeMinutes > testTS.TotalMinutes
							)
							throw new System.ArgumentException("error validating expression LicenseLifetimeMinutes<=(LicenseDeadline-LicenseBirthDate)");			
					}            
				}

				// When both are non-zero, license lifetime may not exceed serial-number lifetime;
				// for example, 600 against 480 throws.
				if(   m_SnLifetimeMinutes !=0 && m_LicenseLifetimeMinutes > m_SnLifetimeMinutes
					)
					throw new System.ArgumentException("error validating expression LicenseLifetimeMinutes<=SnLifeTimeMinutes");			
			}			
		}
	}
}
