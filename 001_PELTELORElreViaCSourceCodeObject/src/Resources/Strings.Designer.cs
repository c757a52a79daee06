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
        
        internal static string Err_AddingLibObjectFile {
            get {
                return ResourceManager.GetString("Err_AddingLibObjectFile", resourceCulture);
            }
        }
        
        internal static string Err_FileDoesNotExist {
            get {
                return ResourceManager.GetString("Err_FileDoesNotExist", resourceCulture);
            }
        }
        
        internal static string Filter_ObjectFile {
            get {
                return ResourceManager.GetString("Filter_ObjectFile", resourceCulture);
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
        
        internal static string SourceUpdateModel_ColFile {
            get {
                return ResourceManager.GetString("SourceUpdateModel_ColFile", resourceCulture);
            }
        }
        
        internal static string Wrn_CheckComponentName {
            get {
                return ResourceManager.GetString("Wrn_CheckComponentName", resourceCulture);
            }
        }
    }
}
