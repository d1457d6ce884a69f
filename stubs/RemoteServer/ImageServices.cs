// Stand-in for the studio's remote server (see Program.cs): the disc image protection service.
// The protection engine is not rebuilt: the service drives the client's image protector through
// builder requests (Image/request with the protector Version and a Command: Settings, Copy,
// WriteDiscKey, Expand, ComputeHash with the project key, WriteSignedHash) and signs the hash as
// the protectors of versions 0 to 2 do, masked with the random bytes that follow it. The
// workspace's project key is made at its first protection and kept in Workdir/<workspace>/.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Xml;
using Interfaces.ProtectionStudio.Client;

namespace RemoteServer
{
	public class DiscImageProtectionService : BuilderService, IDiscImageProtectionService
	{
		private const string Version = "2";
		private static readonly object KeyLock = new object();

		/// <summary>
		/// Stops at the first step the client does not answer with Status 0.
		/// </summary>
		public void PrepareImage()
		{
			string label = Request("Settings", null), hash;
			if (label == null || Request("Copy", null) == null || Request("WriteDiscKey", null) == null || Request("Expand", null) == null
				|| (hash = Request("ComputeHash", Convert.ToBase64String(ProjectKey()))) == null)
				return;
			byte[] raw = Convert.FromBase64String(hash), signed = new byte[raw.Length * 2];
			using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
				rng.GetBytes(signed);
			for (int i = 0; i < raw.Length; i++)
				signed[i] = (byte)(raw[i] ^ signed[raw.Length + i]);
			if (Request("WriteSignedHash", Convert.ToBase64String(signed)) != null)
				Say("Information", "Image of disc " + label + " signed with the project key of workspace " + WorkspaceId + ".");
		}

		/// <summary>
		/// The Data of the client's answer, or null when its Status is not 0.
		/// </summary>
		private string Request(string command, string data)
		{
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Builder.OnProcessMessageProxy("<Packet><Type>Request</Type><Image><request><Version>" + Version
				+ "</Version><Command>" + command + "</Command><Data>" + data + "</Data></request></Image></Packet>"));
			XmlNode response = doc.SelectSingleNode("Packet/Image/response");
			return response["Status"].InnerText == "0" ? response["Data"].InnerText : null;
		}

		/// <summary>
		/// 32 random bytes in Workdir/&lt;workspace&gt;/ProjectKey.bin.
		/// </summary>
		private byte[] ProjectKey()
		{
			string path = Path.Combine(Program.Files, "Workdir", WorkspaceId.ToString(), "ProjectKey.bin");
			lock (KeyLock)
			{
				if (!File.Exists(path))
				{
					byte[] key = new byte[32];
					using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
						rng.GetBytes(key);
					Directory.CreateDirectory(Path.GetDirectoryName(path));
					File.WriteAllBytes(path, key);
				}
				return File.ReadAllBytes(path);
			}
		}
	}
}
