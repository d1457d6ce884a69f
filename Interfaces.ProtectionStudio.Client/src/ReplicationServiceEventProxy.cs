using System.Data.Common;
using Interfaces.Common;
using CommonLibrary.Common;
using TeltaTix.SharedData;

namespace Interfaces.ProtectionStudio.Client
{
    /// <summary>
    /// Defines a local object for ReplicationService's events handling
    /// </summary>
	/// <remarks>
    /// This object is created on a LOCAL computer and is linked with 
    /// a REMOTE service.
    /// </remarks>
    public class ReplicationServiceEventProxy : RemotedServiceEventProxy
	{
        #region Public methods

        /// <summary>
        /// This method is called by REMOTE object and calls the local one.
        /// It also passes data from the remote object to the local one.
        /// </summary>
        public void ProcessingProxy(string sourceData)
		{
			// calls local processing method
			Processing(sourceData);
		}

        /// <summary>
        /// Attaches a local method to the server event
        /// </summary>
        /// <param name="handler">A local method that will be called on event raise</param>
		public void Attach(OnProcessing handler)
		{
			// Handlers pile up in subscription order; attaching the same handler twice makes it
			// run twice per server call.
			Processing += handler;
		}

        /// <summary>
        /// Detaches a local method from the server event
        /// </summary>
        /// <param name="handler">A local method that was attached</param>
		public void Detach(OnProcessing handler)
		{
			// Removes one occurrence only; detaching a handler that was never attached does
			// nothing.
			Processing -= handler;
		}

        #endregion // Public methods

        #region Private declarations
        /// <summary>
        /// Private, so only ProcessingProxy can raise it; with no handler attached it is null and
        /// ProcessingProxy throws NullReferenceException.
        /// </summary>
        private event OnProcessing Processing;
        #endregion // Private declarations
	}
}
