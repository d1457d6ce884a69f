// Stand-in for the studio's remote server (see Program.cs): the disc key extraction and key
// validation services. They read the disc's primary volume descriptor through the client's drive
// (a READ(10) sent as a DiscIo builder request) and answer from the key stored in the descriptor's
// protection extra.
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using Interfaces.ProtectionStudio.Client;

namespace RemoteServer
{
	public abstract class DiscService : BuilderService
	{
		/// <summary>
		/// Sector 16 of the client's drive, or null when the drive fails.
		/// </summary>
		protected byte[] ReadDescriptor()
		{
			byte[] cdb = { 0x28, 0, 0, 0, 0, 16, 0, 0, 1, 0 };
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Builder.OnProcessMessageProxy("<Packet><Type>Request</Type><DiscIo><request><Type>In</Type><Cdb>"
				+ Convert.ToBase64String(cdb) + "</Cdb><Size>2048</Size></request></DiscIo></Packet>"));
			if (doc.SelectSingleNode("Packet/DiscIo/response/Status").InnerText != "0")
				return null;
			return Convert.FromBase64String(doc.SelectSingleNode("Packet/DiscIo/response/Data").InnerText);
		}

		/// <summary>
		/// The key after "DKEY" (its record: offset at byte 1400, size at 1402, both little
		/// endian), or null when the descriptor carries none.
		/// </summary>
		protected static string KeyOf(byte[] sector)
		{
			if (sector == null)
				return null;
			int offset = BitConverter.ToUInt16(sector, 1400), size = BitConverter.ToUInt16(sector, 1402);
			if (offset >= 1404 && size > 4 && offset + size <= sector.Length && Encoding.ASCII.GetString(sector, offset, 4) == "DKEY")
				return Encoding.ASCII.GetString(sector, offset + 4, size - 4);
			return null;
		}
	}

	public class DiscKeyExtractionService : DiscService, IDiscKeyExtractionService
	{
		public string ExtractKey()
		{
			string key = KeyOf(ReadDescriptor());
			Say("Information", key == null ? "The disc carries no key." : "Disc key extracted.");
			return key;
		}
	}

	public class DiscKeyValidationService : DiscService, IDiscKeyValidationService
	{
		/// <summary>
		/// A well formed key is printable ASCII without spaces and, when it fits the descriptor's
		/// 128-byte data preparer identifier (byte 446), is the identifier's copy too.
		/// </summary>
		public bool ValidateKey()
		{
			byte[] sector = ReadDescriptor();
			string key = KeyOf(sector);
			bool valid = key != null && Regex.IsMatch(key, "^[!-~]+$")
				&& (key.Length > 128 || Encoding.ASCII.GetString(sector, 446, 128).Trim() == key);
			Say("Information", key == null ? "The disc carries no key." : valid ? "The disc key is valid." : "The disc key is not well formed.");
			return valid;
		}
	}
}
