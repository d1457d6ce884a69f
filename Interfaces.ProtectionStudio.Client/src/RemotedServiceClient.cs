/*
 * Client-side base for a remoted service job. It gathers connection settings, can wait for a
 * background scan of the application's startup folder, creates the service through the channel's
 * factory, and then handles file transfers that the server drives through an event proxy. Callers
 * run an Initialize overload first, then Connect, then the subclass's ExecuteJob, and finally
 * Disconnect. The server calls back UploadFile to pull a local file and calls DownloadFileStart
 * and DownloadFileEnd to push one, with writers for active downloads kept by token in
 * m_DownloadingFiles. Each transfer raises the public start, end and progress events, and filename
 * handlers may redirect the local path.
 */
using System;
using System.Web;
using System.Xml;
using System.Net.Sockets;
using System.Threading;
using System.Security.Permissions;
using System.Security.Principal;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Globalization;
using Interfaces.ProtectionStudio.Client;
using CommonLibrary;
using TeltaTix.SharedData;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;

namespace Interfaces.ProtectionStudio.Client
{
	/// <summary>
	/// Subclasses supply ServiceType and ExecuteJob, and may override ProxyType, ProgressType,
	/// OnFillConnectionInfo and the AttachProxy/DetachProxy pair.
	/// </summary>
	[ClientExceptionFilter]
	public abstract class RemotedServiceClient : ContextBoundObject
	{
		//
		// Here some little internal stuff.
		//
		private Type m_ServiceType;
		/// <summary>
		/// Created in SetTypes from the proxy type, passed to the server in Connect, and
		/// disconnected from remoting in Disconnect.
		/// </summary>
		private RemotedServiceEventProxy m_EventProxy;
		private SecureNetworkChannel m_ClientChannel;
		/// <summary>
		/// Null until Connect assigns it, and set back to null by Disconnect.
		/// </summary>
		private IRemotedService m_Service;
		/// <summary>
		/// Backing delegates for the public events below; each is null while nothing is subscribed,
		/// which is why every place that raises one checks for null first.
		/// </summary>
		private EventHandler ConnectedCore;
		private OnResolveFilename UploadFilenameResolving;
		private OnResolveFilename DownloadFilenameResolving;
		private OnFileOperationStart UploadStarted;
		private OnFileOperationStart DownloadStarted;
		private OnFileOperationEnd UploadEnded;
		private OnFileOperationEnd DownloadEnded;
		private DoProgressBytes ProgressBytesCore;
		private DoProgressPercent ProgressPercentCore;
		/// <summary>
		/// Writers for downloads in progress, keyed by the server's token: DownloadFileStart adds
		/// an entry and DownloadFileEnd removes it; a repeated token makes Add throw, and an
		/// unknown token makes the indexer throw.
		/// </summary>
		private Dictionary<string,FileWriter2> m_DownloadingFiles = new Dictionary<string,FileWriter2>();
		/// <summary>
		/// Filled by OnFillConnectionInfo during Initialize and sent to the service as Xml in
		/// Connect.
		/// </summary>
		private ConnectionInfo m_ConnectionInfo = new ConnectionInfo();
			
		/// <summary>
		/// The remoted interface type handed to the channel's service factory; the four-argument
		/// Initialize reads it.
		/// </summary>
		protected abstract Type ServiceType
		{			
			get;
		}

		//
		// Proxy Initializers
		//
		public abstract object ExecuteJob();

		/// <summary>
		/// Requires SetChannel and SetTypes first, because OnFillConnectionInfo reads the channel's
		/// credentials and AttachProxy needs the proxy instance. When autoupdate is on, it blocks
		/// until the static startup-folder scan ends, sends the scan result as ClientFiles, and
		/// rethrows any exception the scan caught.
		/// </summary>
		public void Initialize()
		{
			OnFillConnectionInfo(m_ConnectionInfo);

			if (m_ConnectionInfo.AutoupdateEnabled)
			{				
				WaitForChecksum();
				m_ConnectionInfo.ClientFiles = m_ClientFiles;
				if (m_ChecksumException != null)
					throw m_ChecksumException;
			}
			else
				m_ConnectionInfo.ClientFiles = null;

			// Runs last, so a checksum exception leaves the proxy without any attached callbacks.
			AttachProxy(m_EventProxy);
		}

