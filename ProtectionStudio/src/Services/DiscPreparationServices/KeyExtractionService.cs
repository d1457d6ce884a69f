/*
 * Handles the local side of a remote builder job that extracts or validates a disc key. A job runs
 * through the remote server, and the builder calls back with XML packets. Packets of type Message
 * are logged. Request packets with a DiscIo node are carried out on the drive as raw command
 * blocks or timed sector reads, and the reply document is written back into the same message. The
 * drive descriptor is opened in the constructor, serves every I/O callback and is released in
 * Dispose.
 */
#region Directives
using System;
using System.Xml;
using Interfaces.ProtectionSchema;
using Interfaces.ProtectionStudio.Client;
using ProtectionStudio.Services.DiscManager;
using System.Threading;
using CommonLibrary.Gui;
#endregion

namespace ProtectionStudio.Services.DiscPreparationServices
{
	internal class KeyExtractionService : ServiceBase, IDisposable
	{
		/// <summary>
		/// Built from the DriveInformation given to the constructor; every DiscIo request is
		/// carried out through it.
		/// </summary>
		private DriveDescriptor m_ActiveDrive;

		public KeyExtractionService(DriveInformation inf, string id)
			: base(id)
		{
			m_ActiveDrive = new DriveDescriptor(inf);
		}



		public void Dispose()
		{
			if (m_ActiveDrive != null) m_ActiveDrive.Dispose();
			System.GC.SuppressFinalize(this);
		}

		~KeyExtractionService()
		{
			Dispose();
		}

		/// <summary>
		/// With the drive stand-in a drive is a disc image file, which must exist; the errors of
		/// the page that runs key extraction or validation, null for other service types.
		/// </summary>
		public static ErrorInformation[] CheckDrive(string drive, ServiceType type, PageType page)
		{
			// Null means no check applies; an empty array means the check passed.
			if (type != ServiceType.ExtractKey_or_ValidateKey)
				return null;
			if (!System.IO.File.Exists(drive))
				return new ErrorInformation[] { new ErrorInformation("DriveError", Severity.Error, page) };
			return new ErrorInformation[0];
		}

		public string ExecuteExtract()
		{
			return (string)Execute(new DiscKeyExtractionJob(ServiceBase.m_WorkspaceId));
		}

		/// <summary>
		/// Runs the key validation, which reads the disc through the same requests.
		/// </summary>
		public bool ExecuteValidate()
		{
			return (bool)Execute(new DiscKeyValidationJob(ServiceBase.m_WorkspaceId));
		}

		private object Execute(GenericBuilderServiceClient job)
		{
			object result = string.Empty;
			RemoteServer remserver = GetRemoteServer();

			try
			{
				// Handlers are attached before remserver.Execute, so callbacks raised while the
				// job runs reach this instance.
				job.BuilderMessage += new GenericBuilderServiceClient.OnBuilderMessage(BuilderMessageFunc);
				job.BuilderOneWayMessage += new GenericBuilderServiceClient.OnBuilderOneWayMessage(BuilderOneWayMessageFunc);

				job.ConnectionEstablished += new EventHandler(ConnectionEstablishedFunc);
				job.ResolveUploadedFilename += new RemotedServiceClient.OnResolveFilename(ResolveUploadedFilenameFunc);
				job.UploadEnd += new RemotedServiceClient.OnFileOperationEnd(UploadEndFunc);
				job.UploadStart += new RemotedServiceClient.OnFileOperationStart(UploadStartFunc);

				result = remserver.Execute(job);
			}
			catch (ThreadAbortException)
			{
				// In .NET Framework the ThreadAbortException is raised again when this catch block
				// ends, so the return below is not reached after an abort.
				remserver.Abort();
			}

			return result;
		}

		/// <summary>
		/// The reply goes back in the same message object. The document's text is written to
		/// msg.Xml whether or not it was changed, so packets with no Type node, or with another
		/// Type, come back as they arrived.
		/// </summary>
		private BuilderRequestMessage BuilderMessageFunc(BuilderRequestMessage msg)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(msg.Xml);
			XmlNode root = doc.FirstChild;
			XmlNode mode = root.SelectSingleNode("Type");
			if (mode != null)
			{
				if (mode.InnerXml == "Message")
				{
					// Assumes the packet element is the document's first node; an XML declaration
					// before it would become root.
					ParseMessage(doc.FirstChild);
				}
				else if (mode.InnerXml == "Request")
				{
					// Passed by ref because an I/O request replaces doc with a newly built
					// response document.
					ProcessRequest(ref doc);
				}
			}

			msg.Xml = doc.InnerXml;
			return msg;
		}

