/*
 * ProgramUnit records one file or directory under a base folder as a lowercased relative name, a
 * directory flag and, for files, a CRC32 of the contents. ReadDirectory walks a folder tree and
 * builds a fresh unit for every entry. ReadDirectoryChanges walks it again but reuses units from
 * an earlier list whose name and kind still match, so only new entries are hashed. Equality
 * combines name, checksum and kind, while IsSynonym matches files by bare file name and checksum.
 * SerializeToXml and SerializeFromXml carry the three compared fields through a small XML element.
 */
using System;
using CommonLibrary;
using System.IO;
using System.Xml;
using System.Collections;

namespace TeltaTix.SharedData
{
	/// <summary>
	/// Represents a single file/directory pair.
	/// </summary>
	[Serializable]
	public class ProgramUnit
	{
		protected uint m_Checksum;
		protected bool m_Directory;
		protected string m_Name;
		/// <summary>
		/// m_CachedName keeps the relative path in its original case for GetRelativeTo; m_Name is
		/// its lowercased copy, used for equality and as the lookup key in ReadDirectoryChanges.
		/// </summary>
		protected string m_CachedName;
		public ProgramUnit () {}
		public ProgramUnit (string filePath, string relativePath)
		{
			m_Directory = Directory.Exists(filePath);
			m_CachedName = Full2RelativePath(filePath, relativePath);
			m_Name = m_CachedName.ToLower();
			// Directories skip hashing and keep a checksum of 0; a file whose hashing throws also
			// ends up with 0.
			if (!m_Directory)
			{
				CRC32 crc = new CRC32();
				try
				{
					crc.ComputeHash(filePath); // this can except
					m_Checksum = crc.Value;
				}
				catch (Exception) {m_Checksum = (uint)0;}
			}
		}
		/// <summary>
		/// Hashing only the checksum keeps GetHashCode consistent with Equals, since equal units
		/// share a checksum; every directory hashes to 0.
		/// </summary>
		public override int GetHashCode()
		{
			return (int)m_Checksum;
		}
		public override bool Equals(object obj)
		{
			ProgramUnit pf = obj as ProgramUnit;
			if ((object)pf == null)
				return false;
			return m_Name == pf.m_Name && m_Checksum == pf.m_Checksum && m_Directory == pf.m_Directory;
		}
		public static bool operator == (ProgramUnit p1, ProgramUnit p2) {return p1.Equals(p2);}
		public static bool operator != (ProgramUnit p1, ProgramUnit p2) {return !(p1.Equals(p2));}
		public bool IsDirectory {get{return m_Directory;}}
		public string Name {get{return m_Name;}}
		public string Xml
		{
			get
			{
				return SerializeToXml();
			}
			set
			{
				SerializeFromXml(value);
			}
		}

		/// <summary>
		/// Determines if two files differ only in paths.
		/// </summary>
		/// <param name="pf"></param>
		/// <returns></returns>
		public bool IsSynonym(ProgramUnit pf)
		{
			if (m_Directory)
				return false;
			// Only the last path segment is compared, so bin\a.dll and lib\a.dll with the same
			// checksum count as synonyms.
			bool nameCheck = Path.GetFileName(m_Name) == Path.GetFileName(pf.m_Name);
			return m_Checksum == pf.m_Checksum && nameCheck;
		}

