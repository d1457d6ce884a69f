// Stand-in for the maker's object-relational library: library-wide defaults, an XML helper, and
// namespaces that the callers import but take nothing from.
using DataAccessLayer.DataProviders;

namespace DataAccessLayer.Common
{
	public static class Database
	{
		/// <summary>An Npgsql connection string, used by every new DbConnection and Transaction.</summary>
		public static string DefaultConnectionString;
		public static IRecordDataProvider DefaultRecordDataProvider = new SqlRecordDataProvider();
		public static IRecordsetDataProvider DefaultRecordsetDataProvider = new SqlRecordsetDataProvider();
	}

	public static class XmlHelper
	{
		/// <summary>Puts the XML declaration before a fragment that has none.</summary>
		public static string DecorateXml(string xml)
		{
			return xml.StartsWith("<?xml") ? xml : "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + xml;
		}
	}
}

namespace DataAccessLayer.DataProviders.Containers { internal class Placeholder { } }
namespace DataAccessLayer.Data { internal class Placeholder { } }
namespace DataAccessLayer.DB { internal class Placeholder { } }
namespace DataAccessLayer.Utils { internal class Placeholder { } }
namespace DataAccessLayer.Filters { internal class Placeholder { } }
namespace DataAccessLayer.Expressions { internal class Placeholder { } }
namespace DataAccessLayer.ConnectionProviders { internal class Placeholder { } }
