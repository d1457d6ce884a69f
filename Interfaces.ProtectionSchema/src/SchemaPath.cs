using System;

namespace Interfaces.ProtectionSchema
{
	/// <summary>
	/// Pretty much a FIFO stack for containing directory information
	/// </summary>
	internal class SchemaPath
	{
		string[] m_Parts;
		string m_FullPath;
		int m_CurrentPart = 0;

		/// <summary>
		/// The Constructor
		/// </summary>
		/// <param name="path">Path to be split into its parts</param>
		public SchemaPath(string path)
		{
			// Backslashes are normalised so Windows and slash-separated paths split the same way.
			path = path.Replace(@"\","/");
			// Trailing slashes are removed so no empty last part is produced.
			path = path.TrimEnd('/'); 
			m_FullPath = path;
			m_Parts = path.Split('/');
		}

		/// <summary>
		/// The part of the path at the current position
		/// </summary>
		public string CurrentPart
		{
			get
			{
				return m_Parts[m_CurrentPart];
			}
		}

		/// <summary>
		/// True when the current position is at the last part of the path
		/// </summary>
		public bool EndOfPath
		{
			get
			{
				// GetUpperBound(0) is the last index, so for "a/b" this is true once the position
				// reaches "b".
				return m_CurrentPart >= m_Parts.GetUpperBound(0);
			}
		}

		/// <summary>
		/// increments the enumerator of m_Parts
		/// </summary>
		public void Advance()
		{
			m_CurrentPart++;
		}

		/// <summary>
		/// returns the full path as set in the constructor
		/// </summary>
		public override string ToString()
		{
			return m_FullPath;
		}
	}
}
