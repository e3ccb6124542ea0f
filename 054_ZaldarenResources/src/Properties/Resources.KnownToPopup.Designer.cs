#pragma warning disable 1591

namespace Zaldaren.Resources.Properties {
    
    
    public partial class Resources {
        
        public static string KnownPlayerStringVideoTranscriptShowTimestamp {
            get {
                return ResourceManager.GetString("KnownPlayerStringVideoTranscriptShowTimestamp", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringVideoTranscriptTitle {
            get {
                return ResourceManager.GetString("KnownPlayerStringVideoTranscriptTitle", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringViewResults {
            get {
                return ResourceManager.GetString("KnownPlayerStringViewResults", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringWindowClose {
            get {
                return ResourceManager.GetString("KnownPlayerStringWindowClose", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringWindowMove {
            get {
                return ResourceManager.GetString("KnownPlayerStringWindowMove", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringWindowOptions {
            get {
                return ResourceManager.GetString("KnownPlayerStringWindowOptions", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringWindowResize {
            get {
                return ResourceManager.GetString("KnownPlayerStringWindowResize", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringYes {
            get {
                return ResourceManager.GetString("KnownPlayerStringYes", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringYouAreCorrectText {
            get {
                return ResourceManager.GetString("KnownPlayerStringYouAreCorrectText", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringYouAreOffline {
            get {
                return ResourceManager.GetString("KnownPlayerStringYouAreOffline", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringYourResultsText {
            get {
                return ResourceManager.GetString("KnownPlayerStringYourResultsText", resourceCulture);
            }
        }
        
        public static string KnownPlayerStringZoomToFit {
            get {
                return ResourceManager.GetString("KnownPlayerStringZoomToFit", resourceCulture);
            }
        }
        
        public static string Labs {
            get {
                return ResourceManager.GetString("Labs", resourceCulture);
            }
        }
        
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap LanguageImage {
            get {
                object obj = ResourceManager.GetObject("LanguageImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Layer {
            get {
                return ResourceManager.GetString("Layer", resourceCulture);
            }
        }
        
        public static string LayerIdLock {
            get {
                return ResourceManager.GetString("LayerIdLock", resourceCulture);
            }
        }
        
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        
        public static string LearnMoreAboutLatestVersion {
            get {
                return ResourceManager.GetString("LearnMoreAboutLatestVersion", resourceCulture);
            }
        }
        
        public static string LearnMoreAboutPlayers {
            get {
                return ResourceManager.GetString("LearnMoreAboutPlayers", resourceCulture);
            }
        }
        
        public static string LearnMoreAboutProperties {
            get {
                return ResourceManager.GetString("LearnMoreAboutProperties", resourceCulture);
            }
        }
        
        public static string LearnMoreDotDotDot {
            get {
                return ResourceManager.GetString("LearnMoreDotDotDot", resourceCulture);
            }
        }
        
        public static string Left {
            get {
                return ResourceManager.GetString("Left", resourceCulture);
            }
        }
        
        public static string LeftToRight {
            get {
                return ResourceManager.GetString("LeftToRight", resourceCulture);
            }
        }
        
        public static string LoadFullScreenToolTip {
            get {
                return ResourceManager.GetString("LoadFullScreenToolTip", resourceCulture);
            }
        }
        
        public static string LoadingContent {
            get {
                return ResourceManager.GetString("LoadingContent", resourceCulture);
            }
        }
        
        public static string LoadingDotDotDot {
            get {
                return ResourceManager.GetString("LoadingDotDotDot", resourceCulture);
            }
        }
        
        public static string LoadVideoToolTip {
            get {
                return ResourceManager.GetString("LoadVideoToolTip", resourceCulture);
            }
        }
        
        public static string LoadVideoWhenClickedTooltip {
            get {
                return ResourceManager.GetString("LoadVideoWhenClickedTooltip", resourceCulture);
            }
        }
        
        public static string LoadWebObjectToolTip {
            get {
                return ResourceManager.GetString("LoadWebObjectToolTip", resourceCulture);
            }
        }
        
        public static string LocalizedBackupAppendage {
            get {
                return ResourceManager.GetString("LocalizedBackupAppendage", resourceCulture);
            }
        }
        
        public static string LockChange {
            get {
                return ResourceManager.GetString("LockChange", resourceCulture);
            }
        }
        
        public static string LockUnlock {
            get {
                return ResourceManager.GetString("LockUnlock", resourceCulture);
            }
        }
        
        public static string LockUnlockAll {
            get {
                return ResourceManager.GetString("LockUnlockAll", resourceCulture);
            }
        }
        
        public static string LogoNewLineHere {
            get {
                return ResourceManager.GetString("LogoNewLineHere", resourceCulture);
            }
        }
        
        public static string LogoOpenFilter {
            get {
                return ResourceManager.GetString("LogoOpenFilter", resourceCulture);
            }
        }
        
        public static string LoopSoundToolTip {
            get {
                return ResourceManager.GetString("LoopSoundToolTip", resourceCulture);
            }
        }
        
        public static string Low {
            get {
                return ResourceManager.GetString("Low", resourceCulture);
            }
        }
        
        public static string MakeWriteable {
            get {
                return ResourceManager.GetString("MakeWriteable", resourceCulture);
            }
        }
        
        public static string MarkerOptions {
            get {
                return ResourceManager.GetString("MarkerOptions", resourceCulture);
            }
        }
        
        public static string Markers {
            get {
                return ResourceManager.GetString("Markers", resourceCulture);
            }
        }
        
        public static string Medium {
            get {
                return ResourceManager.GetString("Medium", resourceCulture);
            }
        }
        
        public static string Menu {
            get {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }
        
        public static string MessageCriticalDuringBackup {
            get {
                return ResourceManager.GetString("MessageCriticalDuringBackup", resourceCulture);
            }
        }
        
        public static string MessageErrorDuringBackup {
            get {
                return ResourceManager.GetString("MessageErrorDuringBackup", resourceCulture);
            }
        }
        
        public static string MessageFinishingBackup {
            get {
                return ResourceManager.GetString("MessageFinishingBackup", resourceCulture);
            }
        }
        
        public static string MessagesAndFeedback {
            get {
                return ResourceManager.GetString("MessagesAndFeedback", resourceCulture);
            }
        }
        
        public static string MessageStartingBackup {
            get {
                return ResourceManager.GetString("MessageStartingBackup", resourceCulture);
            }
        }
        
        public static string MiddleCenter {
            get {
                return ResourceManager.GetString("MiddleCenter", resourceCulture);
            }
        }
        
        public static string MiddleLeft {
            get {
                return ResourceManager.GetString("MiddleLeft", resourceCulture);
            }
        }
        
        public static string MiddleRight {
            get {
                return ResourceManager.GetString("MiddleRight", resourceCulture);
            }
        }
        
        public static string MissingFeatures {
            get {
                return ResourceManager.GetString("MissingFeatures", resourceCulture);
            }
        }
        
        public static string MissingFeaturesMessagePerpetual {
            get {
                return ResourceManager.GetString("MissingFeaturesMessagePerpetual", resourceCulture);
            }
        }
        
        public static string MissingFeaturesMessagePerpetualUnfixable {
            get {
                return ResourceManager.GetString("MissingFeaturesMessagePerpetualUnfixable", resourceCulture);
            }
        }
        
        public static string MissingFeaturesMessageSubscription {
            get {
                return ResourceManager.GetString("MissingFeaturesMessageSubscription", resourceCulture);
            }
        }
        
        public static string MissingFeaturesMessageUnfixable {
            get {
                return ResourceManager.GetString("MissingFeaturesMessageUnfixable", resourceCulture);
            }
        }
        
        public static string MissingImageAsset {
            get {
                return ResourceManager.GetString("MissingImageAsset", resourceCulture);
            }
        }
        
        public static string MissingMultiLanguagePrompt {
            get {
                return ResourceManager.GetString("MissingMultiLanguagePrompt", resourceCulture);
            }
        }
        
        public static string MissingPictureFillAsset {
            get {
                return ResourceManager.GetString("MissingPictureFillAsset", resourceCulture);
            }
        }
        
        public static string MissingPublishedFiles {
            get {
                return ResourceManager.GetString("MissingPublishedFiles", resourceCulture);
            }
        }
        
        public static string MissingVideoAsset {
            get {
                return ResourceManager.GetString("MissingVideoAsset", resourceCulture);
            }
        }
        
        public static string Modern {
            get {
                return ResourceManager.GetString("Modern", resourceCulture);
            }
        }
        
        public static string MoreDotDotDot {
            get {
                return ResourceManager.GetString("MoreDotDotDot", resourceCulture);
            }
        }
        
        public static string MotionPaths {
            get {
                return ResourceManager.GetString("MotionPaths", resourceCulture);
            }
        }
        
        public static string MoveGuideTransactionName {
            get {
                return ResourceManager.GetString("MoveGuideTransactionName", resourceCulture);
            }
        }
        
        public static string MoveSelection {
            get {
                return ResourceManager.GetString("MoveSelection", resourceCulture);
            }
        }
        
        public static string MovieOpenFilterWithWebM {
            get {
                return ResourceManager.GetString("MovieOpenFilterWithWebM", resourceCulture);
            }
        }
        
        public static string MovieOptionsToolTip {
            get {
                return ResourceManager.GetString("MovieOptionsToolTip", resourceCulture);
            }
        }
        
        public static string MoviePreviewToolTip {
            get {
                return ResourceManager.GetString("MoviePreviewToolTip", resourceCulture);
            }
        }
        
        public static string MovieSaveFilter {
            get {
                return ResourceManager.GetString("MovieSaveFilter", resourceCulture);
            }
        }
        
        public static string MovieVolumeToolTip {
            get {
                return ResourceManager.GetString("MovieVolumeToolTip", resourceCulture);
            }
        }
        
        public static string MultiLangProjectSplitConfirm {
            get {
                return ResourceManager.GetString("MultiLangProjectSplitConfirm", resourceCulture);
            }
        }
        
        public static string MultiLangSplitDialogTitle {
            get {
                return ResourceManager.GetString("MultiLangSplitDialogTitle", resourceCulture);
            }
        }
        
        public static string Multiple {
            get {
                return ResourceManager.GetString("Multiple", resourceCulture);
            }
        }
        
        public static string MultipleChoice {
            get {
                return ResourceManager.GetString("MultipleChoice", resourceCulture);
            }
        }
        
        public static string MultiSlidesSelected {
            get {
                return ResourceManager.GetString("MultiSlidesSelected", resourceCulture);
            }
        }
        
        public static string NavigateBackToolTip {
            get {
                return ResourceManager.GetString("NavigateBackToolTip", resourceCulture);
            }
        }
        
        public static string NavigateFavoriteToolTip {
            get {
                return ResourceManager.GetString("NavigateFavoriteToolTip", resourceCulture);
            }
        }
        
        public static string NavigateForwardToolTip {
            get {
                return ResourceManager.GetString("NavigateForwardToolTip", resourceCulture);
            }
        }
        
        public static string NetworkRequestFailedWithError {
            get {
                return ResourceManager.GetString("NetworkRequestFailedWithError", resourceCulture);
            }
        }
        
        public static string NewBlankSlide {
            get {
                return ResourceManager.GetString("NewBlankSlide", resourceCulture);
            }
        }
        
        public static string NewerProject {
            get {
                return ResourceManager.GetString("NewerProject", resourceCulture);
            }
        }
        
        public static string NewFeatureText {
            get {
                return ResourceManager.GetString("NewFeatureText", resourceCulture);
            }
        }
        
        public static string NewNewLineScene {
            get {
                return ResourceManager.GetString("NewNewLineScene", resourceCulture);
            }
        }
        
        public static string NewNewLineSlide {
            get {
                return ResourceManager.GetString("NewNewLineSlide", resourceCulture);
            }
        }
        
        public static string NewProject {
            get {
                return ResourceManager.GetString("NewProject", resourceCulture);
            }
        }
        
        public static string NewSceneToolTip {
            get {
                return ResourceManager.GetString("NewSceneToolTip", resourceCulture);
            }
        }
        
        public static string NewSceneUndo {
            get {
                return ResourceManager.GetString("NewSceneUndo", resourceCulture);
            }
        }
        
        public static string NewSlideFromLayoutX {
            get {
                return ResourceManager.GetString("NewSlideFromLayoutX", resourceCulture);
            }
        }
        
        public static string NewSlideToolTip {
            get {
                return ResourceManager.GetString("NewSlideToolTip", resourceCulture);
            }
        }
        
        public static string NewSlideUndo {
            get {
                return ResourceManager.GetString("NewSlideUndo", resourceCulture);
            }
        }
        
        public static string NewXSlide {
            get {
                return ResourceManager.GetString("NewXSlide", resourceCulture);
            }
        }
        
        public static string NextScene {
            get {
                return ResourceManager.GetString("NextScene", resourceCulture);
            }
        }
        
        public static string NextSlide {
            get {
                return ResourceManager.GetString("NextSlide", resourceCulture);
            }
        }
        
        public static string NoDefaultEmailClient {
            get {
                return ResourceManager.GetString("NoDefaultEmailClient", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NoOpenPPTFiles {
            get {
                return ResourceManager.GetString("NoOpenPPTFiles", resourceCulture);
            }
        }
        
        public static string NoPresentations {
            get {
                return ResourceManager.GetString("NoPresentations", resourceCulture);
            }
        }
        
        public static string NoPreviewSlide {
            get {
                return ResourceManager.GetString("NoPreviewSlide", resourceCulture);
            }
        }
        
        public static string NormalViewShortcut {
            get {
                return ResourceManager.GetString("NormalViewShortcut", resourceCulture);
            }
        }
        
        public static string NormalViewToolTip {
            get {
                return ResourceManager.GetString("NormalViewToolTip", resourceCulture);
            }
        }
        
        public static string NotDefaultApp {
            get {
                return ResourceManager.GetString("NotDefaultApp", resourceCulture);
            }
        }
        
        public static string NotNow {
            get {
                return ResourceManager.GetString("NotNow", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap NotVisibleToA11yTools {
            get {
                object obj = ResourceManager.GetObject("NotVisibleToA11yTools", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string NoUpdates {
            get {
                return ResourceManager.GetString("NoUpdates", resourceCulture);
            }
        }
        
        public static string NoUpdatesCaption {
            get {
                return ResourceManager.GetString("NoUpdatesCaption", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap NumericTextEntry {
            get {
                object obj = ResourceManager.GetObject("NumericTextEntry", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string OkButtonText {
            get {
                return ResourceManager.GetString("OkButtonText", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap OnlineMovie {
            get {
                object obj = ResourceManager.GetObject("OnlineMovie", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string OnlyOneDecisionPerSlide {
            get {
                return ResourceManager.GetString("OnlyOneDecisionPerSlide", resourceCulture);
            }
        }
        
        public static string OnlyScoreViewedQuestions {
            get {
                return ResourceManager.GetString("OnlyScoreViewedQuestions", resourceCulture);
            }
        }
        
        public static string OnlyShowObjectsAtPlayheadToolTip {
            get {
                return ResourceManager.GetString("OnlyShowObjectsAtPlayheadToolTip", resourceCulture);
            }
        }
        
        public static string OnPointFiveLines {
            get {
                return ResourceManager.GetString("OnPointFiveLines", resourceCulture);
            }
        }
        
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenARecentProject {
            get {
                return ResourceManager.GetString("OpenARecentProject", resourceCulture);
            }
        }
        
        public static string OpenFailure {
            get {
                return ResourceManager.GetString("OpenFailure", resourceCulture);
            }
        }
        
        public static string OpenFailureFormat {
            get {
                return ResourceManager.GetString("OpenFailureFormat", resourceCulture);
            }
        }
        
        public static string OptimizedCustom {
            get {
                return ResourceManager.GetString("OptimizedCustom", resourceCulture);
            }
        }
        
        public static string OptimizedForCDRom {
            get {
                return ResourceManager.GetString("OptimizedForCDRom", resourceCulture);
            }
        }
        
        public static string OptimizedForWeb {
            get {
                return ResourceManager.GetString("OptimizedForWeb", resourceCulture);
            }
        }
        
        public static string OptimizedStandard {
            get {
                return ResourceManager.GetString("OptimizedStandard", resourceCulture);
            }
        }
        
        public static string OptimizingImages {
            get {
                return ResourceManager.GetString("OptimizingImages", resourceCulture);
            }
        }
        
        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string OutOfMemory {
            get {
                return ResourceManager.GetString("OutOfMemory", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ParagraphDialog {
            get {
                object obj = ResourceManager.GetObject("ParagraphDialog", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string PasteConditions {
            get {
                return ResourceManager.GetString("PasteConditions", resourceCulture);
            }
        }
        
        public static string Path {
            get {
                return ResourceManager.GetString("Path", resourceCulture);
            }
        }
        
        public static string PathTooLong {
            get {
                return ResourceManager.GetString("PathTooLong", resourceCulture);
            }
        }
        
        public static string PauseVideoNewLineUntilClicked {
            get {
                return ResourceManager.GetString("PauseVideoNewLineUntilClicked", resourceCulture);
            }
        }
        
        public static string PauseVideoUntilClickToolTip {
            get {
                return ResourceManager.GetString("PauseVideoUntilClickToolTip", resourceCulture);
            }
        }
        
        public static string Percentage {
            get {
                return ResourceManager.GetString("Percentage", resourceCulture);
            }
        }
        
        public static string PhoneLandscape {
            get {
                return ResourceManager.GetString("PhoneLandscape", resourceCulture);
            }
        }
        
        public static string PhonePortrait {
            get {
                return ResourceManager.GetString("PhonePortrait", resourceCulture);
            }
        }
        
        public static string PictureBrightnessToolTip {
            get {
                return ResourceManager.GetString("PictureBrightnessToolTip", resourceCulture);
            }
        }
        
        public static string PictureChangeToolTip {
            get {
                return ResourceManager.GetString("PictureChangeToolTip", resourceCulture);
            }
        }
        
        public static string PictureCompressToolTip {
            get {
                return ResourceManager.GetString("PictureCompressToolTip", resourceCulture);
            }
        }
        
        public static string PictureContrastToolTip {
            get {
                return ResourceManager.GetString("PictureContrastToolTip", resourceCulture);
            }
        }
        
        public static string PictureOpenFilter {
            get {
                return ResourceManager.GetString("PictureOpenFilter", resourceCulture);
            }
        }
        
        public static string PictureOpenFilterWithSvg {
            get {
                return ResourceManager.GetString("PictureOpenFilterWithSvg", resourceCulture);
            }
        }
        
        public static string PictureRecolorToolTip {
            get {
                return ResourceManager.GetString("PictureRecolorToolTip", resourceCulture);
            }
        }
        
        public static string PictureResetToolTip {
            get {
                return ResourceManager.GetString("PictureResetToolTip", resourceCulture);
            }
        }
        
        public static string PictureSaveFilter {
            get {
                return ResourceManager.GetString("PictureSaveFilter", resourceCulture);
            }
        }
        
        public static string PictureSaveJpegFilter {
            get {
                return ResourceManager.GetString("PictureSaveJpegFilter", resourceCulture);
            }
        }
        
        public static string PictureSavePngFilter {
            get {
                return ResourceManager.GetString("PictureSavePngFilter", resourceCulture);
            }
        }
        
        public static string PictureSaveWebpFilter {
            get {
                return ResourceManager.GetString("PictureSaveWebpFilter", resourceCulture);
            }
        }
        
        public static string PlaceholderBodyLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderBodyLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderBodyText {
            get {
                return ResourceManager.GetString("PlaceholderBodyText", resourceCulture);
            }
        }
        
        public static string PlaceholderCharacterLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderCharacterLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderCharacterText {
            get {
                return ResourceManager.GetString("PlaceholderCharacterText", resourceCulture);
            }
        }
        
        public static string PlaceholderChoiceLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderChoiceLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderClipartLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderClipartLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceHolderClipArtText {
            get {
                return ResourceManager.GetString("PlaceHolderClipArtText", resourceCulture);
            }
        }
        
        public static string PlaceholderContentLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderContentLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderContentText {
            get {
                return ResourceManager.GetString("PlaceholderContentText", resourceCulture);
            }
        }
        
        public static string PlaceholderDecisionLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderDecisionLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderDecisionText {
            get {
                return ResourceManager.GetString("PlaceholderDecisionText", resourceCulture);
            }
        }
        
        public static string PlaceholderFeedbackTextLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderFeedbackTextLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderFeedbackTitleLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderFeedbackTitleLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderFlashLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderFlashLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderFlashText {
            get {
                return ResourceManager.GetString("PlaceholderFlashText", resourceCulture);
            }
        }
        
        public static string PlaceholderInteractionLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderInteractionLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderInteractionText {
            get {
                return ResourceManager.GetString("PlaceholderInteractionText", resourceCulture);
            }
        }
        
        public static string PlaceholderMovieLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderMovieLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderMovieText {
            get {
                return ResourceManager.GetString("PlaceholderMovieText", resourceCulture);
            }
        }
        
        public static string PlaceholderPictureLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderPictureLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderPictureText {
            get {
                return ResourceManager.GetString("PlaceholderPictureText", resourceCulture);
            }
        }
        
        public static string PlaceholderQuestionLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderQuestionLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderSubtitleLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderSubtitleLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderSubtitleText {
            get {
                return ResourceManager.GetString("PlaceholderSubtitleText", resourceCulture);
            }
        }
        
        public static string PlaceholderTextLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderTextLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderTextText {
            get {
                return ResourceManager.GetString("PlaceholderTextText", resourceCulture);
            }
        }
        
        public static string PlaceholderTitleLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderTitleLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderTitleText {
            get {
                return ResourceManager.GetString("PlaceholderTitleText", resourceCulture);
            }
        }
        
        public static string PlaceholderWebObjectLayoutText {
            get {
                return ResourceManager.GetString("PlaceholderWebObjectLayoutText", resourceCulture);
            }
        }
        
        public static string PlaceholderWebObjectText {
            get {
                return ResourceManager.GetString("PlaceholderWebObjectText", resourceCulture);
            }
        }
        
        public static string Play {
            get {
                return ResourceManager.GetString("Play", resourceCulture);
            }
        }
        
        public static string PlayerDataIdLock {
            get {
                return ResourceManager.GetString("PlayerDataIdLock", resourceCulture);
            }
        }
        
        public static string PlayerExistSelectUniqueName {
            get {
                return ResourceManager.GetString("PlayerExistSelectUniqueName", resourceCulture);
            }
        }
        
        public static string PlayerName {
            get {
                return ResourceManager.GetString("PlayerName", resourceCulture);
            }
        }
        
        public static string PlayerNotSupportedWarning {
            get {
                return ResourceManager.GetString("PlayerNotSupportedWarning", resourceCulture);
            }
        }
        
        public static string PlayerPropertiesBuiltInMenuText {
            get {
                return ResourceManager.GetString("PlayerPropertiesBuiltInMenuText", resourceCulture);
            }
        }
        
        public static string PlayerPropertiesCustomMenuText {
            get {
                return ResourceManager.GetString("PlayerPropertiesCustomMenuText", resourceCulture);
            }
        }
        
        public static string PlayerPropertiesDialogTitleX {
            get {
                return ResourceManager.GetString("PlayerPropertiesDialogTitleX", resourceCulture);
            }
        }
        
        public static string PlayerPropertiesDuplicateNameWarningText {
            get {
                return ResourceManager.GetString("PlayerPropertiesDuplicateNameWarningText", resourceCulture);
            }
        }
        
        public static string PlayerPropertiesInProjectMenuText {
            get {
                return ResourceManager.GetString("PlayerPropertiesInProjectMenuText", resourceCulture);
            }
        }
        
        public static string PlayerPropertiesInvalidNameWarningText {
            get {
                return ResourceManager.GetString("PlayerPropertiesInvalidNameWarningText", resourceCulture);
            }
        }
        
        public static string PlayerPropertiesPlayerExistsWarningText {
            get {
                return ResourceManager.GetString("PlayerPropertiesPlayerExistsWarningText", resourceCulture);
            }
        }
        
        public static string PlayerPropertiesPlayerExistsWarningTitle {
            get {
                return ResourceManager.GetString("PlayerPropertiesPlayerExistsWarningTitle", resourceCulture);
            }
        }
        
        public static string PlayerStringsNotSupportedWarning {
            get {
                return ResourceManager.GetString("PlayerStringsNotSupportedWarning", resourceCulture);
            }
        }
        
        public static string PlayerStyle {
            get {
                return ResourceManager.GetString("PlayerStyle", resourceCulture);
            }
        }
        
        public static string PlayerTemplateBuilderContent {
            get {
                return ResourceManager.GetString("PlayerTemplateBuilderContent", resourceCulture);
            }
        }
        
        public static string PlayerTemplateBuilderHelpLink {
            get {
                return ResourceManager.GetString("PlayerTemplateBuilderHelpLink", resourceCulture);
            }
        }
        
        public static string PlayerTemplateBuilderTitle {
            get {
                return ResourceManager.GetString("PlayerTemplateBuilderTitle", resourceCulture);
            }
        }
        
        public static string PlayerTemplateBuilderTitleDash {
            get {
                return ResourceManager.GetString("PlayerTemplateBuilderTitleDash", resourceCulture);
            }
        }
        
        public static string PlayerTextLabelsExistSelectUniqueName {
            get {
                return ResourceManager.GetString("PlayerTextLabelsExistSelectUniqueName", resourceCulture);
            }
        }
        
        public static string PlayerWarningAltText {
            get {
                return ResourceManager.GetString("PlayerWarningAltText", resourceCulture);
            }
        }
        
        public static string PlayerWarningTitle {
            get {
                return ResourceManager.GetString("PlayerWarningTitle", resourceCulture);
            }
        }
        
        public static string PlayerWriterCleaningUpTemporaryFiles {
            get {
                return ResourceManager.GetString("PlayerWriterCleaningUpTemporaryFiles", resourceCulture);
            }
        }
        
        public static string PlayerWriterCompressingImages {
            get {
                return ResourceManager.GetString("PlayerWriterCompressingImages", resourceCulture);
            }
        }
        
        public static string PlayerWriterCompressingImageXofY {
            get {
                return ResourceManager.GetString("PlayerWriterCompressingImageXofY", resourceCulture);
            }
        }
        
        public static string PlayerWriterPreparingToWriteSlids {
            get {
                return ResourceManager.GetString("PlayerWriterPreparingToWriteSlids", resourceCulture);
            }
        }
        
        public static string PlayerWriterWritingArtifacts {
            get {
                return ResourceManager.GetString("PlayerWriterWritingArtifacts", resourceCulture);
            }
        }
        
        public static string PlayerWriterWritingPlayerFrame {
            get {
                return ResourceManager.GetString("PlayerWriterWritingPlayerFrame", resourceCulture);
            }
        }
        
        public static string PlayerWriterWritingSlide {
            get {
                return ResourceManager.GetString("PlayerWriterWritingSlide", resourceCulture);
            }
        }
        
        public static string PlayerWriterWritingSlides {
            get {
                return ResourceManager.GetString("PlayerWriterWritingSlides", resourceCulture);
            }
        }
        
        public static string PlayerWriterWritingSlideXofY {
            get {
                return ResourceManager.GetString("PlayerWriterWritingSlideXofY", resourceCulture);
            }
        }
        
        public static string PlayFullScreenToolTip {
            get {
                return ResourceManager.GetString("PlayFullScreenToolTip", resourceCulture);
            }
        }
        
        public static string PlaySoundAcrossSlidesToolTip {
            get {
                return ResourceManager.GetString("PlaySoundAcrossSlidesToolTip", resourceCulture);
            }
        }
        
        public static string PlayText {
            get {
                return ResourceManager.GetString("PlayText", resourceCulture);
            }
        }
        
        public static string PlayVideoToolTip {
            get {
                return ResourceManager.GetString("PlayVideoToolTip", resourceCulture);
            }
        }
        
        public static string PlusLogo {
            get {
                return ResourceManager.GetString("PlusLogo", resourceCulture);
            }
        }
        
        public static string PlusThumbnail {
            get {
                return ResourceManager.GetString("PlusThumbnail", resourceCulture);
            }
        }
        
        public static string Points {
            get {
                return ResourceManager.GetString("Points", resourceCulture);
            }
        }
        
        public static string PopularOptionsDesc {
            get {
                return ResourceManager.GetString("PopularOptionsDesc", resourceCulture);
            }
        }
        
        public static string PopupHeadingAvailableWindows {
            get {
                return ResourceManager.GetString("PopupHeadingAvailableWindows", resourceCulture);
            }
        }
        
        public static string PopupHeadingBasic {
            get {
                return ResourceManager.GetString("PopupHeadingBasic", resourceCulture);
            }
        }
        
        public static string PopupHeadingButtons {
            get {
                return ResourceManager.GetString("PopupHeadingButtons", resourceCulture);
            }
        }
        
        public static string PopupHeadingCheckBoxes {
            get {
                return ResourceManager.GetString("PopupHeadingCheckBoxes", resourceCulture);
            }
        }
    }
}
