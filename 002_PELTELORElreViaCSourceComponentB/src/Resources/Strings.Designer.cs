namespace PELTELOR.ElreVia.CSourceComponentBuilder.Resources {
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PELTELOR.ElreVia.CSourceComponentBuilder.Resources.Strings", typeof(Strings).Assembly);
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
        
        internal static string Err_BuildFailed {
            get {
                return ResourceManager.GetString("Err_BuildFailed", resourceCulture);
            }
        }
        
        internal static string Err_IDENotConfigured {
            get {
                return ResourceManager.GetString("Err_IDENotConfigured", resourceCulture);
            }
        }
        
        internal static string SearchingDirectory_Text {
            get {
                return ResourceManager.GetString("SearchingDirectory_Text", resourceCulture);
            }
        }
        
        internal static string SettingsControlFactory_Descr {
            get {
                return ResourceManager.GetString("SettingsControlFactory_Descr", resourceCulture);
            }
        }
        
        internal static string SettingsControlFactory_Name {
            get {
                return ResourceManager.GetString("SettingsControlFactory_Name", resourceCulture);
            }
        }
        
        internal static string VSBrowseDialogDescription {
            get {
                return ResourceManager.GetString("VSBrowseDialogDescription", resourceCulture);
            }
        }
    }
}
