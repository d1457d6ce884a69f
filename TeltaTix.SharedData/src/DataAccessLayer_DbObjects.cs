/*
 * Maps database views onto record classes. Each record class names its view with TableName, marks
 * its key with PrimaryKey and renames columns with TableColumn. Each is paired with a collection
 * class that wraps RecordCollection behind typed Add, Find, Remove and an indexer. Records derive
 * from either RequestBasedRecordWithComments, and then override ObjectName, or DatabaseRecord,
 * which carries just an Id and two names. Every Id property reads and writes m_Id, which no class
 * here declares, so it comes from the base classes.
 */
using System;
using DataAccessLayer.Objects;
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;
using DataAccessLayer.Expressions;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Only Id is renamed with TableColumn; the other properties carry no column attribute, so
	/// their mapping is left to the base library.
	/// </summary>
	[TableName("Extractions_View")]
	public class Extraction : RequestBasedRecordWithComments
	{
		public Extraction() : base()
		{}

		public Extraction(int id, IConnection conn) : base(id, conn)
		{}

		/// <summary>
		/// TableIgnore keeps ObjectName out of the column mapping; it returns a fixed type name
		/// rather than row data.
		/// </summary>
		[TableIgnore]
		public override string ObjectName{get{return ("Extraction");}}

		/// <summary>
		/// The view's key column pkExtraction is exposed under the name Id, backed by the inherited
		/// m_Id.
		/// </summary>
		[PrimaryKey]
		[TableColumn("pkExtraction")]
		public int Id
		{
			get{return m_Id;}
			set{m_Id = value;}
		}
		public bool IsSuccessful
		{
			get{return m_IsSuccessful;}
			set{m_IsSuccessful = value;}
		}
		public bool IsTestExtraction
		{
			get{return m_IsTestExtraction;}
			set{m_IsTestExtraction = value;}
		}
		/// <summary>
		/// Kept as a raw foreign-key integer rather than a linked record object, unlike
		/// LicensingModel.SerialNumberParams.
		/// </summary>
		public int fkDiskType
		{
			get{return m_fkDiskType;}
			set{m_fkDiskType = value;}
		}
		/// <summary>
		/// Each TableNull marking in this file takes an argument matched to its column type: an
		/// empty string for these strings, -1 for KeyVersion, 0 for
		/// RescueCodeGeneration.fkSourceWorkspace, and none for the byte array.
		/// </summary>
		[TableNullAttribute("")]
		public string DiskLabel
		{
			get{return m_DiskLabel;}
			set{m_DiskLabel = value;}
		}
		[TableNullAttribute("")]
		public string DiskKey
		{
			get{return m_DiskKey;}
			set{m_DiskKey = value;}
		}
		[TableNullAttribute("")]
		public string DriveVendor
		{
			get{return m_DriveVendor;}
			set{m_DriveVendor = value;}
		}
		[TableNullAttribute("")]
		public string KeyInfo
		{
			get{return m_KeyInfo;}
			set{m_KeyInfo = value;}
		}
		/// <summary>
		/// Uses -1 as its TableNull value, where the int foreign key in RescueCodeGeneration uses
		/// 0.
		/// </summary>
		[TableNullAttribute(-1)]
		public int KeyVersion
		{
			get{return m_KeyVersion;}
			set{m_KeyVersion = value;}
		}
		public int ExtractionTime
		{
			get{return m_ExtractionTime;}
			set{m_ExtractionTime = value;}
		}
		public int DiskSize
		{
			get{return m_DiskSize;}
			set{m_DiskSize = value;}
		}
		/// <summary>
		/// TableNull has no argument here; for a byte[] field the default is already null.
		/// </summary>
		[TableNull]
		public byte[] ExtractionLog
		{
			get{return m_ExtractionLog;}
			set{m_ExtractionLog = value;}
		}


		bool m_IsSuccessful;
		bool m_IsTestExtraction;
		int m_fkDiskType;
		string m_DiskLabel;
		string m_DiskKey;
		string m_DriveVendor;
		string m_KeyInfo;
		int m_ExtractionTime;
		int m_DiskSize;
		byte[] m_ExtractionLog;
		int m_KeyVersion;

	}

	/// <summary>
	/// Typed wrapper in which each member forwards to RecordCollection and casts on read; the same
	/// pattern repeats for every record class below.
	/// </summary>
	public class ExtractionCollection : RecordCollection
	{
		/// <summary>
		/// ObjectType is fixed to Extraction; setting the same type does nothing, and any other
		/// type throws NotImplementedException.
		/// </summary>
		public override Type ObjectType
		{
			get{return m_Type;}
			set{if(value != m_Type) throw new NotImplementedException();}
		}

		/// <summary>
		/// Returns whatever int base.Add returns; the Extraction parameter keeps other record types
		/// out at compile time.
		/// </summary>
		public int Add(Extraction rec)
		{
			return base.Add(rec);
		}

		public int Find(Extraction rec)
		{
			return base.Find(rec);
		}

		public void Remove(Extraction rec)
		{
			base.Remove(rec);
		}
		
		/// <summary>
		/// Read-only indexer with no setter; it casts the base item back to Extraction.
		/// </summary>
		public Extraction this[int index]
		{
			get{return (Extraction)base.Get(index);}
		}

		/// <summary>
		/// Compared with != in the ObjectType setter, which works as a type check because the
		/// runtime has one Type object per type.
		/// </summary>
		Type m_Type = typeof(Extraction);
	}


	/// <summary>
	/// A lookup-style record built on DatabaseRecord rather than the request-based base, so it has
	/// no ObjectName override.
	/// </summary>
	[TableName("WorkspaceStateTypes_View")]
	public class WorkspaceStateType : DatabaseRecord
	{
		public WorkspaceStateType() : base()
		{}
		public WorkspaceStateType(int id, IConnection conn) : base(id, conn)
		{}

		[PrimaryKey]
		[TableColumn("pkWorkspaceStateType")]
		public int Id
		{
			get{return m_Id;}
			set{m_Id = value;}
		}
		/// <summary>
		/// The view's Name and String columns are exposed as ShortName and LocalizedName;
		/// PermissionType repeats this mapping.
		/// </summary>
		[TableColumn("Name")]
		public string ShortName
		{
			get{return m_ShortName;}
			set{m_ShortName = value;}
		}
		[TableColumn("String")]
		public string LocalizedName
		{
			get{return m_LocalizedName;}
			set{m_LocalizedName = value;}
		}

		string m_ShortName;
		string m_LocalizedName;

	}

	public class WorkspaceStateTypeCollection : RecordCollection
	{
		public override Type ObjectType
		{
			get{return m_Type;}
			set{if(value != m_Type) throw new NotImplementedException();}
		}

		public int Add(WorkspaceStateType rec)
		{
			return base.Add(rec);
		}

		public int Find(WorkspaceStateType rec)
		{
			return base.Find(rec);
		}

		public void Remove(WorkspaceStateType rec)
		{
			base.Remove(rec);
		}
		
		public WorkspaceStateType this[int index]
		{
			get{return (WorkspaceStateType)base.Get(index);}
		}

		Type m_Type = typeof(WorkspaceStateType);
	}


	[TableName("RescueCodeGenerations_View")]
	public class RescueCodeGeneration : RequestBasedRecordWithComments
	{
		public RescueCodeGeneration() : base()
		{}

		public RescueCodeGeneration(int id, IConnection conn) : base(id, conn)
		{}

		[TableIgnore]
		public override string ObjectName{get{return ("RescueCodeGeneration");}}

		[TableColumn("pkRescueCodeGeneration")]
		[PrimaryKey]
		public int Id
		{
			get{return m_Id;}
			set{m_Id = value;}
		}
		public string HardwareCode
		{
			get{return m_HardwareCode;}
			set{m_HardwareCode = value;}
		}
		public string RescueCode
		{
			get{return m_RescueCode;}
			set{m_RescueCode = value;}
		}
		/// <summary>
		/// 0 is this column's TableNull value, where Extraction.KeyVersion uses -1.
		/// </summary>
		[TableNull(0)]
		public int fkSourceWorkspace
		{
			get{return m_fkSourceWorkspace;}
			set{m_fkSourceWorkspace = value;}
		}

		string m_HardwareCode;
		string m_RescueCode;
		int m_fkSourceWorkspace;

	}

	public class RescueCodeGenerationCollection : RecordCollection
	{
		public override Type ObjectType
		{
			get{return m_Type;}
			set{if(value != m_Type) throw new NotImplementedException();}
		}

		public int Add(RescueCodeGeneration rec)
		{
			return base.Add(rec);
		}

		public int Find(RescueCodeGeneration rec)
		{
			return base.Find(rec);
		}

		public void Remove(RescueCodeGeneration rec)
		{
			base.Remove(rec);
		}
		
		public RescueCodeGeneration this[int index]
		{
			get{return (RescueCodeGeneration)base.Get(index);}
		}

		Type m_Type = typeof(RescueCodeGeneration);
	}


	/// <summary>
	/// Two plain string columns with no TableNull marking, unlike the string columns of Extraction.
	/// </summary>
	[ TableName("DataFilesProtections_View")]
	public class DataFilesProtection : RequestBasedRecordWithComments
	{
		public DataFilesProtection() : base()
		{}

		public DataFilesProtection(int id, IConnection conn) : base(id, conn)
		{}

		[TableIgnore]
		public override string ObjectName{get{return ("DataFilesProtection");}}

		[ TableColumn("pkDataFilesProtection")]
		[PrimaryKey]
		public int Id
		{
			get{return m_Id;}
			set{m_Id = value;}
		}
		public string FilesToProtect
		{
			get{return m_FilesToProtect;}
			set{m_FilesToProtect = value;}
		}
		public string ProtectedFiles
		{
			get{return m_ProtectedFiles;}
			set{m_ProtectedFiles = value;}
		}

		string m_FilesToProtect;
		string m_ProtectedFiles;

	}

	public class DataFilesProtectionCollection : RecordCollection
	{
		public override Type ObjectType
		{
			get{return m_Type;}
			set{if(value != m_Type) throw new NotImplementedException();}
		}

		public int Add(DataFilesProtection rec)
		{
			return base.Add(rec);
		}

		public int Find(DataFilesProtection rec)
		{
			return base.Find(rec);
		}

		public void Remove(DataFilesProtection rec)
		{
			base.Remove(rec);
		}
		
		public DataFilesProtection this[int index]
		{
			get{return (DataFilesProtection)base.Get(index);}
		}

		/// <summary>
		/// Written as System.Type here and in LicensingModelsCollection; it is the same type as the
		/// Type used by the other collections.
		/// </summary>
		System.Type m_Type = typeof(DataFilesProtection);
	}


	/// <summary>
	/// This record and its collection are the only classes in the file marked Serializable.
	/// </summary>
	[Serializable]
	[ TableName("LicensingModels_View")]
	public class LicensingModel : RequestBasedRecordWithComments
	{
		/// <summary>
		/// A newly built model starts with every change flag set and Updateable true. The
		/// id-and-connection constructor sets neither, so those fields stay at their defaults
		/// unless the base fills them.
		/// </summary>
		public LicensingModel() : base()
		{
			m_ChangeMask = ChangeFlags.All;
			Updateable = true; //	init with backware compatibility
		}

		public LicensingModel(int id, IConnection conn) : base(id, conn)
		{}

		[TableIgnore]
		public override string ObjectName{get{return ("LicensingModel");}}

		[ PrimaryKey]
		[ TableColumn("pkLicensingModel")]
		public int Id
		{
			get{return m_Id;}
			set{m_Id = value;}
		}
		public string Name
		{
			get{return m_Name;}
			// Rejects an empty name with ArgumentException; ValidateObjectState repeats the check
			// on the stored field.
			set{if(value.Length == 0) throw new ArgumentException("Name"); m_Name = value;}
		}
		public bool Updateable
		{
			get{return m_Updateable;}
			set{m_Updateable = value;}
		}
		public bool GenerationExists
		{
			get{return m_GenerationExists;}
			set{m_GenerationExists = value;}
		}
		/// <summary>
		/// Bit mask of ChangeFlags; for example, MachineCount | RunCount is 0x0001 | 0x0080 =
		/// 0x0081.
		/// </summary>
		public ChangeFlags ChangeMask
		{
			get{return m_ChangeMask;}
			set{m_ChangeMask = value;}
		}
		/// <summary>
		/// LinkedRecord, given the column fkSerialNumberParams and false, exposes the related
		/// SerialNumberParams object instead of a raw key.
		/// </summary>
		[ LinkedRecord("fkSerialNumberParams", false)]
		public SerialNumberParams SerialNumberParams
		{
			get{return m_SerialNumberParams;}
			set{m_SerialNumberParams = value;}
		}


		/// <summary>
		/// Override hook on the base record; it throws ArgumentException when the stored name is
		/// empty.
		/// </summary>
		protected override void ValidateObjectState()
		{
			if(m_Name.Length == 0) throw new ArgumentException("Name");
		}


		string m_Name;
		bool m_Updateable;
		bool m_GenerationExists;
		ChangeFlags m_ChangeMask;

		SerialNumberParams m_SerialNumberParams;

		/// <summary>
		/// Flags enum of fourteen single-bit values from 0x0001 to 0x2000, so values combine with |
		/// and are tested with &amp;.
		/// </summary>
		[Flags]
		public enum ChangeFlags
		{
			MachineCount					= 0x0001,
			MaxActivations					= 0x0002,
			TimeBetweenReactivationsMinutes	= 0x0004,
			LicenseLifetimeMinutes			= 0x0008,
			LicenseDeadline					= 0x0010,
			SnLifetimeMinutes				= 0x0020,
			LicenseBirthDate				= 0x0040,
			RunCount						= 0x0080,
			BindingLevel					= 0x0100,
			UserDefinedValue				= 0x0200,
			IsTest							= 0x0400,
			GeoRestrictions					= 0x0800,
			FeatureMask						= 0x1000,
			ExecutionTime					= 0x2000,
			/// <summary>
			/// ~0 is -1 as an int, with every bit set, so All also covers bits that no named flag
			/// uses; None is 0.
			/// </summary>
			All								= ~0,
			None							= 0
		}
	}

	[Serializable]
	public class LicensingModelsCollection : RecordCollection
	{
		public override Type ObjectType
		{
			get{return m_Type;}
			set{if(value != m_Type) throw new NotImplementedException();}
		}

		public int Add(LicensingModel rec)
		{
			return base.Add(rec);
		}

		public int Find(LicensingModel rec)
		{
			return base.Find(rec);
		}

		public void Remove(LicensingModel rec)
		{
			base.Remove(rec);
		}
		
		public LicensingModel this[int index]
		{
			get{return (LicensingModel)base.Get(index);}
		}

		System.Type m_Type = typeof(LicensingModel);
	}

	/// <summary>
	/// Same shape as WorkspaceStateType, read from PermissionTypes_View.
	/// </summary>
	[TableName("PermissionTypes_View")]
	public class PermissionType : DatabaseRecord
	{
		public PermissionType() : base()
		{}
		public PermissionType(int id, IConnection conn) : base(id, conn)
		{}

		[TableColumn("pkPermissionType")]
		[PrimaryKey]
		public int Id
		{
			get{return m_Id;}
			set{m_Id = value;}
		}
		[TableColumn("Name")]
		public string ShortName
		{
			get{return m_ShortName;}
			set{m_ShortName = value;}
		}
		[TableColumn("String")]
		public string LocalizedName
		{
			get{return m_LocalizedName;}
			set{m_LocalizedName = value;}
		}

		string m_ShortName;
		string m_LocalizedName;
	}

	public class PermissionTypeCollection : RecordCollection
	{
		public override Type ObjectType
		{
			get{return m_Type;}
			set{if(value != m_Type) throw new NotImplementedException();}
		}

		public int Add(PermissionType rec)
		{
			return base.Add(rec);
		}

		public int Find(PermissionType rec)
		{
			return base.Find(rec);
		}

		public void Remove(PermissionType rec)
		{
			base.Remove(rec);
		}
		
		public PermissionType this[int index]
		{
			get{return (PermissionType)base.Get(index);}
		}

		Type m_Type = typeof(PermissionType);
	}

	/// <summary>
	/// Holds the source and destination workspaces as raw int keys and the key before and after
	/// conversion as strings.
	/// </summary>
	[TableName("DiskKeyConversions_View")]
	public class DiskKeyConversion : RequestBasedRecordWithComments
	{
		public DiskKeyConversion() : base()
		{}

		public DiskKeyConversion(int id, IConnection conn) : base(id, conn)
		{}

		[TableIgnore]
		public override string ObjectName{get{return ("DiskKeyConversion");}}

		[PrimaryKey]
		[TableColumn("pkDiskKeyConversion")]
		public int Id
		{
			get{return m_Id;}
			set{m_Id = value;}
		}
		public int fkDestinationWorkspace
		{
			get{return m_fkDestinationWorkspace;}
			set{m_fkDestinationWorkspace = value;}
		}
		public int fkSourceWorkspace
		{
			get{return m_fkSourceWorkspace;}
			set{m_fkSourceWorkspace = value;}
		}
		public string SourceKey
		{
			get{return m_SourceKey;}
			set{m_SourceKey = value;}
		}
		public string ConvertedKey
		{
			get{return m_ConvertedKey;}
			set{m_ConvertedKey = value;}
		}

		int m_fkDestinationWorkspace;
		int m_fkSourceWorkspace;
		string m_SourceKey;
		string m_ConvertedKey;

	}

	public class DiskKeyConversionCollection : RecordCollection
	{
		public override Type ObjectType
		{
			get{return m_Type;}
			set{if(value != m_Type) throw new NotImplementedException();}
		}

		public int Add(DiskKeyConversion rec)
		{
			return base.Add(rec);
		}

		public int Find(DiskKeyConversion rec)
		{
			return base.Find(rec);
		}

		public void Remove(DiskKeyConversion rec)
		{
			base.Remove(rec);
		}
		
		public DiskKeyConversion this[int index]
		{
			get{return (DiskKeyConversion)base.Get(index);}
		}

		Type m_Type = typeof(DiskKeyConversion);
	}

}
