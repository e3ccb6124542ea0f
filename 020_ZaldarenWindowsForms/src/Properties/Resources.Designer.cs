namespace Zaldaren.Windows.Forms.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zaldaren.Windows.Forms.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AddHyperLink {
            get {
                return ResourceManager.GetString("AddHyperLink", resourceCulture);
            }
        }
        
        public static string Alert {
            get {
                return ResourceManager.GetString("Alert", resourceCulture);
            }
        }
        
        public static string And {
            get {
                return ResourceManager.GetString("And", resourceCulture);
            }
        }
        
        public static string AndAdd {
            get {
                return ResourceManager.GetString("AndAdd", resourceCulture);
            }
        }
        
        public static string AndAddToDictionary {
            get {
                return ResourceManager.GetString("AndAddToDictionary", resourceCulture);
            }
        }
        
        public static string AndAutoCorrect {
            get {
                return ResourceManager.GetString("AndAutoCorrect", resourceCulture);
            }
        }
        
        public static string AndAutoCorrectOptionsDotDotDot {
            get {
                return ResourceManager.GetString("AndAutoCorrectOptionsDotDotDot", resourceCulture);
            }
        }
        
        public static string AndChange {
            get {
                return ResourceManager.GetString("AndChange", resourceCulture);
            }
        }
        
        public static string AndClose {
            get {
                return ResourceManager.GetString("AndClose", resourceCulture);
            }
        }
        
        public static string AndCopy {
            get {
                return ResourceManager.GetString("AndCopy", resourceCulture);
            }
        }
        
        public static string AndDelete {
            get {
                return ResourceManager.GetString("AndDelete", resourceCulture);
            }
        }
        
        public static string AndDeleteRepeatedWord {
            get {
                return ResourceManager.GetString("AndDeleteRepeatedWord", resourceCulture);
            }
        }
        
        public static string AndExportDotDotDot {
            get {
                return ResourceManager.GetString("AndExportDotDotDot", resourceCulture);
            }
        }
        
        public static string AndIgnore {
            get {
                return ResourceManager.GetString("AndIgnore", resourceCulture);
            }
        }
        
        public static string AndIgnoreAll {
            get {
                return ResourceManager.GetString("AndIgnoreAll", resourceCulture);
            }
        }
        
        public static string AndIgnoreOnce {
            get {
                return ResourceManager.GetString("AndIgnoreOnce", resourceCulture);
            }
        }
        
        public static string AndPaste {
            get {
                return ResourceManager.GetString("AndPaste", resourceCulture);
            }
        }
        
        public static string AndReplace {
            get {
                return ResourceManager.GetString("AndReplace", resourceCulture);
            }
        }
        
        public static string AndReplaceDotDotDot {
            get {
                return ResourceManager.GetString("AndReplaceDotDotDot", resourceCulture);
            }
        }
        
        public static string AndSend {
            get {
                return ResourceManager.GetString("AndSend", resourceCulture);
            }
        }
        
        public static string AndSpellingDotDotDot {
            get {
                return ResourceManager.GetString("AndSpellingDotDotDot", resourceCulture);
            }
        }
        
        public static string AndUndoEdit {
            get {
                return ResourceManager.GetString("AndUndoEdit", resourceCulture);
            }
        }
        
        public static string ZaldarenOnline {
            get {
                return ResourceManager.GetString("ZaldarenOnline", resourceCulture);
            }
        }
        
        public static string ZaldarenPresenter {
            get {
                return ResourceManager.GetString("ZaldarenPresenter", resourceCulture);
            }
        }
        
        public static string AutoCorrect {
            get {
                return ResourceManager.GetString("AutoCorrect", resourceCulture);
            }
        }
        
        public static string AutoCorrectColonX {
            get {
                return ResourceManager.GetString("AutoCorrectColonX", resourceCulture);
            }
        }
        
        public static string Bold {
            get {
                return ResourceManager.GetString("Bold", resourceCulture);
            }
        }
        
        public static string BrowseForMore {
            get {
                return ResourceManager.GetString("BrowseForMore", resourceCulture);
            }
        }
        
        public static string BrowseForMoreLibraryProjects {
            get {
                return ResourceManager.GetString("BrowseForMoreLibraryProjects", resourceCulture);
            }
        }
        
        public static string BrowseForMoreLocalProjects {
            get {
                return ResourceManager.GetString("BrowseForMoreLocalProjects", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap BrowseForProject {
            get {
                object obj = ResourceManager.GetObject("BrowseForProject", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap BrowseLibrary {
            get {
                object obj = ResourceManager.GetObject("BrowseLibrary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string BrowseLibraryForMore {
            get {
                return ResourceManager.GetString("BrowseLibraryForMore", resourceCulture);
            }
        }
        
        public static string CanNotDeleteFile {
            get {
                return ResourceManager.GetString("CanNotDeleteFile", resourceCulture);
            }
        }
        
        public static string CapitalizatedInDict {
            get {
                return ResourceManager.GetString("CapitalizatedInDict", resourceCulture);
            }
        }
        
        public static string CapitalizationColon {
            get {
                return ResourceManager.GetString("CapitalizationColon", resourceCulture);
            }
        }
        
        public static string CD {
            get {
                return ResourceManager.GetString("CD", resourceCulture);
            }
        }
        
        public static string ClickToCopy {
            get {
                return ResourceManager.GetString("ClickToCopy", resourceCulture);
            }
        }
        
        public static string CloseButtonTooltip {
            get {
                return ResourceManager.GetString("CloseButtonTooltip", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap CloudProjectBadge {
            get {
                object obj = ResourceManager.GetObject("CloudProjectBadge", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Collapse {
            get {
                return ResourceManager.GetString("Collapse", resourceCulture);
            }
        }
        
        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteCustomDictionary {
            get {
                return ResourceManager.GetString("ConfirmDeleteCustomDictionary", resourceCulture);
            }
        }
        
        public static string Congratulations {
            get {
                return ResourceManager.GetString("Congratulations", resourceCulture);
            }
        }
        
        public static string ConnectedPackage {
            get {
                return ResourceManager.GetString("ConnectedPackage", resourceCulture);
            }
        }
        
        public static string ConsiderChangingColon {
            get {
                return ResourceManager.GetString("ConsiderChangingColon", resourceCulture);
            }
        }
        
        public static string ConsiderChangingDict {
            get {
                return ResourceManager.GetString("ConsiderChangingDict", resourceCulture);
            }
        }
        
        public static string Copied {
            get {
                return ResourceManager.GetString("Copied", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap CopyIcon {
            get {
                object obj = ResourceManager.GetObject("CopyIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CopyObjectId {
            get {
                return ResourceManager.GetString("CopyObjectId", resourceCulture);
            }
        }
        
        public static string Copyright {
            get {
                return ResourceManager.GetString("Copyright", resourceCulture);
            }
        }
        
        public static string CouldNotSaveX {
            get {
                return ResourceManager.GetString("CouldNotSaveX", resourceCulture);
            }
        }
        
        public static string CreateNew {
            get {
                return ResourceManager.GetString("CreateNew", resourceCulture);
            }
        }
        
        public static string CreateNewInLibrary {
            get {
                return ResourceManager.GetString("CreateNewInLibrary", resourceCulture);
            }
        }
        
        public static string CreateNewLibraryProject {
            get {
                return ResourceManager.GetString("CreateNewLibraryProject", resourceCulture);
            }
        }
        
        public static string CreateNewLocalProject {
            get {
                return ResourceManager.GetString("CreateNewLocalProject", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap CreateNewProject {
            get {
                object obj = ResourceManager.GetObject("CreateNewProject", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string CreatedColon {
            get {
                return ResourceManager.GetString("CreatedColon", resourceCulture);
            }
        }
        
        public static string CuAndt {
            get {
                return ResourceManager.GetString("CuAndt", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string Cut {
            get {
                return ResourceManager.GetString("Cut", resourceCulture);
            }
        }
        
        public static string DefaultProjectSizeDefault16x9 {
            get {
                return ResourceManager.GetString("DefaultProjectSizeDefault16x9", resourceCulture);
            }
        }
        
        public static string DefaultProjectSizeDefault4x3 {
            get {
                return ResourceManager.GetString("DefaultProjectSizeDefault4x3", resourceCulture);
            }
        }
        
        public static string DefaultProjectSizeHighDefinition {
            get {
                return ResourceManager.GetString("DefaultProjectSizeHighDefinition", resourceCulture);
            }
        }
        
        public static string DefaultProjectSizePortrait {
            get {
                return ResourceManager.GetString("DefaultProjectSizePortrait", resourceCulture);
            }
        }
        
        public static string DeleteFromSystem {
            get {
                return ResourceManager.GetString("DeleteFromSystem", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string DoubleClickAnItem {
            get {
                return ResourceManager.GetString("DoubleClickAnItem", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DropDownArrow {
            get {
                object obj = ResourceManager.GetObject("DropDownArrow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string DropperToolTip {
            get {
                return ResourceManager.GetString("DropperToolTip", resourceCulture);
            }
        }
        
        public static string DualColorToolTip {
            get {
                return ResourceManager.GetString("DualColorToolTip", resourceCulture);
            }
        }
        
        public static string EditHyperLink {
            get {
                return ResourceManager.GetString("EditHyperLink", resourceCulture);
            }
        }
        
        public static string EditTemplate {
            get {
                return ResourceManager.GetString("EditTemplate", resourceCulture);
            }
        }
        
        public static string EmailAddressOptional {
            get {
                return ResourceManager.GetString("EmailAddressOptional", resourceCulture);
            }
        }
        
        public static string EndUserAgreement {
            get {
                return ResourceManager.GetString("EndUserAgreement", resourceCulture);
            }
        }
        
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        public static string ErrorDeletingFile {
            get {
                return ResourceManager.GetString("ErrorDeletingFile", resourceCulture);
            }
        }
        
        public static string ErrorReport {
            get {
                return ResourceManager.GetString("ErrorReport", resourceCulture);
            }
        }
        
        public static string ErrorSentAttempt {
            get {
                return ResourceManager.GetString("ErrorSentAttempt", resourceCulture);
            }
        }
        
        public static string EULA {
            get {
                return ResourceManager.GetString("EULA", resourceCulture);
            }
        }
        
        public static string Expand {
            get {
                return ResourceManager.GetString("Expand", resourceCulture);
            }
        }
        
        public static string F1ForMoreHelp {
            get {
                return ResourceManager.GetString("F1ForMoreHelp", resourceCulture);
            }
        }
        
        public static string FileNotExistOrNA {
            get {
                return ResourceManager.GetString("FileNotExistOrNA", resourceCulture);
            }
        }
        
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        public static string Find {
            get {
                return ResourceManager.GetString("Find", resourceCulture);
            }
        }
        
        public static string Formatting {
            get {
                return ResourceManager.GetString("Formatting", resourceCulture);
            }
        }
        
        public static string HexColorToolTip {
            get {
                return ResourceManager.GetString("HexColorToolTip", resourceCulture);
            }
        }
        
        public static string HideSpellingErrorsTooltip {
            get {
                return ResourceManager.GetString("HideSpellingErrorsTooltip", resourceCulture);
            }
        }
        
        public static string IncludeColon {
            get {
                return ResourceManager.GetString("IncludeColon", resourceCulture);
            }
        }
        
        public static string InitializingComponentsDotDotDot {
            get {
                return ResourceManager.GetString("InitializingComponentsDotDotDot", resourceCulture);
            }
        }
        
        public static string InitializingDotDotDot {
            get {
                return ResourceManager.GetString("InitializingDotDotDot", resourceCulture);
            }
        }
        
        public static string InstallIncomplete {
            get {
                return ResourceManager.GetString("InstallIncomplete", resourceCulture);
            }
        }
        
        public static string InvalidHexColor {
            get {
                return ResourceManager.GetString("InvalidHexColor", resourceCulture);
            }
        }
        
        public static string Italic {
            get {
                return ResourceManager.GetString("Italic", resourceCulture);
            }
        }
        
        public static string LastTransactionName {
            get {
                return ResourceManager.GetString("LastTransactionName", resourceCulture);
            }
        }
        
        public static string LearnMoreAboutPublishing {
            get {
                return ResourceManager.GetString("LearnMoreAboutPublishing", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap LearnMoreIcon {
            get {
                object obj = ResourceManager.GetObject("LearnMoreIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string LibraryProjectsHidden {
            get {
                return ResourceManager.GetString("LibraryProjectsHidden", resourceCulture);
            }
        }
        
        public static string LibraryProjectsShown {
            get {
                return ResourceManager.GetString("LibraryProjectsShown", resourceCulture);
            }
        }
        
        public static string LMSLRS {
            get {
                return ResourceManager.GetString("LMSLRS", resourceCulture);
            }
        }
        
        public static string LowercaseInformation {
            get {
                return ResourceManager.GetString("LowercaseInformation", resourceCulture);
            }
        }
        
        public static string LowMemoryWarningCaption {
            get {
                return ResourceManager.GetString("LowMemoryWarningCaption", resourceCulture);
            }
        }
        
        public static string LowMemoryWarningText {
            get {
                return ResourceManager.GetString("LowMemoryWarningText", resourceCulture);
            }
        }
        
        public static string MessageBoxTextAbort {
            get {
                return ResourceManager.GetString("MessageBoxTextAbort", resourceCulture);
            }
        }
        
        public static string MessageBoxTextCancel {
            get {
                return ResourceManager.GetString("MessageBoxTextCancel", resourceCulture);
            }
        }
        
        public static string MessageBoxTextIgnore {
            get {
                return ResourceManager.GetString("MessageBoxTextIgnore", resourceCulture);
            }
        }
        
        public static string MessageBoxTextNo {
            get {
                return ResourceManager.GetString("MessageBoxTextNo", resourceCulture);
            }
        }
        
        public static string MessageBoxTextOk {
            get {
                return ResourceManager.GetString("MessageBoxTextOk", resourceCulture);
            }
        }
        
        public static string MessageBoxTextRetry {
            get {
                return ResourceManager.GetString("MessageBoxTextRetry", resourceCulture);
            }
        }
        
        public static string MessageBoxTextYes {
            get {
                return ResourceManager.GetString("MessageBoxTextYes", resourceCulture);
            }
        }
        
        public static string MetroButtonDefaultTooltip {
            get {
                return ResourceManager.GetString("MetroButtonDefaultTooltip", resourceCulture);
            }
        }
        
        public static string MixedCaseColon {
            get {
                return ResourceManager.GetString("MixedCaseColon", resourceCulture);
            }
        }
        
        public static string MixedCaseDict {
            get {
                return ResourceManager.GetString("MixedCaseDict", resourceCulture);
            }
        }
        
        public static string MixedDigitsColon {
            get {
                return ResourceManager.GetString("MixedDigitsColon", resourceCulture);
            }
        }
        
        public static string MixedDigitsDict {
            get {
                return ResourceManager.GetString("MixedDigitsDict", resourceCulture);
            }
        }
        
        public static string ModifiedColon {
            get {
                return ResourceManager.GetString("ModifiedColon", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap NewProject {
            get {
                object obj = ResourceManager.GetObject("NewProject", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NoRecentLibraryProjects {
            get {
                return ResourceManager.GetString("NoRecentLibraryProjects", resourceCulture);
            }
        }
        
        public static string NoSpellingSuggestions {
            get {
                return ResourceManager.GetString("NoSpellingSuggestions", resourceCulture);
            }
        }
        
        public static string NotInDictionaryColon {
            get {
                return ResourceManager.GetString("NotInDictionaryColon", resourceCulture);
            }
        }
        
        public static string OffCaps {
            get {
                return ResourceManager.GetString("OffCaps", resourceCulture);
            }
        }
        
        public static string OnCaps {
            get {
                return ResourceManager.GetString("OnCaps", resourceCulture);
            }
        }
        
        public static string OutOfNumericRange {
            get {
                return ResourceManager.GetString("OutOfNumericRange", resourceCulture);
            }
        }
        
        public static string Press {
            get {
                return ResourceManager.GetString("Press", resourceCulture);
            }
        }
        
        public static string pal_10Gray {
            get {
                return ResourceManager.GetString("pal_10Gray", resourceCulture);
            }
        }
        
        public static string pal_15Gray {
            get {
                return ResourceManager.GetString("pal_15Gray", resourceCulture);
            }
        }
        
        public static string pal_20Gray {
            get {
                return ResourceManager.GetString("pal_20Gray", resourceCulture);
            }
        }
        
        public static string pal_25Gray {
            get {
                return ResourceManager.GetString("pal_25Gray", resourceCulture);
            }
        }
        
        public static string pal_30Gray {
            get {
                return ResourceManager.GetString("pal_30Gray", resourceCulture);
            }
        }
        
        public static string pal_35Gray {
            get {
                return ResourceManager.GetString("pal_35Gray", resourceCulture);
            }
        }
        
        public static string pal_40Gray {
            get {
                return ResourceManager.GetString("pal_40Gray", resourceCulture);
            }
        }
        
        public static string pal_45Gray {
            get {
                return ResourceManager.GetString("pal_45Gray", resourceCulture);
            }
        }
        
        public static string pal_50Gray {
            get {
                return ResourceManager.GetString("pal_50Gray", resourceCulture);
            }
        }
        
        public static string pal_55Gray {
            get {
                return ResourceManager.GetString("pal_55Gray", resourceCulture);
            }
        }
        
        public static string pal_60Gray {
            get {
                return ResourceManager.GetString("pal_60Gray", resourceCulture);
            }
        }
        
        public static string pal_65Gray {
            get {
                return ResourceManager.GetString("pal_65Gray", resourceCulture);
            }
        }
        
        public static string pal_70Gray {
            get {
                return ResourceManager.GetString("pal_70Gray", resourceCulture);
            }
        }
        
        public static string pal_75Gray {
            get {
                return ResourceManager.GetString("pal_75Gray", resourceCulture);
            }
        }
        
        public static string pal_80Gray {
            get {
                return ResourceManager.GetString("pal_80Gray", resourceCulture);
            }
        }
        
        public static string pal_85Gray {
            get {
                return ResourceManager.GetString("pal_85Gray", resourceCulture);
            }
        }
        
        public static string pal_90Gray {
            get {
                return ResourceManager.GetString("pal_90Gray", resourceCulture);
            }
        }
        
        public static string pal_95Gray {
            get {
                return ResourceManager.GetString("pal_95Gray", resourceCulture);
            }
        }
        
        public static string pal_Black {
            get {
                return ResourceManager.GetString("pal_Black", resourceCulture);
            }
        }
        
        public static string pal_CMYK_Blue {
            get {
                return ResourceManager.GetString("pal_CMYK_Blue", resourceCulture);
            }
        }
        
        public static string pal_CMYK_Cyan {
            get {
                return ResourceManager.GetString("pal_CMYK_Cyan", resourceCulture);
            }
        }
        
        public static string pal_CMYK_Green {
            get {
                return ResourceManager.GetString("pal_CMYK_Green", resourceCulture);
            }
        }
        
        public static string pal_CMYK_Magenta {
            get {
                return ResourceManager.GetString("pal_CMYK_Magenta", resourceCulture);
            }
        }
        
        public static string pal_CMYK_Red {
            get {
                return ResourceManager.GetString("pal_CMYK_Red", resourceCulture);
            }
        }
        
        public static string pal_CMYK_Yellow {
            get {
                return ResourceManager.GetString("pal_CMYK_Yellow", resourceCulture);
            }
        }
        
        public static string pal_DarkBlue {
            get {
                return ResourceManager.GetString("pal_DarkBlue", resourceCulture);
            }
        }
        
        public static string pal_DarkBlueViolet {
            get {
                return ResourceManager.GetString("pal_DarkBlueViolet", resourceCulture);
            }
        }
        
        public static string pal_DarkCoolBrown {
            get {
                return ResourceManager.GetString("pal_DarkCoolBrown", resourceCulture);
            }
        }
        
        public static string pal_DarkCyan {
            get {
                return ResourceManager.GetString("pal_DarkCyan", resourceCulture);
            }
        }
        
        public static string pal_DarkCyanBlue {
            get {
                return ResourceManager.GetString("pal_DarkCyanBlue", resourceCulture);
            }
        }
        
        public static string pal_DarkerBlue {
            get {
                return ResourceManager.GetString("pal_DarkerBlue", resourceCulture);
            }
        }
        
        public static string pal_DarkerBlueViolet {
            get {
                return ResourceManager.GetString("pal_DarkerBlueViolet", resourceCulture);
            }
        }
        
        public static string pal_DarkerCoolBrown {
            get {
                return ResourceManager.GetString("pal_DarkerCoolBrown", resourceCulture);
            }
        }
        
        public static string pal_DarkerCyan {
            get {
                return ResourceManager.GetString("pal_DarkerCyan", resourceCulture);
            }
        }
        
        public static string pal_DarkerCyanBlue {
            get {
                return ResourceManager.GetString("pal_DarkerCyanBlue", resourceCulture);
            }
        }
        
        public static string pal_DarkerGreen {
            get {
                return ResourceManager.GetString("pal_DarkerGreen", resourceCulture);
            }
        }
        
        public static string pal_DarkerGreenCyan {
            get {
                return ResourceManager.GetString("pal_DarkerGreenCyan", resourceCulture);
            }
        }
        
        public static string pal_DarkerMagenta {
            get {
                return ResourceManager.GetString("pal_DarkerMagenta", resourceCulture);
            }
        }
        
        public static string pal_DarkerMagentaRed {
            get {
                return ResourceManager.GetString("pal_DarkerMagentaRed", resourceCulture);
            }
        }
        
        public static string pal_DarkerPeaGreen {
            get {
                return ResourceManager.GetString("pal_DarkerPeaGreen", resourceCulture);
            }
        }
        
        public static string pal_DarkerRed {
            get {
                return ResourceManager.GetString("pal_DarkerRed", resourceCulture);
            }
        }
        
        public static string pal_DarkerRedOrange {
            get {
                return ResourceManager.GetString("pal_DarkerRedOrange", resourceCulture);
            }
        }
        
        public static string pal_DarkerViolet {
            get {
                return ResourceManager.GetString("pal_DarkerViolet", resourceCulture);
            }
        }
        
        public static string pal_DarkerVioletMagenta {
            get {
                return ResourceManager.GetString("pal_DarkerVioletMagenta", resourceCulture);
            }
        }
        
        public static string pal_DarkerWarmBrown {
            get {
                return ResourceManager.GetString("pal_DarkerWarmBrown", resourceCulture);
            }
        }
        
        public static string pal_DarkerYellow {
            get {
                return ResourceManager.GetString("pal_DarkerYellow", resourceCulture);
            }
        }
        
        public static string pal_DarkerYellowGreen {
            get {
                return ResourceManager.GetString("pal_DarkerYellowGreen", resourceCulture);
            }
        }
        
        public static string pal_DarkerYellowOrange {
            get {
                return ResourceManager.GetString("pal_DarkerYellowOrange", resourceCulture);
            }
        }
        
        public static string pal_DarkGreen {
            get {
                return ResourceManager.GetString("pal_DarkGreen", resourceCulture);
            }
        }
        
        public static string pal_DarkGreenCyan {
            get {
                return ResourceManager.GetString("pal_DarkGreenCyan", resourceCulture);
            }
        }
        
        public static string pal_DarkMagenta {
            get {
                return ResourceManager.GetString("pal_DarkMagenta", resourceCulture);
            }
        }
        
        public static string pal_DarkMagentaRed {
            get {
                return ResourceManager.GetString("pal_DarkMagentaRed", resourceCulture);
            }
        }
        
        public static string pal_DarkPeaGreen {
            get {
                return ResourceManager.GetString("pal_DarkPeaGreen", resourceCulture);
            }
        }
        
        public static string pal_DarkRed {
            get {
                return ResourceManager.GetString("pal_DarkRed", resourceCulture);
            }
        }
        
        public static string pal_DarkRedOrange {
            get {
                return ResourceManager.GetString("pal_DarkRedOrange", resourceCulture);
            }
        }
        
        public static string pal_DarkViolet {
            get {
                return ResourceManager.GetString("pal_DarkViolet", resourceCulture);
            }
        }
        
        public static string pal_DarkVioletMagenta {
            get {
                return ResourceManager.GetString("pal_DarkVioletMagenta", resourceCulture);
            }
        }
        
        public static string pal_DarkWarmBrown {
            get {
                return ResourceManager.GetString("pal_DarkWarmBrown", resourceCulture);
            }
        }
        
        public static string pal_DarkYellow {
            get {
                return ResourceManager.GetString("pal_DarkYellow", resourceCulture);
            }
        }
        
        public static string pal_DarkYellowGreen {
            get {
                return ResourceManager.GetString("pal_DarkYellowGreen", resourceCulture);
            }
        }
        
        public static string pal_DarkYellowOrange {
            get {
                return ResourceManager.GetString("pal_DarkYellowOrange", resourceCulture);
            }
        }
        
        public static string pal_LightBlue {
            get {
                return ResourceManager.GetString("pal_LightBlue", resourceCulture);
            }
        }
        
        public static string pal_LightBlueViolet {
            get {
                return ResourceManager.GetString("pal_LightBlueViolet", resourceCulture);
            }
        }
        
        public static string pal_LightCoolBrown {
            get {
                return ResourceManager.GetString("pal_LightCoolBrown", resourceCulture);
            }
        }
        
        public static string pal_LightCyan {
            get {
                return ResourceManager.GetString("pal_LightCyan", resourceCulture);
            }
        }
        
        public static string pal_LightCyanBlue {
            get {
                return ResourceManager.GetString("pal_LightCyanBlue", resourceCulture);
            }
        }
        
        public static string pal_LightGreen {
            get {
                return ResourceManager.GetString("pal_LightGreen", resourceCulture);
            }
        }
        
        public static string pal_LightGreenCyan {
            get {
                return ResourceManager.GetString("pal_LightGreenCyan", resourceCulture);
            }
        }
        
        public static string pal_LightMagenta {
            get {
                return ResourceManager.GetString("pal_LightMagenta", resourceCulture);
            }
        }
        
        public static string pal_LightMagentaRed {
            get {
                return ResourceManager.GetString("pal_LightMagentaRed", resourceCulture);
            }
        }
        
        public static string pal_LightPeaGreen {
            get {
                return ResourceManager.GetString("pal_LightPeaGreen", resourceCulture);
            }
        }
        
        public static string pal_LightRed {
            get {
                return ResourceManager.GetString("pal_LightRed", resourceCulture);
            }
        }
        
        public static string pal_LightRedOrange {
            get {
                return ResourceManager.GetString("pal_LightRedOrange", resourceCulture);
            }
        }
        
        public static string pal_LightViolet {
            get {
                return ResourceManager.GetString("pal_LightViolet", resourceCulture);
            }
        }
        
        public static string pal_LightVioletMagenta {
            get {
                return ResourceManager.GetString("pal_LightVioletMagenta", resourceCulture);
            }
        }
        
        public static string pal_LightWarmBrown {
            get {
                return ResourceManager.GetString("pal_LightWarmBrown", resourceCulture);
            }
        }
        
        public static string pal_LightYellow {
            get {
                return ResourceManager.GetString("pal_LightYellow", resourceCulture);
            }
        }
        
        public static string pal_LightYellowGreen {
            get {
                return ResourceManager.GetString("pal_LightYellowGreen", resourceCulture);
            }
        }
        
        public static string pal_LightYellowOrange {
            get {
                return ResourceManager.GetString("pal_LightYellowOrange", resourceCulture);
            }
        }
        
        public static string pal_MediumCoolBrown {
            get {
                return ResourceManager.GetString("pal_MediumCoolBrown", resourceCulture);
            }
        }
        
        public static string pal_MediumWarmBrown {
            get {
                return ResourceManager.GetString("pal_MediumWarmBrown", resourceCulture);
            }
        }
        
        public static string pal_PaleCoolBrown {
            get {
                return ResourceManager.GetString("pal_PaleCoolBrown", resourceCulture);
            }
        }
        
        public static string pal_PaleWarmBrown {
            get {
                return ResourceManager.GetString("pal_PaleWarmBrown", resourceCulture);
            }
        }
        
        public static string pal_PastelBlue {
            get {
                return ResourceManager.GetString("pal_PastelBlue", resourceCulture);
            }
        }
        
        public static string pal_PastelBlueViolet {
            get {
                return ResourceManager.GetString("pal_PastelBlueViolet", resourceCulture);
            }
        }
        
        public static string pal_PastelCyan {
            get {
                return ResourceManager.GetString("pal_PastelCyan", resourceCulture);
            }
        }
        
        public static string pal_PastelCyanBlue {
            get {
                return ResourceManager.GetString("pal_PastelCyanBlue", resourceCulture);
            }
        }
        
        public static string pal_PastelGreen {
            get {
                return ResourceManager.GetString("pal_PastelGreen", resourceCulture);
            }
        }
        
        public static string pal_PastelGreenCyan {
            get {
                return ResourceManager.GetString("pal_PastelGreenCyan", resourceCulture);
            }
        }
        
        public static string pal_PastelMagenta {
            get {
                return ResourceManager.GetString("pal_PastelMagenta", resourceCulture);
            }
        }
        
        public static string pal_PastelMagentaRed {
            get {
                return ResourceManager.GetString("pal_PastelMagentaRed", resourceCulture);
            }
        }
        
        public static string pal_PastelPeaGreen {
            get {
                return ResourceManager.GetString("pal_PastelPeaGreen", resourceCulture);
            }
        }
        
        public static string pal_PastelRed {
            get {
                return ResourceManager.GetString("pal_PastelRed", resourceCulture);
            }
        }
        
        public static string pal_PastelRedOrange {
            get {
                return ResourceManager.GetString("pal_PastelRedOrange", resourceCulture);
            }
        }
        
        public static string pal_PastelViolet {
            get {
                return ResourceManager.GetString("pal_PastelViolet", resourceCulture);
            }
        }
        
        public static string pal_PastelVioletMagenta {
            get {
                return ResourceManager.GetString("pal_PastelVioletMagenta", resourceCulture);
            }
        }
        
        public static string pal_PastelYellow {
            get {
                return ResourceManager.GetString("pal_PastelYellow", resourceCulture);
            }
        }
        
        public static string pal_PastelYellowGreen {
            get {
                return ResourceManager.GetString("pal_PastelYellowGreen", resourceCulture);
            }
        }
        
        public static string pal_PastelYellowOrange {
            get {
                return ResourceManager.GetString("pal_PastelYellowOrange", resourceCulture);
            }
        }
        
        public static string pal_PureBlue {
            get {
                return ResourceManager.GetString("pal_PureBlue", resourceCulture);
            }
        }
        
        public static string pal_PureBlueViolet {
            get {
                return ResourceManager.GetString("pal_PureBlueViolet", resourceCulture);
            }
        }
        
        public static string pal_PureCyan {
            get {
                return ResourceManager.GetString("pal_PureCyan", resourceCulture);
            }
        }
        
        public static string pal_PureCyanBlue {
            get {
                return ResourceManager.GetString("pal_PureCyanBlue", resourceCulture);
            }
        }
        
        public static string pal_PureGreen {
            get {
                return ResourceManager.GetString("pal_PureGreen", resourceCulture);
            }
        }
        
        public static string pal_PureGreenCyan {
            get {
                return ResourceManager.GetString("pal_PureGreenCyan", resourceCulture);
            }
        }
        
        public static string pal_PureMagenta {
            get {
                return ResourceManager.GetString("pal_PureMagenta", resourceCulture);
            }
        }
        
        public static string pal_PureMagentaRed {
            get {
                return ResourceManager.GetString("pal_PureMagentaRed", resourceCulture);
            }
        }
        
        public static string pal_PurePeaGreen {
            get {
                return ResourceManager.GetString("pal_PurePeaGreen", resourceCulture);
            }
        }
        
        public static string pal_PureRed {
            get {
                return ResourceManager.GetString("pal_PureRed", resourceCulture);
            }
        }
        
        public static string pal_PureRedOrange {
            get {
                return ResourceManager.GetString("pal_PureRedOrange", resourceCulture);
            }
        }
        
        public static string pal_PureViolet {
            get {
                return ResourceManager.GetString("pal_PureViolet", resourceCulture);
            }
        }
        
        public static string pal_PureVioletMagenta {
            get {
                return ResourceManager.GetString("pal_PureVioletMagenta", resourceCulture);
            }
        }
        
        public static string pal_PureYellow {
            get {
                return ResourceManager.GetString("pal_PureYellow", resourceCulture);
            }
        }
        
        public static string pal_PureYellowGreen {
            get {
                return ResourceManager.GetString("pal_PureYellowGreen", resourceCulture);
            }
        }
        
        public static string pal_PureYellowOrange {
            get {
                return ResourceManager.GetString("pal_PureYellowOrange", resourceCulture);
            }
        }
        
        public static string pal_RGBBlue {
            get {
                return ResourceManager.GetString("pal_RGBBlue", resourceCulture);
            }
        }
        
        public static string pal_RGBCyan {
            get {
                return ResourceManager.GetString("pal_RGBCyan", resourceCulture);
            }
        }
        
        public static string pal_RGBGreen {
            get {
                return ResourceManager.GetString("pal_RGBGreen", resourceCulture);
            }
        }
        
        public static string pal_RGBMagenta {
            get {
                return ResourceManager.GetString("pal_RGBMagenta", resourceCulture);
            }
        }
        
        public static string pal_RGBRed {
            get {
                return ResourceManager.GetString("pal_RGBRed", resourceCulture);
            }
        }
        
        public static string pal_RGBYellow {
            get {
                return ResourceManager.GetString("pal_RGBYellow", resourceCulture);
            }
        }
        
        public static string pal_White {
            get {
                return ResourceManager.GetString("pal_White", resourceCulture);
            }
        }
        
        public static string Paste {
            get {
                return ResourceManager.GetString("Paste", resourceCulture);
            }
        }
        
        public static string PhoneticMessage {
            get {
                return ResourceManager.GetString("PhoneticMessage", resourceCulture);
            }
        }
        
        public static string PinButtonTooltip {
            get {
                return ResourceManager.GetString("PinButtonTooltip", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string ProductErrorReportFormat {
            get {
                return ResourceManager.GetString("ProductErrorReportFormat", resourceCulture);
            }
        }
        
        public static string ProductNotInstalled {
            get {
                return ResourceManager.GetString("ProductNotInstalled", resourceCulture);
            }
        }
        
        public static string PublishAllLanguages {
            get {
                return ResourceManager.GetString("PublishAllLanguages", resourceCulture);
            }
        }
        
        public static string PublishLanguageCount {
            get {
                return ResourceManager.GetString("PublishLanguageCount", resourceCulture);
            }
        }
        
        public static string PublishLanguageSource {
            get {
                return ResourceManager.GetString("PublishLanguageSource", resourceCulture);
            }
        }
        
        public static string PublishSelectALanguage {
            get {
                return ResourceManager.GetString("PublishSelectALanguage", resourceCulture);
            }
        }
        
        public static string QuestionGroupRandomizeAll {
            get {
                return ResourceManager.GetString("QuestionGroupRandomizeAll", resourceCulture);
            }
        }
        
        public static string QuestionGroupRandomizeIncludeMorethanOne {
            get {
                return ResourceManager.GetString("QuestionGroupRandomizeIncludeMorethanOne", resourceCulture);
            }
        }
        
        public static string QuestionGroupRandomizeIncludeOne {
            get {
                return ResourceManager.GetString("QuestionGroupRandomizeIncludeOne", resourceCulture);
            }
        }
        
        public static string Recent {
            get {
                return ResourceManager.GetString("Recent", resourceCulture);
            }
        }
        
        public static string RecentColor {
            get {
                return ResourceManager.GetString("RecentColor", resourceCulture);
            }
        }
        
        public static string RecentLibraryProjects {
            get {
                return ResourceManager.GetString("RecentLibraryProjects", resourceCulture);
            }
        }
        
        public static string RecentLocalProjects {
            get {
                return ResourceManager.GetString("RecentLocalProjects", resourceCulture);
            }
        }
        
        public static string RecentTemplates {
            get {
                return ResourceManager.GetString("RecentTemplates", resourceCulture);
            }
        }
        
        public static string Redock {
            get {
                return ResourceManager.GetString("Redock", resourceCulture);
            }
        }
        
        public static string RedockToolTip {
            get {
                return ResourceManager.GetString("RedockToolTip", resourceCulture);
            }
        }
        
        public static string RemoveFromList {
            get {
                return ResourceManager.GetString("RemoveFromList", resourceCulture);
            }
        }
        
        public static string RemoveHyperLink {
            get {
                return ResourceManager.GetString("RemoveHyperLink", resourceCulture);
            }
        }
        
        public static string RepeatedWordColon {
            get {
                return ResourceManager.GetString("RepeatedWordColon", resourceCulture);
            }
        }
        
        public static string RepeatedWordDict {
            get {
                return ResourceManager.GetString("RepeatedWordDict", resourceCulture);
            }
        }
        
        public static string Replace {
            get {
                return ResourceManager.GetString("Replace", resourceCulture);
            }
        }
        
        public static string ReportFailed {
            get {
                return ResourceManager.GetString("ReportFailed", resourceCulture);
            }
        }
        
        public static string Review360 {
            get {
                return ResourceManager.GetString("Review360", resourceCulture);
            }
        }
        
        public static string RibbonChunkBetaBadgeToolTip {
            get {
                return ResourceManager.GetString("RibbonChunkBetaBadgeToolTip", resourceCulture);
            }
        }
        
        public static string SelectAFolderDialogFilter {
            get {
                return ResourceManager.GetString("SelectAFolderDialogFilter", resourceCulture);
            }
        }
        
        public static string SelectAFolderDialogTitle {
            get {
                return ResourceManager.GetString("SelectAFolderDialogTitle", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectMoreColorsDotDotDot {
            get {
                return ResourceManager.GetString("SelectMoreColorsDotDotDot", resourceCulture);
            }
        }
        
        public static string ShareWithReachThreeSixty {
            get {
                return ResourceManager.GetString("ShareWithReachThreeSixty", resourceCulture);
            }
        }
        
        public static string SignInToSeeLibraryProjects {
            get {
                return ResourceManager.GetString("SignInToSeeLibraryProjects", resourceCulture);
            }
        }
        
        public static string SizeColon {
            get {
                return ResourceManager.GetString("SizeColon", resourceCulture);
            }
        }
        
        public static string SomethingWentWrongX {
            get {
                return ResourceManager.GetString("SomethingWentWrongX", resourceCulture);
            }
        }
        
        public static string Spelling {
            get {
                return ResourceManager.GetString("Spelling", resourceCulture);
            }
        }
        
        public static string SpellingCheckIsComplete {
            get {
                return ResourceManager.GetString("SpellingCheckIsComplete", resourceCulture);
            }
        }
        
        public static string SpellingColonLanguageX {
            get {
                return ResourceManager.GetString("SpellingColonLanguageX", resourceCulture);
            }
        }
        
        public static string SubScript {
            get {
                return ResourceManager.GetString("SubScript", resourceCulture);
            }
        }
        
        public static string Superscript {
            get {
                return ResourceManager.GetString("Superscript", resourceCulture);
            }
        }
        
        public static string TabControlCloseTab {
            get {
                return ResourceManager.GetString("TabControlCloseTab", resourceCulture);
            }
        }
        
        public static string TabControlNewSlideButton {
            get {
                return ResourceManager.GetString("TabControlNewSlideButton", resourceCulture);
            }
        }
        
        public static string TabControlPinTab {
            get {
                return ResourceManager.GetString("TabControlPinTab", resourceCulture);
            }
        }
        
        public static string TermsOfService {
            get {
                return ResourceManager.GetString("TermsOfService", resourceCulture);
            }
        }
        
        public static string ThumbNailNA {
            get {
                return ResourceManager.GetString("ThumbNailNA", resourceCulture);
            }
        }
        
        public static string TitleColon {
            get {
                return ResourceManager.GetString("TitleColon", resourceCulture);
            }
        }
        
        public static string TrademarksFormat {
            get {
                return ResourceManager.GetString("TrademarksFormat", resourceCulture);
            }
        }
        
        public static string Transparent {
            get {
                return ResourceManager.GetString("Transparent", resourceCulture);
            }
        }
        
        public static string Typing {
            get {
                return ResourceManager.GetString("Typing", resourceCulture);
            }
        }
        
        public static string Underline {
            get {
                return ResourceManager.GetString("Underline", resourceCulture);
            }
        }
        
        public static string Undo {
            get {
                return ResourceManager.GetString("Undo", resourceCulture);
            }
        }
        
        public static string UndoActionTyping {
            get {
                return ResourceManager.GetString("UndoActionTyping", resourceCulture);
            }
        }
        
        public static string UndoActionUnknown {
            get {
                return ResourceManager.GetString("UndoActionUnknown", resourceCulture);
            }
        }
        
        public static string Undock {
            get {
                return ResourceManager.GetString("Undock", resourceCulture);
            }
        }
        
        public static string Video {
            get {
                return ResourceManager.GetString("Video", resourceCulture);
            }
        }
        
        public static string ViewPublishedContent {
            get {
                return ResourceManager.GetString("ViewPublishedContent", resourceCulture);
            }
        }
        
        public static string Web {
            get {
                return ResourceManager.GetString("Web", resourceCulture);
            }
        }
        
        public static string WeWillOnlyContactYou {
            get {
                return ResourceManager.GetString("WeWillOnlyContactYou", resourceCulture);
            }
        }
        
        public static string WhatWereYouDoing {
            get {
                return ResourceManager.GetString("WhatWereYouDoing", resourceCulture);
            }
        }
        
        public static string Word {
            get {
                return ResourceManager.GetString("Word", resourceCulture);
            }
        }
        
        public static string WordNotInDictionaries {
            get {
                return ResourceManager.GetString("WordNotInDictionaries", resourceCulture);
            }
        }
        
        public static string XDefault {
            get {
                return ResourceManager.GetString("XDefault", resourceCulture);
            }
        }
        
        public static string XFindFinishedMessage {
            get {
                return ResourceManager.GetString("XFindFinishedMessage", resourceCulture);
            }
        }
        
        public static string XNothingFoundMessage {
            get {
                return ResourceManager.GetString("XNothingFoundMessage", resourceCulture);
            }
        }
        
        public static string XReplaceCountOne {
            get {
                return ResourceManager.GetString("XReplaceCountOne", resourceCulture);
            }
        }
        
        public static string XYReplaceCountMany {
            get {
                return ResourceManager.GetString("XYReplaceCountMany", resourceCulture);
            }
        }
        
        public static string Zoom {
            get {
                return ResourceManager.GetString("Zoom", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ZoomWindow16x16 {
            get {
                object obj = ResourceManager.GetObject("ZoomWindow16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
