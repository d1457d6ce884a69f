using System.Data.Common;
using System.Runtime.Remoting.Messaging;
using Interfaces.Common;
using CommonLibrary.Common;
using TeltaTix.SharedData;

namespace Interfaces.ProtectionStudio.Client
{
    /// <summary>
    /// Defines a local object for SrvManagementService's events handling
    /// </summary>
	/// <remarks>
    /// This object is created on a LOCAL computer and is linked with 
    /// a REMOTE service.
    /// </remarks>
    public class SrvManagementServiceEventProxy : RemotedServiceEventProxy
	{
        #region Public methods

        /// <summary>
        /// This method is called by REMOTE object and calls the local one 
        /// when server raises a ReplicateStart event.
        /// </summary>
        [OneWay]
        public void ReplicateStartProxy()
		{
			// calls local processing method
			ReplicateStart();		
		}

        /// <summary>
        /// This method is called by REMOTE object and calls the local one
        /// to obtain the client repository folder
        /// </summary>
		public string GetClientRepositoryFolderProxy()
		{
			// calls local processing method
			return GetClientRepositoryFolder();		
		}

        /// <summary>
        /// This method is called by REMOTE object and calls the local one 
        /// when server raises a ReplicateEnd event.
        /// </summary>
        [OneWay]
        public void ReplicateEndProxy()
		{
			// calls local completing method
			ReplicateEnd();		
		}

        /// <summary>
        /// Attaches a local method to the server event ReplicateStart
        /// Method is called by client thread
        /// </summary>
        /// <param name="handler">A local method that will be called on event raise</param>
		public void Attach(OnReplicateStart handler)
		{
			// The server's ReplicateStartProxy call raises this; with no handler attached, that
			// call throws NullReferenceException.
			ReplicateStart += handler;
		}

        /// <summary>
        /// Detaches a local method from the server event ReplicateStart
        /// </summary>
        /// <param name="handler">A local method that was attached</param>
		public void Detach(OnReplicateStart handler)
		{
			// Removes one occurrence; unknown handlers are ignored.
			ReplicateStart -= handler;
		}

        /// <summary>
        /// Attaches a local method to the server event GetClientRepositoryFolder
        /// Method is called by client thread
        /// </summary>
        /// <param name="handler">A local method that will be called on event raise</param>
		public void Attach(OnGetClientRepositoryFolder handler)
		{
			// For a delegate with a return value, the last attached handler supplies the folder
			// returned to the server.
			GetClientRepositoryFolder += handler;
		}

        /// <summary>
        /// Detaches a local method from the server event GetClientRepositoryFolder
        /// </summary>
        /// <param name="handler">A local method that was attached</param>
		public void Detach(OnGetClientRepositoryFolder handler)
		{
			// With this detached and no other handler, GetClientRepositoryFolderProxy throws
			// NullReferenceException.
			GetClientRepositoryFolder -= handler;
		}

        /// <summary>
        /// Attaches a local method to the server event ReplicateEnd
        /// Method is called by client thread
        /// </summary>
        /// <param name="handler">A local method that will be called on event raise</param>
		public void Attach(OnReplicateEnd handler)
		{
			// Raised from the server's ReplicateEndProxy, which is one-way, so the server does not
			// wait for these handlers.
			ReplicateEnd += handler;
		}

        /// <summary>
        /// Detaches a local method from the server event ReplicateEnd
        /// </summary>
        /// <param name="handler">A local method that was attached</param>
		public void Detach(OnReplicateEnd handler)
		{
			// Removes one occurrence; unknown handlers are ignored.
			ReplicateEnd -= handler;
		}
        #endregion // Public methods

        #region Private declarations
        /// <summary>
        /// Private events; only the matching proxy methods raise them, and none checks for null.
        /// </summary>
        private event OnReplicateStart ReplicateStart;
		private event OnReplicateEnd ReplicateEnd;
		private event OnGetClientRepositoryFolder GetClientRepositoryFolder;
        #endregion // Private declarations
	}
}
