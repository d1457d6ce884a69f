namespace ProtectionStudio2 {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените свой РЕСУРСНЫЙ ФАЙЛ, а затем перезапустите ResGen
    // с параметром /str или перестройте свой VS-проект.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class GlobalResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal GlobalResources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ProtectionStudio2.GlobalResources", typeof(GlobalResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AbortExtractKeyProcessText {
            get {
                return ResourceManager.GetString("AbortExtractKeyProcessText", resourceCulture);
            }
        }
        
        internal static string AbortGenerateSDKProcessText {
            get {
                return ResourceManager.GetString("AbortGenerateSDKProcessText", resourceCulture);
            }
        }
        
        internal static string AbortGenerateSFRemoverProcessText {
            get {
                return ResourceManager.GetString("AbortGenerateSFRemoverProcessText", resourceCulture);
            }
        }
        
        internal static string AbortImagePreparingProcessText {
            get {
                return ResourceManager.GetString("AbortImagePreparingProcessText", resourceCulture);
            }
        }
        
        internal static string AbortProtectFilesProcessText {
            get {
                return ResourceManager.GetString("AbortProtectFilesProcessText", resourceCulture);
            }
        }
        
        internal static string AbortValidateKeyProcessText {
            get {
                return ResourceManager.GetString("AbortValidateKeyProcessText", resourceCulture);
            }
        }
        
        internal static string AccountInformationPageCaption {
            get {
                return ResourceManager.GetString("AccountInformationPageCaption", resourceCulture);
            }
        }
        
        internal static string AccountParametersSetLabel {
            get {
                return ResourceManager.GetString("AccountParametersSetLabel", resourceCulture);
            }
        }
        
        internal static string AddDiscLabel {
            get {
                return ResourceManager.GetString("AddDiscLabel", resourceCulture);
            }
        }
        
        internal static string AdvancedOptionsPageCaption {
            get {
                return ResourceManager.GetString("AdvancedOptionsPageCaption", resourceCulture);
            }
        }
        
        internal static string AlreadyExecutedText {
            get {
                return ResourceManager.GetString("AlreadyExecutedText", resourceCulture);
            }
        }
        
        internal static string AlwaysLabel {
            get {
                return ResourceManager.GetString("AlwaysLabel", resourceCulture);
            }
        }
        
        internal static string AssembliesNotFound {
            get {
                return ResourceManager.GetString("AssembliesNotFound", resourceCulture);
            }
        }
        
        internal static string AssemblyFindCaption {
            get {
                return ResourceManager.GetString("AssemblyFindCaption", resourceCulture);
            }
        }
        
        internal static string AssemblyFindMsg {
            get {
                return ResourceManager.GetString("AssemblyFindMsg", resourceCulture);
            }
        }
        
        internal static string AssemblyFindTitle {
            get {
                return ResourceManager.GetString("AssemblyFindTitle", resourceCulture);
            }
        }
        
        internal static string BadFormatUserDataFile {
            get {
                return ResourceManager.GetString("BadFormatUserDataFile", resourceCulture);
            }
        }
        
        internal static string BadUserDataBlock {
            get {
                return ResourceManager.GetString("BadUserDataBlock", resourceCulture);
            }
        }
        
        internal static string BeginConnectLabel {
            get {
                return ResourceManager.GetString("BeginConnectLabel", resourceCulture);
            }
        }
        
        internal static string BeginFileCopingMsg {
            get {
                return ResourceManager.GetString("BeginFileCopingMsg", resourceCulture);
            }
        }
        
        internal static string BeginScaningISO {
            get {
                return ResourceManager.GetString("BeginScaningISO", resourceCulture);
            }
        }
        
        internal static string BeginUpdateLabel {
            get {
                return ResourceManager.GetString("BeginUpdateLabel", resourceCulture);
            }
        }
        
        internal static string CancelButtonCancel {
            get {
                return ResourceManager.GetString("CancelButtonCancel", resourceCulture);
            }
        }
        
        internal static string CancelButtonStop {
            get {
                return ResourceManager.GetString("CancelButtonStop", resourceCulture);
            }
        }
        
        internal static string CheckWritableMediaOnlyWorksWithDvdOnly {
            get {
                return ResourceManager.GetString("CheckWritableMediaOnlyWorksWithDvdOnly", resourceCulture);
            }
        }
        
        internal static string ChooseTemplateCaption {
            get {
                return ResourceManager.GetString("ChooseTemplateCaption", resourceCulture);
            }
        }
        
        internal static string CloseFloatPageText {
            get {
                return ResourceManager.GetString("CloseFloatPageText", resourceCulture);
            }
        }
        
        internal static string ConfirmCloseAppWithExecuteProcessText {
            get {
                return ResourceManager.GetString("ConfirmCloseAppWithExecuteProcessText", resourceCulture);
            }
        }
        
        internal static string ConfirmCloseAppWithExecuteProcessTitle {
            get {
                return ResourceManager.GetString("ConfirmCloseAppWithExecuteProcessTitle", resourceCulture);
            }
        }
        
        internal static string ConfirmCloseAppWithNotApplyedAccount {
            get {
                return ResourceManager.GetString("ConfirmCloseAppWithNotApplyedAccount", resourceCulture);
            }
        }
        
        internal static string ConfirmCloseAppWithNotApplyedFeatures {
            get {
                return ResourceManager.GetString("ConfirmCloseAppWithNotApplyedFeatures", resourceCulture);
            }
        }
        
        internal static string ConfirmCloseAppWithNotApplyedFolders {
            get {
                return ResourceManager.GetString("ConfirmCloseAppWithNotApplyedFolders", resourceCulture);
            }
        }
        
        internal static string ConfirmCloseAppWithNotApplyedTemplates {
            get {
                return ResourceManager.GetString("ConfirmCloseAppWithNotApplyedTemplates", resourceCulture);
            }
        }
        
        internal static string ConfirmCloseProjectText {
            get {
                return ResourceManager.GetString("ConfirmCloseProjectText", resourceCulture);
            }
        }
        
        internal static string ConfirmCloseProjectText_ASP {
            get {
                return ResourceManager.GetString("ConfirmCloseProjectText_ASP", resourceCulture);
            }
        }
        
        internal static string ConfirmCloseProjectTitle {
            get {
                return ResourceManager.GetString("ConfirmCloseProjectTitle", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteBindingDll {
            get {
                return ResourceManager.GetString("ConfirmDeleteBindingDll", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteItemsText {
            get {
                return ResourceManager.GetString("ConfirmDeleteItemsText", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteItemsTitle {
            get {
                return ResourceManager.GetString("ConfirmDeleteItemsTitle", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteTemplateText {
            get {
                return ResourceManager.GetString("ConfirmDeleteTemplateText", resourceCulture);
            }
        }
        
        internal static string ConfirmDeleteTemplateTitle {
            get {
                return ResourceManager.GetString("ConfirmDeleteTemplateTitle", resourceCulture);
            }
        }
        
        internal static string ConfirmOpenProjectText {
            get {
                return ResourceManager.GetString("ConfirmOpenProjectText", resourceCulture);
            }
        }
        
        internal static string ConfirmOpenProjectText_ASP {
            get {
                return ResourceManager.GetString("ConfirmOpenProjectText_ASP", resourceCulture);
            }
        }
        
        internal static string ConfirmOpenProjectTitle {
            get {
                return ResourceManager.GetString("ConfirmOpenProjectTitle", resourceCulture);
            }
        }
        
        internal static string ConfirmReconnectText {
            get {
                return ResourceManager.GetString("ConfirmReconnectText", resourceCulture);
            }
        }
        
        internal static string ConfirmReconnectTitle {
            get {
                return ResourceManager.GetString("ConfirmReconnectTitle", resourceCulture);
            }
        }
        
        internal static string ConnectAbortLabel {
            get {
                return ResourceManager.GetString("ConnectAbortLabel", resourceCulture);
            }
        }
        
        internal static string ConnectBtn {
            get {
                return ResourceManager.GetString("ConnectBtn", resourceCulture);
            }
        }
        
        internal static string ConnectionEstablishedMsg {
            get {
                return ResourceManager.GetString("ConnectionEstablishedMsg", resourceCulture);
            }
        }
        
        internal static string ConnectionServiceId {
            get {
                return ResourceManager.GetString("ConnectionServiceId", resourceCulture);
            }
        }
        
        internal static string ContainerBuildEndText {
            get {
                return ResourceManager.GetString("ContainerBuildEndText", resourceCulture);
            }
        }
        
        internal static string ConvertValueError {
            get {
                return ResourceManager.GetString("ConvertValueError", resourceCulture);
            }
        }
        
        internal static string CopyFileText {
            get {
                return ResourceManager.GetString("CopyFileText", resourceCulture);
            }
        }
        
        internal static string CreateContainerText {
            get {
                return ResourceManager.GetString("CreateContainerText", resourceCulture);
            }
        }
        
        internal static string CustomParameterCaption {
            get {
                return ResourceManager.GetString("CustomParameterCaption", resourceCulture);
            }
        }
        
        internal static string DeleteLabelText {
            get {
                return ResourceManager.GetString("DeleteLabelText", resourceCulture);
            }
        }
        
        internal static string DiffrentRelativePath {
            get {
                return ResourceManager.GetString("DiffrentRelativePath", resourceCulture);
            }
        }
        
        internal static string DisableLabel {
            get {
                return ResourceManager.GetString("DisableLabel", resourceCulture);
            }
        }
        
        internal static string DiscBindingPageCaption {
            get {
                return ResourceManager.GetString("DiscBindingPageCaption", resourceCulture);
            }
        }
        
        internal static string DiscNagScreenCaption {
            get {
                return ResourceManager.GetString("DiscNagScreenCaption", resourceCulture);
            }
        }
        
        internal static string DiscPreparationPageCaption {
            get {
                return ResourceManager.GetString("DiscPreparationPageCaption", resourceCulture);
            }
        }
        
        internal static string DiscReplacement {
            get {
                return ResourceManager.GetString("DiscReplacement", resourceCulture);
            }
        }
        
        internal static string DownloadedFileMsg {
            get {
                return ResourceManager.GetString("DownloadedFileMsg", resourceCulture);
            }
        }
        
        internal static string DownloadFileLabel {
            get {
                return ResourceManager.GetString("DownloadFileLabel", resourceCulture);
            }
        }
        
        internal static string DownloadingFileMsg {
            get {
                return ResourceManager.GetString("DownloadingFileMsg", resourceCulture);
            }
        }
        
        internal static string DriveError {
            get {
                return ResourceManager.GetString("DriveError", resourceCulture);
            }
        }
        
        internal static string DublicateNumbers {
            get {
                return ResourceManager.GetString("DublicateNumbers", resourceCulture);
            }
        }
        
        internal static string EditObjParamsMessageText {
            get {
                return ResourceManager.GetString("EditObjParamsMessageText", resourceCulture);
            }
        }
        
        internal static string EditObjParamsMessageTitle {
            get {
                return ResourceManager.GetString("EditObjParamsMessageTitle", resourceCulture);
            }
        }
        
        internal static string EmptyContainer {
            get {
                return ResourceManager.GetString("EmptyContainer", resourceCulture);
            }
        }
        
        internal static string EmptyDiscLabel {
            get {
                return ResourceManager.GetString("EmptyDiscLabel", resourceCulture);
            }
        }
        
        internal static string EmptyFolder {
            get {
                return ResourceManager.GetString("EmptyFolder", resourceCulture);
            }
        }
        
        internal static string EnableLabel {
            get {
                return ResourceManager.GetString("EnableLabel", resourceCulture);
            }
        }
        
        internal static string EncryptFileText {
            get {
                return ResourceManager.GetString("EncryptFileText", resourceCulture);
            }
        }
        
        internal static string EndFileCopingMsg {
            get {
                return ResourceManager.GetString("EndFileCopingMsg", resourceCulture);
            }
        }
        
        internal static string EndScaningISO {
            get {
                return ResourceManager.GetString("EndScaningISO", resourceCulture);
            }
        }
        
        internal static string EndUpdateLabel {
            get {
                return ResourceManager.GetString("EndUpdateLabel", resourceCulture);
            }
        }
        
        internal static string EnterKeyText {
            get {
                return ResourceManager.GetString("EnterKeyText", resourceCulture);
            }
        }
        
        internal static string ErrorActivationExParams {
            get {
                return ResourceManager.GetString("ErrorActivationExParams", resourceCulture);
            }
        }
        
        internal static string ErrorActivationParams {
            get {
                return ResourceManager.GetString("ErrorActivationParams", resourceCulture);
            }
        }
        
        internal static string ErrorAddingContainersText {
            get {
                return ResourceManager.GetString("ErrorAddingContainersText", resourceCulture);
            }
        }
        
        internal static string ErrorAddingFileText {
            get {
                return ResourceManager.GetString("ErrorAddingFileText", resourceCulture);
            }
        }
        
        internal static string ErrorAddingManagedFile {
            get {
                return ResourceManager.GetString("ErrorAddingManagedFile", resourceCulture);
            }
        }
        
        internal static string ErrorAPOElement {
            get {
                return ResourceManager.GetString("ErrorAPOElement", resourceCulture);
            }
        }
        
        internal static string ErrorAvailableFreeSpace {
            get {
                return ResourceManager.GetString("ErrorAvailableFreeSpace", resourceCulture);
            }
        }
        
        internal static string ErrorDeleteItemsText {
            get {
                return ResourceManager.GetString("ErrorDeleteItemsText", resourceCulture);
            }
        }
        
        internal static string ErrorDeleteItemsTitle {
            get {
                return ResourceManager.GetString("ErrorDeleteItemsTitle", resourceCulture);
            }
        }
        
        internal static string ErrorDiscNumberAlreadyExist {
            get {
                return ResourceManager.GetString("ErrorDiscNumberAlreadyExist", resourceCulture);
            }
        }
        
        internal static string ErrorDiscNumberNotSet {
            get {
                return ResourceManager.GetString("ErrorDiscNumberNotSet", resourceCulture);
            }
        }
        
        internal static string ErrorEMailString {
            get {
                return ResourceManager.GetString("ErrorEMailString", resourceCulture);
            }
        }
        
        internal static string ErrorExportsCount {
            get {
                return ResourceManager.GetString("ErrorExportsCount", resourceCulture);
            }
        }
        
        internal static string ErrorExternalFileExistText {
            get {
                return ResourceManager.GetString("ErrorExternalFileExistText", resourceCulture);
            }
        }
        
        internal static string ErrorFileNotFound {
            get {
                return ResourceManager.GetString("ErrorFileNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorGenExistTemplateText {
            get {
                return ResourceManager.GetString("ErrorGenExistTemplateText", resourceCulture);
            }
        }
        
        internal static string ErrorGenExistTemplateTitle {
            get {
                return ResourceManager.GetString("ErrorGenExistTemplateTitle", resourceCulture);
            }
        }
        
        internal static string ErrorGuiIcon {
            get {
                return ResourceManager.GetString("ErrorGuiIcon", resourceCulture);
            }
        }
        
        internal static string ErrorGuiPicture {
            get {
                return ResourceManager.GetString("ErrorGuiPicture", resourceCulture);
            }
        }
        
        internal static string ErrorLabel {
            get {
                return ResourceManager.GetString("ErrorLabel", resourceCulture);
            }
        }
        
        internal static string ErrorLabelAlreadyExist {
            get {
                return ResourceManager.GetString("ErrorLabelAlreadyExist", resourceCulture);
            }
        }
        
        internal static string ErrorLogCaption {
            get {
                return ResourceManager.GetString("ErrorLogCaption", resourceCulture);
            }
        }
        
        internal static string ErrorMailClientNotFound {
            get {
                return ResourceManager.GetString("ErrorMailClientNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorNoExportText {
            get {
                return ResourceManager.GetString("ErrorNoExportText", resourceCulture);
            }
        }
        
        internal static string ErrorParameterIncorrect {
            get {
                return ResourceManager.GetString("ErrorParameterIncorrect", resourceCulture);
            }
        }
        
        internal static string ErrorProtectionLibraryName {
            get {
                return ResourceManager.GetString("ErrorProtectionLibraryName", resourceCulture);
            }
        }
        
        internal static string ErrorProtectionLibraryNameEqualContainer {
            get {
                return ResourceManager.GetString("ErrorProtectionLibraryNameEqualContainer", resourceCulture);
            }
        }
        
        internal static string ErrorQualityExports {
            get {
                return ResourceManager.GetString("ErrorQualityExports", resourceCulture);
            }
        }
        
        internal static string ErrorQualityFiles {
            get {
                return ResourceManager.GetString("ErrorQualityFiles", resourceCulture);
            }
        }
        
        internal static string ErrorQualityImports {
            get {
                return ResourceManager.GetString("ErrorQualityImports", resourceCulture);
            }
        }
        
        internal static string ErrorRegistryPath {
            get {
                return ResourceManager.GetString("ErrorRegistryPath", resourceCulture);
            }
        }
        
        internal static string ErrorServerNotFound {
            get {
                return ResourceManager.GetString("ErrorServerNotFound", resourceCulture);
            }
        }
        
        internal static string ErrorTestDiscKeyLT {
            get {
                return ResourceManager.GetString("ErrorTestDiscKeyLT", resourceCulture);
            }
        }
        
        internal static string ErrorUpdateableTemplateText {
            get {
                return ResourceManager.GetString("ErrorUpdateableTemplateText", resourceCulture);
            }
        }
        
        internal static string ErrorUpdateableTemplateTitle {
            get {
                return ResourceManager.GetString("ErrorUpdateableTemplateTitle", resourceCulture);
            }
        }
        
        internal static string ErrorWhilePreparingProject {
            get {
                return ResourceManager.GetString("ErrorWhilePreparingProject", resourceCulture);
            }
        }
        
        internal static string ErrorWrongExecutableNameText {
            get {
                return ResourceManager.GetString("ErrorWrongExecutableNameText", resourceCulture);
            }
        }
        
        internal static string ErrorWrongFolderNameText {
            get {
                return ResourceManager.GetString("ErrorWrongFolderNameText", resourceCulture);
            }
        }
        
        internal static string ErrorWrongFormatFile {
            get {
                return ResourceManager.GetString("ErrorWrongFormatFile", resourceCulture);
            }
        }
        
        internal static string ExceptionInvalideFileName {
            get {
                return ResourceManager.GetString("ExceptionInvalideFileName", resourceCulture);
            }
        }
        
        internal static string ExceptionWrongExecutableFileFormat {
            get {
                return ResourceManager.GetString("ExceptionWrongExecutableFileFormat", resourceCulture);
            }
        }
        
        internal static string ExceptionWrongPlatform {
            get {
                return ResourceManager.GetString("ExceptionWrongPlatform", resourceCulture);
            }
        }
        
        internal static string ExpandSizeErrorCD {
            get {
                return ResourceManager.GetString("ExpandSizeErrorCD", resourceCulture);
            }
        }
        
        internal static string ExpandSizeErrorDVD {
            get {
                return ResourceManager.GetString("ExpandSizeErrorDVD", resourceCulture);
            }
        }
        
        internal static string ExportsClearWarning {
            get {
                return ResourceManager.GetString("ExportsClearWarning", resourceCulture);
            }
        }
        
        internal static string ExternalDllNotExistError {
            get {
                return ResourceManager.GetString("ExternalDllNotExistError", resourceCulture);
            }
        }
        
        internal static string ExtractedKeyDontSave {
            get {
                return ResourceManager.GetString("ExtractedKeyDontSave", resourceCulture);
            }
        }
        
        internal static string ExtractedKeyText {
            get {
                return ResourceManager.GetString("ExtractedKeyText", resourceCulture);
            }
        }
        
        internal static string ExtractKeyBtn {
            get {
                return ResourceManager.GetString("ExtractKeyBtn", resourceCulture);
            }
        }
        
        internal static string ExtractKeyCompleteMsg {
            get {
                return ResourceManager.GetString("ExtractKeyCompleteMsg", resourceCulture);
            }
        }
        
        internal static string ExtractKeyFloatPageCaption {
            get {
                return ResourceManager.GetString("ExtractKeyFloatPageCaption", resourceCulture);
            }
        }
        
        internal static string ExtractKeyPageCaption {
            get {
                return ResourceManager.GetString("ExtractKeyPageCaption", resourceCulture);
            }
        }
        
        internal static string ExtractKeyProcessFormat {
            get {
                return ResourceManager.GetString("ExtractKeyProcessFormat", resourceCulture);
            }
        }
        
        internal static string FalseLabel {
            get {
                return ResourceManager.GetString("FalseLabel", resourceCulture);
            }
        }
        
        internal static string FeaturesSetSuccessfulText {
            get {
                return ResourceManager.GetString("FeaturesSetSuccessfulText", resourceCulture);
            }
        }
        
        internal static string FeaturesSetText {
            get {
                return ResourceManager.GetString("FeaturesSetText", resourceCulture);
            }
        }
        
        internal static string FileDontExists {
            get {
                return ResourceManager.GetString("FileDontExists", resourceCulture);
            }
        }
        
        internal static string FileParseError {
            get {
                return ResourceManager.GetString("FileParseError", resourceCulture);
            }
        }
        
        internal static string FilesPageCaption {
            get {
                return ResourceManager.GetString("FilesPageCaption", resourceCulture);
            }
        }
        
        internal static string GeneralOptionsPageCaption {
            get {
                return ResourceManager.GetString("GeneralOptionsPageCaption", resourceCulture);
            }
        }
        
        internal static string GenerateRemoverCompleteMsg {
            get {
                return ResourceManager.GetString("GenerateRemoverCompleteMsg", resourceCulture);
            }
        }
        
        internal static string GenerateSDKCompleteMsg {
            get {
                return ResourceManager.GetString("GenerateSDKCompleteMsg", resourceCulture);
            }
        }
        
        internal static string GenerateSDKFloatPageCaption {
            get {
                return ResourceManager.GetString("GenerateSDKFloatPageCaption", resourceCulture);
            }
        }
        
        internal static string GenerateSDKPageCaption {
            get {
                return ResourceManager.GetString("GenerateSDKPageCaption", resourceCulture);
            }
        }
        
        internal static string GenerateSDKProcessFormat {
            get {
                return ResourceManager.GetString("GenerateSDKProcessFormat", resourceCulture);
            }
        }
        
        internal static string GenerateSFRemoverProcessFormat {
            get {
                return ResourceManager.GetString("GenerateSFRemoverProcessFormat", resourceCulture);
            }
        }
        
        internal static string GenerateTemplatePageCaption {
            get {
                return ResourceManager.GetString("GenerateTemplatePageCaption", resourceCulture);
            }
        }
        
        internal static string GetAccountInfoServiceId {
            get {
                return ResourceManager.GetString("GetAccountInfoServiceId", resourceCulture);
            }
        }
        
        internal static string GetResourceFileServiceId {
            get {
                return ResourceManager.GetString("GetResourceFileServiceId", resourceCulture);
            }
        }
        
        internal static string GetSchemaServiceId {
            get {
                return ResourceManager.GetString("GetSchemaServiceId", resourceCulture);
            }
        }
        
        internal static string GetVisibleTemplatesServiceId {
            get {
                return ResourceManager.GetString("GetVisibleTemplatesServiceId", resourceCulture);
            }
        }
        
        internal static string GuiOptionsPageCaption {
            get {
                return ResourceManager.GetString("GuiOptionsPageCaption", resourceCulture);
            }
        }
        
        internal static string HardwareBindingPageCaption {
            get {
                return ResourceManager.GetString("HardwareBindingPageCaption", resourceCulture);
            }
        }
        
        internal static string HelpMessage {
            get {
                return ResourceManager.GetString("HelpMessage", resourceCulture);
            }
        }
        
        internal static string HelpWinCaption {
            get {
                return ResourceManager.GetString("HelpWinCaption", resourceCulture);
            }
        }
        
        internal static string ImageAlreadyPreparedMsg {
            get {
                return ResourceManager.GetString("ImageAlreadyPreparedMsg", resourceCulture);
            }
        }
        
        internal static string ImageCouldNotBeExpandedMsg {
            get {
                return ResourceManager.GetString("ImageCouldNotBeExpandedMsg", resourceCulture);
            }
        }
        
        internal static string ImagePreparingFloatPageCaption {
            get {
                return ResourceManager.GetString("ImagePreparingFloatPageCaption", resourceCulture);
            }
        }
        
        internal static string ImagePreparingPageCaption {
            get {
                return ResourceManager.GetString("ImagePreparingPageCaption", resourceCulture);
            }
        }
        
        internal static string ImagePreparingProcessFormat {
            get {
                return ResourceManager.GetString("ImagePreparingProcessFormat", resourceCulture);
            }
        }
        
        internal static string IncorrectOutputPath {
            get {
                return ResourceManager.GetString("IncorrectOutputPath", resourceCulture);
            }
        }
        
        internal static string InformationPageCaption {
            get {
                return ResourceManager.GetString("InformationPageCaption", resourceCulture);
            }
        }
        
        internal static string InsertDiscText {
            get {
                return ResourceManager.GetString("InsertDiscText", resourceCulture);
            }
        }
        
        internal static string InternalFunctions {
            get {
                return ResourceManager.GetString("InternalFunctions", resourceCulture);
            }
        }
        
        internal static string InternalKeyAlreadyExistMsg {
            get {
                return ResourceManager.GetString("InternalKeyAlreadyExistMsg", resourceCulture);
            }
        }
        
        internal static string InvalidComplexFieldFormat {
            get {
                return ResourceManager.GetString("InvalidComplexFieldFormat", resourceCulture);
            }
        }
        
        internal static string InvalidValueForFieldSpecified {
            get {
                return ResourceManager.GetString("InvalidValueForFieldSpecified", resourceCulture);
            }
        }
        
        internal static string InvalidXmlFieldFound {
            get {
                return ResourceManager.GetString("InvalidXmlFieldFound", resourceCulture);
            }
        }
        
        internal static string KeylessError {
            get {
                return ResourceManager.GetString("KeylessError", resourceCulture);
            }
        }
        
        internal static string LegendContainerFolderDescription {
            get {
                return ResourceManager.GetString("LegendContainerFolderDescription", resourceCulture);
            }
        }
        
        internal static string LegendDisabledItems {
            get {
                return ResourceManager.GetString("LegendDisabledItems", resourceCulture);
            }
        }
        
        internal static string LegendFolderDescription {
            get {
                return ResourceManager.GetString("LegendFolderDescription", resourceCulture);
            }
        }
        
        internal static string LegendLinkContainerFolderDescription {
            get {
                return ResourceManager.GetString("LegendLinkContainerFolderDescription", resourceCulture);
            }
        }
        
        internal static string LegendMissingItemsDescription {
            get {
                return ResourceManager.GetString("LegendMissingItemsDescription", resourceCulture);
            }
        }
        
        internal static string LegendPEFileDescription {
            get {
                return ResourceManager.GetString("LegendPEFileDescription", resourceCulture);
            }
        }
        
        internal static string LegendProtectionLibraryDescription {
            get {
                return ResourceManager.GetString("LegendProtectionLibraryDescription", resourceCulture);
            }
        }
        
        internal static string LicenceBithDateErrorText {
            get {
                return ResourceManager.GetString("LicenceBithDateErrorText", resourceCulture);
            }
        }
        
        internal static string LicenceBithDateErrorTitle {
            get {
                return ResourceManager.GetString("LicenceBithDateErrorTitle", resourceCulture);
            }
        }
        
        internal static string LicenceDeadLineErrorText {
            get {
                return ResourceManager.GetString("LicenceDeadLineErrorText", resourceCulture);
            }
        }
        
        internal static string LicenceDeadLineErrorTitle {
            get {
                return ResourceManager.GetString("LicenceDeadLineErrorTitle", resourceCulture);
            }
        }
        
        internal static string LoginLabel {
            get {
                return ResourceManager.GetString("LoginLabel", resourceCulture);
            }
        }
        
        internal static string MainFrmTitle {
            get {
                return ResourceManager.GetString("MainFrmTitle", resourceCulture);
            }
        }
        
        internal static string MaxActivationsCaption {
            get {
                return ResourceManager.GetString("MaxActivationsCaption", resourceCulture);
            }
        }
        
        internal static string MaximumLabel {
            get {
                return ResourceManager.GetString("MaximumLabel", resourceCulture);
            }
        }
        
        internal static string MessageBoxTitleDefault {
            get {
                return ResourceManager.GetString("MessageBoxTitleDefault", resourceCulture);
            }
        }
        
        internal static string MethodsAutomaticallyLabel {
            get {
                return ResourceManager.GetString("MethodsAutomaticallyLabel", resourceCulture);
            }
        }
        
        internal static string MethodsCallbackLabel {
            get {
                return ResourceManager.GetString("MethodsCallbackLabel", resourceCulture);
            }
        }
        
        internal static string MethodsExportsLabel {
            get {
                return ResourceManager.GetString("MethodsExportsLabel", resourceCulture);
            }
        }
        
        internal static string MethodsExternalLabel {
            get {
                return ResourceManager.GetString("MethodsExternalLabel", resourceCulture);
            }
        }
        
        internal static string MethodsFastSpeedLabel {
            get {
                return ResourceManager.GetString("MethodsFastSpeedLabel", resourceCulture);
            }
        }
        
        internal static string MethodsImportsLabel {
            get {
                return ResourceManager.GetString("MethodsImportsLabel", resourceCulture);
            }
        }
        
        internal static string MethodsLoopbackLabel {
            get {
                return ResourceManager.GetString("MethodsLoopbackLabel", resourceCulture);
            }
        }
        
        internal static string MethodsManuallyLabel {
            get {
                return ResourceManager.GetString("MethodsManuallyLabel", resourceCulture);
            }
        }
        
        internal static string MethodsNoProtectionLabel {
            get {
                return ResourceManager.GetString("MethodsNoProtectionLabel", resourceCulture);
            }
        }
        
        internal static string MethodsNormalSpeedLabel {
            get {
                return ResourceManager.GetString("MethodsNormalSpeedLabel", resourceCulture);
            }
        }
        
        internal static string MethodsPageCaption {
            get {
                return ResourceManager.GetString("MethodsPageCaption", resourceCulture);
            }
        }
        
        internal static string MethodsPublicMethodLabel {
            get {
                return ResourceManager.GetString("MethodsPublicMethodLabel", resourceCulture);
            }
        }
        
        internal static string MethodsSlowSpeedLabel {
            get {
                return ResourceManager.GetString("MethodsSlowSpeedLabel", resourceCulture);
            }
        }
        
        internal static string MethodsVeryFastSpeedLabel {
            get {
                return ResourceManager.GetString("MethodsVeryFastSpeedLabel", resourceCulture);
            }
        }
        
        internal static string MethodsVerySlowSpeedLabel {
            get {
                return ResourceManager.GetString("MethodsVerySlowSpeedLabel", resourceCulture);
            }
        }
        
        internal static string MissingExeFile {
            get {
                return ResourceManager.GetString("MissingExeFile", resourceCulture);
            }
        }
        
        internal static string MissingMandatoryFieldValue {
            get {
                return ResourceManager.GetString("MissingMandatoryFieldValue", resourceCulture);
            }
        }
        
        internal static string MissingPdbFile {
            get {
                return ResourceManager.GetString("MissingPdbFile", resourceCulture);
            }
        }
        
        internal static string MissingResFile {
            get {
                return ResourceManager.GetString("MissingResFile", resourceCulture);
            }
        }
        
        internal static string MissingResFolder {
            get {
                return ResourceManager.GetString("MissingResFolder", resourceCulture);
            }
        }
        
        internal static string NewFromTemlateText {
            get {
                return ResourceManager.GetString("NewFromTemlateText", resourceCulture);
            }
        }
        
        internal static string NewFromTemlateTitle {
            get {
                return ResourceManager.GetString("NewFromTemlateTitle", resourceCulture);
            }
        }
        
        internal static string NewSeverName {
            get {
                return ResourceManager.GetString("NewSeverName", resourceCulture);
            }
        }
        
        internal static string NextButtonPage1 {
            get {
                return ResourceManager.GetString("NextButtonPage1", resourceCulture);
            }
        }
        
        internal static string NextButtonPage2 {
            get {
                return ResourceManager.GetString("NextButtonPage2", resourceCulture);
            }
        }
        
        internal static string NextButtonPage3 {
            get {
                return ResourceManager.GetString("NextButtonPage3", resourceCulture);
            }
        }
        
        internal static string NextButtonPage4Create {
            get {
                return ResourceManager.GetString("NextButtonPage4Create", resourceCulture);
            }
        }
        
        internal static string NextButtonPage4Open {
            get {
                return ResourceManager.GetString("NextButtonPage4Open", resourceCulture);
            }
        }
        
        internal static string NoActionSelect {
            get {
                return ResourceManager.GetString("NoActionSelect", resourceCulture);
            }
        }
        
        internal static string NoDefBindingError {
            get {
                return ResourceManager.GetString("NoDefBindingError", resourceCulture);
            }
        }
        
        internal static string NoDiscLabel {
            get {
                return ResourceManager.GetString("NoDiscLabel", resourceCulture);
            }
        }
        
        internal static string NoExecutableFiles {
            get {
                return ResourceManager.GetString("NoExecutableFiles", resourceCulture);
            }
        }
        
        internal static string NoExternalDllError {
            get {
                return ResourceManager.GetString("NoExternalDllError", resourceCulture);
            }
        }
        
        internal static string NoExternalFunctions {
            get {
                return ResourceManager.GetString("NoExternalFunctions", resourceCulture);
            }
        }
        
        internal static string NoLabels {
            get {
                return ResourceManager.GetString("NoLabels", resourceCulture);
            }
        }
        
        internal static string NoRegistryPathError {
            get {
                return ResourceManager.GetString("NoRegistryPathError", resourceCulture);
            }
        }
        
        internal static string NullValueString {
            get {
                return ResourceManager.GetString("NullValueString", resourceCulture);
            }
        }
        
        internal static string ObtainKeyBtn {
            get {
                return ResourceManager.GetString("ObtainKeyBtn", resourceCulture);
            }
        }
        
        internal static string OnMandatoryFieldWasNotFound {
            get {
                return ResourceManager.GetString("OnMandatoryFieldWasNotFound", resourceCulture);
            }
        }
        
        internal static string OpenBtn {
            get {
                return ResourceManager.GetString("OpenBtn", resourceCulture);
            }
        }
        
        internal static string OperationWasCanceled {
            get {
                return ResourceManager.GetString("OperationWasCanceled", resourceCulture);
            }
        }
        
        internal static string OverridsFileNotFound {
            get {
                return ResourceManager.GetString("OverridsFileNotFound", resourceCulture);
            }
        }
        
        internal static string ParameterNotFound {
            get {
                return ResourceManager.GetString("ParameterNotFound", resourceCulture);
            }
        }
        
        internal static string PasswordLabel {
            get {
                return ResourceManager.GetString("PasswordLabel", resourceCulture);
            }
        }
        
        internal static string PeriodicDiscCheckError {
            get {
                return ResourceManager.GetString("PeriodicDiscCheckError", resourceCulture);
            }
        }
        
        internal static string PeriodicDiscNagScreenCaption {
            get {
                return ResourceManager.GetString("PeriodicDiscNagScreenCaption", resourceCulture);
            }
        }
        
        internal static string PrepareFolderError {
            get {
                return ResourceManager.GetString("PrepareFolderError", resourceCulture);
            }
        }
        
        internal static string PrepareImageCompleteMsg {
            get {
                return ResourceManager.GetString("PrepareImageCompleteMsg", resourceCulture);
            }
        }
        
        internal static string PreviousVersionFrameworkMsg {
            get {
                return ResourceManager.GetString("PreviousVersionFrameworkMsg", resourceCulture);
            }
        }
        
        internal static string ProcessNotifierFormat {
            get {
                return ResourceManager.GetString("ProcessNotifierFormat", resourceCulture);
            }
        }
        
        internal static string ProjectInformationPageCaption {
            get {
                return ResourceManager.GetString("ProjectInformationPageCaption", resourceCulture);
            }
        }
        
        internal static string ProtectComplete {
            get {
                return ResourceManager.GetString("ProtectComplete", resourceCulture);
            }
        }
        
        internal static string ProtectFilesFloatPageCaption {
            get {
                return ResourceManager.GetString("ProtectFilesFloatPageCaption", resourceCulture);
            }
        }
        
        internal static string ProtectFilesPageCaption {
            get {
                return ResourceManager.GetString("ProtectFilesPageCaption", resourceCulture);
            }
        }
        
        internal static string ProtectFilesProcessFormat {
            get {
                return ResourceManager.GetString("ProtectFilesProcessFormat", resourceCulture);
            }
        }
        
        internal static string ProtectionLibaryNameError {
            get {
                return ResourceManager.GetString("ProtectionLibaryNameError", resourceCulture);
            }
        }
        
        internal static string ProtectionPageCaption {
            get {
                return ResourceManager.GetString("ProtectionPageCaption", resourceCulture);
            }
        }
        
        internal static string PSUpdatePageCaption {
            get {
                return ResourceManager.GetString("PSUpdatePageCaption", resourceCulture);
            }
        }
        
        internal static string PSUpdatePageError {
            get {
                return ResourceManager.GetString("PSUpdatePageError", resourceCulture);
            }
        }
        
        internal static string RestartText {
            get {
                return ResourceManager.GetString("RestartText", resourceCulture);
            }
        }
        
        internal static string RestartTitle {
            get {
                return ResourceManager.GetString("RestartTitle", resourceCulture);
            }
        }
        
        internal static string SelectDiscDrive {
            get {
                return ResourceManager.GetString("SelectDiscDrive", resourceCulture);
            }
        }
        
        internal static string SelectFilesFoldersDialogErrorMessage {
            get {
                return ResourceManager.GetString("SelectFilesFoldersDialogErrorMessage", resourceCulture);
            }
        }
        
        internal static string SelectFilesFoldersDialogId {
            get {
                return ResourceManager.GetString("SelectFilesFoldersDialogId", resourceCulture);
            }
        }
        
        internal static string SelectWorkspaceMsgText {
            get {
                return ResourceManager.GetString("SelectWorkspaceMsgText", resourceCulture);
            }
        }
        
        internal static string SelectWorkspaceMsgTitle {
            get {
                return ResourceManager.GetString("SelectWorkspaceMsgTitle", resourceCulture);
            }
        }
        
        internal static string ServerIsBusyLabel {
            get {
                return ResourceManager.GetString("ServerIsBusyLabel", resourceCulture);
            }
        }
        
        internal static string ServerLabel {
            get {
                return ResourceManager.GetString("ServerLabel", resourceCulture);
            }
        }
        
        internal static string ServiceErrorCaption {
            get {
                return ResourceManager.GetString("ServiceErrorCaption", resourceCulture);
            }
        }
        
        internal static string ServiceTemporarilyUnavailable {
            get {
                return ResourceManager.GetString("ServiceTemporarilyUnavailable", resourceCulture);
            }
        }
        
        internal static string SessionLogCaption {
            get {
                return ResourceManager.GetString("SessionLogCaption", resourceCulture);
            }
        }
        
        internal static string SetAccountProcessFormat {
            get {
                return ResourceManager.GetString("SetAccountProcessFormat", resourceCulture);
            }
        }
        
        internal static string SetFeaturesProcessFormat {
            get {
                return ResourceManager.GetString("SetFeaturesProcessFormat", resourceCulture);
            }
        }
        
        internal static string SetTemplateProcessFormat {
            get {
                return ResourceManager.GetString("SetTemplateProcessFormat", resourceCulture);
            }
        }
        
        internal static string SettingsPageCaption {
            get {
                return ResourceManager.GetString("SettingsPageCaption", resourceCulture);
            }
        }
        
        internal static string SFRemoverFloatPageCaption {
            get {
                return ResourceManager.GetString("SFRemoverFloatPageCaption", resourceCulture);
            }
        }
        
        internal static string SFRemoverPageCaption {
            get {
                return ResourceManager.GetString("SFRemoverPageCaption", resourceCulture);
            }
        }
        
        internal static string SNManagementPageCaption {
            get {
                return ResourceManager.GetString("SNManagementPageCaption", resourceCulture);
            }
        }
        
        internal static string SourceFileError {
            get {
                return ResourceManager.GetString("SourceFileError", resourceCulture);
            }
        }
        
        internal static string SourceFileNotExistError {
            get {
                return ResourceManager.GetString("SourceFileNotExistError", resourceCulture);
            }
        }
        
        internal static string TargetFileError {
            get {
                return ResourceManager.GetString("TargetFileError", resourceCulture);
            }
        }
        
        internal static string TemplateNameCaption {
            get {
                return ResourceManager.GetString("TemplateNameCaption", resourceCulture);
            }
        }
        
        internal static string TemplatesSetSuccessfulText {
            get {
                return ResourceManager.GetString("TemplatesSetSuccessfulText", resourceCulture);
            }
        }
        
        internal static string TestSNLifetimeErrorText {
            get {
                return ResourceManager.GetString("TestSNLifetimeErrorText", resourceCulture);
            }
        }
        
        internal static string TestSNLifetimeErrorTitle {
            get {
                return ResourceManager.GetString("TestSNLifetimeErrorTitle", resourceCulture);
            }
        }
        
        internal static string TimeBetweenReactivationsCaption {
            get {
                return ResourceManager.GetString("TimeBetweenReactivationsCaption", resourceCulture);
            }
        }
        
        internal static string TooFewElementsInArray {
            get {
                return ResourceManager.GetString("TooFewElementsInArray", resourceCulture);
            }
        }
        
        internal static string ToolkitPageCaption {
            get {
                return ResourceManager.GetString("ToolkitPageCaption", resourceCulture);
            }
        }
        
        internal static string TooManyElementsInArray {
            get {
                return ResourceManager.GetString("TooManyElementsInArray", resourceCulture);
            }
        }
        
        internal static string TrialCheckError {
            get {
                return ResourceManager.GetString("TrialCheckError", resourceCulture);
            }
        }
        
        internal static string TrialNagScreenCaption {
            get {
                return ResourceManager.GetString("TrialNagScreenCaption", resourceCulture);
            }
        }
        
        internal static string TrueLabel {
            get {
                return ResourceManager.GetString("TrueLabel", resourceCulture);
            }
        }
        
        internal static string UnlimitedLabel {
            get {
                return ResourceManager.GetString("UnlimitedLabel", resourceCulture);
            }
        }
        
        internal static string UntitledCaption {
            get {
                return ResourceManager.GetString("UntitledCaption", resourceCulture);
            }
        }
        
        internal static string UpdateNotRequestLabel {
            get {
                return ResourceManager.GetString("UpdateNotRequestLabel", resourceCulture);
            }
        }
        
        internal static string UpdateServiceId {
            get {
                return ResourceManager.GetString("UpdateServiceId", resourceCulture);
            }
        }
        
        internal static string UpgradeNeedRestart {
            get {
                return ResourceManager.GetString("UpgradeNeedRestart", resourceCulture);
            }
        }
        
        internal static string UserDefinedFieldCaption {
            get {
                return ResourceManager.GetString("UserDefinedFieldCaption", resourceCulture);
            }
        }
        
        internal static string ValidateKeyCompleteMsg {
            get {
                return ResourceManager.GetString("ValidateKeyCompleteMsg", resourceCulture);
            }
        }
        
        internal static string ValidateKeyFloatPageCaption {
            get {
                return ResourceManager.GetString("ValidateKeyFloatPageCaption", resourceCulture);
            }
        }
        
        internal static string ValidateKeyPageCaption {
            get {
                return ResourceManager.GetString("ValidateKeyPageCaption", resourceCulture);
            }
        }
        
        internal static string ValidateKeyProcessFormat {
            get {
                return ResourceManager.GetString("ValidateKeyProcessFormat", resourceCulture);
            }
        }
        
        internal static string ValidateResultFalse {
            get {
                return ResourceManager.GetString("ValidateResultFalse", resourceCulture);
            }
        }
        
        internal static string ValidateResultTrue {
            get {
                return ResourceManager.GetString("ValidateResultTrue", resourceCulture);
            }
        }
        
        internal static string ValueIsIncorrect {
            get {
                return ResourceManager.GetString("ValueIsIncorrect", resourceCulture);
            }
        }
        
        internal static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        internal static string WarningExportsParse {
            get {
                return ResourceManager.GetString("WarningExportsParse", resourceCulture);
            }
        }
        
        internal static string WarningFunctionReset {
            get {
                return ResourceManager.GetString("WarningFunctionReset", resourceCulture);
            }
        }
        
        internal static string WarningImageEnlarged {
            get {
                return ResourceManager.GetString("WarningImageEnlarged", resourceCulture);
            }
        }
        
        internal static string WarningLabel {
            get {
                return ResourceManager.GetString("WarningLabel", resourceCulture);
            }
        }
        
        internal static string WrongActionOnLicenseExpirationDuringExecution {
            get {
                return ResourceManager.GetString("WrongActionOnLicenseExpirationDuringExecution", resourceCulture);
            }
        }
        
        internal static string WrongAssemblCaption {
            get {
                return ResourceManager.GetString("WrongAssemblCaption", resourceCulture);
            }
        }
        
        internal static string WrongAssemblyMsg {
            get {
                return ResourceManager.GetString("WrongAssemblyMsg", resourceCulture);
            }
        }
        
        internal static string WrongBuilderVersionCaption {
            get {
                return ResourceManager.GetString("WrongBuilderVersionCaption", resourceCulture);
            }
        }
        
        internal static string WrongEMailAdress {
            get {
                return ResourceManager.GetString("WrongEMailAdress", resourceCulture);
            }
        }
        
        internal static string WrongFieldFormat {
            get {
                return ResourceManager.GetString("WrongFieldFormat", resourceCulture);
            }
        }
        
        internal static string WrongFileSystem {
            get {
                return ResourceManager.GetString("WrongFileSystem", resourceCulture);
            }
        }
        
        internal static string WrongFormatDiscLabel {
            get {
                return ResourceManager.GetString("WrongFormatDiscLabel", resourceCulture);
            }
        }
        
        internal static string WrongFromContainerOnlyMask {
            get {
                return ResourceManager.GetString("WrongFromContainerOnlyMask", resourceCulture);
            }
        }
        
        internal static string WrongImageMsg {
            get {
                return ResourceManager.GetString("WrongImageMsg", resourceCulture);
            }
        }
        
        internal static string WrongPDBFile {
            get {
                return ResourceManager.GetString("WrongPDBFile", resourceCulture);
            }
        }
        
        internal static string WrongPhone {
            get {
                return ResourceManager.GetString("WrongPhone", resourceCulture);
            }
        }
        
        internal static string WrongPlatforFile {
            get {
                return ResourceManager.GetString("WrongPlatforFile", resourceCulture);
            }
        }
        
        internal static string WrongSchemaCaption {
            get {
                return ResourceManager.GetString("WrongSchemaCaption", resourceCulture);
            }
        }
    }
}
