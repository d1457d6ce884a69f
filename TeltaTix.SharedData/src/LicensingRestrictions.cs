/*
 * Keeps a database record's licensing limits: activation and deactivation caps, test serial number
 * lifetime, serial number generation settings, field flags and trial limits. Each field starts at
 * a default from the constants or its initializer. Every property reads or writes its field
 * directly, with no validation or conversion. The id and connection constructor hands both values
 * to the DatabaseRecord base.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Connections;
using DataAccessLayer.Query;
using DataAccessLayer.Common;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Activation, deactivation, test and trial limits, with defaults that apply until values are
	/// loaded or assigned.
	/// </summary>
	[Serializable]
	public class LicensingRestrictions : DatabaseRecord
	{
		#region Constants
		/// <summary>
		/// Activation and deactivation caps both default to 10, and these constants are used only
		/// to initialize the two count fields.
		/// </summary>
		private const int MaxActivationsDefault = 10;
		private const int MaxDeactivationsDefault = 10;
		/// <summary>
		/// This value is in days while the stored field is in minutes, so it is converted once in
		/// the field initializer.
		/// </summary>
		private const int TestSNLifetimeDays = 30;
		/// <summary>
		/// The default cap on serial numbers per generation batch is 100000.
		/// </summary>
		private const int MaxSerialNumbersInGenerationDefault = 100000;
		#endregion

		#region Variables
		private int m_MaxActivationsCount = MaxActivationsDefault;
		private int m_MaxDeactivationsCount = MaxDeactivationsDefault;
		
		#region Moved from protection params
		/// <summary>
		/// The test serial number lifetime is kept in minutes. The default is 30 days, which is 30
		/// × 1440 = 43200 minutes.
		/// </summary>
		private int m_TestSnLifetimeMinutes = (int)TimeSpan.FromDays(TestSNLifetimeDays).TotalMinutes;
		/// <summary>
		/// Both flag sets start as None, so no field is hidden or disabled until flags are
		/// assigned.
		/// </summary>
		private LicensingModel.ChangeFlags m_HiddenFields = LicensingModel.ChangeFlags.None;
		/// <summary>
		/// Starts empty rather than null, so reading it before assignment gives an empty string.
		/// </summary>
		private string m_ProtectionVersion = string.Empty;
		private LicensingModel.ChangeFlags m_DisabledFields = LicensingModel.ChangeFlags.None;
		/// <summary>
		/// New records default to the digital signature generation algorithm.
		/// </summary>
		private SerialNumberGenerationAlgorithm m_SerialNumberGenerationAlgorithm = SerialNumberGenerationAlgorithm.WithDigitalSignature;
		private int m_MaxSerialNumbersInGeneration = MaxSerialNumbersInGenerationDefault;
		private bool m_EnableSmsActivation = false;
		#endregion

		#region New
		/// <summary>
		/// This field has no initializer, so the renewal period is 0 until it is assigned.
		/// </summary>
		private int m_LicenseRenewalPeriod;
		
		/// <summary>
		/// Trial defaults are 15 for the activation key lifetime, 2 for application operation time
		/// and 15 runs. Their units are not fixed here.
		/// </summary>
		private int m_TrialMaxActivationKeyLifetime = 15;
		private int m_TrialMaxApplicationOperationTime = 2;
		private int m_TrialMaxNumberOfRuns = 15;
		/// <summary>
		/// Trial activations default to -1, which differs from every other limit default in this
		/// class.
		/// </summary>
		private int m_TrialMaxActivations = -1;
		
		private bool m_IsCorporativeSchema = false;
		#endregion
		#endregion

		public LicensingRestrictions()
		{}

		/// <summary>
		/// C# runs field initializers before the base constructor, so any value the base assigns
		/// while it runs replaces these defaults.
		/// </summary>
		public LicensingRestrictions(int id, IConnection conn)
			: base(id, conn)
		{}

		public int MaxActivationsCount
		{
			get
			{
				return m_MaxActivationsCount;
			}
			set
			{
				m_MaxActivationsCount = value;
			}
		}

		/// <summary>
		/// The value is taken and returned in minutes as stored, so a lifetime in days must be
		/// multiplied by 1440 before it is set.
		/// </summary>
		public int TestSnLifetimeMinutes
		{
			get
			{
				return m_TestSnLifetimeMinutes;
			}
			set
			{
				m_TestSnLifetimeMinutes = value;
			}
		}

		public LicensingModel.ChangeFlags HiddenFields
		{
			get
			{
				return m_HiddenFields;
			}
			set
			{
				m_HiddenFields = value;
			}
		}

		public string ProtectionVersion
		{
			get
			{
				return m_ProtectionVersion;
			}
			set
			{
				m_ProtectionVersion = value;
			}
		}

		public LicensingModel.ChangeFlags DisabledFields
		{
			get
			{
				return m_DisabledFields;
			}
			set
			{
				m_DisabledFields = value;
			}
		}

		public SerialNumberGenerationAlgorithm SerialNumberGenerationAlgorithm
		{
			get
			{
				return m_SerialNumberGenerationAlgorithm;
			}
			set
			{
				m_SerialNumberGenerationAlgorithm = value;
			}
		}

		/// <summary>
		/// A value of zero or below is stored as given, because the setter applies no lower bound.
		/// </summary>
		public int MaxSerialNumbersInGeneration
		{
			get
			{
				return m_MaxSerialNumbersInGeneration;
			}
			set
			{
				m_MaxSerialNumbersInGeneration = value;
			}
		}

		public bool EnableSmsActivation
		{
			get
			{
				return m_EnableSmsActivation;
			}
			set
			{
				m_EnableSmsActivation = value;
			}
		}

		public int MaxDeactivationsCount
		{
			get
			{
				return m_MaxDeactivationsCount;
			}
			set
			{
				m_MaxDeactivationsCount = value;
			}
		}

		public int LicenseRenewalPeriod
		{
			get
			{
				return m_LicenseRenewalPeriod;
			}
			set
			{
				m_LicenseRenewalPeriod = value;
			}
		}

		public int TrialMaxActivationKeyLifetime
		{
			get
			{
				return m_TrialMaxActivationKeyLifetime;
			}
			set
			{
				m_TrialMaxActivationKeyLifetime = value;
			}
		}

		public int TrialMaxApplicationOperationTime
		{
			get
			{
				return m_TrialMaxApplicationOperationTime;
			}
			set
			{
				m_TrialMaxApplicationOperationTime = value;
			}
		}

		public int TrialMaxNumberOfRuns
		{
			get
			{
				return m_TrialMaxNumberOfRuns;
			}
			set
			{
				m_TrialMaxNumberOfRuns = value;
			}
		}

		public int TrialMaxActivations
		{
			get
			{
				return m_TrialMaxActivations;
			}
			set
			{
				m_TrialMaxActivations = value;
			}
		}

		public bool IsCorporativeSchema
		{
			get
			{
				return m_IsCorporativeSchema;
			}
			set
			{
				m_IsCorporativeSchema = value;
			}
		}
	}
}
