namespace Zaldaren.Resources.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string ConsoleToolTip {
            get {
                return ResourceManager.GetString("ConsoleToolTip", resourceCulture);
            }
        }
        
        public static string ContactUsOption {
            get {
                return ResourceManager.GetString("ContactUsOption", resourceCulture);
            }
        }
        
        public static string ContactUsOptionDesc {
            get {
                return ResourceManager.GetString("ContactUsOptionDesc", resourceCulture);
            }
        }
        
        public static string ContactUsUrl {
            get {
                return ResourceManager.GetString("ContactUsUrl", resourceCulture);
            }
        }
        
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        public static string CopyGuideTransactionName {
            get {
                return ResourceManager.GetString("CopyGuideTransactionName", resourceCulture);
            }
        }
        
        public static string CopyToolTip {
            get {
                return ResourceManager.GetString("CopyToolTip", resourceCulture);
            }
        }
        
        public static string Correct {
            get {
                return ResourceManager.GetString("Correct", resourceCulture);
            }
        }
        
        public static string CorruptProject {
            get {
                return ResourceManager.GetString("CorruptProject", resourceCulture);
            }
        }
        
        public static string CouldNotOpenProject {
            get {
                return ResourceManager.GetString("CouldNotOpenProject", resourceCulture);
            }
        }
        
        public static string CouldNotSyncWithZaldarenThreeSixty {
            get {
                return ResourceManager.GetString("CouldNotSyncWithZaldarenThreeSixty", resourceCulture);
            }
        }
        
        public static string CreateANewProject {
            get {
                return ResourceManager.GetString("CreateANewProject", resourceCulture);
            }
        }
        
        public static string CreateGuideTransactionName {
            get {
                return ResourceManager.GetString("CreateGuideTransactionName", resourceCulture);
            }
        }
        
        public static string CreateHorizontalGuide {
            get {
                return ResourceManager.GetString("CreateHorizontalGuide", resourceCulture);
            }
        }
        
        public static string CreateVerticalGuide {
            get {
                return ResourceManager.GetString("CreateVerticalGuide", resourceCulture);
            }
        }
        
        public static string CropNextSlideTooltip {
            get {
                return ResourceManager.GetString("CropNextSlideTooltip", resourceCulture);
            }
        }
        
        public static string CropPreviousSlideTooltip {
            get {
                return ResourceManager.GetString("CropPreviousSlideTooltip", resourceCulture);
            }
        }
        
        public static string CuePointX {
            get {
                return ResourceManager.GetString("CuePointX", resourceCulture);
            }
        }
        
        public static string CurrentNewLinePlayer {
            get {
                return ResourceManager.GetString("CurrentNewLinePlayer", resourceCulture);
            }
        }
        
        public static string Cursors {
            get {
                return ResourceManager.GetString("Cursors", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string CustomAnimationToolTip {
            get {
                return ResourceManager.GetString("CustomAnimationToolTip", resourceCulture);
            }
        }
        
        public static string CutToolTip {
            get {
                return ResourceManager.GetString("CutToolTip", resourceCulture);
            }
        }
        
        public static string DecisionAddChoiceToolTip {
            get {
                return ResourceManager.GetString("DecisionAddChoiceToolTip", resourceCulture);
            }
        }
        
        public static string DecisionAttemptsToolTip {
            get {
                return ResourceManager.GetString("DecisionAttemptsToolTip", resourceCulture);
            }
        }
        
        public static string DecisionDemoteChoiceToolTip {
            get {
                return ResourceManager.GetString("DecisionDemoteChoiceToolTip", resourceCulture);
            }
        }
        
        public static string DecisionFeedbackToolTip {
            get {
                return ResourceManager.GetString("DecisionFeedbackToolTip", resourceCulture);
            }
        }
        
        public static string DecisionLayoutChoiceToolTip {
            get {
                return ResourceManager.GetString("DecisionLayoutChoiceToolTip", resourceCulture);
            }
        }
        
        public static string DecisionPromoteChoiceToolTip {
            get {
                return ResourceManager.GetString("DecisionPromoteChoiceToolTip", resourceCulture);
            }
        }
        
        public static string DecisionRemoveChoiceToolTip {
            get {
                return ResourceManager.GetString("DecisionRemoveChoiceToolTip", resourceCulture);
            }
        }
        
        public static string DecisionScoreLevelToolTip {
            get {
                return ResourceManager.GetString("DecisionScoreLevelToolTip", resourceCulture);
            }
        }
        
        public static string DecisionShuffleAnswersToolTip {
            get {
                return ResourceManager.GetString("DecisionShuffleAnswersToolTip", resourceCulture);
            }
        }
        
        public static string DecisionTextPaneToolTip {
            get {
                return ResourceManager.GetString("DecisionTextPaneToolTip", resourceCulture);
            }
        }
        
        public static string DecisionWarnIncompleteChoice {
            get {
                return ResourceManager.GetString("DecisionWarnIncompleteChoice", resourceCulture);
            }
        }
        
        public static string DecisionWarnNoCorrectChoice {
            get {
                return ResourceManager.GetString("DecisionWarnNoCorrectChoice", resourceCulture);
            }
        }
        
        public static string DecisionWarnNoText {
            get {
                return ResourceManager.GetString("DecisionWarnNoText", resourceCulture);
            }
        }
        
        public static string DecisionWarnTooFewChoices {
            get {
                return ResourceManager.GetString("DecisionWarnTooFewChoices", resourceCulture);
            }
        }
        
        public static string DefaultExt {
            get {
                return ResourceManager.GetString("DefaultExt", resourceCulture);
            }
        }
        
        public static string DefaultTemplateExt {
            get {
                return ResourceManager.GetString("DefaultTemplateExt", resourceCulture);
            }
        }
        
        public static string DefaultTranslationFileName {
            get {
                return ResourceManager.GetString("DefaultTranslationFileName", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteConfirmation {
            get {
                return ResourceManager.GetString("DeleteConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteCuePoint {
            get {
                return ResourceManager.GetString("DeleteCuePoint", resourceCulture);
            }
        }
        
        public static string DeleteMarker {
            get {
                return ResourceManager.GetString("DeleteMarker", resourceCulture);
            }
        }
        
        public static string DeleteMasterPrompt {
            get {
                return ResourceManager.GetString("DeleteMasterPrompt", resourceCulture);
            }
        }
        
        public static string DeleteNewLineScene {
            get {
                return ResourceManager.GetString("DeleteNewLineScene", resourceCulture);
            }
        }
        
        public static string DeletePlayerX {
            get {
                return ResourceManager.GetString("DeletePlayerX", resourceCulture);
            }
        }
        
        public static string DeleteSceneNoSpace {
            get {
                return ResourceManager.GetString("DeleteSceneNoSpace", resourceCulture);
            }
        }
        
        public static string DeleteSceneToolTip {
            get {
                return ResourceManager.GetString("DeleteSceneToolTip", resourceCulture);
            }
        }
        
        public static string DeleteSlideToolTip {
            get {
                return ResourceManager.GetString("DeleteSlideToolTip", resourceCulture);
            }
        }
        
        public static string DeleteSpaceSlide {
            get {
                return ResourceManager.GetString("DeleteSpaceSlide", resourceCulture);
            }
        }
        
        public static string DeleteThisTheme {
            get {
                return ResourceManager.GetString("DeleteThisTheme", resourceCulture);
            }
        }
        
        public static string DescriptionBaseText {
            get {
                return ResourceManager.GetString("DescriptionBaseText", resourceCulture);
            }
        }
        
        public static string Desktop {
            get {
                return ResourceManager.GetString("Desktop", resourceCulture);
            }
        }
        
        public static string Device {
            get {
                return ResourceManager.GetString("Device", resourceCulture);
            }
        }
        
        public static string DisplayQuizResults {
            get {
                return ResourceManager.GetString("DisplayQuizResults", resourceCulture);
            }
        }
        
        public static string DontAskAgain {
            get {
                return ResourceManager.GetString("DontAskAgain", resourceCulture);
            }
        }
        
        public static string DontShowAgain {
            get {
                return ResourceManager.GetString("DontShowAgain", resourceCulture);
            }
        }
        
        public static string DontWorryBackup {
            get {
                return ResourceManager.GetString("DontWorryBackup", resourceCulture);
            }
        }
        
        public static string Double {
            get {
                return ResourceManager.GetString("Double", resourceCulture);
            }
        }
        
        public static string Duplicate {
            get {
                return ResourceManager.GetString("Duplicate", resourceCulture);
            }
        }
        
        public static string DuplicateSlideToolTip {
            get {
                return ResourceManager.GetString("DuplicateSlideToolTip", resourceCulture);
            }
        }
        
        public static string DurationBaseText {
            get {
                return ResourceManager.GetString("DurationBaseText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap EaseFast {
            get {
                object obj = ResourceManager.GetObject("EaseFast", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap EaseIn {
            get {
                object obj = ResourceManager.GetObject("EaseIn", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap EaseInOut {
            get {
                object obj = ResourceManager.GetObject("EaseInOut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap EaseMedium {
            get {
                object obj = ResourceManager.GetObject("EaseMedium", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap EaseOut {
            get {
                object obj = ResourceManager.GetObject("EaseOut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap EaseSlow {
            get {
                object obj = ResourceManager.GetObject("EaseSlow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap EaseVeryFast {
            get {
                object obj = ResourceManager.GetObject("EaseVeryFast", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap EasingDirection {
            get {
                object obj = ResourceManager.GetObject("EasingDirection", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap EasingSpeed {
            get {
                object obj = ResourceManager.GetObject("EasingSpeed", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        public static string EditCurrentPreviewSlideToolTip {
            get {
                return ResourceManager.GetString("EditCurrentPreviewSlideToolTip", resourceCulture);
            }
        }
        
        public static string EditMaster {
            get {
                return ResourceManager.GetString("EditMaster", resourceCulture);
            }
        }
        
        public static string EditTheme {
            get {
                return ResourceManager.GetString("EditTheme", resourceCulture);
            }
        }
        
        public static string EffectOptionsToolTip {
            get {
                return ResourceManager.GetString("EffectOptionsToolTip", resourceCulture);
            }
        }
        
        public static string EmailClientError {
            get {
                return ResourceManager.GetString("EmailClientError", resourceCulture);
            }
        }
        
        public static string EmphasisAnimationWizardTitle {
            get {
                return ResourceManager.GetString("EmphasisAnimationWizardTitle", resourceCulture);
            }
        }
        
        public static string EncodingXDotDotDot {
            get {
                return ResourceManager.GetString("EncodingXDotDotDot", resourceCulture);
            }
        }
        
        public static string EndMarginPrompt {
            get {
                return ResourceManager.GetString("EndMarginPrompt", resourceCulture);
            }
        }
        
        public static string EntranceAnimations {
            get {
                return ResourceManager.GetString("EntranceAnimations", resourceCulture);
            }
        }
        
        public static string ErrorOpeningProject {
            get {
                return ResourceManager.GetString("ErrorOpeningProject", resourceCulture);
            }
        }
        
        public static string Exactly {
            get {
                return ResourceManager.GetString("Exactly", resourceCulture);
            }
        }
        
        public static string Exit {
            get {
                return ResourceManager.GetString("Exit", resourceCulture);
            }
        }
        
        public static string ExitAnimations {
            get {
                return ResourceManager.GetString("ExitAnimations", resourceCulture);
            }
        }
        
        public static string ExportDotDotDot {
            get {
                return ResourceManager.GetString("ExportDotDotDot", resourceCulture);
            }
        }
        
        public static string ExportingTranslation {
            get {
                return ResourceManager.GetString("ExportingTranslation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap ExportMenuItem32x32 {
            get {
                object obj = ResourceManager.GetObject("ExportMenuItem32x32", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ExportPlayersFilter {
            get {
                return ResourceManager.GetString("ExportPlayersFilter", resourceCulture);
            }
        }
        
        public static string ExportSoundToolTip {
            get {
                return ResourceManager.GetString("ExportSoundToolTip", resourceCulture);
            }
        }
        
        public static string ExpressionTabTitle {
            get {
                return ResourceManager.GetString("ExpressionTabTitle", resourceCulture);
            }
        }
        
        public static string ExternalInterfacePlayerWarningMessage {
            get {
                return ResourceManager.GetString("ExternalInterfacePlayerWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap Eyedropper {
            get {
                object obj = ResourceManager.GetObject("Eyedropper", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Features {
            get {
                return ResourceManager.GetString("Features", resourceCulture);
            }
        }
        
        public static string Feedback {
            get {
                return ResourceManager.GetString("Feedback", resourceCulture);
            }
        }
        
        public static string FeedbackMasterToolTip {
            get {
                return ResourceManager.GetString("FeedbackMasterToolTip", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        public static string FileCannotBeOpenedBy {
            get {
                return ResourceManager.GetString("FileCannotBeOpenedBy", resourceCulture);
            }
        }
        
        public static string FileHasBadFormat {
            get {
                return ResourceManager.GetString("FileHasBadFormat", resourceCulture);
            }
        }
        
        public static string FileInUse {
            get {
                return ResourceManager.GetString("FileInUse", resourceCulture);
            }
        }
        
        public static string FileInUseByProcessName {
            get {
                return ResourceManager.GetString("FileInUseByProcessName", resourceCulture);
            }
        }
        
        public static string FileInUseCaption {
            get {
                return ResourceManager.GetString("FileInUseCaption", resourceCulture);
            }
        }
        
        public static string FileNameRequired {
            get {
                return ResourceManager.GetString("FileNameRequired", resourceCulture);
            }
        }
        
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        public static string FileOverwritePrompt {
            get {
                return ResourceManager.GetString("FileOverwritePrompt", resourceCulture);
            }
        }
        
        public static string FilledRoundBulletToolTip {
            get {
                return ResourceManager.GetString("FilledRoundBulletToolTip", resourceCulture);
            }
        }
        
        public static string FindAndReplaceFontsDescription {
            get {
                return ResourceManager.GetString("FindAndReplaceFontsDescription", resourceCulture);
            }
        }
        
        public static string FindAndReplaceFontsName {
            get {
                return ResourceManager.GetString("FindAndReplaceFontsName", resourceCulture);
            }
        }
        
        public static string FindingDurationText {
            get {
                return ResourceManager.GetString("FindingDurationText", resourceCulture);
            }
        }
        
        public static string FinishButtonText {
            get {
                return ResourceManager.GetString("FinishButtonText", resourceCulture);
            }
        }
        
        public static string FirstLine {
            get {
                return ResourceManager.GetString("FirstLine", resourceCulture);
            }
        }
        
        public static string FiveFortySD {
            get {
                return ResourceManager.GetString("FiveFortySD", resourceCulture);
            }
        }
        
        public static string FlashContentNotSupported {
            get {
                return ResourceManager.GetString("FlashContentNotSupported", resourceCulture);
            }
        }
        
        public static string FlvCodecRequired {
            get {
                return ResourceManager.GetString("FlvCodecRequired", resourceCulture);
            }
        }
        
        public static string FontBody {
            get {
                return ResourceManager.GetString("FontBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap FontDialog {
            get {
                object obj = ResourceManager.GetObject("FontDialog", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string FontHeadings {
            get {
                return ResourceManager.GetString("FontHeadings", resourceCulture);
            }
        }
        
        public static string FontNameBody {
            get {
                return ResourceManager.GetString("FontNameBody", resourceCulture);
            }
        }
        
        public static string FontNameHeadings {
            get {
                return ResourceManager.GetString("FontNameHeadings", resourceCulture);
            }
        }
        
        public static string FontXNotAvailableConfirmation {
            get {
                return ResourceManager.GetString("FontXNotAvailableConfirmation", resourceCulture);
            }
        }
        
        public static string Formal {
            get {
                return ResourceManager.GetString("Formal", resourceCulture);
            }
        }
        
        public static string FormatPainterToolTip {
            get {
                return ResourceManager.GetString("FormatPainterToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap FormElements {
            get {
                object obj = ResourceManager.GetObject("FormElements", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        public static string GenericAudioProgress {
            get {
                return ResourceManager.GetString("GenericAudioProgress", resourceCulture);
            }
        }
        
        public static string GetFlashUrl {
            get {
                return ResourceManager.GetString("GetFlashUrl", resourceCulture);
            }
        }
        
        public static string Glossary {
            get {
                return ResourceManager.GetString("Glossary", resourceCulture);
            }
        }
        
        public static string GoOnlineOption {
            get {
                return ResourceManager.GetString("GoOnlineOption", resourceCulture);
            }
        }
        
        public static string GoOnlineOptionDesc {
            get {
                return ResourceManager.GetString("GoOnlineOptionDesc", resourceCulture);
            }
        }
        
        public static string GoOnlineUrl {
            get {
                return ResourceManager.GetString("GoOnlineUrl", resourceCulture);
            }
        }
        
        public static string GridlistRowX {
            get {
                return ResourceManager.GetString("GridlistRowX", resourceCulture);
            }
        }
        
        public static string GroupNameApply {
            get {
                return ResourceManager.GetString("GroupNameApply", resourceCulture);
            }
        }
        
        public static string GroupNameDefault {
            get {
                return ResourceManager.GetString("GroupNameDefault", resourceCulture);
            }
        }
        
        public static string GroupToolTip {
            get {
                return ResourceManager.GetString("GroupToolTip", resourceCulture);
            }
        }
        
        public static string GroupToolTip2 {
            get {
                return ResourceManager.GetString("GroupToolTip2", resourceCulture);
            }
        }
        
        public static string GuidePositionStatusBarText {
            get {
                return ResourceManager.GetString("GuidePositionStatusBarText", resourceCulture);
            }
        }
        
        public static string GuidePositionStatusBarTooltip {
            get {
                return ResourceManager.GetString("GuidePositionStatusBarTooltip", resourceCulture);
            }
        }
        
        public static string Hanging {
            get {
                return ResourceManager.GetString("Hanging", resourceCulture);
            }
        }
        
        public static string HelpAndSupport {
            get {
                return ResourceManager.GetString("HelpAndSupport", resourceCulture);
            }
        }
        
        public static string HelpNotAvailableInBeta {
            get {
                return ResourceManager.GetString("HelpNotAvailableInBeta", resourceCulture);
            }
        }
        
        public static string HiddenChange {
            get {
                return ResourceManager.GetString("HiddenChange", resourceCulture);
            }
        }
        
        public static string HiddenFromAccessibilityTools {
            get {
                return ResourceManager.GetString("HiddenFromAccessibilityTools", resourceCulture);
            }
        }
        
        public static string Hide {
            get {
                return ResourceManager.GetString("Hide", resourceCulture);
            }
        }
        
        public static string HideFromSlide {
            get {
                return ResourceManager.GetString("HideFromSlide", resourceCulture);
            }
        }
        
        public static string High {
            get {
                return ResourceManager.GetString("High", resourceCulture);
            }
        }
        
        public static string Horizontal {
            get {
                return ResourceManager.GetString("Horizontal", resourceCulture);
            }
        }
        
        public static string HTML5Only {
            get {
                return ResourceManager.GetString("HTML5Only", resourceCulture);
            }
        }
        
        public static string HyperlinkEditContent {
            get {
                return ResourceManager.GetString("HyperlinkEditContent", resourceCulture);
            }
        }
        
        public static string HyperlinkEditTitle {
            get {
                return ResourceManager.GetString("HyperlinkEditTitle", resourceCulture);
            }
        }
        
        public static string HyperlinkInsertContent {
            get {
                return ResourceManager.GetString("HyperlinkInsertContent", resourceCulture);
            }
        }
        
        public static string HyperlinkInsertTitle {
            get {
                return ResourceManager.GetString("HyperlinkInsertTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap HyperlinkRemove {
            get {
                object obj = ResourceManager.GetObject("HyperlinkRemove", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string HyperlinkToolTip {
            get {
                return ResourceManager.GetString("HyperlinkToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap HyperlinkVerify {
            get {
                object obj = ResourceManager.GetObject("HyperlinkVerify", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string IdLock {
            get {
                return ResourceManager.GetString("IdLock", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string ImportDotDotDot {
            get {
                return ResourceManager.GetString("ImportDotDotDot", resourceCulture);
            }
        }
        
        public static string ImportingTranslation {
            get {
                return ResourceManager.GetString("ImportingTranslation", resourceCulture);
            }
        }
        
        public static string ImportNewLine {
            get {
                return ResourceManager.GetString("ImportNewLine", resourceCulture);
            }
        }
        
        public static string ImportPlayersFilterXX {
            get {
                return ResourceManager.GetString("ImportPlayersFilterXX", resourceCulture);
            }
        }
        
        public static string ImportSoundDotDotDot {
            get {
                return ResourceManager.GetString("ImportSoundDotDotDot", resourceCulture);
            }
        }
        
        public static string ImportTranslationsDialogTitle {
            get {
                return ResourceManager.GetString("ImportTranslationsDialogTitle", resourceCulture);
            }
        }
        
        public static string IncludeAll {
            get {
                return ResourceManager.GetString("IncludeAll", resourceCulture);
            }
        }
        
        public static string IncludeInShuffle {
            get {
                return ResourceManager.GetString("IncludeInShuffle", resourceCulture);
            }
        }
        
        public static string IncompatibleProject {
            get {
                return ResourceManager.GetString("IncompatibleProject", resourceCulture);
            }
        }
        
        public static string Informal {
            get {
                return ResourceManager.GetString("Informal", resourceCulture);
            }
        }
        
        public static string Information {
            get {
                return ResourceManager.GetString("Information", resourceCulture);
            }
        }
        
        public static string InitializingCommands {
            get {
                return ResourceManager.GetString("InitializingCommands", resourceCulture);
            }
        }
        
        public static string InProcFontPublishingDescription {
            get {
                return ResourceManager.GetString("InProcFontPublishingDescription", resourceCulture);
            }
        }
        
        public static string InProcFontPublishingName {
            get {
                return ResourceManager.GetString("InProcFontPublishingName", resourceCulture);
            }
        }
        
        public static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        public static string InsertBranchToolTip {
            get {
                return ResourceManager.GetString("InsertBranchToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap InsertCharacter {
            get {
                object obj = ResourceManager.GetObject("InsertCharacter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string InsertCharactersToolTip {
            get {
                return ResourceManager.GetString("InsertCharactersToolTip", resourceCulture);
            }
        }
        
        public static string InsertCharacterToolTip {
            get {
                return ResourceManager.GetString("InsertCharacterToolTip", resourceCulture);
            }
        }
        
        public static string InsertDecisionToolTip {
            get {
                return ResourceManager.GetString("InsertDecisionToolTip", resourceCulture);
            }
        }
        
        public static string InsertIntoApAs {
            get {
                return ResourceManager.GetString("InsertIntoApAs", resourceCulture);
            }
        }
        
        public static string InsertLayoutToolTip {
            get {
                return ResourceManager.GetString("InsertLayoutToolTip", resourceCulture);
            }
        }
        
        public static string InsertLogo {
            get {
                return ResourceManager.GetString("InsertLogo", resourceCulture);
            }
        }
        
        public static string InsertMarkerSoundFromFileToolTip {
            get {
                return ResourceManager.GetString("InsertMarkerSoundFromFileToolTip", resourceCulture);
            }
        }
        
        public static string InsertMovieFromClipOrganizer {
            get {
                return ResourceManager.GetString("InsertMovieFromClipOrganizer", resourceCulture);
            }
        }
        
        public static string InsertMovieFromFileToolTip {
            get {
                return ResourceManager.GetString("InsertMovieFromFileToolTip", resourceCulture);
            }
        }
        
        public static string InsertMovieFromGallery {
            get {
                return ResourceManager.GetString("InsertMovieFromGallery", resourceCulture);
            }
        }
        
        public static string InsertMovieFromGalleryText {
            get {
                return ResourceManager.GetString("InsertMovieFromGalleryText", resourceCulture);
            }
        }
        
        public static string InsertMovieToolTip {
            get {
                return ResourceManager.GetString("InsertMovieToolTip", resourceCulture);
            }
        }
        
        public static string InsertShapes {
            get {
                return ResourceManager.GetString("InsertShapes", resourceCulture);
            }
        }
        
        public static string InsertSlideMasterToolTip {
            get {
                return ResourceManager.GetString("InsertSlideMasterToolTip", resourceCulture);
            }
        }
        
        public static string InsertSoundFromFileToolTip {
            get {
                return ResourceManager.GetString("InsertSoundFromFileToolTip", resourceCulture);
            }
        }
        
        public static string InsertSoundToolTip {
            get {
                return ResourceManager.GetString("InsertSoundToolTip", resourceCulture);
            }
        }
        
        public static string InsertSwfFromClipOrganizer {
            get {
                return ResourceManager.GetString("InsertSwfFromClipOrganizer", resourceCulture);
            }
        }
        
        public static string InsertSwfFromFileToolTip {
            get {
                return ResourceManager.GetString("InsertSwfFromFileToolTip", resourceCulture);
            }
        }
        
        public static string InsertTextBoxToolTip {
            get {
                return ResourceManager.GetString("InsertTextBoxToolTip", resourceCulture);
            }
        }
        
        public static string InsertVideoEncodingFailedText {
            get {
                return ResourceManager.GetString("InsertVideoEncodingFailedText", resourceCulture);
            }
        }
        
        public static string InsertVideoFailedText {
            get {
                return ResourceManager.GetString("InsertVideoFailedText", resourceCulture);
            }
        }
        
        public static string InsertWidgetFromFileToolTip {
            get {
                return ResourceManager.GetString("InsertWidgetFromFileToolTip", resourceCulture);
            }
        }
        
        public static string InsertWidgetFromGalleryToolTip {
            get {
                return ResourceManager.GetString("InsertWidgetFromGalleryToolTip", resourceCulture);
            }
        }
        
        public static string Interaction {
            get {
                return ResourceManager.GetString("Interaction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized System.Drawing.Bitmap similar to (Bitmap).
        /// </summary>
        public static System.Drawing.Bitmap InteractiveControls {
            get {
                object obj = ResourceManager.GetObject("InteractiveControls", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string InvalidDriveX {
            get {
                return ResourceManager.GetString("InvalidDriveX", resourceCulture);
            }
        }
        
        public static string InvalidFilename {
            get {
                return ResourceManager.GetString("InvalidFilename", resourceCulture);
            }
        }
        
        public static string InvalidPathX {
            get {
                return ResourceManager.GetString("InvalidPathX", resourceCulture);
            }
        }
        
        public static string InvalidProject {
            get {
                return ResourceManager.GetString("InvalidProject", resourceCulture);
            }
        }
        
        public static string InvalidTheme {
            get {
                return ResourceManager.GetString("InvalidTheme", resourceCulture);
            }
        }
        
        public static string InvalidTitle {
            get {
                return ResourceManager.GetString("InvalidTitle", resourceCulture);
            }
        }
        
        public static string Justified {
            get {
                return ResourceManager.GetString("Justified", resourceCulture);
            }
        }
        
        public static string KnownFrameDefStringContinue {
            get {
                return ResourceManager.GetString("KnownFrameDefStringContinue", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccCcHide {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccCcHide", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccCcShow {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccCcShow", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleBackgroundAudio {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleBackgroundAudio", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleEnterFullscreen {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleEnterFullscreen", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleExitFullscreen {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleExitFullscreen", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessiblePlaybackSpeed {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessiblePlaybackSpeed", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleText {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleText", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleVideoCaptions {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleVideoCaptions", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleVideoCaptionsLabel {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleVideoCaptionsLabel", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleVideoCaptionsOff {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleVideoCaptionsOff", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleVideoCaptionsOn {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleVideoCaptionsOn", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleVideoFullscreen {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleVideoFullscreen", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleVideoMute {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleVideoMute", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringAccessibleVideoNormalSpeed {
            get {
                return ResourceManager.GetString("KnownPlayerStringAccessibleVideoNormalSpeed", resourceCulture);
            }
        }
    }
}
