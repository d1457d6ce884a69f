// Stand-in for the studio's remote server (see Program.cs): the builder services whose work is the
// protection engine's (files protection, SDK, trial information remover, rescue code, driver
// update, error report validation, disc key conversion, info buffer parsing). The engine is not
// rebuilt: each service checks what it can of its input, tells the client so through the builder
// messages, says that the engine's own work is not done here and returns without a result.
using System;
using System.IO;
using System.Security;
using System.Text.RegularExpressions;
using Interfaces.Common;
using Interfaces.ProtectionStudio.Client;
using TeltaTix.SharedData;

namespace RemoteServer
{
	/// <summary>
	/// The base of the builder stand-ins (these and the disc services): the builder channel's
	/// events, its requests and its one-way messages.
	/// </summary>
	public abstract class BuilderService : RemotedService
	{
		public event OnProcessMessageOneWay ProcessMessageOneWay;
		public event OnProcessMessage ProcessMessage;

		protected BuilderServiceEventProxy Builder { get { return (BuilderServiceEventProxy)Proxy; } }

		/// <summary>
		/// A one-way builder message of the category type (Information, Warning, Error); a job
		/// without the builder channel (the info buffer parser's) gets none.
		/// </summary>
		protected void Say(string type, string text)
		{
			BuilderServiceEventProxy builder = Proxy as BuilderServiceEventProxy;
			if (builder != null)
				builder.OnProcessMessageOneWayProxy("<Packet><Type>Message</Type><Message><Type>" + type
					+ "</Type><Value>" + SecurityElement.Escape(text) + "</Value></Message></Packet>");
		}

		protected void NotBuilt(string work)
		{
			Say("Warning", work + " is the protection engine's work, which this server stand-in does not have: nothing was made.");
		}

		/// <summary>
		/// The client's project (upload token "Project") into Workdir/&lt;workspace&gt;/Project.xml.
		/// </summary>
		protected void ReceiveProject()
		{
			string path = Path.Combine(Program.Files, "Workdir", WorkspaceId.ToString(), "Project.xml");
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.Delete(path);
			using (FileWriter2 writer = new FileWriter2(path))
				Proxy.UploadFileProxy("Project", writer);
			Say("Information", "Project received (" + new FileInfo(path).Length + " bytes).");
		}

		/// <summary>
		/// The target workspace must be assigned to the account, as the connection's is.
		/// </summary>
		protected void CheckTarget(int workspaceId)
		{
			if (!IsAssigned(workspaceId))
				throw new BusinessRuleException(Messages.WorkspaceNotAssigned, "The workspace is not assigned to " + Info.Login, new object[] { workspaceId });
		}

		/// <summary>
		/// A hardware code is hex in groups of 4 joined by '-', its first byte the version.
		/// </summary>
		protected bool CheckHardwareCode(string code)
		{
			if (code == null || !Regex.IsMatch(code, "^[0-9A-Fa-f]{4}(-[0-9A-Fa-f]{4})+$"))
			{
				Say("Error", "The hardware code is not hex in groups of 4 joined by '-'.");
				return false;
			}
			Say("Information", "Hardware code of version " + Convert.ToInt32(code.Substring(0, 2), 16) + ", " + code.Replace("-", "").Length / 2 + " bytes.");
			return true;
		}
	}

	public class ExecutableFilesProtectionService : BuilderService, IExecutableFilesProtectionService
	{
		public void ProtectFiles() { ReceiveProject(); NotBuilt("Protecting the files"); }
	}

	public class SdkGenerationService : BuilderService, ISdkGenerationService
	{
		public void GenerateSdk() { ReceiveProject(); NotBuilt("Generating the SDK"); }
	}

	public class HiddenInfoRemoverGenerationService : BuilderService, IHiddenInfoRemoverGenerationService
	{
		public void GenerateRemover() { ReceiveProject(); NotBuilt("Generating the trial information remover"); }
	}

	public class BuildDriverUpdateService : BuilderService, IBuildDriverUpdateService
	{
		public event OnNewMessageReceived NewMessageReceived;

		public void Execute() { NotBuilt("Building the driver update"); }
	}

	public class RescueCodeGenerationService : BuilderService, IRescueCodeGenerationService
	{
		public string GenerateRescueCode(string hardwareCode, string comments, int targetWorkspace)
		{
			CheckTarget(targetWorkspace);
			if (CheckHardwareCode(hardwareCode))
				NotBuilt("Generating the rescue code");
			return null;
		}
	}

	public class ErrorReportValidationService : BuilderService, IErrorReportValidationService
	{
		public string ValidateInfoBuffer(string infoBuffer, string hardwareCode, int targetWorkspace)
		{
			CheckTarget(targetWorkspace);
			if (string.IsNullOrEmpty(infoBuffer))
				Say("Error", "The info buffer is empty.");
			else if (CheckHardwareCode(hardwareCode))
				NotBuilt("Validating the error report");
			return null;
		}
	}

	public class DiscKeyConversionService : BuilderService, IDiscKeyConversionService
	{
		public string ConvertDiscKey(SourceKeyOptions sourceKey, int targetWorkspaceId)
		{
			CheckTarget(targetWorkspaceId);
			if (sourceKey == null || string.IsNullOrEmpty(sourceKey.SourceKey))
				Say("Error", "No source key was given.");
			else
			{
				Say("Information", "Source key of " + sourceKey.SourceKey.Length + " characters, binding level " + sourceKey.HardwareBindingLevel + ".");
				NotBuilt("Converting the disc key");
			}
			return null;
		}
	}

	public class InfoBufferParserService : BuilderService, IInfoBufferParserService
	{
		public ParsedInfoBuffer ParseInfoBuffer(string infoBuffer, int targetWorkspace)
		{
			CheckTarget(targetWorkspace);
			return null;
		}
	}
}
