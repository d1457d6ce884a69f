using TeltaTix.SharedData;

namespace ProtectionStudio.Services.SerialNumberManagementServices
{
	internal static class GuiManager
	{
		/// <summary>
		/// The feature's name with its mask bit, e.g. "Export (0x4)".
		/// </summary>
		public static string GetFeatureFullName(Feature feature)
		{
			return string.Format("{0} (0x{1:X})", feature.Name, feature.Mask);
		}
	}
}
