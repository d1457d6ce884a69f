/*
 * Looks up localized interface text, such as captions, confirmation prompts, error messages and
 * label sets, from one embedded resource set through a single shared ResourceManager. Every
 * property and method goes through GetString, which reads the resource under the culture held in
 * CurrentCulture at the moment of the call. Changing that culture therefore affects each later
 * lookup without any reloading. The PageType methods map a page kind to its resource key and throw
 * NotSupportedException for kinds they don't handle. The two GetText methods turn an exception or
 * a description into text, falling back to the raw input when no matching resource exists.
 */
using System;
using System.Resources;
using System.Reflection;
using System.Globalization;
namespace ProtectionStudio
{
	/// <summary>
	/// Static, with the chosen culture as its only state; strings are fetched anew on each read and
	/// never cached here.
	/// </summary>
	public static class ResManager
	{
	    /// <summary>
	    /// Null until set; a null culture makes ResourceManager.GetString use the current UI
	    /// culture of the calling thread, so by default the text follows whichever thread reads it.
	    /// </summary>
	    private static CultureInfo m_CurrentCulture = null;
		/// <summary>
		/// Created once, when the class is first used; the base name must match an embedded
		/// resource set in this assembly, otherwise lookups throw MissingManifestResourceException
		/// instead of returning text.
		/// </summary>
		private static ResourceManager rm = new ResourceManager("ProtectionStudio2.GlobalResources",
																Assembly.GetExecutingAssembly());


        /// <summary>
        /// Each simple property like this one returns the resource under its key, or null when the
        /// key is missing. The key need not equal the property name, as here, so renaming a
        /// property leaves the resource files untouched, while renaming a key requires the same
        /// change in them.
        /// </summary>
        public static string AlreadyExecuted
        {
            get { return GetString("AlreadyExecutedText"); }
        }

        public static CultureInfo CurrentCulture
        {
            get { return m_CurrentCulture;  }
            // The field is shared by the whole process, so setting it changes the language for
            // every later lookup from all callers; strings already handed out keep their old
            // language.
            set { m_CurrentCulture = value; }
        }

        public static string MainFrameTitle
        {
            get { return GetString("MainFrmTitle"); }
        }

        public static string SessionLogCaption
        {
            get { return GetString("SessionLogCaption"); }
        }

        public static string ErrorLogCaption
        {
            get { return GetString("ErrorLogCaption"); }
        }

        public static string ConfirmReconnectText
        {
            get { return GetString("ConfirmReconnectText"); }
        }

        public static string ConfirmReconnectTitle
        {
            get { return GetString("ConfirmReconnectTitle"); }
        }

        public static string ConfirmOpenProjectText
        {
            get { return GetString("ConfirmOpenProjectText"); }
        }

        public static string ConfirmOpenProjectText_ASP
        {
            get { return GetString("ConfirmOpenProjectText_ASP"); }
        }

        public static string ConfirmOpenProjectTitle
        {
            get { return GetString("ConfirmOpenProjectTitle"); }
        }

        public static string ConfirmCloseProjectText
        {
            get { return GetString("ConfirmCloseProjectText"); }
        }

        public static string ConfirmCloseProjectText_ASP
        {
            get { return GetString("ConfirmCloseProjectText_ASP"); }
        }

        public static string ConfirmCloseProjectTitle
        {
            get { return GetString("ConfirmCloseProjectTitle"); }
        }

        /// <summary>
        /// Reads a key with an App segment that the property name omits.
        /// </summary>
        public static string ConfirmCloseWithExecuteProcessText
        {
            get { return GetString("ConfirmCloseAppWithExecuteProcessText"); }
        }

        public static string ConfirmCloseWithExecuteProcessTitle
        {
            get { return GetString("ConfirmCloseAppWithExecuteProcessTitle"); }
        }

