namespace Zaldaren.ThreeSixty.Facade.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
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
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zaldaren.ThreeSixty.Facade.Properties.Resources", typeof(Resources).Assembly);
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
        
        internal static string LandaraCorruptCommandLineMessageFormat {
            get {
                return ResourceManager.GetString("LandaraCorruptCommandLineMessageFormat", resourceCulture);
            }
        }
        
        internal static string LandaraCorruptDialogMessageFormat {
            get {
                return ResourceManager.GetString("LandaraCorruptDialogMessageFormat", resourceCulture);
            }
        }
        
        internal static string LandaraNotInstalledCommandLineMessageFormat {
            get {
                return ResourceManager.GetString("LandaraNotInstalledCommandLineMessageFormat", resourceCulture);
            }
        }
        
        internal static string LandaraNotInstalledDialogMessageFormat {
            get {
                return ResourceManager.GetString("LandaraNotInstalledDialogMessageFormat", resourceCulture);
            }
        }
        
        internal static string LandaraOutOfDateCommandLineMessageFormat {
            get {
                return ResourceManager.GetString("LandaraOutOfDateCommandLineMessageFormat", resourceCulture);
            }
        }
        
        internal static string LandaraOutOfDateDialogMessageFormat {
            get {
                return ResourceManager.GetString("LandaraOutOfDateDialogMessageFormat", resourceCulture);
            }
        }
        
        internal static string LandaraRebootRequiredMessageFormat {
            get {
                return ResourceManager.GetString("LandaraRebootRequiredMessageFormat", resourceCulture);
            }
        }
        
        internal static string LandaraUnavailable {
            get {
                return ResourceManager.GetString("LandaraUnavailable", resourceCulture);
            }
        }
        
        internal static string SigningIntoLandaraDotDotDot {
            get {
                return ResourceManager.GetString("SigningIntoLandaraDotDotDot", resourceCulture);
            }
        }
    }
}
