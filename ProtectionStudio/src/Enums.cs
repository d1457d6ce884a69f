/*
 * Enumerations shared by the program: process exit codes, the page identifiers that place services
 * in the main window's tree, the service kinds passed to builds and error checks, message
 * severity, update outcomes and workspace states.
 */
namespace ProtectionStudio
{
	/// <summary>
	/// Values are explicit ints, with 0 for no error and the numbers 3 to 9 left unassigned;
	/// IService.ExitCode reports one of them.
	/// </summary>
	public enum ExitCodes : int
	{
		None = 0,
		CommandLineError = 1,
		AlreadyRun = 2,
		AccountError = 10,
		ServerError = 11,
		WorkspaceIdError = 12,
		WorkspaceDataError = 13,
		ProjectFileError = 14,
		LogFileError = 15,
		OutputFolderError = 16,
		DriveNumberError = 17,
		ExpandISOError = 18,
		SourceISOPathError = 19,
		TargetISOPathError = 20,
		WrongAction = 21,
		ErrorWhileServiceProcessing = 22,
		UpdateError = 23,
		ExitByUser = 24,
		ExecutableFileError = 25,
		DiscLabelError = 26,
		InternalOverridesError = 27,
		EmbeddedDataFileNameError = 28,
		EmbeddedDataFileNotExistsError = 29,
		SeedCertError = 30,
		MmogCvSeedValError = 31,
		InvalidCommandLineArgument = 32,
		InvalidLanguageSet = 33,
		SuccessLanguageSet = 34,
	}

	/// <summary>
	/// IMainWnd.AddTreeNode and IService use these values as node identifiers, with No (0) meaning
	/// no page.
	/// </summary>
	public enum PageType : int
	{
		No = 0,
		PSUpdates = 1,
		Information = 2,
		ProjectInformation = 3,
		AccountInformation = 4,
		GeneralOptions_Disc = 5,
		GeneralOptions_DiscHardware = 6,
		GeneralOptions_Corporate = 7,
		GeneralOptions_Crypto = 8,
		Protection = 9,
		Settings = 10,
		Files = 11,
		Methods = 12,
		DiscBindingOptions = 13,
		HardwareBindingOptions = 14,
		ProtectionGuiOptions = 15,
		AdvancedOptions = 16,
		SDK = 17,
		ProtectFiles = 18,
		DiscPreparation = 19,
		PrepareIsoImage = 20,
		ExtractKey = 21,
		ValidateKey = 22,
		SNManagement = 23,
		GenerationTemplates = 24,
		Toolkit = 25,
		GenerateSFRemover = 26,
	}

	/// <summary>
	/// Extracting and validating a key share one kind, value 4.
	/// </summary>
	public enum ServiceType : int
	{
		GenerateSDK = 0,
		GenerateRemover = 1,
		ProtectFiles = 2,
		PrepareISOImage = 3,
		ExtractKey_or_ValidateKey = 4,
	}

	public enum Severity : int
	{
		No = 0,
		Warning = 1,
		Error = 2,
	}

	internal enum UpdateResult : int
	{
		UpdateNotNeed = 0,
		UpdateNeedRestart = 1,
		UpdateError = 2,
	}

	internal enum WorkspaceState : int
	{
		Normal = 0,
		NotAssignment = 1,
		WrongState = 2,
		WrongVesion = 3,
		WrongSchema = 4,
	}
}
