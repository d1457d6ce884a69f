/*
 * Client-side jobs, one class per remote operation, built on RemotedServiceClient. Each job names
 * the service interface it needs through ServiceType, keeps the arguments given to its
 * constructor, and in ExecuteJob casts IRemotedService to that interface and calls it, returning
 * the result or null. GenericServiceClient writes its workspace id into the connection info.
 * GenericBuilderServiceClient also supplies a BuilderServiceEventProxy, wraps its raw string
 * callbacks into BuilderRequestMessage and BuilderOneWayMessage objects and raises them as its own
 * events.
 */
using System;
using System.Collections.Generic;

namespace Interfaces.ProtectionStudio.Client
{
	public abstract class GenericServiceClient : RemotedServiceClient
	{
		/// <summary>
		/// Workspace id given at construction; it is used only when the connection info is filled.
		/// </summary>
		private int m_WorkspaceId;

		public GenericServiceClient(int wsId)
		{
			m_WorkspaceId = wsId;
		}

		protected override void OnFillConnectionInfo(ConnectionInfo info)
		{
			// The base fills its part first, so the workspace id written next overrides any
			// default workspace it set.
			base.OnFillConnectionInfo(info);
			info.DefaultWorkspaceId = m_WorkspaceId;
		}
	}

	public class SetFeaturesJob : GenericServiceClient
	{
		private TeltaTix.SharedData.FeatureCollection m_Features;
		public SetFeaturesJob(int wsId, TeltaTix.SharedData.FeatureCollection features)
			: base(wsId)
		{
			m_Features = features;
		}

		protected override Type ServiceType
		{
			get { return typeof(IWorkspaceInformationService); }
		}

		public override object ExecuteJob()
		{
			// The result is the value of the assignment, that is m_Features itself, not a value
			// read back from the service.
			return ((IWorkspaceInformationService)IRemotedService).Features = m_Features;
		}
	}

	public class SetAccountInfoJob : GenericServiceClient
	{
		private TeltaTix.SharedData.Account m_Account;
		public SetAccountInfoJob(int wsId, TeltaTix.SharedData.Account account)
			: base(wsId)
		{
			m_Account = account;
		}

		protected override Type ServiceType
		{
			get { return typeof(IWorkspaceInformationService); }
		}

		public override object ExecuteJob()
		{
			// As in SetFeaturesJob, the job returns the account it just assigned.
			return ((IWorkspaceInformationService)IRemotedService).MyAccount = m_Account;
		}
	}

	public class SetGenerationTemplateJob : GenericServiceClient
	{
		private TeltaTix.SharedData.LicensingModelsCollection m_Templates;
		public SetGenerationTemplateJob(int wsId, TeltaTix.SharedData.LicensingModelsCollection coll)
			: base(wsId)
		{
			m_Templates = coll;
		}

		protected override Type ServiceType
		{
			get { return typeof(IWorkspaceInformationService); }
		}

		public override object ExecuteJob()
		{
			((IWorkspaceInformationService)IRemotedService).GenerationTemplates = m_Templates;
			// Reads GenerationTemplates back through the service interface after setting it, so
			// the caller gets whatever the service's getter yields rather than m_Templates.
			return ((IWorkspaceInformationService)IRemotedService).GenerationTemplates;
		}
	}

	/// <summary>
	/// Base for jobs that talk to builder services: besides the workspace id, it supplies a
	/// BuilderServiceEventProxy and turns its string callbacks into typed message events for
	/// subscribers.
	/// </summary>
	public abstract class GenericBuilderServiceClient : GenericServiceClient
	{
		#region Constructor / Registration / Properties

		// *********************************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="GenericBuilderServiceClient"/> class.
		/// </summary>
		/// <param name="wsId">The ws id.</param>
		// *********************************************************************
		protected GenericBuilderServiceClient(int wsId) : base(wsId) {}
		#endregion

		#region Event Handlers

		/// <summary>
		/// A subscriber receives the wrapped request and returns a reply message; the Xml of that
		/// reply is the string sent back to the service.
		/// </summary>
		public delegate BuilderRequestMessage OnBuilderMessage(BuilderRequestMessage message);
		public delegate void OnBuilderOneWayMessage(BuilderOneWayMessage message);

