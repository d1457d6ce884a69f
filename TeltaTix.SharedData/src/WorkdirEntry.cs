/*
 * Serializable model of a working directory. A WorkdirFolder holds a name and two untyped
 * ArrayLists, Directories and Files, which start empty and are filled by callers. A WorkdirFile
 * holds a name and a byte size. Names come from ProgramUnit.Full2RelativePath, or are taken as
 * given by the partial-path constructor.
 */
using System;
using System.IO;
using System.Collections;

namespace TeltaTix.SharedData
{
	[Serializable]
	public class WorkdirFolder
	{
		public WorkdirFolder(string absolutePath, string relativePath)
		{
			m_Name = ProgramUnit.Full2RelativePath(absolutePath, relativePath);
		}
		public WorkdirFolder(string partialPath)
		{
			m_Name = partialPath;
		}


		/// <summary>
		/// Getter only, but it returns the live list, so callers add entries to it directly.
		/// </summary>
		public ArrayList Directories
		{
			get{return m_Directories;}
		}

		public ArrayList Files
		{
			get{return m_Files;}
		}

		public string Name
		{
			get{return m_Name;}
		}

		string m_Name;
		ArrayList m_Files = new ArrayList();
		ArrayList m_Directories = new ArrayList();
	}

	[Serializable]
	public class WorkdirFile
	{
		public WorkdirFile(FileInfo fi, string relativePath)
		{
			m_Name = ProgramUnit.Full2RelativePath(fi.FullName, relativePath);
			// Size is read from FileInfo.Length once, at construction, and is not refreshed
			// afterwards.
			m_Size = fi.Length;
		}

		public string Name
		{
			get{return m_Name;}
		}

		public long Size
		{
			get{return m_Size;}
		}

		public string GetRelativeTo(string path)
		{
			return null;
		}

		string m_Name;
		long m_Size;
	}

}
