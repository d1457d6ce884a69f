// Stand-in for the studio's remote server (see Program.cs): the disc key extraction service. It
// reads the disc's primary volume descriptor through the client's drive (a READ(10) sent as a
// DiscIo builder request) and answers the key stored in the descriptor's protection extra.
using System;
using System.Text;
using System.Xml;
using Interfaces.ProtectionStudio.Client;

namespace RemoteServer
{
	public class DiscKeyExtractionService : RemotedService, IDiscKeyExtractionService
	{
		public event OnProcessMessageOneWay ProcessMessageOneWay;
		public event OnProcessMessage ProcessMessage;

		private BuilderServiceEventProxy Builder { get { return (BuilderServiceEventProxy)Proxy; } }

		/// <summary>
		/// The key after "DKEY" (its record: offset at byte 1400, size at 1402, both little
		/// endian), or null when the disc carries none.
		/// </summary>
		public string ExtractKey()
		{
			byte[] cdb = { 0x28, 0, 0, 0, 0, 16, 0, 0, 1, 0 };
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Builder.OnProcessMessageProxy("<Packet><Type>Request</Type><DiscIo><request><Type>In</Type><Cdb>"
				+ Convert.ToBase64String(cdb) + "</Cdb><Size>2048</Size></request></DiscIo></Packet>"));
			if (doc.SelectSingleNode("Packet/DiscIo/response/Status").InnerText != "0")
				return null;
			byte[] sector = Convert.FromBase64String(doc.SelectSingleNode("Packet/DiscIo/response/Data").InnerText);
			int offset = BitConverter.ToUInt16(sector, 1400), size = BitConverter.ToUInt16(sector, 1402);
			string key = null;
			if (offset >= 1404 && size > 4 && offset + size <= sector.Length && Encoding.ASCII.GetString(sector, offset, 4) == "DKEY")
				key = Encoding.ASCII.GetString(sector, offset + 4, size - 4);
			Builder.OnProcessMessageOneWayProxy("<Packet><Type>Message</Type><Message><Type>Information</Type><Value>"
				+ (key == null ? "The disc carries no key." : "Disc key extracted.") + "</Value></Message></Packet>");
			return key;
		}
	}
}
