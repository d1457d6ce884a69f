using System;

namespace ProtectionSystem.Builder.Environment
{
	public class ConfigHandler
	{
		public static bool UseSecureKeys
		{
			get
			{
				// The unboxing cast throws if the stored value is not a boolean.
				return (bool)Config.Get("Binding.UserKey.UseSecureKeys");
			}
		}
	}
}