        /// <summary>
        /// Reads a key that contains Disc, so this caption and DiscNagScreenCaption come from two
        /// different resources.
        /// </summary>
        public static string PeriodicNagScreenCaption
        {
            get { return GetString("PeriodicDiscNagScreenCaption"); }
        }

        public static string DiscNagScreenCaption
        {
            get { return GetString("DiscNagScreenCaption"); }
        }

        public static string TrialNagScreenCaption
        {
            get { return GetString("TrialNagScreenCaption"); }
        }

        public static string ConfirmDeleteBindingDll
        {
            get { return GetString("ConfirmDeleteBindingDll"); }
        }

        public static string ErrorNoExports
        {
            get { return GetString("ErrorNoExportText"); }
        }

        public static string ErrorExternalFileExist
        {
            get { return GetString("ErrorExternalFileExistText"); }
        }

        public static string NoDiscLabel
        {
            get { return GetString("NoDiscLabel"); }
        }

        public static string EmptyDiscLabel
        {
            get { return GetString("EmptyDiscLabel"); }
        }

        public static string WrongFormatDiscLabel
        {
            get { return GetString("WrongFormatDiscLabel"); }
        }

        public static string InsertDiscText
        {
            get { return GetString("InsertDiscText"); }
        }

        public static string DeleteLabelText
        {
            get { return GetString("DeleteLabelText"); }
        }

        public static string DiscLabelAlreadyExist
        {
            get { return GetString("ErrorLabelAlreadyExist"); }
        }

        /// <summary>
        /// Reads the plural Features key, although the property name is singular.
        /// </summary>
        public static string FeatureSetSuccessfulText
        {
            get { return GetString("FeaturesSetSuccessfulText"); }
        }

        /// <summary>
        /// Returned as stored; this class fills in no placeholders, so any formatting happens where
        /// the string is used.
        /// </summary>
        public static string FeaturesSetProcessFormat
        {
            get { return GetString("SetFeaturesProcessFormat"); }
        }

        public static string AccountInfoSetProcessFormat
        {
            get { return GetString("SetAccountProcessFormat"); }
        }
        
        /// <summary>
        /// Reads MessageBoxTitleDefault, a title key, despite the shorter property name.
        /// </summary>
        public static string MessageBoxDefault
        {
            get { return GetString("MessageBoxTitleDefault"); }
        }

        public static string ConfirmCloseFloatPageText
        {
            get { return GetString("CloseFloatPageText"); }
        }

        public static string ServiceErrorCaption
        {
            get { return GetString("ServiceErrorCaption"); }
        }

        public static string PSUpdatesError
        {
            get { return GetString("PSUpdatePageError"); }
        }

        public static string ExtractBtnText
        {
            get { return GetString("ExtractKeyBtn"); }
        }

        public static string ObtainBtnText
        {
            get { return GetString("ObtainKeyBtn"); }
        }

        public static string EnterKey
        {
            get { return GetString("EnterKeyText"); }
        }

        public static string WrongFromContainerOnlyMask
        {
            get { return GetString("WrongFromContainerOnlyMask"); }
        }

        public static string ErrorAddingFilesText
        {
            get { return GetString("ErrorAddingFileText"); }
        }

        public static string ErrorAddingContainersText
        {
            get { return GetString("ErrorAddingContainersText"); }
        }

        /// <summary>
        /// The property names are singular while the keys use the plural Items; this getter and the
        /// ones below are the only link between them.
        /// </summary>
        public static string ConfirmDeleteItemText
        {
            get { return GetString("ConfirmDeleteItemsText"); }
        }

        public static string ConfirmDeleteItemTitle
        {
            get { return GetString("ConfirmDeleteItemsTitle"); }
        }

        public static string ErrorDeleteItemText
        {
            get { return GetString("ErrorDeleteItemsText"); }
        }

        public static string ErrorDeleteItemTitle
        {
            get { return GetString("ErrorDeleteItemsTitle"); }
        }

