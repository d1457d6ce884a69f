// Stand-in for the studio's optical-drive manager (a device these machines lack): it answers the
// SCSI commands that read sectors, READ(10) and READ(12), from the disc image file in place of a
// drive; any other command ends with CHECK CONDITION and the sense "invalid command operation code".
using System;
using System.IO;

namespace ProtectionStudio.Services.DiscManager
{
	public class DriveDescriptor : IDisposable
	{
		public const int SectorSize = 2048;
		const byte CheckCondition = 2;
		const uint InvalidOpcodeSense = 0x052000;

		FileStream m_Image;

		public DriveDescriptor(DriveInformation inf)
		{
			m_Image = File.OpenRead(inf.ImagePath);
		}

		public void Dispose()
		{
			if (m_Image != null)
				m_Image.Dispose();
			m_Image = null;
		}

		/// <summary>Reads count sectors from sector lba on.</summary>
		public byte[] ReadSector(uint lba, int count)
		{
			byte[] data = new byte[count * SectorSize];
			m_Image.Position = (long)lba * SectorSize;
			int done = 0, n;
			while (done < data.Length && (n = m_Image.Read(data, done, data.Length - done)) > 0)
				done += n;
			return data;
		}

		/// <summary>
		/// Runs the command block cdb; for a command that reads (isIn), returns size bytes.
		/// </summary>
		public byte[] ExecuteSCSICommandUnsafe(byte[] cdb, int size, bool isIn, out byte err, out uint lastSense)
		{
			err = 0;
			lastSense = 0;
			byte[] ret = new byte[size];
			if (cdb[0] == 0x28 || cdb[0] == 0xA8)
			{
				uint lba = (uint)(cdb[2] << 24 | cdb[3] << 16 | cdb[4] << 8 | cdb[5]);
				int count = cdb[0] == 0x28 ? cdb[7] << 8 | cdb[8] : cdb[6] << 24 | cdb[7] << 16 | cdb[8] << 8 | cdb[9];
				byte[] data = ReadSector(lba, count);
				Array.Copy(data, ret, Math.Min(data.Length, size));
			}
			else
			{
				err = CheckCondition;
				lastSense = InvalidOpcodeSense;
			}
			return ret;
		}
	}
}