		public void Initialize(SecureNetworkChannel ch, Type serviceType, Type eventProxy)
		{
			SetChannel(ch);
			SetTypes(serviceType, eventProxy);
			Initialize();
		}

		/// <summary>
		/// Client type, culture and version are set after Initialize has run OnFillConnectionInfo,
		/// so they replace its defaults; for example, the base culture with LCID 1033 is
		/// overwritten by the given culture.
		/// </summary>
		public void Initialize(SecureNetworkChannel ch, string clientType, string clientVersion, CultureInfo culture)
		{
			Initialize(ch, ServiceType, ProxyType);
			m_ConnectionInfo.ClientType = clientType;
			m_ConnectionInfo.CultureInfo = culture;
			m_ConnectionInfo.ClientVersion = clientVersion;
		}

		public IRemotedService IRemotedService
		{
			get { return m_Service; }
		}

		/// <summary>
		/// The type instantiated as the event proxy; an override must return a type that derives
		/// from RemotedServiceEventProxy, because SetTypes casts the new instance to it.
		/// </summary>
		protected virtual Type ProxyType
		{
			get { return typeof(RemotedServiceEventProxy); }
		}

		/// <summary>
		/// With None, transfers run without a progress sink and the progress events are never
		/// raised.
		/// </summary>
		protected virtual ProgressType2 ProgressType
		{
			get { return ProgressType2.None; }
		}