		private OnBuilderOneWayMessage OnBuilderOneWayMessageEvent;
		public event OnBuilderOneWayMessage BuilderOneWayMessage
		{
			add
			{
				OnBuilderOneWayMessage oldHandler, newHandler, original = OnBuilderOneWayMessageEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnBuilderOneWayMessage)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnBuilderOneWayMessage>(
						ref OnBuilderOneWayMessageEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnBuilderOneWayMessage oldHandler, newHandler, original = OnBuilderOneWayMessageEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnBuilderOneWayMessage)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnBuilderOneWayMessage>(
						ref OnBuilderOneWayMessageEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}

		private OnBuilderMessage OnBuilderMessageEvent;
		public event OnBuilderMessage BuilderMessage
		{
			add
			{
				OnBuilderMessage oldHandler, newHandler, original = OnBuilderMessageEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnBuilderMessage)System.Delegate.Combine(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnBuilderMessage>(
						ref OnBuilderMessageEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
			remove
			{
				OnBuilderMessage oldHandler, newHandler, original = OnBuilderMessageEvent;
				do
				{
					oldHandler = original;
					newHandler = (OnBuilderMessage)System.Delegate.Remove(oldHandler, value);
					original = System.Threading.Interlocked.CompareExchange<OnBuilderMessage>(
						ref OnBuilderMessageEvent, newHandler, oldHandler);
				} while (original != oldHandler);
			}
		}

		protected override Type ProxyType
		{
			get { return typeof(BuilderServiceEventProxy); }
		}

		protected override ProgressType2 ProgressType
		{
			get { return ProgressType2.Bytes; }
		}

		/// <summary>
		/// The proxy is cast to BuilderServiceEventProxy, which matches ProxyType; a subclass that
		/// changes ProxyType must return a type derived from it, or this cast throws when
		/// base.AttachProxy is called.
		/// </summary>
		protected override void AttachProxy(RemotedServiceEventProxy eventProxy)
		{
			BuilderServiceEventProxy proxy = (BuilderServiceEventProxy)eventProxy;
			proxy.Attach(new OnProcessMessageOneWay(DoProcessOneWayMessage));
			proxy.Attach(new OnProcessMessage(DoProcessMessage));
			base.AttachProxy(eventProxy);
		}

		protected override void DetachProxy(RemotedServiceEventProxy eventProxy)
		{
			BuilderServiceEventProxy proxy = (BuilderServiceEventProxy)eventProxy;
			// Detaching with fresh delegates works because delegates compare equal when they wrap
			// the same method on the same instance.
			proxy.Detach(new OnProcessMessageOneWay(DoProcessOneWayMessage));
			proxy.Detach(new OnProcessMessage(DoProcessMessage));
			base.DetachProxy(eventProxy);
		}

		private string DoProcessMessage(string message)
		{
			// With no subscriber the reply is null; with several, only the last subscriber's reply
			// is used, and it must not be null because its Xml is read straight away.
			if (OnBuilderMessageEvent != null)
				return OnBuilderMessageEvent(new BuilderRequestMessage(message)).Xml;

			return null;
		}

		private void DoProcessOneWayMessage(string message)
		{
			if (OnBuilderOneWayMessageEvent != null)
				OnBuilderOneWayMessageEvent(new BuilderOneWayMessage(message));
		}
		#endregion
	}

	public class DiscImageProtectionJob : GenericBuilderServiceClient
	{
		public DiscImageProtectionJob(int wsId) : base(wsId) { }

		protected override Type ServiceType
		{
			get { return typeof(IDiscImageProtectionService); }
		}

		/// <summary>
		/// PrepareImage returns nothing, so this job always returns null.
		/// </summary>
		public override object ExecuteJob()
		{
			((IDiscImageProtectionService)IRemotedService).PrepareImage();
			return null;
		}
	}

	public class DiscKeyExtractionJob : GenericBuilderServiceClient
	{
		public DiscKeyExtractionJob(int wsId) : base(wsId) { }
		protected override Type ServiceType
		{
			get { return typeof(IDiscKeyExtractionService); }
		}

		public override object ExecuteJob()
		{
			return ((IDiscKeyExtractionService)IRemotedService).ExtractKey();
		}
	}

	public class DiscKeyValidationJob : GenericBuilderServiceClient
	{
		public DiscKeyValidationJob(int wsId) : base(wsId) { }
		protected override Type ServiceType
		{
			get { return typeof(IDiscKeyValidationService); }
		}

		public override object ExecuteJob()
		{
			return ((IDiscKeyValidationService)IRemotedService).ValidateKey();
		}
	}

	public class DiscKeyConversionJob : GenericBuilderServiceClient
	{
		#region Constructor + fields

		/// <summary>
		/// Target workspace is passed to ConvertDiscKey as an argument; the source workspace goes
		/// to the base and selects the connection.
		/// </summary>
		private int m_TargetWorkspace;
		private TeltaTix.SharedData.SourceKeyOptions m_SourceKey;

		// *********************************************************************
		/// <summary>
		/// Initializes a new instance of the <see cref="DiscKeyConversionJob"/> class.
		/// </summary>
		/// <param name="sourceWorkspaceId">The source workspace id.</param>
		/// <param name="targetWorkspaceId">The target workspace id.</param>
		/// <param name="sourceKey">the source key.</param>
		// *********************************************************************
		public DiscKeyConversionJob(int sourceWorkspaceId, int targetWorkspaceId, TeltaTix.SharedData.SourceKeyOptions sourceKey)
			: base(sourceWorkspaceId)
		{
			m_TargetWorkspace = targetWorkspaceId;
			m_SourceKey = sourceKey;
		}
		#endregion

		protected override Type ServiceType
		{
			get { return typeof(IDiscKeyConversionService); }
		}

		public override object ExecuteJob()
		{
			return ((IDiscKeyConversionService)IRemotedService).ConvertDiscKey(m_SourceKey, m_TargetWorkspace);
		}
	}

    public class ErrorReportValidatorJob : GenericBuilderServiceClient
    {
        #region Constructor + fields

        private int m_TargetWorkspaceId;
        private string m_InfoBuffer;
        private string m_HardwareCode;

        // *********************************************************************
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorReportValidatorJob"/> class.
        /// </summary>
        /// <param name="sourceWorkspaceId">The source workspace id.</param>
        /// <param name="targetWorkspaceId">The target workspace id.</param>
        /// <param name="infoBuffer">the info buffer.</param>
        /// <param name="hardwareCode">the hardware code.</param>
        // *********************************************************************
        public ErrorReportValidatorJob(int sourceWorkspaceId, int targetWorkspaceId, string infoBuffer, string hardwareCode)
            : base(sourceWorkspaceId)
        {
            m_TargetWorkspaceId = targetWorkspaceId;
            m_InfoBuffer = infoBuffer;
            m_HardwareCode = hardwareCode;
        }
        #endregion

        protected override Type ServiceType
        {
            get { return typeof(IErrorReportValidationService); }
        }

        public override object ExecuteJob()
        {
            // The target workspace travels as an argument together with the buffer and hardware
            // code, while the source workspace only sets up the connection.
            return ((IErrorReportValidationService)IRemotedService).ValidateInfoBuffer(m_InfoBuffer, m_HardwareCode, m_TargetWorkspaceId);
        }
    }

	public class GenerateRescueJob : GenericBuilderServiceClient
	{
		private string m_HardwareCode;
		private string m_Comments;
		private int m_TargetWorkspace;

		/// <summary>
		/// The source workspace comes last and is the one passed to the base; targetWorkspace is
		/// only sent with the GenerateRescueCode call.
		/// </summary>
		public GenerateRescueJob(string hardwareCode, string comments, int targetWorkspace, int sourceWorkspace)
			: base(sourceWorkspace)
		{
			m_HardwareCode = hardwareCode;
			m_Comments = comments;
			m_TargetWorkspace = targetWorkspace;
		}

		protected override void OnFillConnectionInfo(ConnectionInfo info)
		{
			base.OnFillConnectionInfo(info);
			// Set after the base has filled the info, so it replaces any WorkspaceTypes already
			// there; among the jobs here only this one sets WorkspaceTypes.
			info.WorkspaceTypes = new int[] { 1, 3 };
		}

		protected override Type ServiceType
		{
			get { return typeof(IRescueCodeGenerationService); }
		}

		public override object ExecuteJob()
		{
			return ((IRescueCodeGenerationService)IRemotedService).GenerateRescueCode(m_HardwareCode, m_Comments, m_TargetWorkspace);
		}
	}


	public class FilesProtectionJob : GenericBuilderServiceClient
	{
		public FilesProtectionJob(int wsId) : base(wsId) { }
		protected override Type ServiceType
		{
			get { return typeof(IExecutableFilesProtectionService); }
		}

		public override object ExecuteJob()
		{
			((IExecutableFilesProtectionService)IRemotedService).ProtectFiles();
			return null;
		}
	}

	public class GenerateSdkJob : GenericBuilderServiceClient
	{
		public GenerateSdkJob(int wsId) : base(wsId) { }
		protected override Type ServiceType
		{
			get { return typeof(ISdkGenerationService); }
		}

		public override object ExecuteJob()
		{
			((ISdkGenerationService)IRemotedService).GenerateSdk();
			return null;
		}
	}

	public class GenerateTrialInfoRemoverJob : GenericBuilderServiceClient
	{
		public GenerateTrialInfoRemoverJob(int wsId) : base(wsId) { }
		protected override Type ServiceType
		{
			get { return typeof(IHiddenInfoRemoverGenerationService); }
		}

		public override object ExecuteJob()
		{
			((IHiddenInfoRemoverGenerationService)IRemotedService).GenerateRemover();
			return null;
		}
	}

	public class BuildDriverUpdateJob : GenericBuilderServiceClient
	{
		/// <summary>
		/// Always connects with workspace id 1, so callers cannot choose the workspace for this
		/// job.
		/// </summary>
		public BuildDriverUpdateJob() : base(1) { }
		protected override Type ServiceType
		{
			get { return typeof(IBuildDriverUpdateService); }
		}

		/// <summary>
		/// Swaps in the driver-update proxy; it derives from BuilderServiceEventProxy, so the cast
		/// in GenericBuilderServiceClient.AttachProxy still succeeds when base is called.
		/// </summary>
		protected override Type ProxyType
		{
			get { return typeof(BuildDriverUpdateServiceEventProxy); }
		}

		protected override void AttachProxy(RemotedServiceEventProxy eventProxy)
		{
			BuildDriverUpdateServiceEventProxy proxy = (BuildDriverUpdateServiceEventProxy)eventProxy;
			// Passes the delegate stored in NewMessageReceivedEvent at this moment rather than a
			// forwarding method, so only handlers subscribed to NewMessageReceived before the
			// proxy is attached receive messages.
			proxy.Attach(NewMessageReceivedEvent);
			base.AttachProxy(eventProxy);
		}

		protected override void DetachProxy(RemotedServiceEventProxy eventProxy)
		{
			BuildDriverUpdateServiceEventProxy proxy = (BuildDriverUpdateServiceEventProxy)eventProxy;
			// Removes the delegate currently in the field, which matches what was attached only if
			// NewMessageReceived subscriptions have not changed since AttachProxy ran.
			proxy.Detach(NewMessageReceivedEvent);
			base.DetachProxy(eventProxy);
		}

		public override object ExecuteJob()
		{
			((IBuildDriverUpdateService)IRemotedService).Execute();
			return null;
		}

		private OnNewMessageReceived NewMessageReceivedEvent;
		public event OnNewMessageReceived NewMessageReceived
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
	}

	/// <summary>
	/// Derives from GenericServiceClient directly, so it gets the workspace id but neither the
	/// builder proxy nor the builder message events.
	/// </summary>
	public class ParseInfoBufferJob : GenericServiceClient
	{
		private string m_InfoBuffer;
		private int m_TargetWorkspaceId;

		public ParseInfoBufferJob(int sourceWorkspaceId, int targetWorkspaceId, string infoBuffer)
			: base(sourceWorkspaceId)
		{
			m_TargetWorkspaceId = targetWorkspaceId;
			m_InfoBuffer = infoBuffer;
		}

		protected override Type ServiceType
		{
			get { return typeof(IInfoBufferParserService); }
		}

		public override object ExecuteJob()
		{
			// The source workspace selects the connection; the buffer and the target workspace go
			// to the service as arguments.
			return ((IInfoBufferParserService)IRemotedService).ParseInfoBuffer(m_InfoBuffer, m_TargetWorkspaceId);
		}
	}
}
