/*
 * FullGeoLocationsInfo is a plain holder pairing a GeoRegionCollection with a
 * GeoLocationCollection; both start as null, and nothing here fills, checks or links them.
 */
namespace TeltaTix.SharedData
{
	/// <summary>
	/// Some notes about FullGeoLocationsInfo.
	/// </summary>
	public class FullGeoLocationsInfo
	{
        GeoRegionCollection m_GeoRegions;
        GeoLocationCollection m_GeoLocations;
        public GeoRegionCollection GeoRegions
        {
            get{ return m_GeoRegions; }
            set{ m_GeoRegions = value; }
        }
        public GeoLocationCollection GeoLocations
        {
            get{ return m_GeoLocations; }
            set{ m_GeoLocations = value; }
        }
		public FullGeoLocationsInfo()
		{
		}
	}
}
