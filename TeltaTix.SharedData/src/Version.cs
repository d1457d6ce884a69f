/*
 * Parses dotted version strings on demand: Version reads the first two numeric parts as Major and
 * Minor, and FullVersion adds Build and Hotfix. Each part is cached in a field that holds -1 until
 * first read. Comparisons check the parts in order from major down, and ToString pads them to
 * fixed widths.
 */
using System;

namespace TeltaTix.SharedData
{
	[Serializable()]
	public class Version
	{
		private string m_Version;
		/// <summary>
		/// -1 means not yet parsed. Parsing happens in the getters, so a malformed string throws
		/// only when a part is first read.
		/// </summary>
		private int m_Major = -1, m_Minor = -1;

		public Version()
		{
		}

		public Version(string version)
		{
			m_Version = version;
		}

		public int Major
		{
			get
			{
				if (m_Major==-1)
				{
					m_Major = ExtractPart(0);
				}

				return m_Major;
			}
		}

		public int Minor
		{
			get
			{
				if (m_Minor==-1)
				{
					m_Minor = ExtractPart(1);
				}

				return m_Minor;
			}
		}

		public bool IsHigherThan(int major, int minor)
		{
			return (Major > major || (Major==major && Minor > minor));
		}

		public bool IsLowerOrEqualThan(int major, int minor)
		{
			return (!IsHigherThan(major, minor));
		}

		public bool IsEqualTo(int major, int minor)
		{
			return (Major == major && Minor == minor);
		}

		public bool IsEqualOrHigherThan(int major, int minor)
		{
			return ((Major == major && Minor == minor) || IsHigherThan(major, minor));
		}

		/// <summary>
		/// Minor is padded to two digits, so "3.5" prints as "3.05".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}.{1}", Major.ToString(),Minor.ToString("00"));
		}

		protected int ExtractPart(int index)
		{
			int start = 0, end = -1;
			for (int f = 0; f < index+1; f++)
			{
				int dotPos = m_Version.IndexOf('.', end+1);
				if (dotPos == -1 && f != index)
				{
					throw new ArgumentException(
						string.Format("Unable to parse builder version '{0}' (invalid format)",m_Version));		
				}
				
				start = end + 1;
				end = (dotPos==-1) ? m_Version.Length : dotPos;
			}

			try
			{			
				string part = m_Version.Substring(start, end - start);
				return Convert.ToInt32(part);
			}
			catch(Exception)
			{
				throw new ArgumentException(
					string.Format("Unable to parse builder version '{0}' (invalid symbols)",m_Version));
			}
		}
	}

	[Serializable()]
  public class FullVersion : Version
	{
		private int m_Build = -1, m_Hotfix = -1;
    public FullVersion(){}
    public FullVersion(string version) : base(version){}

		public int Hotfix
		{
			get
			{
				if (m_Hotfix==-1)
				{
					m_Hotfix = ExtractPart(3);
				}

				return m_Hotfix;
			}
		}

		public int Build
		{
			get
			{
				if (m_Build==-1)
				{
					m_Build = ExtractPart(2);
				}

				return m_Build;
			}
		}

    /// <summary>
    /// The argument is parsed as a FullVersion, so it needs all four parts or the comparison throws
    /// ArgumentException.
    /// </summary>
    public bool IsHigherThan(string version)
    {
      FullVersion ver = new FullVersion(version);
      return IsHigherThan(ver.Major,ver.Minor,ver.Build,ver.Hotfix);
    }

		public bool IsHigherThan(int major, int minor, int build, int hotfix)
		{
			return (Major > major || 
          (Major == major && Minor > minor) || 
          (Major == major && Minor == minor && Build > build) || 
          (Major == major && Minor == minor && Build == build  && Hotfix > hotfix));
		}

    public bool IsHigherOrEqualThan(string version) 
    {
      FullVersion ver = new FullVersion(version);
      return IsHigherOrEqualThan(ver.Major,ver.Minor,ver.Build,ver.Hotfix);
    }

		public bool IsHigherOrEqualThan(int major, int minor, int build, int hotfix)
		{
			return (IsHigherThan(major,minor,build,hotfix) || (Major == major && Minor == minor && Build == build  && Hotfix == hotfix));
		}

    public override string ToString()
    {
      return string.Format("{0}.{1}.{2}.{3}",Major.ToString(),Minor.ToString("00"),Build.ToString("000"),Hotfix.ToString("000"));
    }
	}
}
