/*
 * Event relay objects that a remoted service calls back into. Each class keeps one private
 * delegate field per callback kind, fills it through Attach and Detach overloads, and exposes a
 * public ...Proxy method that invokes whatever handlers are stored. Because the classes derive
 * from MarshalByRefObject, the service side holds a reference to the instance rather than a copy,
 * so a proxy call runs the handlers in the process that attached them. The subclasses add update,
 * builder-message and new-message callbacks on top of the file-transfer callbacks of the base
 * class. Every event accessor uses the same lock-free update loop, so Attach and Detach may run
 * concurrently with each other and with raising.
 */
using System;
using System.Collections.Generic;

namespace Interfaces.ProtectionStudio.Client
{
	/// <summary>
	/// Event proxy du service 
	/// </summary>
	public class RemotedServiceEventProxy : MarshalByRefObject
	{
		#region Upload File
		/// <summary>
		/// Backing field holding the combined upload handlers; it is null until the first handler
		/// is attached and becomes null again when the last one is removed.
		/// </summary>
		private OnUploadFile UploadFileEvent;
		/// <summary>
		/// Private custom event, so outside code can only subscribe through Attach and Detach; the
		/// accessors replace the default add and remove with an explicit compare-and-swap loop.
		/// </summary>
		private event OnUploadFile UploadFile
		{
			add
			{
				OnUploadFile oldHandler, newHandler, original = UploadFileEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnUploadFile)System.Delegate.Combine(oldHandler, value);
					// CompareExchange writes newHandler only if the field still holds oldHandler,
					// and returns the value it found there; if another thread changed the field in
					// between, the loop retries from that newer value so neither update is lost.
					original = System.Threading.Interlocked.CompareExchange<OnUploadFile>(
						ref UploadFileEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnUploadFile oldHandler, newHandler, original = UploadFileEvent;
				do
				{
					oldHandler = original;
					// Delegate.Remove takes off the last occurrence of the handler; removing one
					// that was never attached leaves the list unchanged, and removing the only one
					// yields null.
					newHandler = (OnUploadFile)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnUploadFile>(
						ref UploadFileEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}
		/// <summary>
		/// Overloads are picked by delegate type, so one Attach name and one Detach name serve
		/// every callback across this class hierarchy.
		/// </summary>
		public void Attach(OnUploadFile handler) { UploadFile += handler; }
		public void Detach(OnUploadFile handler) { UploadFile -= handler; }
		/// <summary>
		/// Invokes the field directly with no null check, so at least one upload handler must be
		/// attached before the service calls this.
		/// </summary>
		public void UploadFileProxy(string name, FileWriter2 writer)
		{
			UploadFileEvent(name, writer);
		}
		#endregion

		#region Download start
		private OnDownloadFileStart DownloadFileStartEvent;
		private event OnDownloadFileStart DownloadFileStart
		{
			add
			{
				OnDownloadFileStart oldHandler, newHandler, original = DownloadFileStartEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnDownloadFileStart)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnDownloadFileStart>(
						ref DownloadFileStartEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnDownloadFileStart oldHandler, newHandler, original = DownloadFileStartEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnDownloadFileStart)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnDownloadFileStart>(
						ref DownloadFileStartEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}
		public void Attach(OnDownloadFileStart handler) { DownloadFileStart += handler; }
		public void Detach(OnDownloadFileStart handler) { DownloadFileStart -= handler; }
		/// <summary>
		/// Not one-way: the service has to wait for the call to finish because it needs the writer
		/// handed back in the out parameter.
		/// </summary>
		public void DownloadFileStartProxy(string token, out FileWriter2 writer, int size, bool replaceInUseFile)
		{
			// With several handlers attached, each runs in turn and writer ends up holding the
			// value assigned by the last one.
			DownloadFileStartEvent(token, out writer, size, replaceInUseFile);
		}
		#endregion
		#region Download end
		private OnDownloadFileEnd DownloadFileEndEvent;
		private event OnDownloadFileEnd DownloadFileEnd
		{
			add
			{
				OnDownloadFileEnd oldHandler, newHandler, original = DownloadFileEndEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnDownloadFileEnd)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnDownloadFileEnd>(
						ref DownloadFileEndEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnDownloadFileEnd oldHandler, newHandler, original = DownloadFileEndEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnDownloadFileEnd)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnDownloadFileEnd>(
						ref DownloadFileEndEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}
		public void Attach(OnDownloadFileEnd handler) { DownloadFileEnd += handler; }
		public void Detach(OnDownloadFileEnd handler) { DownloadFileEnd -= handler; }
		/// <summary>
		/// OneWay lets the remoting call return to the service without waiting for the handlers and
		/// without sending their exceptions back, which suits a notification that has no result.
		/// </summary>
		[System.Runtime.Remoting.Messaging.OneWay]
		public void DownloadFileEndProxy(string token)
		{
			DownloadFileEndEvent(token);
		}
		#endregion
	}

	/// <summary>
	/// Adds update start and end notifications to the file-transfer callbacks inherited from
	/// RemotedServiceEventProxy.
	/// </summary>
	public class UpdateServiceEventProxy : RemotedServiceEventProxy
	{
		#region Update Start
		private OnUpdateStart UpdateStartEvent;
		private event OnUpdateStart UpdateStart
		{
			add
			{
				OnUpdateStart oldHandler, newHandler, original = UpdateStartEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnUpdateStart)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnUpdateStart>(
						ref UpdateStartEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnUpdateStart oldHandler, newHandler, original = UpdateStartEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnUpdateStart)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnUpdateStart>(
						ref UpdateStartEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}
		public void Attach(OnUpdateStart handler) { UpdateStart += handler; }
		public void Detach(OnUpdateStart handler) { UpdateStart -= handler; }
		[System.Runtime.Remoting.Messaging.OneWay]
		public void UpdateStartProxy(bool requiredUpdate)
		{
			// This proxy checks for a missing handler first, so an update notification with nobody
			// attached is simply dropped.
			if (UpdateStartEvent != null)
				UpdateStartEvent(requiredUpdate);
		}
		#endregion
		#region Update End
		private OnUpdateEnd UpdateEndEvent;
		private event OnUpdateEnd UpdateEnd
		{
			add
			{
				OnUpdateEnd oldHandler, newHandler, original = UpdateEndEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnUpdateEnd)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnUpdateEnd>(
						ref UpdateEndEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnUpdateEnd oldHandler, newHandler, original = UpdateEndEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnUpdateEnd)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnUpdateEnd>(
						ref UpdateEndEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}
		public void Attach(OnUpdateEnd handler) { UpdateEnd += handler; }
		public void Detach(OnUpdateEnd handler) { UpdateEnd -= handler; }

		[System.Runtime.Remoting.Messaging.OneWay]
		public void UpdateEndProxy()
		{
			if (UpdateEndEvent != null)
				UpdateEndEvent();
		}
		#endregion
	}

	/// <summary>
	/// Carries builder messages as raw strings in two forms: a notification with no reply, and a
	/// request whose string reply goes back to the service.
	/// </summary>
	public class BuilderServiceEventProxy : RemotedServiceEventProxy
	{
		private OnProcessMessageOneWay ProcessMessageOneWayEvent;
		private event OnProcessMessageOneWay ProcessMessageOneWay
		{
			add
			{
				OnProcessMessageOneWay oldHandler, newHandler, original = ProcessMessageOneWayEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnProcessMessageOneWay)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnProcessMessageOneWay>(
						ref ProcessMessageOneWayEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnProcessMessageOneWay oldHandler, newHandler, original = ProcessMessageOneWayEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnProcessMessageOneWay)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnProcessMessageOneWay>(
						ref ProcessMessageOneWayEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}

		private OnProcessMessage ProcessMessageEvent;
		private event OnProcessMessage ProcessMessage
		{
			add
			{
				OnProcessMessage oldHandler, newHandler, original = ProcessMessageEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnProcessMessage)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnProcessMessage>(
						ref ProcessMessageEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnProcessMessage oldHandler, newHandler, original = ProcessMessageEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnProcessMessage)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnProcessMessage>(
						ref ProcessMessageEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}
		/// <summary>
		/// These overloads sit beside the inherited file-transfer ones, so a single instance serves
		/// both builder messages and file callbacks.
		/// </summary>
		public void Attach(OnProcessMessageOneWay handler) { ProcessMessageOneWay += handler; }
		public void Attach(OnProcessMessage handler) { ProcessMessage += handler; }
		public void Detach(OnProcessMessageOneWay handler) { ProcessMessageOneWay -= handler; }
		public void Detach(OnProcessMessage handler) { ProcessMessage -= handler; }
		/// <summary>
		/// Invoked without a null check, so a one-way handler must be attached; it is not marked
		/// OneWay, so the service still waits for the handlers to return.
		/// </summary>
		public void OnProcessMessageOneWayProxy(string message)
		{
			ProcessMessageOneWayEvent(message);
		}
		/// <summary>
		/// When several handlers are attached, only the reply of the last one reaches the service;
		/// earlier replies are discarded.
		/// </summary>
		public string OnProcessMessageProxy(string message)
		{
			return ProcessMessageEvent(message);
		}
	}

	/// <summary>
	/// Adds a third string callback, NewMessageReceived, to the two builder message callbacks.
	/// </summary>
	public class BuildDriverUpdateServiceEventProxy : BuilderServiceEventProxy
	{
		#region NewMessageReceived
		private OnNewMessageReceived NewMessageReceivedEvent;
		private event OnNewMessageReceived NewMessageReceived
		{
			add
			{
				OnNewMessageReceived oldHandler, newHandler, original = NewMessageReceivedEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnNewMessageReceived)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnNewMessageReceived>(
						ref NewMessageReceivedEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnNewMessageReceived oldHandler, newHandler, original = NewMessageReceivedEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnNewMessageReceived)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnNewMessageReceived>(
						ref NewMessageReceivedEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}
		public void Attach(OnNewMessageReceived handler) { NewMessageReceived += handler; }
		public void Detach(OnNewMessageReceived handler) { NewMessageReceived -= handler; }

		/// <summary>
		/// Invoked without a null check, so a handler must be attached before the service sends a
		/// message.
		/// </summary>
		public void OnNewMessageReceivedProxy(string message)
		{
			NewMessageReceivedEvent(message);
		}
		#endregion
	}
}
