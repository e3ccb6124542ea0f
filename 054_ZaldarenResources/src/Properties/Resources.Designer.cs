namespace Zaldaren.Resources.Properties {
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public partial class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zaldaren.Resources.Properties.Resources", typeof(Resources).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static global::System.Drawing.Bitmap Accessibility14x14 {
            get {
                object obj = ResourceManager.GetObject("Accessibility14x14", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AccessibilityCheckerColorContrastDescription {
            get {
                return ResourceManager.GetString("AccessibilityCheckerColorContrastDescription", resourceCulture);
            }
        }
        
        public static string AccessibilityCheckerColorContrastName {
            get {
                return ResourceManager.GetString("AccessibilityCheckerColorContrastName", resourceCulture);
            }
        }
        
        public static string AccessibilityText {
            get {
                return ResourceManager.GetString("AccessibilityText", resourceCulture);
            }
        }
        
        public static string Accessible {
            get {
                return ResourceManager.GetString("Accessible", resourceCulture);
            }
        }
        
        public static string ActionExitProject {
            get {
                return ResourceManager.GetString("ActionExitProject", resourceCulture);
            }
        }
        
        public static string ActionGroupProjectName {
            get {
                return ResourceManager.GetString("ActionGroupProjectName", resourceCulture);
            }
        }
        
        public static string ActionRestartProject {
            get {
                return ResourceManager.GetString("ActionRestartProject", resourceCulture);
            }
        }
        
        public static string ActionToolTip {
            get {
                return ResourceManager.GetString("ActionToolTip", resourceCulture);
            }
        }
        
        public static string AddAnimationToolTip {
            get {
                return ResourceManager.GetString("AddAnimationToolTip", resourceCulture);
            }
        }
        
        public static string AddCuePoint {
            get {
                return ResourceManager.GetString("AddCuePoint", resourceCulture);
            }
        }

        public static string AddingViews {
            get {
                return ResourceManager.GetString("AddingViews", resourceCulture);
            }
        }
        
        public static string AddNewSlideMaster {
            get {
                return ResourceManager.GetString("AddNewSlideMaster", resourceCulture);
            }
        }
        
        public static string Advanced {
            get {
                return ResourceManager.GetString("Advanced", resourceCulture);
            }
        }
        
        public static string AdvancedOptionsDesc {
            get {
                return ResourceManager.GetString("AdvancedOptionsDesc", resourceCulture);
            }
        }
        
        public static string AiAvatarsDescription {
            get {
                return ResourceManager.GetString("AiAvatarsDescription", resourceCulture);
            }
        }
        
        public static string AiAvatarsName {
            get {
                return ResourceManager.GetString("AiAvatarsName", resourceCulture);
            }
        }
        
        public static string AiccUrl {
            get {
                return ResourceManager.GetString("AiccUrl", resourceCulture);
            }
        }
        
        public static string AiTutor {
            get {
                return ResourceManager.GetString("AiTutor", resourceCulture);
            }
        }
        
        public static string AiTutorLabsDescription {
            get {
                return ResourceManager.GetString("AiTutorLabsDescription", resourceCulture);
            }
        }
        
        public static string AiTutorLabsName {
            get {
                return ResourceManager.GetString("AiTutorLabsName", resourceCulture);
            }
        }
        
        public static string AiTutorNewLine {
            get {
                return ResourceManager.GetString("AiTutorNewLine", resourceCulture);
            }
        }
        
        public static string Alert {
            get {
                return ResourceManager.GetString("Alert", resourceCulture);
            }
        }
        
        public static string AlignToolTip {
            get {
                return ResourceManager.GetString("AlignToolTip", resourceCulture);
            }
        }
        
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        public static string AllFilesFilter {
            get {
                return ResourceManager.GetString("AllFilesFilter", resourceCulture);
            }
        }
        
        public static string AllFonts {
            get {
                return ResourceManager.GetString("AllFonts", resourceCulture);
            }
        }
        
        public static string AlreadyOpen {
            get {
                return ResourceManager.GetString("AlreadyOpen", resourceCulture);
            }
        }
        
        public static string AltText {
            get {
                return ResourceManager.GetString("AltText", resourceCulture);
            }
        }
        
        public static string AlwaysPerformThisCheck {
            get {
                return ResourceManager.GetString("AlwaysPerformThisCheck", resourceCulture);
            }
        }
        
        public static string AndAlignToDecision {
            get {
                return ResourceManager.GetString("AndAlignToDecision", resourceCulture);
            }
        }
        
        public static string AndAlignToParent {
            get {
                return ResourceManager.GetString("AndAlignToParent", resourceCulture);
            }
        }
        
        public static string AndAlignToSlide {
            get {
                return ResourceManager.GetString("AndAlignToSlide", resourceCulture);
            }
        }
        
        public static string AndCopy {
            get {
                return ResourceManager.GetString("AndCopy", resourceCulture);
            }
        }
        
        public static string AndCopyHyperlink {
            get {
                return ResourceManager.GetString("AndCopyHyperlink", resourceCulture);
            }
        }
        
        public static string AndDelete {
            get {
                return ResourceManager.GetString("AndDelete", resourceCulture);
            }
        }
        
        public static string AndDuplicate {
            get {
                return ResourceManager.GetString("AndDuplicate", resourceCulture);
            }
        }
        
        public static string AndEdit {
            get {
                return ResourceManager.GetString("AndEdit", resourceCulture);
            }
        }
        
        public static string AndEditHyperlink {
            get {
                return ResourceManager.GetString("AndEditHyperlink", resourceCulture);
            }
        }
        
        public static string AndHyperlink {
            get {
                return ResourceManager.GetString("AndHyperlink", resourceCulture);
            }
        }
        
        public static string AndOpenHyperlink {
            get {
                return ResourceManager.GetString("AndOpenHyperlink", resourceCulture);
            }
        }
        
        public static string AndPaste {
            get {
                return ResourceManager.GetString("AndPaste", resourceCulture);
            }
        }
        
        public static string AndPlayerNameColon {
            get {
                return ResourceManager.GetString("AndPlayerNameColon", resourceCulture);
            }
        }
        
        public static string AndProperties {
            get {
                return ResourceManager.GetString("AndProperties", resourceCulture);
            }
        }
        
        public static string AndRemoveHyperlink {
            get {
                return ResourceManager.GetString("AndRemoveHyperlink", resourceCulture);
            }
        }
        
        public static string AndRename {
            get {
                return ResourceManager.GetString("AndRename", resourceCulture);
            }
        }
        
        public static string AnimateToolTip {
            get {
                return ResourceManager.GetString("AnimateToolTip", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationBox {
            get {
                object obj = ResourceManager.GetObject("AnimationBox", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationCircle {
            get {
                object obj = ResourceManager.GetObject("AnimationCircle", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationClockwise {
            get {
                object obj = ResourceManager.GetObject("AnimationClockwise", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationCounterClockwise {
            get {
                object obj = ResourceManager.GetObject("AnimationCounterClockwise", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationDiamond {
            get {
                object obj = ResourceManager.GetObject("AnimationDiamond", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationDown {
            get {
                object obj = ResourceManager.GetObject("AnimationDown", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationDownLeft {
            get {
                object obj = ResourceManager.GetObject("AnimationDownLeft", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationDownRight {
            get {
                object obj = ResourceManager.GetObject("AnimationDownRight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationEnterDirection {
            get {
                object obj = ResourceManager.GetObject("AnimationEnterDirection", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationFullSpin {
            get {
                object obj = ResourceManager.GetObject("AnimationFullSpin", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationGrow32x32 {
            get {
                object obj = ResourceManager.GetObject("AnimationGrow32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationHalfSpin {
            get {
                object obj = ResourceManager.GetObject("AnimationHalfSpin", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationHorizontal {
            get {
                object obj = ResourceManager.GetObject("AnimationHorizontal", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationHorizontalIn {
            get {
                object obj = ResourceManager.GetObject("AnimationHorizontalIn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationHorizontalOut {
            get {
                object obj = ResourceManager.GetObject("AnimationHorizontalOut", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationIn {
            get {
                object obj = ResourceManager.GetObject("AnimationIn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationLeft {
            get {
                object obj = ResourceManager.GetObject("AnimationLeft", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationMultiple {
            get {
                object obj = ResourceManager.GetObject("AnimationMultiple", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationNone {
            get {
                object obj = ResourceManager.GetObject("AnimationNone", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationOut {
            get {
                object obj = ResourceManager.GetObject("AnimationOut", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationPainter32x32 {
            get {
                object obj = ResourceManager.GetObject("AnimationPainter32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AnimationPainterToolTip {
            get {
                return ResourceManager.GetString("AnimationPainterToolTip", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationPlus {
            get {
                object obj = ResourceManager.GetObject("AnimationPlus", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationQuarterSpin {
            get {
                object obj = ResourceManager.GetObject("AnimationQuarterSpin", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationRight {
            get {
                object obj = ResourceManager.GetObject("AnimationRight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationShrink32x32 {
            get {
                object obj = ResourceManager.GetObject("AnimationShrink32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationTwoSpins {
            get {
                object obj = ResourceManager.GetObject("AnimationTwoSpins", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationUp {
            get {
                object obj = ResourceManager.GetObject("AnimationUp", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationUpLeft {
            get {
                object obj = ResourceManager.GetObject("AnimationUpLeft", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationUpRight {
            get {
                object obj = ResourceManager.GetObject("AnimationUpRight", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationVertical {
            get {
                object obj = ResourceManager.GetObject("AnimationVertical", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationVerticalIn {
            get {
                object obj = ResourceManager.GetObject("AnimationVerticalIn", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationVerticalOut {
            get {
                object obj = ResourceManager.GetObject("AnimationVerticalOut", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationWheel1Spoke {
            get {
                object obj = ResourceManager.GetObject("AnimationWheel1Spoke", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationWheel2Spokes {
            get {
                object obj = ResourceManager.GetObject("AnimationWheel2Spokes", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationWheel3Spokes {
            get {
                object obj = ResourceManager.GetObject("AnimationWheel3Spokes", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationWheel4Spokes {
            get {
                object obj = ResourceManager.GetObject("AnimationWheel4Spokes", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap AnimationWheel8Spokes {
            get {
                object obj = ResourceManager.GetObject("AnimationWheel8Spokes", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AOConnectionFail {
            get {
                return ResourceManager.GetString("AOConnectionFail", resourceCulture);
            }
        }
        
        public static string AOEmailBody {
            get {
                return ResourceManager.GetString("AOEmailBody", resourceCulture);
            }
        }
        
        public static string AOEmailSubject {
            get {
                return ResourceManager.GetString("AOEmailSubject", resourceCulture);
            }
        }
        
        public static string AOFileExt {
            get {
                return ResourceManager.GetString("AOFileExt", resourceCulture);
            }
        }
        
        public static string AOFreeTrial {
            get {
                return ResourceManager.GetString("AOFreeTrial", resourceCulture);
            }
        }
        
        public static string AOMaxItems {
            get {
                return ResourceManager.GetString("AOMaxItems", resourceCulture);
            }
        }
        
        public static string AOMmanageContent {
            get {
                return ResourceManager.GetString("AOMmanageContent", resourceCulture);
            }
        }
        
        public static string AOPublishSuccess {
            get {
                return ResourceManager.GetString("AOPublishSuccess", resourceCulture);
            }
        }
        
        public static string AOTrackingDesc {
            get {
                return ResourceManager.GetString("AOTrackingDesc", resourceCulture);
            }
        }

        public static global::System.Drawing.Bitmap ApplyToAllMedia {
            get {
                object obj = ResourceManager.GetObject("ApplyToAllMedia", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ApplyToAllSlideMasters {
            get {
                return ResourceManager.GetString("ApplyToAllSlideMasters", resourceCulture);
            }
        }
        
        public static string ApplyToAllSlides {
            get {
                return ResourceManager.GetString("ApplyToAllSlides", resourceCulture);
            }
        }
        
        public static string ApplyToMatchingSlides {
            get {
                return ResourceManager.GetString("ApplyToMatchingSlides", resourceCulture);
            }
        }
        
        public static string ApplyToSelectedSlideMaster {
            get {
                return ResourceManager.GetString("ApplyToSelectedSlideMaster", resourceCulture);
            }
        }
        
        public static string ApplyToSelectedSlides {
            get {
                return ResourceManager.GetString("ApplyToSelectedSlides", resourceCulture);
            }
        }
        
        public static string ApplyToSlideMaster {
            get {
                return ResourceManager.GetString("ApplyToSlideMaster", resourceCulture);
            }
        }
        
        public static string AppMenuExit {
            get {
                return ResourceManager.GetString("AppMenuExit", resourceCulture);
            }
        }
        
        public static string AppMenuFileToolTip {
            get {
                return ResourceManager.GetString("AppMenuFileToolTip", resourceCulture);
            }
        }
        
        public static string AppMenuOptions {
            get {
                return ResourceManager.GetString("AppMenuOptions", resourceCulture);
            }
        }
        
        public static string AppOptions {
            get {
                return ResourceManager.GetString("AppOptions", resourceCulture);
            }
        }
        
        public static string AppOptionsDescription {
            get {
                return ResourceManager.GetString("AppOptionsDescription", resourceCulture);
            }
        }
        
        public static string AppOptionsHelpLink {
            get {
                return ResourceManager.GetString("AppOptionsHelpLink", resourceCulture);
            }
        }
        
        public static string ArrangeToolTip {
            get {
                return ResourceManager.GetString("ArrangeToolTip", resourceCulture);
            }
        }
        
        public static string LandaraDesktopApp {
            get {
                return ResourceManager.GetString("LandaraDesktopApp", resourceCulture);
            }
        }
        
        public static string AskCreateFolder {
            get {
                return ResourceManager.GetString("AskCreateFolder", resourceCulture);
            }
        }
        
        public static string AtLeast {
            get {
                return ResourceManager.GetString("AtLeast", resourceCulture);
            }
        }
        
        public static string Audio {
            get {
                return ResourceManager.GetString("Audio", resourceCulture);
            }
        }
        
        public static string AudioEditorToolTip {
            get {
                return ResourceManager.GetString("AudioEditorToolTip", resourceCulture);
            }
        }
        
        public static string Automatic {
            get {
                return ResourceManager.GetString("Automatic", resourceCulture);
            }
        }
        
        public static string BackupAppendage {
            get {
                return ResourceManager.GetString("BackupAppendage", resourceCulture);
            }
        }
        
        public static string BackupProject {
            get {
                return ResourceManager.GetString("BackupProject", resourceCulture);
            }
        }
        
        public static string BadImage {
            get {
                return ResourceManager.GetString("BadImage", resourceCulture);
            }
        }
        
        public static string BaseLayerObjects {
            get {
                return ResourceManager.GetString("BaseLayerObjects", resourceCulture);
            }
        }
        
        public static string Beta {
            get {
                return ResourceManager.GetString("Beta", resourceCulture);
            }
        }
        
        public static string BetaExpired {
            get {
                return ResourceManager.GetString("BetaExpired", resourceCulture);
            }
        }
        
        public static string BetaUrl {
            get {
                return ResourceManager.GetString("BetaUrl", resourceCulture);
            }
        }
        
        public static string BetaXExpired {
            get {
                return ResourceManager.GetString("BetaXExpired", resourceCulture);
            }
        }
        
        public static string BooleanFalse {
            get {
                return ResourceManager.GetString("BooleanFalse", resourceCulture);
            }
        }
        
        public static string BooleanTrue {
            get {
                return ResourceManager.GetString("BooleanTrue", resourceCulture);
            }
        }
        
        public static string Both {
            get {
                return ResourceManager.GetString("Both", resourceCulture);
            }
        }
        
        public static string Bottom {
            get {
                return ResourceManager.GetString("Bottom", resourceCulture);
            }
        }
        
        public static string BottomCenter {
            get {
                return ResourceManager.GetString("BottomCenter", resourceCulture);
            }
        }
        
        public static string BottomLeft {
            get {
                return ResourceManager.GetString("BottomLeft", resourceCulture);
            }
        }
        
        public static string BottomRight {
            get {
                return ResourceManager.GetString("BottomRight", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap Bounce {
            get {
                object obj = ResourceManager.GetObject("Bounce", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Branching {
            get {
                return ResourceManager.GetString("Branching", resourceCulture);
            }
        }
        
        public static string BringToFrontToolTip {
            get {
                return ResourceManager.GetString("BringToFrontToolTip", resourceCulture);
            }
        }
        
        public static string Browse {
            get {
                return ResourceManager.GetString("Browse", resourceCulture);
            }
        }
        
        public static string BrowseDotDotDot {
            get {
                return ResourceManager.GetString("BrowseDotDotDot", resourceCulture);
            }
        }
        
        public static string BrowseForFolder {
            get {
                return ResourceManager.GetString("BrowseForFolder", resourceCulture);
            }
        }
        
        public static string BrowseForThemeDialogTitle {
            get {
                return ResourceManager.GetString("BrowseForThemeDialogTitle", resourceCulture);
            }
        }
        
        public static string ButtonCancelText {
            get {
                return ResourceManager.GetString("ButtonCancelText", resourceCulture);
            }
        }
        
        public static string ByLanguage {
            get {
                return ResourceManager.GetString("ByLanguage", resourceCulture);
            }
        }
        
        public static string CannotPlay {
            get {
                return ResourceManager.GetString("CannotPlay", resourceCulture);
            }
        }
        
        public static string CannotPlayFlashNotSupported {
            get {
                return ResourceManager.GetString("CannotPlayFlashNotSupported", resourceCulture);
            }
        }
        
        public static string CannotPlayHtml5NotSupported {
            get {
                return ResourceManager.GetString("CannotPlayHtml5NotSupported", resourceCulture);
            }
        }
        
        public static string CantCreateFileErrorX {
            get {
                return ResourceManager.GetString("CantCreateFileErrorX", resourceCulture);
            }
        }
        
        public static string CantDeleteChoice {
            get {
                return ResourceManager.GetString("CantDeleteChoice", resourceCulture);
            }
        }
        
        public static string CantPasteClipboardImage {
            get {
                return ResourceManager.GetString("CantPasteClipboardImage", resourceCulture);
            }
        }
        
        public static string CantPasteClipboardText {
            get {
                return ResourceManager.GetString("CantPasteClipboardText", resourceCulture);
            }
        }
        
        public static string CantPasteShapes {
            get {
                return ResourceManager.GetString("CantPasteShapes", resourceCulture);
            }
        }
        
        public static string CantPreview {
            get {
                return ResourceManager.GetString("CantPreview", resourceCulture);
            }
        }
        
        public static string CantPublish {
            get {
                return ResourceManager.GetString("CantPublish", resourceCulture);
            }
        }
        
        public static string CantPublishToAP {
            get {
                return ResourceManager.GetString("CantPublishToAP", resourceCulture);
            }
        }
        
        public static string CaptionEditorErrorMessage {
            get {
                return ResourceManager.GetString("CaptionEditorErrorMessage", resourceCulture);
            }
        }
        
        public static string CaptionEditorMissingMediaMessage {
            get {
                return ResourceManager.GetString("CaptionEditorMissingMediaMessage", resourceCulture);
            }
        }
        
        public static string Center {
            get {
                return ResourceManager.GetString("Center", resourceCulture);
            }
        }
        
        public static string Centered {
            get {
                return ResourceManager.GetString("Centered", resourceCulture);
            }
        }
        
        public static string ChangeSoundToolTip {
            get {
                return ResourceManager.GetString("ChangeSoundToolTip", resourceCulture);
            }
        }
        
        public static string ChangeThemeToolTip {
            get {
                return ResourceManager.GetString("ChangeThemeToolTip", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap CharacterSpacing {
            get {
                object obj = ResourceManager.GetObject("CharacterSpacing", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CharacterTabTitle {
            get {
                return ResourceManager.GetString("CharacterTabTitle", resourceCulture);
            }
        }
        
        public static string CheckForUpdatesOption {
            get {
                return ResourceManager.GetString("CheckForUpdatesOption", resourceCulture);
            }
        }
        
        public static string CheckForUpdatesOptionDesc {
            get {
                return ResourceManager.GetString("CheckForUpdatesOptionDesc", resourceCulture);
            }
        }
        
        public static string Choice {
            get {
                return ResourceManager.GetString("Choice", resourceCulture);
            }
        }
        
        public static string ChromeSecurityMessageDescription {
            get {
                return ResourceManager.GetString("ChromeSecurityMessageDescription", resourceCulture);
            }
        }
        
        public static string ChromeSecurityMessageLinkText {
            get {
                return ResourceManager.GetString("ChromeSecurityMessageLinkText", resourceCulture);
            }
        }
        
        public static string ChromeSecurityMessageTitle {
            get {
                return ResourceManager.GetString("ChromeSecurityMessageTitle", resourceCulture);
            }
        }
        
        public static string Classic {
            get {
                return ResourceManager.GetString("Classic", resourceCulture);
            }
        }
        
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        public static string Clicks {
            get {
                return ResourceManager.GetString("Clicks", resourceCulture);
            }
        }
        
        public static string ClickToAddChoice {
            get {
                return ResourceManager.GetString("ClickToAddChoice", resourceCulture);
            }
        }
        
        public static string ClickToAddLogoDotDotDot {
            get {
                return ResourceManager.GetString("ClickToAddLogoDotDotDot", resourceCulture);
            }
        }
        
        public static string ClickToAddStatement {
            get {
                return ResourceManager.GetString("ClickToAddStatement", resourceCulture);
            }
        }
        
        public static string ClickToAddSubTitle {
            get {
                return ResourceManager.GetString("ClickToAddSubTitle", resourceCulture);
            }
        }
        
        public static string ClickToAddText {
            get {
                return ResourceManager.GetString("ClickToAddText", resourceCulture);
            }
        }
        
        public static string ClickToAddTitle {
            get {
                return ResourceManager.GetString("ClickToAddTitle", resourceCulture);
            }
        }
        
        public static string ClickToDeleteCurrentCourseThumbnail {
            get {
                return ResourceManager.GetString("ClickToDeleteCurrentCourseThumbnail", resourceCulture);
            }
        }
        
        public static string ClickToDeleteCurrentLogo {
            get {
                return ResourceManager.GetString("ClickToDeleteCurrentLogo", resourceCulture);
            }
        }
        
        public static string CloseButtonText {
            get {
                return ResourceManager.GetString("CloseButtonText", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap ClosedCaptionAccessibility {
            get {
                object obj = ResourceManager.GetObject("ClosedCaptionAccessibility", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ClosedCaptionAdd {
            get {
                object obj = ResourceManager.GetObject("ClosedCaptionAdd", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ClosedCaptionDelete {
            get {
                object obj = ResourceManager.GetObject("ClosedCaptionDelete", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ClosedCaptionEdit {
            get {
                object obj = ResourceManager.GetObject("ClosedCaptionEdit", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ClosedCaptionExport {
            get {
                object obj = ResourceManager.GetObject("ClosedCaptionExport", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static global::System.Drawing.Bitmap ClosedCaptionImport {
            get {
                object obj = ResourceManager.GetObject("ClosedCaptionImport", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ClosedCaptionOpenFilter {
            get {
                return ResourceManager.GetString("ClosedCaptionOpenFilter", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap ClosedCaptionsExportAllMenuItem16x16 {
            get {
                object obj = ResourceManager.GetObject("ClosedCaptionsExportAllMenuItem16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ClosedCaptionsExportFilter {
            get {
                return ResourceManager.GetString("ClosedCaptionsExportFilter", resourceCulture);
            }
        }
        
        public static global::System.Drawing.Bitmap ClosedCaptionsExportMenuItem32x32 {
            get {
                object obj = ResourceManager.GetObject("ClosedCaptionsExportMenuItem32x32", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ClosedCaptionsTranslationInfoText {
            get {
                return ResourceManager.GetString("ClosedCaptionsTranslationInfoText", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsTranslationInfoTitle {
            get {
                return ResourceManager.GetString("ClosedCaptionsTranslationInfoTitle", resourceCulture);
            }
        }
        
        public static string CloseMasterViewToolTip {
            get {
                return ResourceManager.GetString("CloseMasterViewToolTip", resourceCulture);
            }
        }
        
        public static string ClosePreviewToolTip {
            get {
                return ResourceManager.GetString("ClosePreviewToolTip", resourceCulture);
            }
        }
        
        public static string CloudManagerDescription {
            get {
                return ResourceManager.GetString("CloudManagerDescription", resourceCulture);
            }
        }
        
        public static string CloudManagerName {
            get {
                return ResourceManager.GetString("CloudManagerName", resourceCulture);
            }
        }
        
        public static string CloudManagerTurnOffWarning {
            get {
                return ResourceManager.GetString("CloudManagerTurnOffWarning", resourceCulture);
            }
        }
        
        public static string ColorsAndAndEffects {
            get {
                return ResourceManager.GetString("ColorsAndAndEffects", resourceCulture);
            }
        }
        
        public static string ColorsAndAndNewlineEffects {
            get {
                return ResourceManager.GetString("ColorsAndAndNewlineEffects", resourceCulture);
            }
        }
        
        public static string Community {
            get {
                return ResourceManager.GetString("Community", resourceCulture);
            }
        }
        
        public static string CommunityOption {
            get {
                return ResourceManager.GetString("CommunityOption", resourceCulture);
            }
        }
        
        public static string CommunityOptionDesc {
            get {
                return ResourceManager.GetString("CommunityOptionDesc", resourceCulture);
            }
        }
        
        public static string CommunityUrl {
            get {
                return ResourceManager.GetString("CommunityUrl", resourceCulture);
            }
        }
        
        public static string CompleteCourseTrigger {
            get {
                return ResourceManager.GetString("CompleteCourseTrigger", resourceCulture);
            }
        }
        
        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        
        public static string ConfirmDelete {
            get {
                return ResourceManager.GetString("ConfirmDelete", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteTrigger {
            get {
                return ResourceManager.GetString("ConfirmDeleteTrigger", resourceCulture);
            }
        }
        
        public static string ConfirmSaveChanges {
            get {
                return ResourceManager.GetString("ConfirmSaveChanges", resourceCulture);
            }
        }
        
        public static string ConfirmVariableDeleteMultiUseXX {
            get {
                return ResourceManager.GetString("ConfirmVariableDeleteMultiUseXX", resourceCulture);
            }
        }
        
        public static string ConfirmVariableDeleteSingleUseX {
            get {
                return ResourceManager.GetString("ConfirmVariableDeleteSingleUseX", resourceCulture);
            }
        }
        
        public static string CongratulationsBang {
            get {
                return ResourceManager.GetString("CongratulationsBang", resourceCulture);
            }
        }
        
        public static string Console {
            get {
                return ResourceManager.GetString("Console", resourceCulture);
            }
        }
    }
}