		private void BuilderOneWayMessageFunc(BuilderOneWayMessage msg)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(msg.Xml);
			ParseMessage(doc.FirstChild);
		}

		/// <summary>
		/// Logs the builder's message (Message/Type names the category, Message/Value the text)
		/// under this service's id.
		/// </summary>
		private void ParseMessage(XmlNode root)
		{
			XmlNode type = root.SelectSingleNode("Message/Type");
			XmlNode value = root.SelectSingleNode("Message/Value");
			// Nothing is logged without a Value node. A missing Type, or a Type text that is not a
			// name in MessageCategory, falls back to Information.
			if (value == null) return;
			CommonLibrary.Log.MessageCategory category = CommonLibrary.Log.MessageCategory.Information;
			if (type != null && Enum.IsDefined(typeof(CommonLibrary.Log.MessageCategory), type.InnerText))
				category = (CommonLibrary.Log.MessageCategory)Enum.Parse(typeof(CommonLibrary.Log.MessageCategory), type.InnerText);
			InformationManager.AddMessage(value.InnerText, m_ServiceId, category);
		}

		private void ConnectionEstablishedFunc(object sender, EventArgs e)
		{
			SetSimpleMessage("ConnectionEstablishedMsg");
		}

		private string ResolveUploadedFilenameFunc(string token)
		{
			// Only the project tag resolves, to the project file path; any other token gets an
			// empty string.
			if (token == ServiceBase.ProjectTag)
			{
				return ServiceBase.m_ProjectFilePath;
			}

			return string.Empty;
		}

		private void UploadStartFunc(string token, string filename, int size)
		{
		}

		private void UploadEndFunc(string token, string filename)
		{
		}

		private void ProcessRequest(ref XmlDocument doc)
		{
			XmlNode root = doc.FirstChild;

			XmlNode setts = root.SelectSingleNode("Settings");
			XmlNode Io = root.SelectSingleNode("DiscIo");

			// Settings requests are refused by throwing, and the exception leaves through the
			// builder callback.
			if (setts != null) throw new NotSupportedException("ProcessSettingsRequest");
			if (Io != null) doc = ProcessIoRequest(doc);

			// root still points into the request document, so after a DiscIo request this edits
			// the discarded document; the new one already says Response in its template.
			root["Type"].InnerXml = "Response";
		}

		private XmlDocument ProcessIoRequest(XmlDocument doc)
		{
			XmlDocument retdoc = null;
			XmlNode request = doc.FirstChild.SelectSingleNode("DiscIo/request");
			XmlNode type = request.SelectSingleNode("Type");
			XmlNode cdb = request.SelectSingleNode("Cdb");
			XmlNode size = request.SelectSingleNode("Size");
			byte[] arr;

			// Type selects the operation. "In" sends the base64 Cdb command and reads Size bytes
			// back. "Out" sends the command with no data. "Sequence" reads a list of sectors.
			if (type.InnerXml == "In")
			{
				arr = Convert.FromBase64String(cdb.InnerXml);
				// Size is decimal text; for example "2048" asks for a 2048-byte data buffer.
				int bsize = Convert.ToInt32(size.InnerXml, 10);
				retdoc = ProcessIoRequestInOut(arr, bsize, true);
			}
			else if (type.InnerXml == "Out")
			{
				arr = Convert.FromBase64String(cdb.InnerXml);
				retdoc = ProcessIoRequestInOut(arr, 0, false);
			}
			else if (type.InnerXml == "Sequence")
			{
				XmlNode readCount = request.SelectSingleNode("ReadCount");
				int rc = Convert.ToInt32(readCount.InnerXml);
				retdoc = ProcessSectorSequence(ref doc, rc);
			}

			return retdoc;
		}

		/// <summary>
		/// The response has one sector element per requested LBA, in request order. Each holds the
		/// performance counter value taken right after that LBA's ReadSector call. The data read is
		/// not returned, and Status is fixed at 0.
		/// </summary>
		private XmlDocument ProcessSectorSequence(ref XmlDocument doc, int readcount)
		{
			XmlDocument retdoc = new XmlDocument();
			retdoc.LoadXml("<Packet><Type>Response</Type><DiscIo><response><Type>Sequence</Type><Status>0</Status><Sectors></Sectors></response></DiscIo></Packet>");
			XmlNode sectors = retdoc.FirstChild.SelectSingleNode("DiscIo/response/Sectors");

			XmlNode lstsectors = doc.FirstChild.SelectSingleNode("DiscIo/request/Sectors");
			foreach (XmlNode sector in lstsectors.ChildNodes)
			{
				// Each LBA is decimal text; a non-numeric or negative value throws.
				uint lba = Convert.ToUInt32(sector.InnerXml);
				m_ActiveDrive.ReadSector(lba, readcount);
				ulong ticks = WinApi.PerformanceCounter; ;
				XmlNode sec = retdoc.CreateElement("sector");
				sec.InnerXml = ticks.ToString();
				sectors.AppendChild(sec);
			}

			return retdoc;
		}

		private XmlDocument ProcessIoRequestInOut(byte[] arr, int size, bool IsIn)
		{
			byte err;
			uint lastsense;

			XmlDocument retdoc = new XmlDocument();
			// In responses carry a Data node for the returned bytes, Out responses only a Status.
			if (IsIn) retdoc.LoadXml("<Packet><Type>Response</Type><DiscIo><response><Type>In</Type><Status></Status><Data></Data></response></DiscIo></Packet>"); else retdoc.LoadXml("<Packet><Type>Response</Type><DiscIo><response><Type>Out</Type><Status></Status></response></DiscIo></Packet>");

			byte[] ret;
			string encoded;
			if (IsIn)
			{
				// The returned bytes are base64-encoded into Data; err fills Status below.
				ret = m_ActiveDrive.ExecuteSCSICommandUnsafe(arr, size, IsIn, out err, out lastsense);
				encoded = Convert.ToBase64String(ret);

				XmlNode node = retdoc.FirstChild.SelectSingleNode("DiscIo/response/Data");
				node.InnerXml = encoded;
			}
			else
			{
				m_ActiveDrive.ExecuteSCSICommandUnsafe(arr, size, IsIn, out err, out lastsense);
			}

			XmlNode error = retdoc.FirstChild.SelectSingleNode("DiscIo/response/Status");
			// Status holds err as decimal text, for example "0".
			error.InnerXml = err.ToString();
			return retdoc;
		}
	}


}
