namespace PELTELOR.ElreVia.CSourceCodeObject.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PELTELOR.ElreVia.CSourceCodeObject.Resources.Resources", typeof(Resources).Assembly);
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
        
        internal static global::System.Drawing.Icon CComponent {
            get {
                object obj = ResourceManager.GetObject("CComponent", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static string CmpInit_c {
            get {
                return ResourceManager.GetString("CmpInit_c", resourceCulture);
            }
        }
        
        internal static string CmpInitDep_m4 {
            get {
                return ResourceManager.GetString("CmpInitDep_m4", resourceCulture);
            }
        }
        
        internal static global::System.Drawing.Icon CSourceCode {
            get {
                object obj = ResourceManager.GetObject("CSourceCode", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
        
        internal static global::System.Drawing.Icon DeviceIconSmall {
            get {
                object obj = ResourceManager.GetObject("DeviceIconSmall", resourceCulture);
                return ((global::System.Drawing.Icon)(obj));
            }
        }
    }
}
