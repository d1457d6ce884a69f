namespace ProtectionStudio
{
	/// <summary>
	/// Role ids (RoleType records) that open the protection pages.
	/// </summary>
	public enum RoleId
	{
		Developer = 1,
		CopyCenter = 2,
		Compiler = 3,
		BatchProcessor = 4,
	}

	/// <summary>
	/// Role ids that open the serial-number pages.
	/// </summary>
	public enum DefaultRolesId
	{
		AdministrationService = 5,
		TemplatesGenerationService = 6,
		DefaultSerialNumbersManagementService = 7,
		SavingSerialNumbersService = 8,
	}

	/// <summary>
	/// Bits of Settings/Binding/InitializationTypes that use serial numbers and hardware binding.
	/// </summary>
	public enum InitializationType : uint
	{
		DllFile = 0x02,
		OcxFile = 0x08,
		SerialFile = 0x20,
	}

	/// <summary>
	/// Page images in the main window's tree.
	/// </summary>
	public enum IconsIndex
	{
		GenerationTemplates = 23,
	}

	/// <summary>
	/// Positions in the serial-number menu.
	/// </summary>
	public enum SnMenuStructure
	{
		GenerationTemplates = 0,
	}

	/// <summary>
	/// Images of the template list.
	/// </summary>
	public enum LicensingItemIcons
	{
		Template = 0,
	}

	/// <summary>
	/// Thrown by IService.StopService when the page has work that closing would lose, and by
	/// IService.ExecuteProcess when its process fails; the message is a resource key or the text.
	/// </summary>
	public class ServiceException : System.Exception
	{
		public ServiceException(string resourceKey)
			: base(resourceKey)
		{
		}
	}
}
