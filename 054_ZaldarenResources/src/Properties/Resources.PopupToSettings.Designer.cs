namespace Zaldaren.Resources.Properties {
    public partial class Resources {
        
        public static string PopupHeadingCustom {
            get {
                return ResourceManager.GetString("PopupHeadingCustom", resourceCulture);
            }
        }
        
        public static string PopupHeadingDataEntry {
            get {
                return ResourceManager.GetString("PopupHeadingDataEntry", resourceCulture);
            }
        }
        
        public static string PopupHeadingGlowVariations {
            get {
                return ResourceManager.GetString("PopupHeadingGlowVariations", resourceCulture);
            }
        }
        
        public static string PopupHeadingHotspots {
            get {
                return ResourceManager.GetString("PopupHeadingHotspots", resourceCulture);
            }
        }
        
        public static string PopupHeadingNewSlides {
            get {
                return ResourceManager.GetString("PopupHeadingNewSlides", resourceCulture);
            }
        }
        
        public static string PopupHeadingNoGlow {
            get {
                return ResourceManager.GetString("PopupHeadingNoGlow", resourceCulture);
            }
        }
        
        public static string PopupHeadingNoReflection {
            get {
                return ResourceManager.GetString("PopupHeadingNoReflection", resourceCulture);
            }
        }
        
        public static string PopupHeadingRadioButtons {
            get {
                return ResourceManager.GetString("PopupHeadingRadioButtons", resourceCulture);
            }
        }
        
        public static string PopupHeadingReflectionVariations {
            get {
                return ResourceManager.GetString("PopupHeadingReflectionVariations", resourceCulture);
            }
        }
        
        public static string PopupHeadingSavedSlideTemplates {
            get {
                return ResourceManager.GetString("PopupHeadingSavedSlideTemplates", resourceCulture);
            }
        }
        
        public static string PopupHeadingScreenRecordings {
            get {
                return ResourceManager.GetString("PopupHeadingScreenRecordings", resourceCulture);
            }
        }
        
        public static string PopupHeadingShapes {
            get {
                return ResourceManager.GetString("PopupHeadingShapes", resourceCulture);
            }
        }
        
        public static string PopupHeadingSliders {
            get {
                return ResourceManager.GetString("PopupHeadingSliders", resourceCulture);
            }
        }
        
        public static string PopupHeadingStandardColors {
            get {
                return ResourceManager.GetString("PopupHeadingStandardColors", resourceCulture);
            }
        }
        
        public static string PopupHeadingThemeColors {
            get {
                return ResourceManager.GetString("PopupHeadingThemeColors", resourceCulture);
            }
        }
        
        public static string PoseTabTitle {
            get {
                return ResourceManager.GetString("PoseTabTitle", resourceCulture);
            }
        }
        
        public static string PreparingToPublishBaseText {
            get {
                return ResourceManager.GetString("PreparingToPublishBaseText", resourceCulture);
            }
        }
        
        public static string PreserveMasterToolTip {
            get {
                return ResourceManager.GetString("PreserveMasterToolTip", resourceCulture);
            }
        }
        
        public static string Preview {
            get {
                return ResourceManager.GetString("Preview", resourceCulture);
            }
        }
        
        public static string PreviewAiAssistant {
            get {
                return ResourceManager.GetString("PreviewAiAssistant", resourceCulture);
            }
        }
        
        public static string PreviewAiAssistantTooltip {
            get {
                return ResourceManager.GetString("PreviewAiAssistantTooltip", resourceCulture);
            }
        }
        
        public static string PreviewAnimationToolTip {
            get {
                return ResourceManager.GetString("PreviewAnimationToolTip", resourceCulture);
            }
        }
        
        public static string PreviewChunkName {
            get {
                return ResourceManager.GetString("PreviewChunkName", resourceCulture);
            }
        }
        
        public static string PreviewCompleteCloseButton {
            get {
                return ResourceManager.GetString("PreviewCompleteCloseButton", resourceCulture);
            }
        }
        
        public static string PreviewCompleteQuestionProject {
            get {
                return ResourceManager.GetString("PreviewCompleteQuestionProject", resourceCulture);
            }
        }
        
        public static string PreviewCompleteQuestionScene {
            get {
                return ResourceManager.GetString("PreviewCompleteQuestionScene", resourceCulture);
            }
        }
        
        public static string PreviewCompleteQuestionSlide {
            get {
                return ResourceManager.GetString("PreviewCompleteQuestionSlide", resourceCulture);
            }
        }
        
        public static string PreviewCompleteReplayButtonProject {
            get {
                return ResourceManager.GetString("PreviewCompleteReplayButtonProject", resourceCulture);
            }
        }
        
        public static string PreviewCompleteReplayButtonScene {
            get {
                return ResourceManager.GetString("PreviewCompleteReplayButtonScene", resourceCulture);
            }
        }
        
        public static string PreviewCompleteReplayButtonSlide {
            get {
                return ResourceManager.GetString("PreviewCompleteReplayButtonSlide", resourceCulture);
            }
        }
        
        public static string PreviewDeviceDesktopTooltip {
            get {
                return ResourceManager.GetString("PreviewDeviceDesktopTooltip", resourceCulture);
            }
        }
        
        public static string PreviewDevicePhoneLandscapeTooltip {
            get {
                return ResourceManager.GetString("PreviewDevicePhoneLandscapeTooltip", resourceCulture);
            }
        }
        
        public static string PreviewDevicePhonePortraitTooltip {
            get {
                return ResourceManager.GetString("PreviewDevicePhonePortraitTooltip", resourceCulture);
            }
        }
        
        public static string PreviewDeviceTabletLandscapeTooltip {
            get {
                return ResourceManager.GetString("PreviewDeviceTabletLandscapeTooltip", resourceCulture);
            }
        }
        
        public static string PreviewDeviceTabletPortraitTooltip {
            get {
                return ResourceManager.GetString("PreviewDeviceTabletPortraitTooltip", resourceCulture);
            }
        }
        
        public static string PreviewEditSlide {
            get {
                return ResourceManager.GetString("PreviewEditSlide", resourceCulture);
            }
        }
        
        public static string PreviewingDotDotDot {
            get {
                return ResourceManager.GetString("PreviewingDotDotDot", resourceCulture);
            }
        }
        
        public static string PreviewingSlide {
            get {
                return ResourceManager.GetString("PreviewingSlide", resourceCulture);
            }
        }
        
        public static string PreviewScene {
            get {
                return ResourceManager.GetString("PreviewScene", resourceCulture);
            }
        }
        
        public static string PreviewSceneToolTip {
            get {
                return ResourceManager.GetString("PreviewSceneToolTip", resourceCulture);
            }
        }
        
        public static string PreviewSlide {
            get {
                return ResourceManager.GetString("PreviewSlide", resourceCulture);
            }
        }
        
        public static string PreviewSlideToolTip {
            get {
                return ResourceManager.GetString("PreviewSlideToolTip", resourceCulture);
            }
        }
        
        public static string PreviewToolTip {
            get {
                return ResourceManager.GetString("PreviewToolTip", resourceCulture);
            }
        }
        
        public static string PreviousScene {
            get {
                return ResourceManager.GetString("PreviousScene", resourceCulture);
            }
        }
        
        public static string PreviousSlide {
            get {
                return ResourceManager.GetString("PreviousSlide", resourceCulture);
            }
        }
        
        public static string PreviousVersionOfX {
            get {
                return ResourceManager.GetString("PreviousVersionOfX", resourceCulture);
            }
        }
        
        public static string ProductFeedbackDialogTitle {
            get {
                return ResourceManager.GetString("ProductFeedbackDialogTitle", resourceCulture);
            }
        }
        
        public static string ProductId {
            get {
                return ResourceManager.GetString("ProductId", resourceCulture);
            }
        }
        
        public static string ProjectEmailBody {
            get {
                return ResourceManager.GetString("ProjectEmailBody", resourceCulture);
            }
        }
        
        public static string ProjectEmailSubjectX {
            get {
                return ResourceManager.GetString("ProjectEmailSubjectX", resourceCulture);
            }
        }
        
        public static string ProjectLocked {
            get {
                return ResourceManager.GetString("ProjectLocked", resourceCulture);
            }
        }
        
        public static string ProjectLockedRestartAndRetry {
            get {
                return ResourceManager.GetString("ProjectLockedRestartAndRetry", resourceCulture);
            }
        }
        
        public static string ProjectLockedTip {
            get {
                return ResourceManager.GetString("ProjectLockedTip", resourceCulture);
            }
        }
        
        public static string ProjectOpenFilter {
            get {
                return ResourceManager.GetString("ProjectOpenFilter", resourceCulture);
            }
        }
        
        public static string ProjectSaveFilter {
            get {
                return ResourceManager.GetString("ProjectSaveFilter", resourceCulture);
            }
        }
        
        public static string ProjectSplitSuccess {
            get {
                return ResourceManager.GetString("ProjectSplitSuccess", resourceCulture);
            }
        }
        
        public static string ProjectTemplateOpenFilter {
            get {
                return ResourceManager.GetString("ProjectTemplateOpenFilter", resourceCulture);
            }
        }
        
        public static string ProjectVariablesIdLock {
            get {
                return ResourceManager.GetString("ProjectVariablesIdLock", resourceCulture);
            }
        }
        
        public static string ProjectViewShortcutToolTip {
            get {
                return ResourceManager.GetString("ProjectViewShortcutToolTip", resourceCulture);
            }
        }
        
        public static string ProofingOptionsDesc {
            get {
                return ResourceManager.GetString("ProofingOptionsDesc", resourceCulture);
            }
        }
        
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        public static string ProxyAuthenticationRequired {
            get {
                return ResourceManager.GetString("ProxyAuthenticationRequired", resourceCulture);
            }
        }
        
        public static string PublishAODesc {
            get {
                return ResourceManager.GetString("PublishAODesc", resourceCulture);
            }
        }
        
        public static string PublishCDDesc {
            get {
                return ResourceManager.GetString("PublishCDDesc", resourceCulture);
            }
        }
        
        public static string PublishContent {
            get {
                return ResourceManager.GetString("PublishContent", resourceCulture);
            }
        }
        
        public static string PublishCreatedByX {
            get {
                return ResourceManager.GetString("PublishCreatedByX", resourceCulture);
            }
        }
        
        public static string PublishEmailBody {
            get {
                return ResourceManager.GetString("PublishEmailBody", resourceCulture);
            }
        }
        
        public static string PublishEmailSubjectX {
            get {
                return ResourceManager.GetString("PublishEmailSubjectX", resourceCulture);
            }
        }
        
        public static string PublishingPlaylistAudioX {
            get {
                return ResourceManager.GetString("PublishingPlaylistAudioX", resourceCulture);
            }
        }
        
        public static string PublishingSlide {
            get {
                return ResourceManager.GetString("PublishingSlide", resourceCulture);
            }
        }
        
        public static string PublishLMSDesc {
            get {
                return ResourceManager.GetString("PublishLMSDesc", resourceCulture);
            }
        }
        
        public static string PublishOpenXmlWordEmailBody {
            get {
                return ResourceManager.GetString("PublishOpenXmlWordEmailBody", resourceCulture);
            }
        }
        
        public static string PublishPresenterDesc {
            get {
                return ResourceManager.GetString("PublishPresenterDesc", resourceCulture);
            }
        }
        
        public static string PublishQuality {
            get {
                return ResourceManager.GetString("PublishQuality", resourceCulture);
            }
        }
        
        public static string PublishQualityLearnMore {
            get {
                return ResourceManager.GetString("PublishQualityLearnMore", resourceCulture);
            }
        }
        
        public static string PublishSuccessNoTitle {
            get {
                return ResourceManager.GetString("PublishSuccessNoTitle", resourceCulture);
            }
        }
        
        public static string PublishTargetViewException {
            get {
                return ResourceManager.GetString("PublishTargetViewException", resourceCulture);
            }
        }
        
        public static string PublishToolTip {
            get {
                return ResourceManager.GetString("PublishToolTip", resourceCulture);
            }
        }
        
        public static string PublishWebDesc {
            get {
                return ResourceManager.GetString("PublishWebDesc", resourceCulture);
            }
        }
        
        public static string PublishWordDesc {
            get {
                return ResourceManager.GetString("PublishWordDesc", resourceCulture);
            }
        }
        
        public static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        
        public static string Questions {
            get {
                return ResourceManager.GetString("Questions", resourceCulture);
            }
        }
        
        public static string Quiz {
            get {
                return ResourceManager.GetString("Quiz", resourceCulture);
            }
        }
        
        public static string QuizTimeLimitMinutes {
            get {
                return ResourceManager.GetString("QuizTimeLimitMinutes", resourceCulture);
            }
        }
        
        public static string ReadingPreferencesDotDotDot {
            get {
                return ResourceManager.GetString("ReadingPreferencesDotDotDot", resourceCulture);
            }
        }
        
        public static string ReadonlyPathX {
            get {
                return ResourceManager.GetString("ReadonlyPathX", resourceCulture);
            }
        }
        
        public static string RecentlyUsedFonts {
            get {
                return ResourceManager.GetString("RecentlyUsedFonts", resourceCulture);
            }
        }
        
        public static string RecordingXColonTest {
            get {
                return ResourceManager.GetString("RecordingXColonTest", resourceCulture);
            }
        }
        
        public static string RecordingXColonTry {
            get {
                return ResourceManager.GetString("RecordingXColonTry", resourceCulture);
            }
        }
        
        public static string RecordingXColonVideo {
            get {
                return ResourceManager.GetString("RecordingXColonVideo", resourceCulture);
            }
        }
        
        public static string RecordingXColonView {
            get {
                return ResourceManager.GetString("RecordingXColonView", resourceCulture);
            }
        }
        
        public static string RecordMarkerSoundToolTip {
            get {
                return ResourceManager.GetString("RecordMarkerSoundToolTip", resourceCulture);
            }
        }
        
        public static string RecordMicDotDotDot {
            get {
                return ResourceManager.GetString("RecordMicDotDotDot", resourceCulture);
            }
        }
        
        public static string RecordSoundToolTip {
            get {
                return ResourceManager.GetString("RecordSoundToolTip", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap Redock {
            get {
                object obj = ResourceManager.GetObject("Redock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RedockAllWindowsToolTip {
            get {
                return ResourceManager.GetString("RedockAllWindowsToolTip", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap RelativeStartPoint {
            get {
                object obj = ResourceManager.GetObject("RelativeStartPoint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap RelativeStartPoint16x16 {
            get {
                object obj = ResourceManager.GetObject("RelativeStartPoint16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string RemoveDialText {
            get {
                return ResourceManager.GetString("RemoveDialText", resourceCulture);
            }
        }
        
        public static string Rename {
            get {
                return ResourceManager.GetString("Rename", resourceCulture);
            }
        }
        
        public static string ReportABug {
            get {
                return ResourceManager.GetString("ReportABug", resourceCulture);
            }
        }
        
        public static string RenameLayoutToolTip {
            get {
                return ResourceManager.GetString("RenameLayoutToolTip", resourceCulture);
            }
        }
        
        public static string ReplayAll {
            get {
                return ResourceManager.GetString("ReplayAll", resourceCulture);
            }
        }
        
        public static string ReplayEntireQuiz {
            get {
                return ResourceManager.GetString("ReplayEntireQuiz", resourceCulture);
            }
        }
        
        public static string ReplayGroup {
            get {
                return ResourceManager.GetString("ReplayGroup", resourceCulture);
            }
        }
        
        public static string ReplayScene {
            get {
                return ResourceManager.GetString("ReplayScene", resourceCulture);
            }
        }
        
        public static string ReplaySlide {
            get {
                return ResourceManager.GetString("ReplaySlide", resourceCulture);
            }
        }
        
        public static string ReplayToolTip {
            get {
                return ResourceManager.GetString("ReplayToolTip", resourceCulture);
            }
        }
        
        public static string RequestRateLimited {
            get {
                return ResourceManager.GetString("RequestRateLimited", resourceCulture);
            }
        }
        
        public static string Reset {
            get {
                return ResourceManager.GetString("Reset", resourceCulture);
            }
        }
        
        public static string ResetSlideBackgroundUndo {
            get {
                return ResourceManager.GetString("ResetSlideBackgroundUndo", resourceCulture);
            }
        }
        
        public static string ResetSlideToolTip {
            get {
                return ResourceManager.GetString("ResetSlideToolTip", resourceCulture);
            }
        }
        
        public static string ResetSlideUndo {
            get {
                return ResourceManager.GetString("ResetSlideUndo", resourceCulture);
            }
        }
        
        public static string ResetSoundToolTip {
            get {
                return ResourceManager.GetString("ResetSoundToolTip", resourceCulture);
            }
        }
        
        public static string ResourceOptionsDesc {
            get {
                return ResourceManager.GetString("ResourceOptionsDesc", resourceCulture);
            }
        }
        
        public static string ResourcesText {
            get {
                return ResourceManager.GetString("ResourcesText", resourceCulture);
            }
        }
        
        public static string ResponsivePlaybackOptions {
            get {
                return ResourceManager.GetString("ResponsivePlaybackOptions", resourceCulture);
            }
        }
        
        public static string UnsupportedVideoDubbingLanguage {
            get {
                return ResourceManager.GetString("UnsupportedVideoDubbingLanguage", resourceCulture);
            }
        }
        
        public static string ResponsivePlaybackPropertiesTooltip {
            get {
                return ResourceManager.GetString("ResponsivePlaybackPropertiesTooltip", resourceCulture);
            }
        }
        
        public static string RetryTranslationExport {
            get {
                return ResourceManager.GetString("RetryTranslationExport", resourceCulture);
            }
        }
        
        public static string RewindVideoAtEndToolTip {
            get {
                return ResourceManager.GetString("RewindVideoAtEndToolTip", resourceCulture);
            }
        }
        
        public static string RibbonHelpText {
            get {
                return ResourceManager.GetString("RibbonHelpText", resourceCulture);
            }
        }
        
        public static string Right {
            get {
                return ResourceManager.GetString("Right", resourceCulture);
            }
        }
        
        public static string RightToLeft {
            get {
                return ResourceManager.GetString("RightToLeft", resourceCulture);
            }
        }
        
        public static string RotateToolTip {
            get {
                return ResourceManager.GetString("RotateToolTip", resourceCulture);
            }
        }
        
        public static string RoundUpScorePercent {
            get {
                return ResourceManager.GetString("RoundUpScorePercent", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageCloseWindowText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageCloseWindowText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageF1Directive {
            get {
                return ResourceManager.GetString("SandRibbonLanguageF1Directive", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMaximizeWindowText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMaximizeWindowText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuAddToQuickAccessToolBar {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuAddToQuickAccessToolBar", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuCloseText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuCloseText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuCustomizeQat {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuCustomizeQat", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuMaximizeText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuMaximizeText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuMinimizeRibbon {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuMinimizeRibbon", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuMinimizeText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuMinimizeText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuMoreCommands {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuMoreCommands", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuMoveText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuMoveText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuRemoveFromQuickAccessToolBar {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuRemoveFromQuickAccessToolBar", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuRestoreText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuRestoreText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuShowToolBarAboveLong {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuShowToolBarAboveLong", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuShowToolBarAboveShort {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuShowToolBarAboveShort", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuShowToolBarBelowLong {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuShowToolBarBelowLong", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuShowToolBarBelowShort {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuShowToolBarBelowShort", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMenuSizeText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMenuSizeText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageMinimizeWindowText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageMinimizeWindowText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageRestoreWindowText {
            get {
                return ResourceManager.GetString("SandRibbonLanguageRestoreWindowText", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageToolTipCustomizeQuickAccessToolBar {
            get {
                return ResourceManager.GetString("SandRibbonLanguageToolTipCustomizeQuickAccessToolBar", resourceCulture);
            }
        }
        
        public static string SandRibbonLanguageToolTipMoreControls {
            get {
                return ResourceManager.GetString("SandRibbonLanguageToolTipMoreControls", resourceCulture);
            }
        }
        
        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }
        
        public static string SaveAndRestart {
            get {
                return ResourceManager.GetString("SaveAndRestart", resourceCulture);
            }
        }
        
        public static string SaveAndReturnToX {
            get {
                return ResourceManager.GetString("SaveAndReturnToX", resourceCulture);
            }
        }
        
        public static string SaveAsDotDotDot {
            get {
                return ResourceManager.GetString("SaveAsDotDotDot", resourceCulture);
            }
        }
        
        public static string SaveAsFailed {
            get {
                return ResourceManager.GetString("SaveAsFailed", resourceCulture);
            }
        }
        
        public static string SaveDecision {
            get {
                return ResourceManager.GetString("SaveDecision", resourceCulture);
            }
        }
        
        public static string SaveNewProject {
            get {
                return ResourceManager.GetString("SaveNewProject", resourceCulture);
            }
        }
        
        public static string SaveOptionsDesc {
            get {
                return ResourceManager.GetString("SaveOptionsDesc", resourceCulture);
            }
        }
        
        public static string SaveProjectX {
            get {
                return ResourceManager.GetString("SaveProjectX", resourceCulture);
            }
        }
        
        public static string SavePublishToPresenter {
            get {
                return ResourceManager.GetString("SavePublishToPresenter", resourceCulture);
            }
        }
        
        public static string SaveTemplate {
            get {
                return ResourceManager.GetString("SaveTemplate", resourceCulture);
            }
        }
        
        public static string SavingDotDotDot {
            get {
                return ResourceManager.GetString("SavingDotDotDot", resourceCulture);
            }
        }
        
        public static string SceneIdLock {
            get {
                return ResourceManager.GetString("SceneIdLock", resourceCulture);
            }
        }
        
        public static string Scenes {
            get {
                return ResourceManager.GetString("Scenes", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2Description {
            get {
                return ResourceManager.GetString("ScreenRecorder2Description", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2Name {
            get {
                return ResourceManager.GetString("ScreenRecorder2Name", resourceCulture);
            }
        }
        
        public static string SelectASlidetoPreviewToolTip {
            get {
                return ResourceManager.GetString("SelectASlidetoPreviewToolTip", resourceCulture);
            }
        }
        
        public static string SendToBackToolTip {
            get {
                return ResourceManager.GetString("SendToBackToolTip", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap SequenceAllAtOnce {
            get {
                object obj = ResourceManager.GetObject("SequenceAllAtOnce", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static System.Drawing.Bitmap SequenceByParagraph {
            get {
                object obj = ResourceManager.GetObject("SequenceByParagraph", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SetAsDefaultSubTitle {
            get {
                return ResourceManager.GetString("SetAsDefaultSubTitle", resourceCulture);
            }
        }
        
        public static string SetAsDefaultTheme {
            get {
                return ResourceManager.GetString("SetAsDefaultTheme", resourceCulture);
            }
        }
        
        public static string SetAsDefaultTitle {
            get {
                return ResourceManager.GetString("SetAsDefaultTitle", resourceCulture);
            }
        }
        
        public static string SettingAiAltTextDescription {
            get {
                return ResourceManager.GetString("SettingAiAltTextDescription", resourceCulture);
            }
        }
        
        public static string SettingAiAltTextName {
            get {
                return ResourceManager.GetString("SettingAiAltTextName", resourceCulture);
            }
        }
        
        public static string SettingAiCaptionsDescription {
            get {
                return ResourceManager.GetString("SettingAiCaptionsDescription", resourceCulture);
            }
        }
        
        public static string SettingAiCaptionsName {
            get {
                return ResourceManager.GetString("SettingAiCaptionsName", resourceCulture);
            }
        }
        
        public static string SettingAiCaptionsOnProjectLoadDescription {
            get {
                return ResourceManager.GetString("SettingAiCaptionsOnProjectLoadDescription", resourceCulture);
            }
        }
        
        public static string SettingAiCaptionsOnProjectLoadName {
            get {
                return ResourceManager.GetString("SettingAiCaptionsOnProjectLoadName", resourceCulture);
            }
        }
        
        public static string SettingAutoRecoverDescription {
            get {
                return ResourceManager.GetString("SettingAutoRecoverDescription", resourceCulture);
            }
        }
        
        public static string SettingAutoRecoverMinutesDescription {
            get {
                return ResourceManager.GetString("SettingAutoRecoverMinutesDescription", resourceCulture);
            }
        }
        
        public static string SettingAutoRecoverMinutesName {
            get {
                return ResourceManager.GetString("SettingAutoRecoverMinutesName", resourceCulture);
            }
        }
        
        public static string SettingAutoRecoverName {
            get {
                return ResourceManager.GetString("SettingAutoRecoverName", resourceCulture);
            }
        }
        
        public static string SettingAutoUpdatesDescription {
            get {
                return ResourceManager.GetString("SettingAutoUpdatesDescription", resourceCulture);
            }
        }
        
        public static string SettingAutoUpdatesName {
            get {
                return ResourceManager.GetString("SettingAutoUpdatesName", resourceCulture);
            }
        }
        
        public static string SettingCefAccessibilityDescription {
            get {
                return ResourceManager.GetString("SettingCefAccessibilityDescription", resourceCulture);
            }
        }
        
        public static string SettingCefAccessibilityName {
            get {
                return ResourceManager.GetString("SettingCefAccessibilityName", resourceCulture);
            }
        }
        
        public static string SettingCultureDescription {
            get {
                return ResourceManager.GetString("SettingCultureDescription", resourceCulture);
            }
        }
        
        public static string SettingCultureName {
            get {
                return ResourceManager.GetString("SettingCultureName", resourceCulture);
            }
        }
        
        public static string SettingDisableGpuAccelerationDescription {
            get {
                return ResourceManager.GetString("SettingDisableGpuAccelerationDescription", resourceCulture);
            }
        }
        
        public static string SettingDisableGpuAccelerationName {
            get {
                return ResourceManager.GetString("SettingDisableGpuAccelerationName", resourceCulture);
            }
        }
        
        public static string SettingInAppNotificationsDescription {
            get {
                return ResourceManager.GetString("SettingInAppNotificationsDescription", resourceCulture);
            }
        }
        
        public static string SettingInAppNotificationsName {
            get {
                return ResourceManager.GetString("SettingInAppNotificationsName", resourceCulture);
            }
        }
        
        public static string SettingPrivacyOptOutDescription {
            get {
                return ResourceManager.GetString("SettingPrivacyOptOutDescription", resourceCulture);
            }
        }
        
        public static string SettingPrivacyOptOutName {
            get {
                return ResourceManager.GetString("SettingPrivacyOptOutName", resourceCulture);
            }
        }
        
        public static string SettingsDialogAuthoringTools {
            get {
                return ResourceManager.GetString("SettingsDialogAuthoringTools", resourceCulture);
            }
        }
        
        public static string SettingsDialogAutoCorrect {
            get {
                return ResourceManager.GetString("SettingsDialogAutoCorrect", resourceCulture);
            }
        }
        
        public static string SettingsDialogInvalidSettingValue {
            get {
                return ResourceManager.GetString("SettingsDialogInvalidSettingValue", resourceCulture);
            }
        }
        
        public static string SettingsDialogManagedByOrganization {
            get {
                return ResourceManager.GetString("SettingsDialogManagedByOrganization", resourceCulture);
            }
        }
        
        public static string SettingsDialogPrompts {
            get {
                return ResourceManager.GetString("SettingsDialogPrompts", resourceCulture);
            }
        }
        
        public static string SettingsDialogProxy {
            get {
                return ResourceManager.GetString("SettingsDialogProxy", resourceCulture);
            }
        }
        
        public static string SettingsDialogProxyAutoDetect {
            get {
                return ResourceManager.GetString("SettingsDialogProxyAutoDetect", resourceCulture);
            }
        }
        
        public static string SettingsDialogProxyChange {
            get {
                return ResourceManager.GetString("SettingsDialogProxyChange", resourceCulture);
            }
        }
        
        public static string SettingsDialogProxyCredentialsRequired {
            get {
                return ResourceManager.GetString("SettingsDialogProxyCredentialsRequired", resourceCulture);
            }
        }
        
        public static string SettingsDialogProxyCredentialsSetFor {
            get {
                return ResourceManager.GetString("SettingsDialogProxyCredentialsSetFor", resourceCulture);
            }
        }
        
        public static string SettingsDialogProxyManual {
            get {
                return ResourceManager.GetString("SettingsDialogProxyManual", resourceCulture);
            }
        }
        
        public static string SettingsDialogProxyPassword {
            get {
                return ResourceManager.GetString("SettingsDialogProxyPassword", resourceCulture);
            }
        }
        
        public static string SettingsDialogProxyUsername {
            get {
                return ResourceManager.GetString("SettingsDialogProxyUsername", resourceCulture);
            }
        }
        
        public static string SettingsDialogRequiresRestart {
            get {
                return ResourceManager.GetString("SettingsDialogRequiresRestart", resourceCulture);
            }
        }
        
        public static string SettingsDialogResetDontShowAgainPrompts {
            get {
                return ResourceManager.GetString("SettingsDialogResetDontShowAgainPrompts", resourceCulture);
            }
        }
        
        public static string SettingsDialogSaveFailed {
            get {
                return ResourceManager.GetString("SettingsDialogSaveFailed", resourceCulture);
            }
        }
        
        public static string SettingsDialogSpelling {
            get {
                return ResourceManager.GetString("SettingsDialogSpelling", resourceCulture);
            }
        }
        
        public static string SettingsDialogTitle {
            get {
                return ResourceManager.GetString("SettingsDialogTitle", resourceCulture);
            }
        }
    }
}
