/*
 * Maps Verifications_View rows to verification results: success flag, disk type, label, key, drive
 * vendor, disk size and extraction time. It also inherits the request, comment and impersonation
 * fields of RequestBasedRecordWithComments. When impersonated, inserts and updates get the
 * modifier fields, and a delete runs Verification_Remove with @pkVerification. The collection
 * gives typed access to the records.
 */
using DataAccessLayer.DataProviders;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using System;

namespace TeltaTix.SharedData
{
    [TableName("Verifications_View")]
    public class Verification : RequestBasedRecordWithComments
    {
        private bool m_IsSuccessful;
        private int m_fkDiskType;
        private string m_DiskLabel;
        private string m_DiskKey;
        private string m_DriveVendor;
        private int m_DiskSize;
        private int m_ExtractionTime;

        public Verification() { }
        public Verification(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        [TableIgnore]
        public override string ObjectName
        {
            get
            {
                return "Verification";
            }
        }

        /// <summary>
        /// The primary key column pkVerification is bound to the inherited m_Id.
        /// </summary>
        [TableColumn("pkVerification")]
        [PrimaryKey]
        public int Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }
        public bool IsSuccessful
        {
            get { return m_IsSuccessful; }
            set { m_IsSuccessful = value; }
        }

        public int fkDiskType
        {
            get { return m_fkDiskType; }
            set { m_fkDiskType = value; }
        }

        /// <summary>
        /// DiskLabel, DiskKey and DriveVendor carry TableNull(""), while the int and bool
        /// properties have no TableNull attribute.
        /// </summary>
        [TableNull("")]
        public string DiskLabel
        {
            get { return m_DiskLabel; }
            set { m_DiskLabel = value; }
        }

        [TableNull("")]
        public string DiskKey
        {
            get { return m_DiskKey; }
            set { m_DiskKey = value; }
        }

        [TableNull("")]
        public string DriveVendor
        {
            get { return m_DriveVendor; }
            set { m_DriveVendor = value; }
        }

        /// <summary>
        /// ExtractionTime and DiskSize are plain ints, and nothing here fixes their units.
        /// </summary>
        public int ExtractionTime
        {
            get { return m_ExtractionTime; }
            set { m_ExtractionTime = value; }
        }

        public int DiskSize
        {
            get { return m_DiskSize; }
            set { m_DiskSize = value; }
        }
    }

    public class VerificationCollection : RecordCollection
    {
        private Type m_Type = typeof(Verification);
        /// <summary>
        /// Assigning any ObjectType other than Verification throws NotImplementedException.
        /// </summary>
        public override Type ObjectType { get { return m_Type; } set { if ((value != m_Type)) { throw new NotImplementedException(); } } }

        public int Add(Verification rec)
        {
            return base.Add(rec);
        }

        public int Find(Verification rec)
        {
            return base.Find(rec);
        }

        public void Remove(Verification rec)
        {
            base.Remove(rec);
        }

        public new Verification this[int index]
        {
            get { return ((Verification)(base.Get(index))); }
        }
    }
}