		#region Events
		/// <summary>
		/// Every event here uses the same lock-free accessor: read the current delegate, build the
		/// combined or reduced list, and publish it with CompareExchange only if the field still
		/// holds what was read, otherwise retry, so concurrent subscribers cannot drop each other's
		/// handlers.
		/// </summary>
		public event EventHandler ConnectionEstablished
		{
			add
			{
				EventHandler fn;
				EventHandler comparand;
				do
				{
					fn = ConnectedCore;
					EventHandler value2 = (EventHandler) Delegate.Combine(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<EventHandler>(ref ConnectedCore, value2, comparand);
				}
				while (fn != comparand);
			}
			remove
			{
				EventHandler fn;
				EventHandler comparand;
				do
				{
					fn = ConnectedCore;
					EventHandler value2 = (EventHandler) Delegate.Remove(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<EventHandler>(ref ConnectedCore, value2, comparand);
				}
				while (fn != comparand);
			}
		}

		/// <summary>
		/// Maps the server's token to the local path read for an upload; with several handlers the
		/// last one's return value wins, as for any multicast delegate.
		/// </summary>
		public event OnResolveFilename ResolveUploadedFilename
		{
			add
			{
				OnResolveFilename fn;
				OnResolveFilename comparand;
				do
				{
					fn = UploadFilenameResolving;
					OnResolveFilename value2 = (OnResolveFilename) Delegate.Combine(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnResolveFilename>(ref UploadFilenameResolving, value2, comparand);
				}
				while (fn != comparand);
			}
			remove
			{
				OnResolveFilename fn;
				OnResolveFilename comparand;
				do
				{
					fn = UploadFilenameResolving;
					OnResolveFilename value2 = (OnResolveFilename) Delegate.Remove(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnResolveFilename>(ref UploadFilenameResolving, value2, comparand);
				}
				while (fn != comparand);
			}
		}

		/// <summary>
		/// Maps the server's token to the local path a download is written to; with no handler the
		/// token itself is used as the path.
		/// </summary>
		public event OnResolveFilename ResolveDownloadedFilename
		{
			add
			{
				OnResolveFilename fn;
				OnResolveFilename comparand;
				do
				{
					fn = DownloadFilenameResolving;
					OnResolveFilename value2 = (OnResolveFilename) Delegate.Combine(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnResolveFilename>(ref DownloadFilenameResolving, value2, comparand);
				}
				while (fn != comparand);
			}
			remove
			{
				OnResolveFilename fn;
				OnResolveFilename comparand;
				do
				{
					fn = DownloadFilenameResolving;
					OnResolveFilename value2 = (OnResolveFilename) Delegate.Remove(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnResolveFilename>(ref DownloadFilenameResolving, value2, comparand);
				}
				while (fn != comparand);
			}
		}

		public event OnFileOperationStart UploadStart
		{
			add
			{
				OnFileOperationStart fn;
				OnFileOperationStart comparand;
				do
				{
					fn = UploadStarted;
					OnFileOperationStart value2 = (OnFileOperationStart) Delegate.Combine(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnFileOperationStart>(ref UploadStarted, value2, comparand);
				}
				while (fn != comparand);
			}
			remove
			{
				OnFileOperationStart fn;
				OnFileOperationStart comparand;
				do
				{
					fn = UploadStarted;
					OnFileOperationStart value2 = (OnFileOperationStart) Delegate.Remove(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnFileOperationStart>(ref UploadStarted, value2, comparand);
				}
				while (fn != comparand);
			}
		}

		public event OnFileOperationStart DownloadStart
		{
			add
			{
				OnFileOperationStart fn;
				OnFileOperationStart comparand;
				do
				{
					fn = DownloadStarted;
					OnFileOperationStart value2 = (OnFileOperationStart) Delegate.Combine(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnFileOperationStart>(ref DownloadStarted, value2, comparand);
				}
				while (fn != comparand);
			}
			remove
			{
				OnFileOperationStart fn;
				OnFileOperationStart comparand;
				do
				{
					fn = DownloadStarted;
					OnFileOperationStart value2 = (OnFileOperationStart) Delegate.Remove(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnFileOperationStart>(ref DownloadStarted, value2, comparand);
				}
				while (fn != comparand);
			}
		}

		public event OnFileOperationEnd UploadEnd
		{
			add
			{
				OnFileOperationEnd fn;
				OnFileOperationEnd comparand;
				do
				{
					fn = UploadEnded;
					OnFileOperationEnd value2 = (OnFileOperationEnd) Delegate.Combine(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnFileOperationEnd>(ref UploadEnded, value2, comparand);
				}
				while (fn != comparand);
			}
			remove
			{
				OnFileOperationEnd fn;
				OnFileOperationEnd comparand;
				do
				{
					fn = UploadEnded;
					OnFileOperationEnd value2 = (OnFileOperationEnd) Delegate.Remove(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnFileOperationEnd>(ref UploadEnded, value2, comparand);
				}
				while (fn != comparand);
			}
		}

		public event OnFileOperationEnd DownloadEnd
		{
			add
			{
				OnFileOperationEnd fn;
				OnFileOperationEnd comparand;
				do
				{
					fn = DownloadEnded;
					OnFileOperationEnd value2 = (OnFileOperationEnd) Delegate.Combine(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnFileOperationEnd>(ref DownloadEnded, value2, comparand);
				}
				while (fn != comparand);
			}
			remove
			{
				OnFileOperationEnd fn;
				OnFileOperationEnd comparand;
				do
				{
					fn = DownloadEnded;
					OnFileOperationEnd value2 = (OnFileOperationEnd) Delegate.Remove(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<OnFileOperationEnd>(ref DownloadEnded, value2, comparand);
				}
				while (fn != comparand);
			}
		}

		public event DoProgressBytes ProgressBytes
		{
			add
			{
				DoProgressBytes fn;
				DoProgressBytes comparand;
				do
				{
					fn = ProgressBytesCore;
					DoProgressBytes value2 = (DoProgressBytes) Delegate.Combine(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<DoProgressBytes>(ref ProgressBytesCore, value2, comparand);
				}
				while (fn != comparand);
			}
			remove
			{
				DoProgressBytes fn;
				DoProgressBytes comparand;
				do
				{
					fn = ProgressBytesCore;
					DoProgressBytes value2 = (DoProgressBytes) Delegate.Remove(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<DoProgressBytes>(ref ProgressBytesCore, value2, comparand);
				}
				while (fn != comparand);
			}
		}

		public event DoProgressPercent ProgressPercent
		{
			add
			{
				DoProgressPercent fn;
				DoProgressPercent comparand;
				do
				{
					fn = ProgressPercentCore;
					DoProgressPercent value2 = (DoProgressPercent) Delegate.Combine(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<DoProgressPercent>(ref ProgressPercentCore, value2, comparand);
				}
				while (fn != comparand);
			}
			remove
			{
				DoProgressPercent fn;
				DoProgressPercent comparand;
				do
				{
					fn = ProgressPercentCore;
					DoProgressPercent value2 = (DoProgressPercent) Delegate.Remove(fn, value);
					comparand = fn;
					fn = Interlocked.CompareExchange<DoProgressPercent>(ref ProgressPercentCore, value2, comparand);
				}
				while (fn != comparand);
			}
		}
		#endregion

		/// <summary>
		/// In these callbacks token is the name the server used and filename is the resolved local
		/// path.
		/// </summary>
		public delegate void OnFileOperationEnd(string token, string filename);
		public delegate void OnFileOperationStart(string token, string filename, int size);
		public delegate void DoProgressBytes(int count);
		public delegate void DoProgressPercent(double percent);
		public delegate string OnResolveFilename(string token);

		/// <summary>
		/// Creates the service for m_ServiceType with the culture's LCID and raises
		/// ConnectionEstablished before it passes the event proxy and the connection XML to the
		/// service's Initialize, so handlers run before the server side is initialized.
		/// </summary>
		public virtual void Connect()
		{
			m_Service = m_ClientChannel.IServiceFactory.CreateService(this.m_ServiceType, m_ConnectionInfo.CultureInfo.LCID);
			if (ConnectedCore != null)
				ConnectedCore(this, EventArgs.Empty);

			m_Service.Initialize(m_EventProxy, m_ConnectionInfo.Xml);
		}

		/// <summary>
		/// Tells the service to disconnect if Connect ran, detaches the callbacks, disconnects the
		/// proxy and this object from remoting, and then clears the channel, proxy and service, so
		/// reuse needs SetChannel and SetTypes again.
		/// </summary>
		public void Disconnect()
		{
			if (m_Service != null)
				m_Service.Disconnect(false);

			DetachProxy(m_EventProxy);

			RemotingServices.Disconnect(m_EventProxy);
			RemotingServices.Disconnect(this);
			m_ClientChannel = null;
			m_EventProxy = null;
			m_Service = null;

		}

		/// <summary>
		/// Stores the channel and registers this client with it; must come before Initialize, which
		/// reads the channel's login and password.
		/// </summary>
		public void SetChannel(SecureNetworkChannel ch)
		{
			m_ClientChannel = ch;
			m_ClientChannel.RegisterServiceClient(this);
		}
		/// <summary>
		/// Base defaults: the channel's credentials, culture LCID 1033, the folder returned for
		/// PSFolders.PSFolder, a file-system workspace, and every optional flag off. Overrides call
		/// this first and then change fields, as SystemServiceClient does.
		/// </summary>
		protected virtual void OnFillConnectionInfo(ConnectionInfo info)
		{			
			info.Login = m_ClientChannel.Login;
			info.Password = m_ClientChannel.Password;
			info.CultureInfo = new CultureInfo(1033);

			info.ClientPath = TeltaTixFolders.GetPSFolder(PSFolders.PSFolder);
			info.AutoupdateEnabled = false;
			info.WorkspaceTypes = new int[] { (int) Interfaces.Common.WorkspaceType.WS_FILESYSTEM };
			info.NeedProjectSchema = false;
			info.SendAdditionalInfo = false;
			info.SendAllSchemas = false;
		}

		/// <summary>
		/// Routes the proxy's download-start, download-end and upload callbacks to this instance's
		/// transfer methods; overrides must call the base, or file transfers get no handler.
		/// </summary>
		protected virtual void AttachProxy(RemotedServiceEventProxy eventProxy)
		{
			eventProxy.Attach(new OnDownloadFileStart(DownloadFileStart));
			eventProxy.Attach(new OnDownloadFileEnd(DownloadFileEnd));			
			eventProxy.Attach(new OnUploadFile(UploadFile));
		}

		/// <summary>
		/// Uses new delegates over the same target and method, which compare equal to the ones
		/// passed to Attach.
		/// </summary>
		protected virtual void DetachProxy(RemotedServiceEventProxy eventProxy)
		{
			eventProxy.Detach(new OnDownloadFileStart(DownloadFileStart));
			eventProxy.Detach(new OnDownloadFileEnd(DownloadFileEnd));			
			eventProxy.Detach(new OnUploadFile(UploadFile));
		}

		/// <summary>
		/// Starts the background scan when the type is first used, so it may already be finished by
		/// the time Initialize waits for it.
		/// </summary>
		static RemotedServiceClient()
		{
			ChecksumFiles();
		}

		/// <summary>
		/// Shared by all instances: the scan result, the running thread, and the completion flag
		/// and caught exception that WaitForChecksum and Initialize read.
		/// </summary>
		private static ProgramUnit[] m_ClientFiles = null;
		private static Thread m_ChecksumThread = null;
		private static object _lockFiles = new object();
		private static bool m_ChecksumCompleted = false;


		private static Exception m_ChecksumException = null;

		/// <summary>
		/// Polls every 100 ms until the scan thread sets the completion flag; there is no timeout,
		/// so the wait lasts as long as the scan.
		/// </summary>
		private static void WaitForChecksum()
		{
			while (!m_ChecksumCompleted)
				Thread.Sleep(100);
		}

		/// <summary>
		/// Under the lock, a thread is created only when none is recorded, so concurrent calls
		/// start one scan; the thread clears the record when it finishes.
		/// </summary>
		protected static void ChecksumFiles()
		{
			lock (_lockFiles)
			{
				if (m_ChecksumThread == null)
				{
					m_ChecksumThread = new Thread(new ThreadStart(ChecksumFilesThread));
					m_ChecksumThread.Priority = ThreadPriority.BelowNormal;
					m_ChecksumThread.Name = "Checksum Thread";
					m_ChecksumThread.Start();
				}
			}
		}

		/// <summary>
		/// A failure in ReadDirectory is stored in m_ChecksumException rather than thrown, and
		/// Initialize rethrows it. The completion flag is set last, so a waiter finds the result or
		/// the exception already stored.
		/// </summary>
		private static void ChecksumFilesThread()
		{
			try
			{
				m_ClientFiles = ProgramUnit.ReadDirectory(Application.StartupPath, true);
			}
			catch (Exception ex)
			{
				m_ChecksumException = ex;
			}
			lock (_lockFiles)
			{
				m_ChecksumThread = null;
			}
			m_ChecksumCompleted = true;
		}
		#region FileTransfer
		/// <summary>
		/// Called by the server through the proxy to pull a file: resolves the local path, raises
		/// UploadStart with the reader's size, copies the file into the server's writer with
		/// DownloadEngine2, and raises UploadEnd after the reader has been disposed.
		/// </summary>
		private void UploadFile(string name, FileWriter2 writer)
		{
			string filename = name;
			if (UploadFilenameResolving != null)
				filename = UploadFilenameResolving(name);

			using (FileReader2 reader = new FileReader2(filename))
			{
				//
				// Fire event
				//
				if (UploadStarted != null)
					DelegateHelper.Fire<string, string, int>(new GenericEventHandler<string, string, int>(UploadStarted), name, filename, reader.Size);

				IProgress2 progress = null;
				// Builds a progress sink only when the subclass asks for progress, copying in the
				// handlers subscribed at this moment, so later subscriptions do not reach a
				// transfer already running.
				if (this.ProgressType != ProgressType2.None)
				{					
					IProgressImpl prog = new IProgressImpl(this.ProgressType);
					if (this.ProgressBytesCore != null)
						prog.ProgressBytes += new IProgressImpl.DoProgressBytes(this.ProgressBytesCore);					
					if (this.ProgressPercentCore != null)
						prog.ProgressPercent += new IProgressImpl.DoProgressPercent(this.ProgressPercentCore);					
					progress = prog;
				}
				DownloadEngine2 engine = new DownloadEngine2(reader, writer, progress);
				engine.Execute();				
			}

			//
			// Fire event
			//
			if (UploadEnded != null)
				DelegateHelper.Fire<string, string>(new GenericEventHandler<string, string>(UploadEnded), name, filename);

			GC.Collect();
			GC.WaitForPendingFinalizers();
		}

		/// <summary>
		/// Called by the server when it starts pushing a file: resolves the local path, raises
		/// DownloadStart, and returns the writer the server fills, stored under the token until
		/// DownloadFileEnd.
		/// </summary>
		private void DownloadFileStart(string token, out FileWriter2 writer, int size, bool replaceInUseFile)
		{
			string filename = token;

			if (DownloadFilenameResolving != null)
				filename = DownloadFilenameResolving(token);

			//
			// Fire event
			//
			if (DownloadStarted != null)
				DelegateHelper.Fire<string, string, int>(new GenericEventHandler<string, string, int>(DownloadStarted), token, filename, size);
			IProgress2 progress = null;
			if (this.ProgressType != ProgressType2.None)
			{				
				IProgressImpl prog = new IProgressImpl(this.ProgressType);
				if (this.ProgressBytesCore != null)
					prog.ProgressBytes += new IProgressImpl.DoProgressBytes(this.ProgressBytesCore);				
				if (this.ProgressPercentCore != null)
					prog.ProgressPercent += new IProgressImpl.DoProgressPercent(this.ProgressPercentCore);				
				progress = prog;
			}
			// The replaceInUseFile flag and the expected size go straight to FileWriterEx2.
			writer = new FileWriterEx2(filename, replaceInUseFile, size, progress);
			m_DownloadingFiles.Add(token, writer);
		}

		/// <summary>
		/// Waits on WritingComplete so all data is in before Complete runs; FileName is read inside
		/// the using block, before the writer is disposed, and is passed to DownloadEnd.
		/// </summary>
		private void DownloadFileEnd(string token)
		{
			string filename;
			using (FileWriterEx2 writer = (FileWriterEx2) m_DownloadingFiles[token])
			{
				writer.WritingComplete.WaitOne();
				m_DownloadingFiles.Remove(token);
				writer.Complete();
				filename = writer.FileName;
			}
			
			//
			// Fire event
			//
			if (DownloadEnded != null)
				DelegateHelper.Fire<string, string>(new GenericEventHandler<string, string>(DownloadEnded), token, filename);

			GC.Collect();
			GC.WaitForPendingFinalizers();
		}		
		#endregion
		/// <summary>
		/// Creates the proxy through its parameterless constructor; the cast throws if the type
		/// does not derive from RemotedServiceEventProxy.
		/// </summary>
		public void SetTypes(Type serviceType, Type eventProxy)
		{
			m_ServiceType = serviceType;
			m_EventProxy = (RemotedServiceEventProxy) Activator.CreateInstance(eventProxy);
		}
		/// <summary>
		/// Derives from MarshalByRefObject, so the server-side engine reports progress to this
		/// object across remoting rather than to a serialized copy.
		/// </summary>
		private class IProgressImpl : MarshalByRefObject, IProgress2
		{
			private ProgressType2 m_ProgressType;
			public IProgressImpl(ProgressType2 type)
			{
				m_ProgressType = type;
			}
			public ProgressType2 ProgressType
			{
				get
				{
					return m_ProgressType;
				}

			}

			public event DoProgressBytes ProgressBytes;

			public event DoProgressPercent ProgressPercent;
			/// <summary>
			/// Forward each report to the handlers that were copied in when the transfer began.
			/// </summary>
			public void OnProgressBytes(int count)
			{
				if (ProgressBytes != null)
					DelegateHelper.Fire<int>(new GenericEventHandler<int>(ProgressBytes), count);
			}

			public void OnProgressPercent(double percent)
			{
				if (ProgressPercent != null)
					DelegateHelper.Fire<double>(new GenericEventHandler<double>(ProgressPercent), percent);
			}
			public delegate void DoProgressBytes(int count);
			public delegate void DoProgressPercent(double percent);
		}
	
	}
}