        /// <summary>
        /// Builds a new array on each read, so callers may change it freely, and a culture change
        /// shows up on the next read.
        /// </summary>
        public static string[] Legend
        {
            get
            {
                // Seven entries in a fixed order: a caller indexing by position gets the folder
                // text at 0 and the disabled items text at 6, so reordering shifts every index.
                return new string[] { 
                    GetString("LegendFolderDescription")
                    ,GetString("LegendPEFileDescription")
                    ,GetString("LegendProtectionLibraryDescription")
                    ,GetString("LegendContainerFolderDescription")
                    ,GetString("LegendLinkContainerFolderDescription")
                    ,GetString("LegendMissingItemsDescription")
                    ,GetString("LegendDisabledItems")};
            }
        }

        public static string AssembliesNotFound
        {
            get { return GetString("AssembliesNotFound");  }
        }

        /// <summary>
        /// Five labels ordered from slowest to fastest: index 0 is very slow, 2 is normal and 4 is
        /// very fast. The order is the only link between a position and its label.
        /// </summary>
        public static string[] SpeedLabels
        {
            get { return new string[]{ GetString("MethodsVerySlowSpeedLabel")
                                      ,GetString("MethodsSlowSpeedLabel")
                                      ,GetString("MethodsNormalSpeedLabel")
                                      ,GetString("MethodsFastSpeedLabel")
                                      ,GetString("MethodsVeryFastSpeedLabel")};
            }
        }

        /// <summary>
        /// Three labels by position: 0 is no protection, 1 is automatic and 2 is manual.
        /// </summary>
        public static string[] ProtectTypeLabels
        {
            get { return new string[] { GetString("MethodsNoProtectionLabel")
                                      ,GetString("MethodsAutomaticallyLabel")
                                      ,GetString("MethodsManuallyLabel")};
            }
        }

        /// <summary>
        /// Four labels by position: 0 is public method, 1 is loopback, 2 is callback and 3 is
        /// external. A fresh array is built on each read.
        /// </summary>
        public static string[] ExportTypeLabels
        {
            get
            {
                return new string[] 
                { 
                    GetString("MethodsPublicMethodLabel")
                  , GetString("MethodsLoopbackLabel")
                  , GetString("MethodsCallbackLabel")
                  , GetString("MethodsExternalLabel") };
            }
        }

        public static string ExportsLabel
        {
            get { return GetString("MethodsExportsLabel"); }
        }

        public static string ImportLabel
        {
            get { return GetString("MethodsImportsLabel"); }
        }

        public static string InternalFuncLabel
        {
            get { return GetString("InternalFunctions"); }
        }

        public static string ErrorExportsCount
        {
            get { return GetString("ErrorExportsCount"); }
        }

        public static string ChooseTemplateCaption
        {
            get { return GetString("ChooseTemplateCaption"); }
        }

        public static string TemplateNameCaption
        {
            get { return GetString("TemplateNameCaption"); }
        }

        public static string MaxActivationCaption
        {
            get { return GetString("MaxActivationsCaption"); }
        }

        public static string TimeReactivationCaption
        {
            get { return GetString("TimeBetweenReactivationsCaption"); }
        }

        public static string CustomParameterCaption
        {
            get { return GetString("CustomParameterCaption"); }
        }

        public static string ConfirmDeleteTemplateText
        {
            get { return GetString("ConfirmDeleteTemplateText"); }
        }

        public static string ConfirmDeleteTemplateTitle
        {
            get { return GetString("ConfirmDeleteTemplateTitle"); }
        }

        public static string ErrorGenerationExistText
        {
            get { return GetString("ErrorGenExistTemplateText"); }
        }

        public static string ErrorGenerationExistTitle
        {
            get { return GetString("ErrorGenExistTemplateTitle"); }
        }

        public static string ErrorUpdateText
        {
            get { return GetString("ErrorUpdateableTemplateText"); }
        }

        public static string ErrorUpdateTitle
        {
            get { return GetString("ErrorUpdateableTemplateTitle"); }
        }