		public static ProgramUnit[] ReadDirectory(string pathName, bool skipTemp)
		{
			ArrayList res = new ArrayList();
			DirectoryInfo dInfo = new DirectoryInfo(pathName);
			string relativeName = dInfo.FullName;
			
			foreach (DirectoryInfo i in dInfo.GetDirectories())
			{
				// The replication, temp and database folders and .log files are skipped only at
				// the top level; deeper entries with those names are still read.
				if (skipTemp && (i.Name.ToLower() == "replication" || i.Name.ToLower() == "temp" || i.Name.ToLower() == "database"))
					continue;
				// Each subdirectory contributes its nested entries first, then its files, then the
				// directory itself, all before the files of the top folder.
				ReadSubDirectory(i, relativeName, ref res);
			}
			
			foreach (FileInfo i in dInfo.GetFiles())
			{
				if (skipTemp && i.Name.ToLower().EndsWith(".log"))
					continue;
				res.Add(new ProgramUnit(i.FullName, relativeName));
			}
			return (ProgramUnit[])res.ToArray(typeof(ProgramUnit));
		}
		public static ProgramUnit[] ReadDirectoryChanges(string path, ProgramUnit[] files)
		{
			// With no earlier list this falls back to a full read that skips no folders or files.
			if (files == null)
				return ReadDirectory(path, false);
			Hashtable ht = new Hashtable();
			// Keys are the lowercased names; if two earlier units share a name, the later one
			// wins.
			foreach (ProgramUnit pu in files)
				ht[pu.Name] = pu;
			ArrayList res = new ArrayList();
			DirectoryInfo dInfo = new DirectoryInfo(path);
			string relativeName = dInfo.FullName;

			// Unlike ReadDirectory, no temp folders or log files are skipped here.
			foreach (DirectoryInfo i in dInfo.GetDirectories())
			{
				ReadSubDirectoryChanges(i, relativeName, ht, ref res);
			}
			foreach (FileInfo i in dInfo.GetFiles())
			{
				ReadFileChanges(i.FullName, relativeName, ht, ref res);
			}
			return (ProgramUnit[])res.ToArray(typeof(ProgramUnit));
		}
		public static string Full2RelativePath(string full, string baseDir)
		{
			full = System.IO.Path.GetFullPath(full);
			baseDir = System.IO.Path.GetFullPath(baseDir);
			// Example: full C:\app\bin\a.dll with base C:\app leaves \bin\a.dll, and the leading
			// backslash is then dropped to give bin\a.dll.
			string res = full.Substring(baseDir.Length);
			
			if (res.StartsWith("\\"))
				res = res.Substring(1);

			return res;
		}
		public string GetRelativeTo(string path)
		{
			// After SerializeFromXml the cached name is the lowercased stored name, so the
			// combined path loses the original case.
			return Path.Combine(path, m_CachedName);
		}
		protected static void ReadSubDirectoryChanges(DirectoryInfo info, string relativeName, Hashtable ht, ref ArrayList result)
		{
			foreach (DirectoryInfo i in info.GetDirectories())
			{
				ReadSubDirectoryChanges(i, relativeName, ht, ref result);
			}
			foreach (FileInfo i in info.GetFiles())
			{
				ReadFileChanges(i.FullName, relativeName, ht, ref result);
			}
			string tempFileName = Full2RelativePath(info.FullName, relativeName).ToLower();
			// An earlier unit is reused, checksum included, only if it was also a directory;
			// otherwise a new unit is built for this path.
			if (ht.ContainsKey(tempFileName) && ((ProgramUnit)ht[tempFileName]).IsDirectory)
			{
				result.Add(ht[tempFileName]);
			}
			else
				result.Add(new ProgramUnit(info.FullName, relativeName));
		}
		protected static void ReadFileChanges(string fileName, string relativeName, Hashtable ht, ref ArrayList result)
		{
			string tempFileName = Full2RelativePath(fileName, relativeName).ToLower();
			// A reused file keeps the checksum stored in the earlier list; its current contents
			// are not hashed again.
			if (ht.ContainsKey(tempFileName) && !((ProgramUnit)ht[tempFileName]).IsDirectory)
				result.Add(ht[tempFileName]);
			else
				result.Add(new ProgramUnit(fileName, relativeName));
		}
		protected static void ReadSubDirectory(DirectoryInfo info, string relativeName, ref ArrayList result)
		{
			foreach (DirectoryInfo i in info.GetDirectories())
			{
				ReadSubDirectory(i, relativeName, ref result);
			}
			foreach (FileInfo i in info.GetFiles())
			{
				result.Add(new ProgramUnit(i.FullName, relativeName));
			}
			result.Add(new ProgramUnit(info.FullName, relativeName));
		}
		public string SerializeToXml()
		{
			using(StringWriter sw = new StringWriter())
			{
				XmlTextWriter w = new XmlTextWriter(sw);
				w.WriteStartElement("ProgramUnit");
				w.WriteElementString("Checksum", m_Checksum.ToString());
				w.WriteElementString("Directory", m_Directory ? "1" : "0");
				// Only the lowercased name is written; the original-case cached name is not
				// stored.
				w.WriteElementString("Name", m_Name);
				w.WriteEndElement();
				w.Close();
				return sw.ToString();
			}
		}

		public void SerializeFromXml(string value)
		{
			XmlDocument doc = new XmlDocument();
			// A null XmlResolver stops the document from resolving external entities or DTDs while
			// loading.
			doc.XmlResolver = null;
			doc.LoadXml(value);
			
            XmlNode root = doc.DocumentElement;
			// Checksum, Directory and Name must each be present under the root; a missing one
			// makes SelectSingleNode return null and the InnerText access throw.
			m_Checksum = Convert.ToUInt32(root.SelectSingleNode("Checksum").InnerText);
			m_Directory = root.SelectSingleNode("Directory").InnerText == "1";
			m_Name = root.SelectSingleNode("Name").InnerText;
			m_CachedName = m_Name;
		}
	}
}
