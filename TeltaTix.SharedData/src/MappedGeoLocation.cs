/*
 * Maps a row of GeoRegionsMapping_View to a plain DatabaseRecord that carries only the
 * fkGeoLocation key. It defines no ObjectName override, Id property or validation of its own.
 */
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;
using DataAccessLayer.Objects;

namespace TeltaTix.SharedData
{
	[TableName("GeoRegionsMapping_View")]
	public class MappedGeoLocation : DatabaseRecord
	{
		private int m_fkGeoLocation;

		public MappedGeoLocation()
		{}

		public MappedGeoLocation(int id, IConnection conn)
			: base(id, conn)
		{}

		public int fkGeoLocation
		{
			get
			{
				return m_fkGeoLocation;
			}
			set
			{
				m_fkGeoLocation = value;
			}
		}
	}
}
