using System.Windows.Forms;
using Interfaces.ProtectionStudio.Client;
using TeltaTix.SharedData;

namespace ProtectionStudio.Services.SerialNumberManagementServices
{
    /// <summary>
    /// Sets the visible generation templates of licensing models.
    /// </summary>
    internal class SetVisibleTemplatesService : ServiceBase
    {
        #region Constructor

        public SetVisibleTemplatesService(string id)
            : base(id)
        {
        }

        #endregion

        /// <summary>
        /// Executes the specified licensing models.
        /// </summary>
        /// <param name="models">The licensing models.</param>
        /// <returns>The licensing models returned by the server.</returns>
        public LicensingModelsCollection Execute(LicensingModelsCollection models)
        {
            RemoteServer rs = GetRemoteServer();
            // The job is bound to this service's workspace id, which the base class holds.
            SetGenerationTemplateJob job = new SetGenerationTemplateJob(m_WorkspaceId, models);
            // The caller gets the server's copy of the models, not the collection passed in. A
            // result of another type throws InvalidCastException here, while null passes through
            // the cast.
            return (LicensingModelsCollection)rs.Execute(job);
        }
    }
}
