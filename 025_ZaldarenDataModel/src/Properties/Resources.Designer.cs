namespace Zaldaren.DataModel.Properties {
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
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zaldaren.DataModel.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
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
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 1 dark.
        /// </summary>
        internal static string Accent1Dark {
            get {
                return ResourceManager.GetString("Accent1Dark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 1 light.
        /// </summary>
        internal static string Accent1Light {
            get {
                return ResourceManager.GetString("Accent1Light", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 2 dark.
        /// </summary>
        internal static string Accent2Dark {
            get {
                return ResourceManager.GetString("Accent2Dark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 2 light.
        /// </summary>
        internal static string Accent2Light {
            get {
                return ResourceManager.GetString("Accent2Light", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 3 dark.
        /// </summary>
        internal static string Accent3Dark {
            get {
                return ResourceManager.GetString("Accent3Dark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 3 light.
        /// </summary>
        internal static string Accent3Light {
            get {
                return ResourceManager.GetString("Accent3Light", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 4 dark.
        /// </summary>
        internal static string Accent4Dark {
            get {
                return ResourceManager.GetString("Accent4Dark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 4 light.
        /// </summary>
        internal static string Accent4Light {
            get {
                return ResourceManager.GetString("Accent4Light", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 5 dark.
        /// </summary>
        internal static string Accent5Dark {
            get {
                return ResourceManager.GetString("Accent5Dark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 5 light.
        /// </summary>
        internal static string Accent5Light {
            get {
                return ResourceManager.GetString("Accent5Light", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 6 dark.
        /// </summary>
        internal static string Accent6Dark {
            get {
                return ResourceManager.GetString("Accent6Dark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent 6 light.
        /// </summary>
        internal static string Accent6Light {
            get {
                return ResourceManager.GetString("Accent6Light", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accent {0}.
        /// </summary>
        internal static string AccentX {
            get {
                return ResourceManager.GetString("AccentX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are colon.
        /// </summary>
        internal static string AreColon {
            get {
                return ResourceManager.GetString("AreColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are lower case.
        /// </summary>
        internal static string AreLowerCase {
            get {
                return ResourceManager.GetString("AreLowerCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are not colon.
        /// </summary>
        internal static string AreNotColon {
            get {
                return ResourceManager.GetString("AreNotColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are not lower case.
        /// </summary>
        internal static string AreNotLowerCase {
            get {
                return ResourceManager.GetString("AreNotLowerCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size default.
        /// </summary>
        internal static string ArrowSizeDefault {
            get {
                return ResourceManager.GetString("ArrowSizeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size size 1.
        /// </summary>
        internal static string ArrowSizeSize1 {
            get {
                return ResourceManager.GetString("ArrowSizeSize1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size size 2.
        /// </summary>
        internal static string ArrowSizeSize2 {
            get {
                return ResourceManager.GetString("ArrowSizeSize2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size size 3.
        /// </summary>
        internal static string ArrowSizeSize3 {
            get {
                return ResourceManager.GetString("ArrowSizeSize3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size size 4.
        /// </summary>
        internal static string ArrowSizeSize4 {
            get {
                return ResourceManager.GetString("ArrowSizeSize4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size size 5.
        /// </summary>
        internal static string ArrowSizeSize5 {
            get {
                return ResourceManager.GetString("ArrowSizeSize5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size size 6.
        /// </summary>
        internal static string ArrowSizeSize6 {
            get {
                return ResourceManager.GetString("ArrowSizeSize6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size size 7.
        /// </summary>
        internal static string ArrowSizeSize7 {
            get {
                return ResourceManager.GetString("ArrowSizeSize7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size size 8.
        /// </summary>
        internal static string ArrowSizeSize8 {
            get {
                return ResourceManager.GetString("ArrowSizeSize8", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow size size 9.
        /// </summary>
        internal static string ArrowSizeSize9 {
            get {
                return ResourceManager.GetString("ArrowSizeSize9", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow type arrow.
        /// </summary>
        internal static string ArrowTypeArrow {
            get {
                return ResourceManager.GetString("ArrowTypeArrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow type default.
        /// </summary>
        internal static string ArrowTypeDefault {
            get {
                return ResourceManager.GetString("ArrowTypeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow type diamond arrow.
        /// </summary>
        internal static string ArrowTypeDiamondArrow {
            get {
                return ResourceManager.GetString("ArrowTypeDiamondArrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow type none.
        /// </summary>
        internal static string ArrowTypeNone {
            get {
                return ResourceManager.GetString("ArrowTypeNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow type open arrow.
        /// </summary>
        internal static string ArrowTypeOpenArrow {
            get {
                return ResourceManager.GetString("ArrowTypeOpenArrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow type oval arrow.
        /// </summary>
        internal static string ArrowTypeOvalArrow {
            get {
                return ResourceManager.GetString("ArrowTypeOvalArrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Arrow type stealth arrow.
        /// </summary>
        internal static string ArrowTypeStealthArrow {
            get {
                return ResourceManager.GetString("ArrowTypeStealthArrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background dark.
        /// </summary>
        internal static string BackgroundDark {
            get {
                return ResourceManager.GetString("BackgroundDark", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Background light.
        /// </summary>
        internal static string BackgroundLight {
            get {
                return ResourceManager.GetString("BackgroundLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Below.
        /// </summary>
        internal static string Below {
            get {
                return ResourceManager.GetString("Below", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Black and white.
        /// </summary>
        internal static string BlackAndWhite {
            get {
                return ResourceManager.GetString("BlackAndWhite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode color burn.
        /// </summary>
        internal static string BlendModeColorBurn {
            get {
                return ResourceManager.GetString("BlendModeColorBurn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode color dodge.
        /// </summary>
        internal static string BlendModeColorDodge {
            get {
                return ResourceManager.GetString("BlendModeColorDodge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode darken.
        /// </summary>
        internal static string BlendModeDarken {
            get {
                return ResourceManager.GetString("BlendModeDarken", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode default.
        /// </summary>
        internal static string BlendModeDefault {
            get {
                return ResourceManager.GetString("BlendModeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode difference.
        /// </summary>
        internal static string BlendModeDifference {
            get {
                return ResourceManager.GetString("BlendModeDifference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode exclusion.
        /// </summary>
        internal static string BlendModeExclusion {
            get {
                return ResourceManager.GetString("BlendModeExclusion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode subtract.
        /// </summary>
        internal static string BlendModeSubtract {
            get {
                return ResourceManager.GetString("BlendModeSubtract", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode darker color.
        /// </summary>
        internal static string BlendModeDarkerColor {
            get {
                return ResourceManager.GetString("BlendModeDarkerColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode add.
        /// </summary>
        internal static string BlendModeAdd {
            get {
                return ResourceManager.GetString("BlendModeAdd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode lighter color.
        /// </summary>
        internal static string BlendModeLighterColor {
            get {
                return ResourceManager.GetString("BlendModeLighterColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode hard light.
        /// </summary>
        internal static string BlendModeHardLight {
            get {
                return ResourceManager.GetString("BlendModeHardLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode hard mix.
        /// </summary>
        internal static string BlendModeHardMix {
            get {
                return ResourceManager.GetString("BlendModeHardMix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode lighten.
        /// </summary>
        internal static string BlendModeLighten {
            get {
                return ResourceManager.GetString("BlendModeLighten", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode linear burn.
        /// </summary>
        internal static string BlendModeLinearBurn {
            get {
                return ResourceManager.GetString("BlendModeLinearBurn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode linear dodge.
        /// </summary>
        internal static string BlendModeLinearDodge {
            get {
                return ResourceManager.GetString("BlendModeLinearDodge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode linear light.
        /// </summary>
        internal static string BlendModeLinearLight {
            get {
                return ResourceManager.GetString("BlendModeLinearLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode multiply.
        /// </summary>
        internal static string BlendModeMultiply {
            get {
                return ResourceManager.GetString("BlendModeMultiply", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode normal.
        /// </summary>
        internal static string BlendModeNormal {
            get {
                return ResourceManager.GetString("BlendModeNormal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode overlay.
        /// </summary>
        internal static string BlendModeOverlay {
            get {
                return ResourceManager.GetString("BlendModeOverlay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode pin light.
        /// </summary>
        internal static string BlendModePinLight {
            get {
                return ResourceManager.GetString("BlendModePinLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode screen.
        /// </summary>
        internal static string BlendModeScreen {
            get {
                return ResourceManager.GetString("BlendModeScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode soft light.
        /// </summary>
        internal static string BlendModeSoftLight {
            get {
                return ResourceManager.GetString("BlendModeSoftLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blend mode vivid light.
        /// </summary>
        internal static string BlendModeVividLight {
            get {
                return ResourceManager.GetString("BlendModeVividLight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browser controls default.
        /// </summary>
        internal static string BrowserControlsDefault {
            get {
                return ResourceManager.GetString("BrowserControlsDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browser controls no controls.
        /// </summary>
        internal static string BrowserControlsNoControls {
            get {
                return ResourceManager.GetString("BrowserControlsNoControls", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browser window size custom.
        /// </summary>
        internal static string BrowserWindowSizeCustom {
            get {
                return ResourceManager.GetString("BrowserWindowSizeCustom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browser window size default.
        /// </summary>
        internal static string BrowserWindowSizeDefault {
            get {
                return ResourceManager.GetString("BrowserWindowSizeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browser window size full screen.
        /// </summary>
        internal static string BrowserWindowSizeFullScreen {
            get {
                return ResourceManager.GetString("BrowserWindowSizeFullScreen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browser window type current.
        /// </summary>
        internal static string BrowserWindowTypeCurrent {
            get {
                return ResourceManager.GetString("BrowserWindowTypeCurrent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Browser window type new.
        /// </summary>
        internal static string BrowserWindowTypeNew {
            get {
                return ResourceManager.GetString("BrowserWindowTypeNew", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cap type default.
        /// </summary>
        internal static string CapTypeDefault {
            get {
                return ResourceManager.GetString("CapTypeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cap type flat.
        /// </summary>
        internal static string CapTypeFlat {
            get {
                return ResourceManager.GetString("CapTypeFlat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cap type round.
        /// </summary>
        internal static string CapTypeRound {
            get {
                return ResourceManager.GetString("CapTypeRound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cap type square.
        /// </summary>
        internal static string CapTypeSquare {
            get {
                return ResourceManager.GetString("CapTypeSquare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color modes.
        /// </summary>
        internal static string ColorModes {
            get {
                return ResourceManager.GetString("ColorModes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Control {0}.
        /// </summary>
        internal static string ControlX {
            get {
                return ResourceManager.GetString("ControlX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Correct.
        /// </summary>
        internal static string Correct {
            get {
                return ResourceManager.GetString("Correct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom {0}.
        /// </summary>
        internal static string CustomX {
            get {
                return ResourceManager.GetString("CustomX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dark variations.
        /// </summary>
        internal static string DarkVariations {
            get {
                return ResourceManager.GetString("DarkVariations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dark {0}.
        /// </summary>
        internal static string DarkX {
            get {
                return ResourceManager.GetString("DarkX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Darker 10.
        /// </summary>
        internal static string Darker10 {
            get {
                return ResourceManager.GetString("Darker10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Darker 20.
        /// </summary>
        internal static string Darker20 {
            get {
                return ResourceManager.GetString("Darker20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Darker 30.
        /// </summary>
        internal static string Darker30 {
            get {
                return ResourceManager.GetString("Darker30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Darker 40.
        /// </summary>
        internal static string Darker40 {
            get {
                return ResourceManager.GetString("Darker40", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Followed hyperlink.
        /// </summary>
        internal static string FollowedHyperlink {
            get {
                return ResourceManager.GetString("FollowedHyperlink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full reflection 10 px offset.
        /// </summary>
        internal static string FullReflection10PxOffset {
            get {
                return ResourceManager.GetString("FullReflection10PxOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full reflection 5 px offset.
        /// </summary>
        internal static string FullReflection5PxOffset {
            get {
                return ResourceManager.GetString("FullReflection5PxOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Full reflection touching.
        /// </summary>
        internal static string FullReflectionTouching {
            get {
                return ResourceManager.GetString("FullReflectionTouching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 1 11px.
        /// </summary>
        internal static string GlowTypeAccent1_11px {
            get {
                return ResourceManager.GetString("GlowTypeAccent1_11px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 1 15px.
        /// </summary>
        internal static string GlowTypeAccent1_15px {
            get {
                return ResourceManager.GetString("GlowTypeAccent1_15px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 1 24px.
        /// </summary>
        internal static string GlowTypeAccent1_24px {
            get {
                return ResourceManager.GetString("GlowTypeAccent1_24px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 1 7px.
        /// </summary>
        internal static string GlowTypeAccent1_7px {
            get {
                return ResourceManager.GetString("GlowTypeAccent1_7px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 2 11px.
        /// </summary>
        internal static string GlowTypeAccent2_11px {
            get {
                return ResourceManager.GetString("GlowTypeAccent2_11px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 2 15px.
        /// </summary>
        internal static string GlowTypeAccent2_15px {
            get {
                return ResourceManager.GetString("GlowTypeAccent2_15px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 2 24px.
        /// </summary>
        internal static string GlowTypeAccent2_24px {
            get {
                return ResourceManager.GetString("GlowTypeAccent2_24px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 2 7px.
        /// </summary>
        internal static string GlowTypeAccent2_7px {
            get {
                return ResourceManager.GetString("GlowTypeAccent2_7px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 3 11px.
        /// </summary>
        internal static string GlowTypeAccent3_11px {
            get {
                return ResourceManager.GetString("GlowTypeAccent3_11px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 3 15px.
        /// </summary>
        internal static string GlowTypeAccent3_15px {
            get {
                return ResourceManager.GetString("GlowTypeAccent3_15px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 3 24px.
        /// </summary>
        internal static string GlowTypeAccent3_24px {
            get {
                return ResourceManager.GetString("GlowTypeAccent3_24px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 3 7px.
        /// </summary>
        internal static string GlowTypeAccent3_7px {
            get {
                return ResourceManager.GetString("GlowTypeAccent3_7px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 4 11px.
        /// </summary>
        internal static string GlowTypeAccent4_11px {
            get {
                return ResourceManager.GetString("GlowTypeAccent4_11px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 4 15px.
        /// </summary>
        internal static string GlowTypeAccent4_15px {
            get {
                return ResourceManager.GetString("GlowTypeAccent4_15px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 4 24px.
        /// </summary>
        internal static string GlowTypeAccent4_24px {
            get {
                return ResourceManager.GetString("GlowTypeAccent4_24px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 4 7px.
        /// </summary>
        internal static string GlowTypeAccent4_7px {
            get {
                return ResourceManager.GetString("GlowTypeAccent4_7px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 5 11px.
        /// </summary>
        internal static string GlowTypeAccent5_11px {
            get {
                return ResourceManager.GetString("GlowTypeAccent5_11px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 5 15px.
        /// </summary>
        internal static string GlowTypeAccent5_15px {
            get {
                return ResourceManager.GetString("GlowTypeAccent5_15px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 5 24px.
        /// </summary>
        internal static string GlowTypeAccent5_24px {
            get {
                return ResourceManager.GetString("GlowTypeAccent5_24px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 5 7px.
        /// </summary>
        internal static string GlowTypeAccent5_7px {
            get {
                return ResourceManager.GetString("GlowTypeAccent5_7px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 6 11px.
        /// </summary>
        internal static string GlowTypeAccent6_11px {
            get {
                return ResourceManager.GetString("GlowTypeAccent6_11px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 6 15px.
        /// </summary>
        internal static string GlowTypeAccent6_15px {
            get {
                return ResourceManager.GetString("GlowTypeAccent6_15px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 6 24px.
        /// </summary>
        internal static string GlowTypeAccent6_24px {
            get {
                return ResourceManager.GetString("GlowTypeAccent6_24px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type accent 6 7px.
        /// </summary>
        internal static string GlowTypeAccent6_7px {
            get {
                return ResourceManager.GetString("GlowTypeAccent6_7px", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type custom.
        /// </summary>
        internal static string GlowTypeCustom {
            get {
                return ResourceManager.GetString("GlowTypeCustom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type default.
        /// </summary>
        internal static string GlowTypeDefault {
            get {
                return ResourceManager.GetString("GlowTypeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Glow type none.
        /// </summary>
        internal static string GlowTypeNone {
            get {
                return ResourceManager.GetString("GlowTypeNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gradient type default.
        /// </summary>
        internal static string GradientTypeDefault {
            get {
                return ResourceManager.GetString("GradientTypeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gradient type linear.
        /// </summary>
        internal static string GradientTypeLinear {
            get {
                return ResourceManager.GetString("GradientTypeLinear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gradient type path.
        /// </summary>
        internal static string GradientTypePath {
            get {
                return ResourceManager.GetString("GradientTypePath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gradient type radial.
        /// </summary>
        internal static string GradientTypeRadial {
            get {
                return ResourceManager.GetString("GradientTypeRadial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gradient type rectangular.
        /// </summary>
        internal static string GradientTypeRectangular {
            get {
                return ResourceManager.GetString("GradientTypeRectangular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Grayscale.
        /// </summary>
        internal static string Grayscale {
            get {
                return ResourceManager.GetString("Grayscale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Half reflection 10 px offset.
        /// </summary>
        internal static string HalfReflection10PxOffset {
            get {
                return ResourceManager.GetString("HalfReflection10PxOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Half reflection 5 px offset.
        /// </summary>
        internal static string HalfReflection5PxOffset {
            get {
                return ResourceManager.GetString("HalfReflection5PxOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Half reflection touching.
        /// </summary>
        internal static string HalfReflectionTouching {
            get {
                return ResourceManager.GetString("HalfReflectionTouching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hyperlink.
        /// </summary>
        internal static string Hyperlink {
            get {
                return ResourceManager.GetString("Hyperlink", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect.
        /// </summary>
        internal static string Incorrect {
            get {
                return ResourceManager.GetString("Incorrect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside bottom.
        /// </summary>
        internal static string InsideBottom {
            get {
                return ResourceManager.GetString("InsideBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside center.
        /// </summary>
        internal static string InsideCenter {
            get {
                return ResourceManager.GetString("InsideCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside diagonal bottom left.
        /// </summary>
        internal static string InsideDiagonalBottomLeft {
            get {
                return ResourceManager.GetString("InsideDiagonalBottomLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside diagonal bottom right.
        /// </summary>
        internal static string InsideDiagonalBottomRight {
            get {
                return ResourceManager.GetString("InsideDiagonalBottomRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside diagonal top left.
        /// </summary>
        internal static string InsideDiagonalTopLeft {
            get {
                return ResourceManager.GetString("InsideDiagonalTopLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside diagonal top right.
        /// </summary>
        internal static string InsideDiagonalTopRight {
            get {
                return ResourceManager.GetString("InsideDiagonalTopRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside left.
        /// </summary>
        internal static string InsideLeft {
            get {
                return ResourceManager.GetString("InsideLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside right.
        /// </summary>
        internal static string InsideRight {
            get {
                return ResourceManager.GetString("InsideRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside top.
        /// </summary>
        internal static string InsideTop {
            get {
                return ResourceManager.GetString("InsideTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is colon.
        /// </summary>
        internal static string IsColon {
            get {
                return ResourceManager.GetString("IsColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is lower case.
        /// </summary>
        internal static string IsLowerCase {
            get {
                return ResourceManager.GetString("IsLowerCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is not colon.
        /// </summary>
        internal static string IsNotColon {
            get {
                return ResourceManager.GetString("IsNotColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Is not lower case.
        /// </summary>
        internal static string IsNotLowerCase {
            get {
                return ResourceManager.GetString("IsNotLowerCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join type bevel.
        /// </summary>
        internal static string JoinTypeBevel {
            get {
                return ResourceManager.GetString("JoinTypeBevel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join type default.
        /// </summary>
        internal static string JoinTypeDefault {
            get {
                return ResourceManager.GetString("JoinTypeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join type miter.
        /// </summary>
        internal static string JoinTypeMiter {
            get {
                return ResourceManager.GetString("JoinTypeMiter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Join type round.
        /// </summary>
        internal static string JoinTypeRound {
            get {
                return ResourceManager.GetString("JoinTypeRound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Light variations.
        /// </summary>
        internal static string LightVariations {
            get {
                return ResourceManager.GetString("LightVariations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Light {0}.
        /// </summary>
        internal static string LightX {
            get {
                return ResourceManager.GetString("LightX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighter 10.
        /// </summary>
        internal static string Lighter10 {
            get {
                return ResourceManager.GetString("Lighter10", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighter 20.
        /// </summary>
        internal static string Lighter20 {
            get {
                return ResourceManager.GetString("Lighter20", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighter 30.
        /// </summary>
        internal static string Lighter30 {
            get {
                return ResourceManager.GetString("Lighter30", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lighter 40.
        /// </summary>
        internal static string Lighter40 {
            get {
                return ResourceManager.GetString("Lighter40", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No recolor.
        /// </summary>
        internal static string NoRecolor {
            get {
                return ResourceManager.GetString("NoRecolor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No reflection.
        /// </summary>
        internal static string NoReflection {
            get {
                return ResourceManager.GetString("NoReflection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No shadow.
        /// </summary>
        internal static string NoShadow {
            get {
                return ResourceManager.GetString("NoShadow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No soft edges.
        /// </summary>
        internal static string NoSoftEdges {
            get {
                return ResourceManager.GetString("NoSoftEdges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to None.
        /// </summary>
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Normal.
        /// </summary>
        internal static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset bottom.
        /// </summary>
        internal static string OffsetBottom {
            get {
                return ResourceManager.GetString("OffsetBottom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset center.
        /// </summary>
        internal static string OffsetCenter {
            get {
                return ResourceManager.GetString("OffsetCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset diagonal bottom left.
        /// </summary>
        internal static string OffsetDiagonalBottomLeft {
            get {
                return ResourceManager.GetString("OffsetDiagonalBottomLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset diagonal bottom right.
        /// </summary>
        internal static string OffsetDiagonalBottomRight {
            get {
                return ResourceManager.GetString("OffsetDiagonalBottomRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset diagonal top left.
        /// </summary>
        internal static string OffsetDiagonalTopLeft {
            get {
                return ResourceManager.GetString("OffsetDiagonalTopLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset diagonal top right.
        /// </summary>
        internal static string OffsetDiagonalTopRight {
            get {
                return ResourceManager.GetString("OffsetDiagonalTopRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset left.
        /// </summary>
        internal static string OffsetLeft {
            get {
                return ResourceManager.GetString("OffsetLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset right.
        /// </summary>
        internal static string OffsetRight {
            get {
                return ResourceManager.GetString("OffsetRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Offset top.
        /// </summary>
        internal static string OffsetTop {
            get {
                return ResourceManager.GetString("OffsetTop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators addition desc.
        /// </summary>
        internal static string OperatorsAdditionDesc {
            get {
                return ResourceManager.GetString("OperatorsAdditionDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators addition name.
        /// </summary>
        internal static string OperatorsAdditionName {
            get {
                return ResourceManager.GetString("OperatorsAdditionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators assignment desc.
        /// </summary>
        internal static string OperatorsAssignmentDesc {
            get {
                return ResourceManager.GetString("OperatorsAssignmentDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators assignment name.
        /// </summary>
        internal static string OperatorsAssignmentName {
            get {
                return ResourceManager.GetString("OperatorsAssignmentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators between desc.
        /// </summary>
        internal static string OperatorsBetweenDesc {
            get {
                return ResourceManager.GetString("OperatorsBetweenDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators between name.
        /// </summary>
        internal static string OperatorsBetweenName {
            get {
                return ResourceManager.GetString("OperatorsBetweenName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators division desc.
        /// </summary>
        internal static string OperatorsDivisionDesc {
            get {
                return ResourceManager.GetString("OperatorsDivisionDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators division name.
        /// </summary>
        internal static string OperatorsDivisionName {
            get {
                return ResourceManager.GetString("OperatorsDivisionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators equality desc.
        /// </summary>
        internal static string OperatorsEqualityDesc {
            get {
                return ResourceManager.GetString("OperatorsEqualityDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators equality ignore case desc.
        /// </summary>
        internal static string OperatorsEqualityIgnoreCaseDesc {
            get {
                return ResourceManager.GetString("OperatorsEqualityIgnoreCaseDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators equality ignore case name.
        /// </summary>
        internal static string OperatorsEqualityIgnoreCaseName {
            get {
                return ResourceManager.GetString("OperatorsEqualityIgnoreCaseName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators equality name.
        /// </summary>
        internal static string OperatorsEqualityName {
            get {
                return ResourceManager.GetString("OperatorsEqualityName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators greater than desc.
        /// </summary>
        internal static string OperatorsGreaterThanDesc {
            get {
                return ResourceManager.GetString("OperatorsGreaterThanDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators greater than name.
        /// </summary>
        internal static string OperatorsGreaterThanName {
            get {
                return ResourceManager.GetString("OperatorsGreaterThanName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators greater than or equal to desc.
        /// </summary>
        internal static string OperatorsGreaterThanOrEqualToDesc {
            get {
                return ResourceManager.GetString("OperatorsGreaterThanOrEqualToDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators greater than or equal to name.
        /// </summary>
        internal static string OperatorsGreaterThanOrEqualToName {
            get {
                return ResourceManager.GetString("OperatorsGreaterThanOrEqualToName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators inequality desc.
        /// </summary>
        internal static string OperatorsInequalityDesc {
            get {
                return ResourceManager.GetString("OperatorsInequalityDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators inequality ignore case desc.
        /// </summary>
        internal static string OperatorsInequalityIgnoreCaseDesc {
            get {
                return ResourceManager.GetString("OperatorsInequalityIgnoreCaseDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators inequality ignore case name.
        /// </summary>
        internal static string OperatorsInequalityIgnoreCaseName {
            get {
                return ResourceManager.GetString("OperatorsInequalityIgnoreCaseName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators inequality name.
        /// </summary>
        internal static string OperatorsInequalityName {
            get {
                return ResourceManager.GetString("OperatorsInequalityName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators less than desc.
        /// </summary>
        internal static string OperatorsLessThanDesc {
            get {
                return ResourceManager.GetString("OperatorsLessThanDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators less than name.
        /// </summary>
        internal static string OperatorsLessThanName {
            get {
                return ResourceManager.GetString("OperatorsLessThanName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators less than or equal to desc.
        /// </summary>
        internal static string OperatorsLessThanOrEqualToDesc {
            get {
                return ResourceManager.GetString("OperatorsLessThanOrEqualToDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators less than or equal to name.
        /// </summary>
        internal static string OperatorsLessThanOrEqualToName {
            get {
                return ResourceManager.GetString("OperatorsLessThanOrEqualToName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators multiplication desc.
        /// </summary>
        internal static string OperatorsMultiplicationDesc {
            get {
                return ResourceManager.GetString("OperatorsMultiplicationDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators multiplication name.
        /// </summary>
        internal static string OperatorsMultiplicationName {
            get {
                return ResourceManager.GetString("OperatorsMultiplicationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators NOT assignment desc.
        /// </summary>
        internal static string OperatorsNOTAssignmentDesc {
            get {
                return ResourceManager.GetString("OperatorsNOTAssignmentDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators NOT assignment name.
        /// </summary>
        internal static string OperatorsNOTAssignmentName {
            get {
                return ResourceManager.GetString("OperatorsNOTAssignmentName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators subtraction desc.
        /// </summary>
        internal static string OperatorsSubtractionDesc {
            get {
                return ResourceManager.GetString("OperatorsSubtractionDesc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Operators subtraction name.
        /// </summary>
        internal static string OperatorsSubtractionName {
            get {
                return ResourceManager.GetString("OperatorsSubtractionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dark downward diagonal.
        /// </summary>
        internal static string PatternTypeDarkDownwardDiagonal {
            get {
                return ResourceManager.GetString("PatternTypeDarkDownwardDiagonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dark horizontal.
        /// </summary>
        internal static string PatternTypeDarkHorizontal {
            get {
                return ResourceManager.GetString("PatternTypeDarkHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dark upward diagonal.
        /// </summary>
        internal static string PatternTypeDarkUpwardDiagonal {
            get {
                return ResourceManager.GetString("PatternTypeDarkUpwardDiagonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dark vertical.
        /// </summary>
        internal static string PatternTypeDarkVertical {
            get {
                return ResourceManager.GetString("PatternTypeDarkVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dashed downward diagonal.
        /// </summary>
        internal static string PatternTypeDashedDownwardDiagonal {
            get {
                return ResourceManager.GetString("PatternTypeDashedDownwardDiagonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dashed horizontal.
        /// </summary>
        internal static string PatternTypeDashedHorizontal {
            get {
                return ResourceManager.GetString("PatternTypeDashedHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dashed upward diagonal.
        /// </summary>
        internal static string PatternTypeDashedUpwardDiagonal {
            get {
                return ResourceManager.GetString("PatternTypeDashedUpwardDiagonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dashed vertical.
        /// </summary>
        internal static string PatternTypeDashedVertical {
            get {
                return ResourceManager.GetString("PatternTypeDashedVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type default.
        /// </summary>
        internal static string PatternTypeDefault {
            get {
                return ResourceManager.GetString("PatternTypeDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type diagonal brick.
        /// </summary>
        internal static string PatternTypeDiagonalBrick {
            get {
                return ResourceManager.GetString("PatternTypeDiagonalBrick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type divot.
        /// </summary>
        internal static string PatternTypeDivot {
            get {
                return ResourceManager.GetString("PatternTypeDivot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dotted diamond.
        /// </summary>
        internal static string PatternTypeDottedDiamond {
            get {
                return ResourceManager.GetString("PatternTypeDottedDiamond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type dotted grid.
        /// </summary>
        internal static string PatternTypeDottedGrid {
            get {
                return ResourceManager.GetString("PatternTypeDottedGrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type horizontal brick.
        /// </summary>
        internal static string PatternTypeHorizontalBrick {
            get {
                return ResourceManager.GetString("PatternTypeHorizontalBrick", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type large checker board.
        /// </summary>
        internal static string PatternTypeLargeCheckerBoard {
            get {
                return ResourceManager.GetString("PatternTypeLargeCheckerBoard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type large confetti.
        /// </summary>
        internal static string PatternTypeLargeConfetti {
            get {
                return ResourceManager.GetString("PatternTypeLargeConfetti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type large grid.
        /// </summary>
        internal static string PatternTypeLargeGrid {
            get {
                return ResourceManager.GetString("PatternTypeLargeGrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type light downward diagonal.
        /// </summary>
        internal static string PatternTypeLightDownwardDiagonal {
            get {
                return ResourceManager.GetString("PatternTypeLightDownwardDiagonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type light horizontal.
        /// </summary>
        internal static string PatternTypeLightHorizontal {
            get {
                return ResourceManager.GetString("PatternTypeLightHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type light upward diagonal.
        /// </summary>
        internal static string PatternTypeLightUpwardDiagonal {
            get {
                return ResourceManager.GetString("PatternTypeLightUpwardDiagonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type light vertical.
        /// </summary>
        internal static string PatternTypeLightVertical {
            get {
                return ResourceManager.GetString("PatternTypeLightVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type narrow horizontal.
        /// </summary>
        internal static string PatternTypeNarrowHorizontal {
            get {
                return ResourceManager.GetString("PatternTypeNarrowHorizontal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type narrow vertical.
        /// </summary>
        internal static string PatternTypeNarrowVertical {
            get {
                return ResourceManager.GetString("PatternTypeNarrowVertical", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type outlined diamond.
        /// </summary>
        internal static string PatternTypeOutlinedDiamond {
            get {
                return ResourceManager.GetString("PatternTypeOutlinedDiamond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type plaid.
        /// </summary>
        internal static string PatternTypePlaid {
            get {
                return ResourceManager.GetString("PatternTypePlaid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type shingle.
        /// </summary>
        internal static string PatternTypeShingle {
            get {
                return ResourceManager.GetString("PatternTypeShingle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type small checker board.
        /// </summary>
        internal static string PatternTypeSmallCheckerBoard {
            get {
                return ResourceManager.GetString("PatternTypeSmallCheckerBoard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type small confetti.
        /// </summary>
        internal static string PatternTypeSmallConfetti {
            get {
                return ResourceManager.GetString("PatternTypeSmallConfetti", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type small grid.
        /// </summary>
        internal static string PatternTypeSmallGrid {
            get {
                return ResourceManager.GetString("PatternTypeSmallGrid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type solid diamond.
        /// </summary>
        internal static string PatternTypeSolidDiamond {
            get {
                return ResourceManager.GetString("PatternTypeSolidDiamond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type sphere.
        /// </summary>
        internal static string PatternTypeSphere {
            get {
                return ResourceManager.GetString("PatternTypeSphere", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type trellis.
        /// </summary>
        internal static string PatternTypeTrellis {
            get {
                return ResourceManager.GetString("PatternTypeTrellis", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type wave.
        /// </summary>
        internal static string PatternTypeWave {
            get {
                return ResourceManager.GetString("PatternTypeWave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type weave.
        /// </summary>
        internal static string PatternTypeWeave {
            get {
                return ResourceManager.GetString("PatternTypeWeave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type wide downward diagonal.
        /// </summary>
        internal static string PatternTypeWideDownwardDiagonal {
            get {
                return ResourceManager.GetString("PatternTypeWideDownwardDiagonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type wide upward diagonal.
        /// </summary>
        internal static string PatternTypeWideUpwardDiagonal {
            get {
                return ResourceManager.GetString("PatternTypeWideUpwardDiagonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pattern type zig zag.
        /// </summary>
        internal static string PatternTypeZigZag {
            get {
                return ResourceManager.GetString("PatternTypeZigZag", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perspective diagonal lower left.
        /// </summary>
        internal static string PerspectiveDiagonalLowerLeft {
            get {
                return ResourceManager.GetString("PerspectiveDiagonalLowerLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perspective diagonal lower right.
        /// </summary>
        internal static string PerspectiveDiagonalLowerRight {
            get {
                return ResourceManager.GetString("PerspectiveDiagonalLowerRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perspective diagonal upper left.
        /// </summary>
        internal static string PerspectiveDiagonalUpperLeft {
            get {
                return ResourceManager.GetString("PerspectiveDiagonalUpperLeft", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Perspective diagonal upper right.
        /// </summary>
        internal static string PerspectiveDiagonalUpperRight {
            get {
                return ResourceManager.GetString("PerspectiveDiagonalUpperRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Present as dialog.
        /// </summary>
        internal static string PresentAsDialog {
            get {
                return ResourceManager.GetString("PresentAsDialog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Present as layer.
        /// </summary>
        internal static string PresentAsLayer {
            get {
                return ResourceManager.GetString("PresentAsLayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seek mode automatically.
        /// </summary>
        internal static string SeekModeAutomatically {
            get {
                return ResourceManager.GetString("SeekModeAutomatically", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seek mode no.
        /// </summary>
        internal static string SeekModeNo {
            get {
                return ResourceManager.GetString("SeekModeNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seek mode yes.
        /// </summary>
        internal static string SeekModeYes {
            get {
                return ResourceManager.GetString("SeekModeYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sepia.
        /// </summary>
        internal static string Sepia {
            get {
                return ResourceManager.GetString("Sepia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shadow preset inner.
        /// </summary>
        internal static string ShadowPresetInner {
            get {
                return ResourceManager.GetString("ShadowPresetInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shadow preset no shadow.
        /// </summary>
        internal static string ShadowPresetNoShadow {
            get {
                return ResourceManager.GetString("ShadowPresetNoShadow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shadow preset outer.
        /// </summary>
        internal static string ShadowPresetOuter {
            get {
                return ResourceManager.GetString("ShadowPresetOuter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Shadow preset perspective.
        /// </summary>
        internal static string ShadowPresetPerspective {
            get {
                return ResourceManager.GetString("ShadowPresetPerspective", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft edge one pixel.
        /// </summary>
        internal static string SoftEdgeOnePixel {
            get {
                return ResourceManager.GetString("SoftEdgeOnePixel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft edge seven pixel.
        /// </summary>
        internal static string SoftEdgeSevenPixel {
            get {
                return ResourceManager.GetString("SoftEdgeSevenPixel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft edge sixty seven pixel.
        /// </summary>
        internal static string SoftEdgeSixtySevenPixel {
            get {
                return ResourceManager.GetString("SoftEdgeSixtySevenPixel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft edge thirteen pixel.
        /// </summary>
        internal static string SoftEdgeThirteenPixel {
            get {
                return ResourceManager.GetString("SoftEdgeThirteenPixel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft edge thirty three pixel.
        /// </summary>
        internal static string SoftEdgeThirtyThreePixel {
            get {
                return ResourceManager.GetString("SoftEdgeThirtyThreePixel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Soft edge three pixel.
        /// </summary>
        internal static string SoftEdgeThreePixel {
            get {
                return ResourceManager.GetString("SoftEdgeThreePixel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tight reflection 10 px offset.
        /// </summary>
        internal static string TightReflection10PxOffset {
            get {
                return ResourceManager.GetString("TightReflection10PxOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tight reflection 5 px offset.
        /// </summary>
        internal static string TightReflection5PxOffset {
            get {
                return ResourceManager.GetString("TightReflection5PxOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tight reflection touching.
        /// </summary>
        internal static string TightReflectionTouching {
            get {
                return ResourceManager.GetString("TightReflectionTouching", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger ANDOR and caps.
        /// </summary>
        internal static string TriggerANDORAndCaps {
            get {
                return ResourceManager.GetString("TriggerANDORAndCaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger ANDOR or caps.
        /// </summary>
        internal static string TriggerANDOROrCaps {
            get {
                return ResourceManager.GetString("TriggerANDOROrCaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger wizard include all of.
        /// </summary>
        internal static string TriggerWizardIncludeAllOf {
            get {
                return ResourceManager.GetString("TriggerWizardIncludeAllOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger wizard include any of.
        /// </summary>
        internal static string TriggerWizardIncludeAnyOf {
            get {
                return ResourceManager.GetString("TriggerWizardIncludeAnyOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Trigger wizard include none of.
        /// </summary>
        internal static string TriggerWizardIncludeNoneOf {
            get {
                return ResourceManager.GetString("TriggerWizardIncludeNoneOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable data type boolean.
        /// </summary>
        internal static string VariableDataTypeBoolean {
            get {
                return ResourceManager.GetString("VariableDataTypeBoolean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable data type number.
        /// </summary>
        internal static string VariableDataTypeNumber {
            get {
                return ResourceManager.GetString("VariableDataTypeNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Variable data type string.
        /// </summary>
        internal static string VariableDataTypeString {
            get {
                return ResourceManager.GetString("VariableDataTypeString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Washout.
        /// </summary>
        internal static string Washout {
            get {
                return ResourceManager.GetString("Washout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}% zoom.
        /// </summary>
        internal static string XZoomPercent {
            get {
                return ResourceManager.GetString("XZoomPercent", resourceCulture);
            }
        }
    }
}
