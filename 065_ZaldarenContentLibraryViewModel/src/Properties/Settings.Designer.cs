namespace Zaldaren.ContentLibrary.ViewModel.Properties
{
    using System.CodeDom.Compiler;
    using System.Configuration;
    using System.Diagnostics;
    using System.Drawing;
    using System.Reflection;
    using System.Runtime.CompilerServices;

    // NOTE: Not compatible with obfuscation
    [CompilerGenerated]
    [GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "14.0.0.0")]
    [Obfuscation(ApplyToMembers = true, Exclude = true, Feature = "renaming")]
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings());

        public static Settings Default
        {
            get
            {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0, 0, 0, 0")]
        public Rectangle Bounds {
            get {
                return ((global::System.Drawing.Rectangle)(this["Bounds"]));
            }
            set {
                this["Bounds"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.39")]
        public float CharactersPageZoomLevel {
            get {
                return ((float)(this["CharactersPageZoomLevel"]));
            }
            set {
                this["CharactersPageZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.36")]
        public float IllustratedExpressionsPageZoomLevel {
            get {
                return ((float)(this["IllustratedExpressionsPageZoomLevel"]));
            }
            set {
                this["IllustratedExpressionsPageZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.34")]
        public float IllustratedPosesPageZoomLevel {
            get {
                return ((float)(this["IllustratedPosesPageZoomLevel"]));
            }
            set {
                this["IllustratedPosesPageZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.52")]
        public float PhotographicPosesPageZoomLevel {
            get {
                return ((float)(this["PhotographicPosesPageZoomLevel"]));
            }
            set {
                this["PhotographicPosesPageZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.32")]
        public float SlidesZoomLevel {
            get {
                return ((float)(this["SlidesZoomLevel"]));
            }
            set {
                this["SlidesZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.52")]
        public float StockMediaZoomLevel {
            get {
                return ((float)(this["StockMediaZoomLevel"]));
            }
            set {
                this["StockMediaZoomLevel"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0.32")]
        public float TeamSlidesZoomLevel {
            get {
                return ((float)(this["TeamSlidesZoomLevel"]));
            }
            set {
                this["TeamSlidesZoomLevel"] = value;
            }
        }
    }
}
