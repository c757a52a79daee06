namespace PELTELOR.ElreVia.CSourceCodeObject.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PELTELOR.ElreVia.CSourceCodeObject.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string CCompiledCmpConfigControlFactory_Descr {
            get {
                return ResourceManager.GetString("CCompiledCmpConfigControlFactory_Descr", resourceCulture);
            }
        }
        
        internal static string CCompiledCmpConfigControlFactory_Name {
            get {
                return ResourceManager.GetString("CCompiledCmpConfigControlFactory_Name", resourceCulture);
            }
        }
        
        internal static string CComponentBuiltWithoutErrors {
            get {
                return ResourceManager.GetString("CComponentBuiltWithoutErrors", resourceCulture);
            }
        }
        
        internal static string CComponentDidNotCompileSuccessfully {
            get {
                return ResourceManager.GetString("CComponentDidNotCompileSuccessfully", resourceCulture);
            }
        }
        
        internal static string CIntegrationCommandCategory_Descr {
            get {
                return ResourceManager.GetString("CIntegrationCommandCategory_Descr", resourceCulture);
            }
        }
        
        internal static string CIntegrationCommandCategory_Name {
            get {
                return ResourceManager.GetString("CIntegrationCommandCategory_Name", resourceCulture);
            }
        }
        
        internal static string Cmd_UpdateSource_Descr {
            get {
                return ResourceManager.GetString("Cmd_UpdateSource_Descr", resourceCulture);
            }
        }
        
        internal static string Cmd_UpdateSource_Name {
            get {
                return ResourceManager.GetString("Cmd_UpdateSource_Name", resourceCulture);
            }
        }
        
        internal static string ComponentIsUpToDate {
            get {
                return ResourceManager.GetString("ComponentIsUpToDate", resourceCulture);
            }
        }
        
        internal static string ComponentObjectDescription {
            get {
                return ResourceManager.GetString("ComponentObjectDescription", resourceCulture);
            }
        }
        
        internal static string ComponentObjectName {
            get {
                return ResourceManager.GetString("ComponentObjectName", resourceCulture);
            }
        }
        
        internal static string CompoundActCreateCSourceCmp {
            get {
                return ResourceManager.GetString("CompoundActCreateCSourceCmp", resourceCulture);
            }
        }
        
        internal static string CompoundActIECItf {
            get {
                return ResourceManager.GetString("CompoundActIECItf", resourceCulture);
            }
        }
        
        internal static string CompoundActSourceUpdate {
            get {
                return ResourceManager.GetString("CompoundActSourceUpdate", resourceCulture);
            }
        }
        
        internal static string CreatingIECInterface {
            get {
                return ResourceManager.GetString("CreatingIECInterface", resourceCulture);
            }
        }
        
        internal static string CSourceCmpConfigControlFactory_Descr {
            get {
                return ResourceManager.GetString("CSourceCmpConfigControlFactory_Descr", resourceCulture);
            }
        }
        
        internal static string CSourceCmpConfigControlFactory_Name {
            get {
                return ResourceManager.GetString("CSourceCmpConfigControlFactory_Name", resourceCulture);
            }
        }
        
        internal static string DefinesModel_Name {
            get {
                return ResourceManager.GetString("DefinesModel_Name", resourceCulture);
            }
        }
        
        internal static string DefinesModel_Value {
            get {
                return ResourceManager.GetString("DefinesModel_Value", resourceCulture);
            }
        }
        
        internal static string Dev_output {
            get {
                return ResourceManager.GetString("Dev_output", resourceCulture);
            }
        }
        
        internal static string DeviceMapping {
            get {
                return ResourceManager.GetString("DeviceMapping", resourceCulture);
            }
        }
        
        internal static string EnvUpdateModel_ColAction {
            get {
                return ResourceManager.GetString("EnvUpdateModel_ColAction", resourceCulture);
            }
        }
        
        internal static string EnvUpdateModel_ColItf {
            get {
                return ResourceManager.GetString("EnvUpdateModel_ColItf", resourceCulture);
            }
        }
        
        internal static string EnvUpdateModel_ColProject {
            get {
                return ResourceManager.GetString("EnvUpdateModel_ColProject", resourceCulture);
            }
        }
        
        internal static string Err_AddingLibObjectFile {
            get {
                return ResourceManager.GetString("Err_AddingLibObjectFile", resourceCulture);
            }
        }
        
        internal static string Err_AppNotCompiling {
            get {
                return ResourceManager.GetString("Err_AppNotCompiling", resourceCulture);
            }
        }
        
        internal static string Err_FileDoesNotExist {
            get {
                return ResourceManager.GetString("Err_FileDoesNotExist", resourceCulture);
            }
        }
        
        internal static string Err_LibsContainSameFilename {
            get {
                return ResourceManager.GetString("Err_LibsContainSameFilename", resourceCulture);
            }
        }
        
        internal static string Error_OpenIDEFailedAppErrors {
            get {
                return ResourceManager.GetString("Error_OpenIDEFailedAppErrors", resourceCulture);
            }
        }
        
        internal static string Error_ParsingCHeader {
            get {
                return ResourceManager.GetString("Error_ParsingCHeader", resourceCulture);
            }
        }
        
        internal static string Error_RtsCmpNotFound {
            get {
                return ResourceManager.GetString("Error_RtsCmpNotFound", resourceCulture);
            }
        }
        
        internal static string ExportCFunctions {
            get {
                return ResourceManager.GetString("ExportCFunctions", resourceCulture);
            }
        }
        
        internal static string ExportCFunctionsDescr {
            get {
                return ResourceManager.GetString("ExportCFunctionsDescr", resourceCulture);
            }
        }
        
        internal static string ExportIecFunctions {
            get {
                return ResourceManager.GetString("ExportIecFunctions", resourceCulture);
            }
        }
        
        internal static string ExportIecFunctionsDescr {
            get {
                return ResourceManager.GetString("ExportIecFunctionsDescr", resourceCulture);
            }
        }
        
        internal static string ExportProject {
            get {
                return ResourceManager.GetString("ExportProject", resourceCulture);
            }
        }
        
        internal static string ExportProjectDescr {
            get {
                return ResourceManager.GetString("ExportProjectDescr", resourceCulture);
            }
        }
        
        internal static string Filter_CFile {
            get {
                return ResourceManager.GetString("Filter_CFile", resourceCulture);
            }
        }
        
        internal static string Filter_ObjectFile {
            get {
                return ResourceManager.GetString("Filter_ObjectFile", resourceCulture);
            }
        }
        
        internal static string FolderNameExtensions {
            get {
                return ResourceManager.GetString("FolderNameExtensions", resourceCulture);
            }
        }
        
        internal static string FolderNameInterface {
            get {
                return ResourceManager.GetString("FolderNameInterface", resourceCulture);
            }
        }
        
        internal static string FolderNameSources {
            get {
                return ResourceManager.GetString("FolderNameSources", resourceCulture);
            }
        }
        
        internal static string FunctionImportModel_ColFunction {
            get {
                return ResourceManager.GetString("FunctionImportModel_ColFunction", resourceCulture);
            }
        }
        
        internal static string FunctionImportModel_ColImport {
            get {
                return ResourceManager.GetString("FunctionImportModel_ColImport", resourceCulture);
            }
        }
        
        internal static string IncludePathBrowseDialogDescription {
            get {
                return ResourceManager.GetString("IncludePathBrowseDialogDescription", resourceCulture);
            }
        }
        
        internal static string IncludePathModel_Path {
            get {
                return ResourceManager.GetString("IncludePathModel_Path", resourceCulture);
            }
        }
        
        internal static string Inf_IDENotSupported {
            get {
                return ResourceManager.GetString("Inf_IDENotSupported", resourceCulture);
            }
        }
        
        internal static string Info_AlreadyOpenInIDE {
            get {
                return ResourceManager.GetString("Info_AlreadyOpenInIDE", resourceCulture);
            }
        }
        
        internal static string Info_NoFunctionsFoundForImport {
            get {
                return ResourceManager.GetString("Info_NoFunctionsFoundForImport", resourceCulture);
            }
        }
        
        internal static string Info_ProjectNotMonitored {
            get {
                return ResourceManager.GetString("Info_ProjectNotMonitored", resourceCulture);
            }
        }
        
        internal static string LibraryComponentObjectDescription {
            get {
                return ResourceManager.GetString("LibraryComponentObjectDescription", resourceCulture);
            }
        }
        
        internal static string LibraryComponentObjectName {
            get {
                return ResourceManager.GetString("LibraryComponentObjectName", resourceCulture);
            }
        }
        
        internal static string LibraryModel_Libname {
            get {
                return ResourceManager.GetString("LibraryModel_Libname", resourceCulture);
            }
        }
        
        internal static string LicenseMetricDescription {
            get {
                return ResourceManager.GetString("LicenseMetricDescription", resourceCulture);
            }
        }
        
        internal static string LicenseMetricTooltip {
            get {
                return ResourceManager.GetString("LicenseMetricTooltip", resourceCulture);
            }
        }
        
        internal static string LicenseMetricUnit {
            get {
                return ResourceManager.GetString("LicenseMetricUnit", resourceCulture);
            }
        }
        
        internal static string Msg_ComponentSourceFolderNotFound {
            get {
                return ResourceManager.GetString("Msg_ComponentSourceFolderNotFound", resourceCulture);
            }
        }
        
        internal static string Msg_ComponentUpToDate {
            get {
                return ResourceManager.GetString("Msg_ComponentUpToDate", resourceCulture);
            }
        }
        
        internal static string ObjectToDeviceMappingModel_ComponentName {
            get {
                return ResourceManager.GetString("ObjectToDeviceMappingModel_ComponentName", resourceCulture);
            }
        }
        
        internal static string ObjectToDeviceMappingModel_DevName {
            get {
                return ResourceManager.GetString("ObjectToDeviceMappingModel_DevName", resourceCulture);
            }
        }
        
        internal static string ObjectToDeviceMappingModel_DevVersion {
            get {
                return ResourceManager.GetString("ObjectToDeviceMappingModel_DevVersion", resourceCulture);
            }
        }
        
        internal static string ObjectToDeviceMappingModel_Filename {
            get {
                return ResourceManager.GetString("ObjectToDeviceMappingModel_Filename", resourceCulture);
            }
        }
        
        internal static string ObjectToDeviceMappingModel_FileSize {
            get {
                return ResourceManager.GetString("ObjectToDeviceMappingModel_FileSize", resourceCulture);
            }
        }
        
        internal static string OpenInIDE {
            get {
                return ResourceManager.GetString("OpenInIDE", resourceCulture);
            }
        }
        
        internal static string OpenInIDEDescr {
            get {
                return ResourceManager.GetString("OpenInIDEDescr", resourceCulture);
            }
        }
        
        internal static string Print_Defines {
            get {
                return ResourceManager.GetString("Print_Defines", resourceCulture);
            }
        }
        
        internal static string Print_IncludePaths {
            get {
                return ResourceManager.GetString("Print_IncludePaths", resourceCulture);
            }
        }
        
        internal static string Print_Libraries {
            get {
                return ResourceManager.GetString("Print_Libraries", resourceCulture);
            }
        }
        
        internal static string Print_LibraryPaths {
            get {
                return ResourceManager.GetString("Print_LibraryPaths", resourceCulture);
            }
        }
        
        internal static string Print_RTSComponents {
            get {
                return ResourceManager.GetString("Print_RTSComponents", resourceCulture);
            }
        }
        
        internal static string ProgressBuildingCSourceModule {
            get {
                return ResourceManager.GetString("ProgressBuildingCSourceModule", resourceCulture);
            }
        }
        
        internal static string ProjectBrowseDialogDescription {
            get {
                return ResourceManager.GetString("ProjectBrowseDialogDescription", resourceCulture);
            }
        }
        
        internal static string RTSCmpFunctionModel_Function {
            get {
                return ResourceManager.GetString("RTSCmpFunctionModel_Function", resourceCulture);
            }
        }
        
        internal static string RTSComponentModel_Name {
            get {
                return ResourceManager.GetString("RTSComponentModel_Name", resourceCulture);
            }
        }
        
        internal static string SourceCodeEditorDescription {
            get {
                return ResourceManager.GetString("SourceCodeEditorDescription", resourceCulture);
            }
        }
        
        internal static string SourceCodeEditorName {
            get {
                return ResourceManager.GetString("SourceCodeEditorName", resourceCulture);
            }
        }
        
        internal static string SourceCodeObjectDescription {
            get {
                return ResourceManager.GetString("SourceCodeObjectDescription", resourceCulture);
            }
        }
        
        internal static string SourceCodeObjectName {
            get {
                return ResourceManager.GetString("SourceCodeObjectName", resourceCulture);
            }
        }
        
        internal static string SourceUpdateModel_ColChange {
            get {
                return ResourceManager.GetString("SourceUpdateModel_ColChange", resourceCulture);
            }
        }
        
        internal static string SourceUpdateModel_ColFile {
            get {
                return ResourceManager.GetString("SourceUpdateModel_ColFile", resourceCulture);
            }
        }
        
        internal static string StartingBuild {
            get {
                return ResourceManager.GetString("StartingBuild", resourceCulture);
            }
        }
        
        internal static string UnknownDev {
            get {
                return ResourceManager.GetString("UnknownDev", resourceCulture);
            }
        }
        
        internal static string VersionSelection_ProviderName {
            get {
                return ResourceManager.GetString("VersionSelection_ProviderName", resourceCulture);
            }
        }
        
        internal static string VersionSelectionControl_Description {
            get {
                return ResourceManager.GetString("VersionSelectionControl_Description", resourceCulture);
            }
        }
        
        internal static string Wrn_CheckComponentName {
            get {
                return ResourceManager.GetString("Wrn_CheckComponentName", resourceCulture);
            }
        }
    }
}