        public static string AskNewFromTemplateText
        {
            get { return GetString("NewFromTemlateText"); }
        }

        public static string AskNewFromTemplateTitle
        {
            get { return GetString("NewFromTemlateTitle"); }
        }

        public static string ErrorLabel
        {
            get { return GetString("ErrorLabel"); }
        }

        public static string WarningLabel
        {
            get { return GetString("WarningLabel"); }
        }

        public static string EnableLabel
        {
            get { return GetString("EnableLabel"); }
        }

        public static string DisableLabel
        {
            get { return GetString("DisableLabel"); }
        }

        public static string TrueLabel
        {
            get { return GetString("TrueLabel"); }
        }

        public static string FalseLabel
        {
            get { return GetString("FalseLabel"); }
        }

        public static string MaximumLabel
        {
            get { return GetString("MaximumLabel"); }
        }

        public static string Unlimited
        {
            get { return GetString("UnlimitedLabel"); }
        }

        /// <summary>
        /// Returns the localized text that stands for a null value, not null itself; only a missing
        /// key makes it null.
        /// </summary>
        public static string NullValueString
        {
            get { return GetString("NullValueString"); }
        }

        public static string UntitledCaption
        {
            get { return GetString("UntitledCaption"); }
        }

        public static string AlwaysLabel
        {
            get { return GetString("AlwaysLabel"); }
        }

        public static string WrongBuilderVersionCaption
        {
            get { return GetString("WrongBuilderVersionCaption"); }
        }

        public static string WrongSchemaCaption
        {
            get { return GetString("WrongSchemaCaption"); }
        }

        public static string ErrorWrongFormatFile
        {
            get { return GetString("ErrorWrongFormatFile"); }
        }

        public static string ErrorFileNotFound
        {
            get { return GetString("ErrorFileNotFound"); }
        }

        public static string HelpMessage
        {
            get { return GetString("HelpMessage"); }
        }

        public static string HelpWinCaption
        {
            get { return GetString("HelpWinCaption"); }
        }

        /// <summary>
        /// Chooses the main caption key for a page by testing the type against each handled value
        /// in turn, and the first match returns. Example: PageType.Methods falls past the earlier
        /// tests and reads MethodsPageCaption.
        /// </summary>
        public static string GetPageCaption(PageType type)
        {
            if (type == PageType.AccountInformation)
            {
                return GetString("AccountInformationPageCaption");
            }
            else if (type == PageType.AdvancedOptions)
            {
                return GetString("AdvancedOptionsPageCaption");
            }
            else if (type == PageType.DiscBindingOptions)
            {
                return GetString("DiscBindingPageCaption");
            }
            else if (type == PageType.DiscPreparation)
            {
                return GetString("DiscPreparationPageCaption");
            }
            else if (type == PageType.ExtractKey)
            {
                return GetString("ExtractKeyPageCaption");
            }
            else if (type == PageType.Files)
            {
                return GetString("FilesPageCaption");
            }
            else if (type == PageType.GeneralOptions_Disc     ||
                     type == PageType.GeneralOptions_DiscHardware   ||
                     type == PageType.GeneralOptions_Corporate ||
                     type == PageType.GeneralOptions_Crypto)
            {
                // All four GeneralOptions variants share this one caption, so the page title does
                // not tell them apart.
                return GetString("GeneralOptionsPageCaption");
            }
            else if (type == PageType.GenerateSFRemover)
            {
                return GetString("SFRemoverPageCaption");
            }
            else if (type == PageType.GenerationTemplates)
            {
                return GetString("GenerateTemplatePageCaption");
            }
            else if (type == PageType.HardwareBindingOptions)
            {
                return GetString("HardwareBindingPageCaption");
            }
            else if (type == PageType.Information)
            {
                return GetString("InformationPageCaption");
            }
            else if (type == PageType.Methods)
            {
                return GetString("MethodsPageCaption");
            }
            else if (type == PageType.PrepareIsoImage)
            {
                return GetString("ImagePreparingPageCaption");
            }
            else if (type == PageType.ProjectInformation)
            {
                return GetString("ProjectInformationPageCaption");
            }
            else if (type == PageType.ProtectFiles)
            {
                return GetString("ProtectFilesPageCaption");
            }
            else if (type == PageType.Protection)
            {
                return GetString("ProtectionPageCaption");
            }
            else if (type == PageType.ProtectionGuiOptions)
            {
                return GetString("GuiOptionsPageCaption");
            }
            else if (type == PageType.PSUpdates)
            {
                return GetString("PSUpdatePageCaption");
            }
            else if (type == PageType.SDK)
            {
                return GetString("GenerateSDKPageCaption");
            }
            else if (type == PageType.Settings)
            {
                return GetString("SettingsPageCaption");
            }
            else if (type == PageType.SNManagement)
            {
                return GetString("SNManagementPageCaption");
            }
            else if (type == PageType.Toolkit)
            {
                return GetString("ToolkitPageCaption");
            }
            else if (type == PageType.ValidateKey)
            {
                return GetString("ValidateKeyPageCaption");
            }
            else
            {
                // Any PageType value not tested above ends here, so a new page type needs its own
                // branch before its caption can be read.
                throw new System.NotSupportedException("GetPageCaption");
            }
        }

