/*
 * Variant of ImpersonatedDatabaseRecord whose Timestamp and RGuid overrides only forward to the
 * base values. Both carry TableIgnore, so neither column is mapped for records derived from this
 * class.
 */
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using System;

namespace TeltaTix.SharedData
{
    public abstract class ImpersonatedDatabaseRecordWithNoRepl : ImpersonatedDatabaseRecord
    {
        protected ImpersonatedDatabaseRecordWithNoRepl()
            : base()
        { }

        protected ImpersonatedDatabaseRecordWithNoRepl(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        /// <summary>
        /// The getter and setter add no behavior. The override exists only to attach TableIgnore.
        /// </summary>
        [TableIgnore]
        public override DataAccessLayer.UtcDateTime Timestamp
        {
            get
            {
                return base.Timestamp;
            }
            set
            {
                base.Timestamp = value;
            }
        }
        [TableIgnore]
        public override Guid RGuid
        {
            get
            {
                return base.RGuid;
            }
            set
            {
                base.RGuid = value;
            }
        }
    }
}
