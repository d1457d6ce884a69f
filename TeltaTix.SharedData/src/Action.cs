/*
 * Defines a database record holding an action-type key and a code name, plus a typed collection
 * over the untyped RecordCollection. The collection's Add, Find, Remove and indexer pass straight
 * to the base and cast to and from Action, so callers need no casts.
 */
using DataAccessLayer.DataProviders;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using System;

namespace TeltaTix.SharedData
{
    public class Action : DatabaseRecord
    {
        private int m_fkActionType;
        private string m_CodeName;

        public Action() { }
        public Action(int id, DataAccessLayer.Connections.IConnection conn)
            : base(id, conn)
        {
        }

        public int fkActionType
        {
            get { return m_fkActionType; }
            set { m_fkActionType = value; }
        }

        public string CodeName
        {
            get { return m_CodeName; }
            set { m_CodeName = value; }
        }
    }

    public class ActionCollection : RecordCollection
    {
        private Type m_Type = typeof(Action);
        /// <summary>
        /// ObjectType is fixed to Action. Assigning any other type throws NotImplementedException,
        /// and assigning Action itself changes nothing.
        /// </summary>
        public override Type ObjectType { get { return m_Type; } set { if ((value != m_Type)) { throw new NotImplementedException(); } } }

        public int Add(Action rec)
        {
            return base.Add(rec);
        }

        public int Find(Action rec)
        {
            return base.Find(rec);
        }

        public void Remove(Action rec)
        {
            base.Remove(rec);
        }

        /// <summary>
        /// The indexer hides the base one and casts each stored element to Action, so it assumes
        /// every element really is an Action.
        /// </summary>
        public new Action this[int index]
        {
            get { return ((Action)(base.Get(index))); }
        }
    }
}