        /// <summary>
        /// Covers only the six page types that have a floating page caption: SDK, ProtectFiles,
        /// PrepareIsoImage, ExtractKey, ValidateKey and GenerateSFRemover. Any other type throws.
        /// </summary>
        public static string GetFloatPageCaption(PageType type)
        {
            if (type == PageType.SDK)
            {
                return GetString("GenerateSDKFloatPageCaption");
            }
            else if (type == PageType.ProtectFiles)
            {
                return GetString("ProtectFilesFloatPageCaption");
            }
            else if (type == PageType.PrepareIsoImage)
            {
                return GetString("ImagePreparingFloatPageCaption");                
            }
            else if (type == PageType.ExtractKey)
            {
                return GetString("ExtractKeyFloatPageCaption");                
            }
            else if (type == PageType.ValidateKey)
            {
                return GetString("ValidateKeyFloatPageCaption");
            }
            else if (type == PageType.GenerateSFRemover)
            {
                return GetString("SFRemoverFloatPageCaption");
            }
            else
            {
                // As in GetPageCaption, a type without a branch throws rather than returning null,
                // so a caller never receives a missing title silently.
                throw new System.NotSupportedException("ResManager.GetFloatPageCaption");
            }
        }

        /// <summary>
        /// Handles the same six types as GetFloatPageCaption plus GenerationTemplates, returning
        /// the stored format text for that page's process.
        /// </summary>
        public static string GetProcessFormat(PageType type)
        {
            if (type == PageType.SDK)
            {
                return GetString("GenerateSDKProcessFormat");
            }
            else if (type == PageType.ProtectFiles)
            {
                return GetString("ProtectFilesProcessFormat");
            }
            else if (type == PageType.PrepareIsoImage)
            {
                return GetString("ImagePreparingProcessFormat");                
            }
            else if (type == PageType.ExtractKey)
            {                
                return GetString("ExtractKeyProcessFormat");
            }
            else if (type == PageType.ValidateKey)
            {
                return GetString("ValidateKeyProcessFormat");
            }
            else if (type == PageType.GenerateSFRemover)
            {
                return GetString("GenerateSFRemoverProcessFormat");
            }
            else if (type == PageType.GenerationTemplates)
            {
                // GenerationTemplates is handled here but not by the floating caption, completion
                // or abort methods, so only this lookup succeeds for it.
                return GetString("SetTemplateProcessFormat");
            }
            else
            {
                throw new System.NotSupportedException("ResManager.GetFloatPageCaption");
            }
        }

