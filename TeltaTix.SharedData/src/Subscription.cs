/*
 * Stores event subscriptions keyed by event, account, workspace and a success flag, mapped to
 * Subscriptions_View, and keeps them in a serializable SubscriptionCollection. AddSubscription
 * adds one without making duplicates: it first revives a matching record from RemovedRecords, then
 * returns an existing live match, and only then creates a new Subscription.
 */
using System;
using DataAccessLayer;
using DataAccessLayer.Objects;
using DataAccessLayer.Query;
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Subscription to a specific event by a specific account and workspace
	/// </summary>
	[Serializable()]
	[TableName("Subscriptions_View")]
	public class Subscription : ImpersonatedDatabaseRecord
	{
		private int m_fkAccount;
		private int m_fkEvent;
		private int m_fkWorkspace;
    private bool m_OnSuccess;

		public Subscription()
		{

		}
	
		public Subscription(int id, IConnection conn) : base (id, conn)
		{	
		}

    /// <summary>
    /// The parameter order is event, flag, workspace, account, and AddSubscription passes its
    /// arguments in that same order.
    /// </summary>
    public Subscription(int evId, bool successful, int workspaceId, int accountId)
    {
      m_fkEvent  = evId;
      m_OnSuccess = successful;
      m_fkAccount = accountId;
      m_fkWorkspace  = workspaceId;
    }

		[TableIgnore()]
		public override string ObjectName
		{
			get { return "Subscription";}
		}
		
		// Inherited
		[TableColumn("pkSubscription"), PrimaryKey()]
		public int Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}
		
		// FK
		public int fkAccount
		{
			get { return m_fkAccount; }
			set { m_fkAccount = value; }
		}

    public int fkEvent
    {
      get { return m_fkEvent; }
      set { m_fkEvent = value; }
    }

    public int fkWorkspace
    {
      get { return m_fkWorkspace; }
      set { m_fkWorkspace = value; }
    }

    public bool OnSuccess
    {
      get { return m_OnSuccess; }
      set { m_OnSuccess = value; }
    }

	}

	/// <summary>
	/// Collection of Subscription's objects
	/// </summary>
	[Serializable()]
	public class SubscriptionCollection : RecordCollection
	{
		private Type m_Type = typeof(Subscription);

		public override Type ObjectType
		{
			get { return m_Type; }
			set
			{
				if (value != m_Type)
				{
					throw new System.NotImplementedException();
				}
			}
		}

		public int Add(Subscription rec)
		{
			return base.Add(rec);
		}

		public int Find(Subscription rec)
		{
			return base.Find(rec);
		}

		public void Remove(Subscription rec)
		{
			base.Remove(rec);
		}

		public void CopyFrom(SubscriptionCollection rc)
		{
			base.CopyFrom(rc);
		}

    /// <summary>
    /// A match needs all four values to be equal. Reviving a removed record keeps that record
    /// instead of adding a second one for the same subscription. The return right after
    /// RemovedRecords.Remove leaves the loop before the enumerator is used on the changed list. A
    /// live match returns Find's value for that record; otherwise the result is Add's.
    /// </summary>
    public int AddSubscription(int eventId, bool success, int wsId, int accId)
    {
      foreach(Subscription sb in RemovedRecords)
      {
        if (sb.fkEvent == eventId && sb.OnSuccess == success && sb.fkWorkspace == wsId && sb.fkAccount == accId)
        {
          RemovedRecords.Remove(sb);
          return Add(sb);
        }
      }

      foreach(Subscription sb in this)
      {
        if (sb.fkEvent == eventId && sb.OnSuccess == success && sb.fkWorkspace == wsId && sb.fkAccount == accId)
        {
          return Find(sb);
        }
      }
      
      return Add(new Subscription(eventId, success, wsId, accId));
    }

    /// <summary>
    /// Direct access to collections items
    /// </summary>
    public Subscription  this[int index]
    {
      get {	return (Subscription )base.Get(index);	}
    }
	}
}
