namespace ElbeLia.AssetLibrary.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ElbeLia.AssetLibrary.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddCaptionCommandText {
            get {
                return ResourceManager.GetString("AddCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string DeleteCaptionCommandText {
            get {
                return ResourceManager.GetString("DeleteCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string ElapsedTimeFormat {
            get {
                return ResourceManager.GetString("ElapsedTimeFormat", resourceCulture);
            }
        }
        
        internal static string EditCaptionCommandText {
            get {
                return ResourceManager.GetString("EditCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string ExportCaptionCommandText {
            get {
                return ResourceManager.GetString("ExportCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string ImportCaptionCommandText {
            get {
                return ResourceManager.GetString("ImportCaptionCommandText", resourceCulture);
            }
        }
        
        internal static string CurrentSceneScopeItemText {
            get {
                return ResourceManager.GetString("CurrentSceneScopeItemText", resourceCulture);
            }
        }
        
        internal static string CurrentSlideScopeItemText {
            get {
                return ResourceManager.GetString("CurrentSlideScopeItemText", resourceCulture);
            }
        }
        
        internal static string ChangeCharacter {
            get {
                return ResourceManager.GetString("ChangeCharacter", resourceCulture);
            }
        }
        
        internal static string CharacterTypeIllustrated {
            get {
                return ResourceManager.GetString("CharacterTypeIllustrated", resourceCulture);
            }
        }
        
        internal static string CharacterTypeModern {
            get {
                return ResourceManager.GetString("CharacterTypeModern", resourceCulture);
            }
        }
        
        internal static string CharacterTypePhotographic {
            get {
                return ResourceManager.GetString("CharacterTypePhotographic", resourceCulture);
            }
        }
        
        internal static string ExportSelectedItemTitle {
            get {
                return ResourceManager.GetString("ExportSelectedItemTitle", resourceCulture);
            }
        }
    }
}