        /// <summary>
        /// Returns the completion message for the same six page types that have floating captions.
        /// Each branch reads a key whose name differs from the page type name, such as
        /// ProtectComplete for ProtectFiles.
        /// </summary>
        public static string ProcessCompleteSuccessful(PageType type)
        {
            if (type == PageType.SDK)
            {
                return GetString("GenerateSDKCompleteMsg");
            }
            else if (type == PageType.ProtectFiles)
            {
                return GetString("ProtectComplete");
            }
            else if (type == PageType.PrepareIsoImage)
            {
                return GetString("PrepareImageCompleteMsg");
            }
            else if (type == PageType.ExtractKey)
            {                
                return GetString("ExtractKeyCompleteMsg");
            }
            else if (type == PageType.ValidateKey)
            {
                return GetString("ValidateKeyCompleteMsg");
            }
            else if (type == PageType.GenerateSFRemover)
            {                
                return GetString("GenerateRemoverCompleteMsg");
            }
            else
            {
                throw new System.NotSupportedException("ResManager.GetFloatPageCaption");
            }           
        }

        /// <summary>
        /// Returns the text for confirming an abort, for the same six page types. A type without a
        /// branch throws NotSupportedException, so callers must pass one of those six.
        /// </summary>
        public static string GetConfirmAbortProcessText(PageType type)
        {
            if (type == PageType.SDK)
            {
                return GetString("AbortGenerateSDKProcessText");
            }
            else if (type == PageType.ProtectFiles)
            {
                return GetString("AbortProtectFilesProcessText");
            }
            else if (type == PageType.PrepareIsoImage)
            {
                return GetString("AbortImagePreparingProcessText");                
            }
            else if (type == PageType.ExtractKey)
            {
                return GetString("AbortExtractKeyProcessText");                
            }
            else if (type == PageType.ValidateKey)
            {
                return GetString("AbortValidateKeyProcessText");
            }
            else if (type == PageType.GenerateSFRemover)
            {
                return GetString("AbortGenerateSFRemoverProcessText");
            }
            else
            {
                throw new System.NotSupportedException("ResManager.GetFloatPageCaption");
            }
        }

        /// <summary>
        /// Returns the error messages from Exception
        /// </summary>
        public static string GetTextByException(Exception ex)
        {
            // Picks the text in two steps: a non-empty HelpLink is treated as a resource key, and
            // otherwise the exception's own Message is used. A null ex throws
            // NullReferenceException at the HelpLink read.
            string description;
            // HelpLink doubles as a resource key here, and a null or empty HelpLink skips the
            // lookup. Example: a HelpLink of ErrorFileNotFound yields the localized text of that
            // key, while a HelpLink with no matching resource is returned as it is.
            if(ex.HelpLink != null && ex.HelpLink != string.Empty)
            {
                description = GetString( ex.HelpLink );
                // GetString yields null for a missing key, so the key text itself becomes the
                // message. Unlike GetTextByDescription, an empty resource value is kept as empty.
                if (description == null)
                    description = ex.HelpLink;              
            }
            else
            {
                // The Message is returned as it is, without any resource lookup.
                description = ex.Message;               
            }
            return description;
        }

        /// <summary>
        /// Returns the error messages from Exception for the resource string.
        /// </summary>
        public static string GetTextByDescription(string description)
        {
            // Treats the argument as a resource key; a null description makes
            // ResourceManager.GetString throw ArgumentNullException.
            string res = GetString(description);
            // Both a missing key and an empty resource fall back to the input, so for a non-null
            // input the result is never null, and text with no resource is returned verbatim.
            if (res == null || res == string.Empty)
                res = description;

            return res;
        }      

		/// <summary>
		/// Every lookup in this class passes through here; being internal, it is also reachable
		/// from elsewhere in the assembly for keys that have no property.
		/// </summary>
		internal static string GetString(string name)
		{
            // Reads CurrentCulture on every call. A key absent in that culture falls back through
            // the parent cultures to the neutral resources before null is returned.
            return rm.GetString(name, CurrentCulture);
		}
	}
}
