// Stand-in for the maker's CommonLibrary (not available): the CRC-32 checksum of a file or of part
// of a stream, handed on to System.IO.Hashing.
using System.IO;
using System.IO.Hashing;

namespace CommonLibrary
{
	public class CRC32
	{
		uint m_Value;

		/// <summary>The checksum of the last data hashed.</summary>
		public uint Value { get { return m_Value; } }

		public uint ComputeHash(string filePath)
		{
			using (FileStream fs = File.OpenRead(filePath))
				return ComputeHash(fs, 0, (int)fs.Length);
		}

		/// <summary>Hashes length bytes of the stream from position offset.</summary>
		public uint ComputeHash(Stream stream, int offset, int length)
		{
			stream.Position = offset;
			Crc32 crc = new Crc32();
			byte[] buf = new byte[65536];
			int n;
			while (length > 0 && (n = stream.Read(buf, 0, System.Math.Min(buf.Length, length))) > 0)
			{
				crc.Append(new System.ReadOnlySpan<byte>(buf, 0, n));
				length -= n;
			}
			return m_Value = crc.GetCurrentHashAsUInt32();
		}
	}
}
