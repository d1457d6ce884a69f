/*
 * Models serial-number activations from SnActivations_View on top of the request-based record
 * base: the hardware code, the activated serial number, profile count and hashes, the time the
 * hardware code was created, and a state type key. SnActivationFull is the same row plus its
 * linked Request, and each class has its own typed collection. Several members carry XmlIgnore and
 * SoapIgnore, so serializers leave them out while they stay in the record.
 */
using System;
using System.Xml.Serialization;
using DataAccessLayer;
using DataAccessLayer.Objects;
using DataAccessLayer.Connections;
using DataAccessLayer.Query;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("SnActivations_View")]
	public class SnActivation : RequestBasedRecordNoRepl
	{
		public SnActivation()
		{
		}
	
		public SnActivation(int id, IConnection conn) : base (id, conn)
		{
			
		}
	
		[TableIgnore()]
		public override string ObjectName
		{
			get { return "SnActivation";}
		}

		private string m_HardwareCode;
		private int m_fkSerialNumber;
		private int m_NumberOfProfiles;
		private int m_HashOfFirstProfile;
		/// <summary>
		/// Starts at 0, the same value given to TableNull on its property.
		/// </summary>
		private long m_HashOfHardwareProfiles = 0;

		[TableColumn("pkSnActivation"), PrimaryKey(), NoPublic()]
		public int Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		/// <summary>
		/// Hidden from the XML and SOAP serializers and marked NoPublic, like the profile count and
		/// hash members below, so serialized activations omit these values.
		/// </summary>
		[XmlIgnore()]
		[SoapIgnore()]
		[NoPublic()]
		public int fkSerialNumber
		{
			get { return m_fkSerialNumber; }
			set { m_fkSerialNumber = value; }
		}
		
		public string HardwareCode
		{
			get { return m_HardwareCode; }
			set { m_HardwareCode = value; }
		}

		[XmlIgnore()]
		[SoapIgnore()]
		[NoPublic()]
		public int NumberOfProfiles
		{
			get { return m_NumberOfProfiles; }
			set { m_NumberOfProfiles = value; }
		}

		[XmlIgnore()]
		[SoapIgnore()]
		[NoPublic()]
		public int HashOfFirstProfile
		{
			get { return m_HashOfFirstProfile; }
			set { m_HashOfFirstProfile = value; }
		}

		//Note not visible for web services.
		[TableNull(0)]
		[NoPublic()]
		[SoapIgnore()]
		[XmlIgnore()]
		public long HashOfHardwareProfiles
		{
			get{return m_HashOfHardwareProfiles;}
			set{m_HashOfHardwareProfiles = value;}
		}

		// When hardware code is created and activation is ready to be requested on a target machine
		private UtcDateTime m_HardwareCodeCreationTime;

    [TableNull(-1)]
		public UtcDateTime HardwareCodeCreationTime
		{
			get { return m_HardwareCodeCreationTime; }
			set { m_HardwareCodeCreationTime = value; }
		}

		/// <summary>
		/// A new activation starts with state type key 1 unless loaded data or a caller replaces
		/// it.
		/// </summary>
		private int m_fkSnActivationStateType = 1;
		public int fkSnActivationStateType
		{
			get { return m_fkSnActivationStateType; }
			set { m_fkSnActivationStateType = value; }
		}
	
	}

	public class SnActivationFull : SnActivation
	{
		public SnActivationFull()
		{
		}
	
		public SnActivationFull(int id, IConnection conn) : base (id, conn)
		{
		}
	
		/// <summary>
		/// Reports the same object name as SnActivation, so both classes go by one name.
		/// </summary>
		[TableIgnore()]
		public override string ObjectName
		{
			get { return "SnActivation";}
		}

		private Request m_Request;
	
		/// <summary>
		/// LinkedRecord binds this property to the fkRequest column, so the activation carries a
		/// full Request object rather than only its key.
		/// </summary>
		[LinkedRecord("fkRequest", false)]
		public Request Request 
		{
			get { return m_Request;}
			set { m_Request = value;}
		}
	}

	public class SnActivationCollection : RecordCollection
	{
		private Type m_Type = typeof(SnActivation);

		/// <summary>
		/// Fixed to SnActivation; any other type throws NotImplementedException.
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

		public int Add(SnActivation rec)
		{
			return base.Add (rec);
		}

		public int Find(SnActivation rec)
		{
			return base.Find (rec);
		}

		public void Remove(SnActivation rec)
		{
			 base.Remove (rec);
		}

		public SnActivation this[int index]
		{
			get {	return (SnActivation)base.Get(index);	}
		}
	}

	public class SnActivationFullCollection : RecordCollection
	{
		private Type m_Type = typeof(SnActivationFull);

		/// <summary>
		/// Fixed to SnActivationFull rather than SnActivation; any other type throws
		/// NotImplementedException.
		/// </summary>
		public override Type ObjectType
		{
			get { return m_Type; }
			set { 
				if (value != m_Type)
				{
					throw new System.NotImplementedException();
				}
			}
		}

		public int Add(SnActivationFull rec)
		{
			return base.Add (rec);
		}

		public int Find(SnActivationFull rec)
		{
			return base.Find (rec);
		}

		public void Remove(SnActivationFull rec)
		{
			 base.Remove (rec);
		}

		public SnActivationFull this[int index]
		{
			get {	return (SnActivationFull)base.Get(index);	}
		}
	}

}
