using System.IO;
using Interfaces.ProtectionSchema;
using Interfaces.ProtectionStudio.Client;

namespace ProtectionStudio.Services.ToolkitServices
{
	/// <summary>
	/// Generates the trial information remover on the server from the open project.
	/// </summary>
	internal class GenerateTrialRemoverService : ServiceBase
	{
		private int m_Size = 0;

		public GenerateTrialRemoverService(string id)
			: base(id)
		{
		}

		/// <summary>
		/// The project as it stands goes to the server (saved to a temporary file); the builder's
		/// messages are logged and the upload's progress is reported under this service's id.
		/// </summary>
		public void Execute()
		{
			string project = Path.GetTempFileName();
			Controller.Project.Project.BuildAndSaveProject(project, null, SerializationFlags.None);
			GenerateTrialInfoRemoverJob job = new GenerateTrialInfoRemoverJob(m_WorkspaceId);
			job.BuilderOneWayMessage += delegate(BuilderOneWayMessage msg) { InformationManager.AddBuilderMessage(msg, m_ServiceId); };
			job.ConnectionEstablished += delegate { SetSimpleMessage("ConnectionEstablishedMsg"); };
			job.ResolveUploadedFilename += delegate(string token) { return token == ProjectTag ? project : string.Empty; };
			job.UploadStart += delegate(string token, string filename, int size) { m_Size = size; };
			job.ProgressBytes += delegate(int bytes)
			{
				InformationManager.SetPercent(m_ServiceId, m_Size == 0 ? 100 : (int)((long)bytes * 100 / m_Size));
			};
			try
			{
				GetRemoteServer().Execute(job);
			}
			finally
			{
				File.Delete(project);
			}
		}
	}
}
