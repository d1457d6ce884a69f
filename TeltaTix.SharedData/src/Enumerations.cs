/*
 * Enumerations whose explicit values carry meaning; HardwareBindingLevel counts down as binding
 * strength rises, from Light at 3 to ExtraStrong at 0.
 */
namespace TeltaTix.SharedData
{
	public enum HardwareBindingLevel
	{
		Light			= 0x03,
		Medium			= 0x02,
		Strong			= 0x01,
		ExtraStrong		= 0x00
	}

	public enum SerialNumberGenerationAlgorithm
	{
		Legacy						= 0x00,		//	default
		ShortForMobilePlatforms		= 0x01,
		WithDigitalSignature		= 0x02
	}

	public enum WorkspaceTypes
	{
		Root		= 0x01,
		Container	= 0x02,
		Project		= 0x03
	}

	public enum ServerEventType
	{
		Error		= 0x01,
		Warning		= 0x02,
		Information	= 0x03,
		Debug		= 0x04
	}
}
