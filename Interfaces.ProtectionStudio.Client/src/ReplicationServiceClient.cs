/*
 * Client for the replication service. It exposes the remote object as IReplicationService and
 * installs a ReplicationServiceEventProxy whose processing callback is forwarded to the public
 * PrepareData event. It has no job work of its own, so ExecuteJob returns null.
 */
using System;
using System.Collections.Generic;
using TeltaTix.SharedData;

namespace Interfaces.ProtectionStudio.Client
{
	public class ReplicationServiceClient : SystemServiceClient
	{
		#region Constructor / Properties

		// *********************************************************************
		/// <summary>
		/// Gets the replication service.
		/// </summary>
		/// <value>The replication service.</value>
		// *********************************************************************
		public IReplicationService IReplicationService
		{
			get { return (IReplicationService)IRemotedService; }
		}

		protected override Type ServiceType
		{
			get { return typeof(IReplicationService); }
		}

		protected override Type ProxyType
		{
			get { return typeof(ReplicationServiceEventProxy); }
		}

		/// <summary>
		/// The OnProcessing handler is attached before the base attaches its own, and DetachProxy
		/// follows the same order; its fresh delegate matches the attached one because both wrap
		/// the same method on the same instance.
		/// </summary>
		protected override void AttachProxy(RemotedServiceEventProxy eventProxy)
		{
			ReplicationServiceEventProxy proxy = (ReplicationServiceEventProxy)eventProxy;
			proxy.Attach(new OnProcessing(DoPrepareData));
			base.AttachProxy(eventProxy);
		}

		protected override void DetachProxy(RemotedServiceEventProxy eventProxy)
		{
			ReplicationServiceEventProxy proxy = (ReplicationServiceEventProxy)eventProxy;
			proxy.Detach(new OnProcessing(DoPrepareData));
			base.DetachProxy(eventProxy);
		}
		#endregion
		#region Events

		public delegate void OnPrepareData(string token);
		private OnPrepareData PrepareDataEvent;
		public event OnPrepareData PrepareData
		{
			add
			{
				OnPrepareData oldHandler, newHandler, original = PrepareDataEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnPrepareData)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnPrepareData>(
						ref PrepareDataEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnPrepareData oldHandler, newHandler, original = PrepareDataEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnPrepareData)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnPrepareData>(
						ref PrepareDataEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}
		private void DoPrepareData(string table)
		{
			// With no subscriber the callback is ignored rather than throwing.
			if (PrepareDataEvent != null)
				PrepareDataEvent(table);
		}
		#endregion

		public override object ExecuteJob()
		{
			return null;
		}
	}
}
