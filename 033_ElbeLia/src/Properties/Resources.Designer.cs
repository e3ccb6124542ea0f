namespace ElbeLia.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ElbeLia.Properties.Resources", typeof(Resources).Assembly);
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
        public static string AccentNewLine {
            get {
                return ResourceManager.GetString("AccentNewLine", resourceCulture);
            }
        }
        public static string AccentToolTip {
            get {
                return ResourceManager.GetString("AccentToolTip", resourceCulture);
            }
        }
        public static string AcceptableAnswers {
            get {
                return ResourceManager.GetString("AcceptableAnswers", resourceCulture);
            }
        }
        public static string AcceptableNumericValues {
            get {
                return ResourceManager.GetString("AcceptableNumericValues", resourceCulture);
            }
        }
        public static string AccessColon {
            get {
                return ResourceManager.GetString("AccessColon", resourceCulture);
            }
        }
        public static string AccessibilityCheckerCommandTextFormatString {
            get {
                return ResourceManager.GetString("AccessibilityCheckerCommandTextFormatString", resourceCulture);
            }
        }
        public static string AccessibilityCheckerCommandTextSingular {
            get {
                return ResourceManager.GetString("AccessibilityCheckerCommandTextSingular", resourceCulture);
            }
        }
        public static string AccessibilityCheckerPanelName {
            get {
                return ResourceManager.GetString("AccessibilityCheckerPanelName", resourceCulture);
            }
        }
        public static string Accessible {
            get {
                return ResourceManager.GetString("Accessible", resourceCulture);
            }
        }
        public static string ActionFineAndTuningDotDotDot {
            get {
                return ResourceManager.GetString("ActionFineAndTuningDotDotDot", resourceCulture);
            }
        }
        public static string ActionFineTuning {
            get {
                return ResourceManager.GetString("ActionFineTuning", resourceCulture);
            }
        }
        public static string Activity {
            get {
                return ResourceManager.GetString("Activity", resourceCulture);
            }
        }
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        public static string AddAiContentTransactionName {
            get {
                return ResourceManager.GetString("AddAiContentTransactionName", resourceCulture);
            }
        }
        public static string AddAltTextPlaceholder {
            get {
                return ResourceManager.GetString("AddAltTextPlaceholder", resourceCulture);
            }
        }
        public static string AddChoice {
            get {
                return ResourceManager.GetString("AddChoice", resourceCulture);
            }
        }
        public static string AddedOnLabel {
            get {
                return ResourceManager.GetString("AddedOnLabel", resourceCulture);
            }
        }
        public static string AddFolderNoPermissionsTooltip {
            get {
                return ResourceManager.GetString("AddFolderNoPermissionsTooltip", resourceCulture);
            }
        }
        public static string AddFolderPastDepthTooltip {
            get {
                return ResourceManager.GetString("AddFolderPastDepthTooltip", resourceCulture);
            }
        }
        public static string AddFolderToDeletedTooltip {
            get {
                return ResourceManager.GetString("AddFolderToDeletedTooltip", resourceCulture);
            }
        }
        public static string AddFolderTooltip {
            get {
                return ResourceManager.GetString("AddFolderTooltip", resourceCulture);
            }
        }
        public static string AddFreeform {
            get {
                return ResourceManager.GetString("AddFreeform", resourceCulture);
            }
        }
        public static string AddFreeFormHspot {
            get {
                return ResourceManager.GetString("AddFreeFormHspot", resourceCulture);
            }
        }
        public static string AddHotspot {
            get {
                return ResourceManager.GetString("AddHotspot", resourceCulture);
            }
        }
        public static string AddingAudioTrack {
            get {
                return ResourceManager.GetString("AddingAudioTrack", resourceCulture);
            }
        }
        public static string AddingVideoMetadata {
            get {
                return ResourceManager.GetString("AddingVideoMetadata", resourceCulture);
            }
        }
        public static string AddMathEquationCommandText {
            get {
                return ResourceManager.GetString("AddMathEquationCommandText", resourceCulture);
            }
        }
        public static string AddMathEquationCommandToolTip {
            get {
                return ResourceManager.GetString("AddMathEquationCommandToolTip", resourceCulture);
            }
        }
        public static string AddMedia {
            get {
                return ResourceManager.GetString("AddMedia", resourceCulture);
            }
        }
        public static string AddMediaNoPermissionsTooltip {
            get {
                return ResourceManager.GetString("AddMediaNoPermissionsTooltip", resourceCulture);
            }
        }
        public static string AddMediaToDeletedTooltip {
            get {
                return ResourceManager.GetString("AddMediaToDeletedTooltip", resourceCulture);
            }
        }
        public static string AddMediaTooltip {
            get {
                return ResourceManager.GetString("AddMediaTooltip", resourceCulture);
            }
        }
        public static string AddMediaToSharedRootTooltip {
            get {
                return ResourceManager.GetString("AddMediaToSharedRootTooltip", resourceCulture);
            }
        }
        public static string AddMovie {
            get {
                return ResourceManager.GetString("AddMovie", resourceCulture);
            }
        }
        public static string AddOval {
            get {
                return ResourceManager.GetString("AddOval", resourceCulture);
            }
        }
        public static string AddOvalHotspot {
            get {
                return ResourceManager.GetString("AddOvalHotspot", resourceCulture);
            }
        }
        public static string AddPicture {
            get {
                return ResourceManager.GetString("AddPicture", resourceCulture);
            }
        }
        public static string AddRectangle {
            get {
                return ResourceManager.GetString("AddRectangle", resourceCulture);
            }
        }
        public static string AddRectangleHotspot {
            get {
                return ResourceManager.GetString("AddRectangleHotspot", resourceCulture);
            }
        }
        public static string AddSelectedQuestion {
            get {
                return ResourceManager.GetString("AddSelectedQuestion", resourceCulture);
            }
        }
        public static string AddSelectedQuestions {
            get {
                return ResourceManager.GetString("AddSelectedQuestions", resourceCulture);
            }
        }
        public static string AddSelectedQuestionsFormat {
            get {
                return ResourceManager.GetString("AddSelectedQuestionsFormat", resourceCulture);
            }
        }
        public static string AddSelectedQuestionsToolTip {
            get {
                return ResourceManager.GetString("AddSelectedQuestionsToolTip", resourceCulture);
            }
        }
        public static string AddSelectedScene {
            get {
                return ResourceManager.GetString("AddSelectedScene", resourceCulture);
            }
        }
        public static string AddSelectedSceneTooltip {
            get {
                return ResourceManager.GetString("AddSelectedSceneTooltip", resourceCulture);
            }
        }
        public static string AddSelectedSlide {
            get {
                return ResourceManager.GetString("AddSelectedSlide", resourceCulture);
            }
        }
        public static string AddSelectedSlides {
            get {
                return ResourceManager.GetString("AddSelectedSlides", resourceCulture);
            }
        }
        public static string AddSelectedSlidesToolTip {
            get {
                return ResourceManager.GetString("AddSelectedSlidesToolTip", resourceCulture);
            }
        }
        public static string AddSlideLayerToolTip {
            get {
                return ResourceManager.GetString("AddSlideLayerToolTip", resourceCulture);
            }
        }
        public static string AddSoundToolTip {
            get {
                return ResourceManager.GetString("AddSoundToolTip", resourceCulture);
            }
        }
        public static string AddTeamSlides {
            get {
                return ResourceManager.GetString("AddTeamSlides", resourceCulture);
            }
        }
        public static string AddThisQuestionBank {
            get {
                return ResourceManager.GetString("AddThisQuestionBank", resourceCulture);
            }
        }
        public static string AddThisQuestionBankTooltip {
            get {
                return ResourceManager.GetString("AddThisQuestionBankTooltip", resourceCulture);
            }
        }
        public static string AddThisScene {
            get {
                return ResourceManager.GetString("AddThisScene", resourceCulture);
            }
        }
        public static string AddThisSceneTooltip {
            get {
                return ResourceManager.GetString("AddThisSceneTooltip", resourceCulture);
            }
        }
        public static string AddXSelectedSlidesFormat {
            get {
                return ResourceManager.GetString("AddXSelectedSlidesFormat", resourceCulture);
            }
        }
        public static string AdjustFormality {
            get {
                return ResourceManager.GetString("AdjustFormality", resourceCulture);
            }
        }
        public static string AdjustFormalityTooltip {
            get {
                return ResourceManager.GetString("AdjustFormalityTooltip", resourceCulture);
            }
        }
        public static string AiAddImageToMediaLibraryUndoName {
            get {
                return ResourceManager.GetString("AiAddImageToMediaLibraryUndoName", resourceCulture);
            }
        }
        public static string AiAvatarBackgroundJobName {
            get {
                return ResourceManager.GetString("AiAvatarBackgroundJobName", resourceCulture);
            }
        }
        public static string AiAvatarCancelActionText {
            get {
                return ResourceManager.GetString("AiAvatarCancelActionText", resourceCulture);
            }
        }
        public static string AiAvatarCompletedToast {
            get {
                return ResourceManager.GetString("AiAvatarCompletedToast", resourceCulture);
            }
        }
        public static string AiAvatarDownloadFailed {
            get {
                return ResourceManager.GetString("AiAvatarDownloadFailed", resourceCulture);
            }
        }
        public static string AiAvatarErrorDialogBody {
            get {
                return ResourceManager.GetString("AiAvatarErrorDialogBody", resourceCulture);
            }
        }
        public static string AiQuizMagicImportDialog_ImportHeading {
            get {
                return ResourceManager.GetString("AiQuizMagicImportDialog_ImportHeading", resourceCulture);
            }
        }
        public static string AiAvatarErrorDialogHeader {
            get {
                return ResourceManager.GetString("AiAvatarErrorDialogHeader", resourceCulture);
            }
        }
        public static string AiAvatarErrorDialogTitle {
            get {
                return ResourceManager.GetString("AiAvatarErrorDialogTitle", resourceCulture);
            }
        }
        public static string AiAvatarFailed {
            get {
                return ResourceManager.GetString("AiAvatarFailed", resourceCulture);
            }
        }
        public static string AiAvatarFailureAudioTooLong {
            get {
                return ResourceManager.GetString("AiAvatarFailureAudioTooLong", resourceCulture);
            }
        }
        public static string AiAvatarFailureCreditsDepleted {
            get {
                return ResourceManager.GetString("AiAvatarFailureCreditsDepleted", resourceCulture);
            }
        }
        public static string AiAvatarFailureCreditsNotEnabled {
            get {
                return ResourceManager.GetString("AiAvatarFailureCreditsNotEnabled", resourceCulture);
            }
        }
        public static string AiAvatarFailureCreditsUnavailable {
            get {
                return ResourceManager.GetString("AiAvatarFailureCreditsUnavailable", resourceCulture);
            }
        }
        public static string AiAvatarFailureUnknown {
            get {
                return ResourceManager.GetString("AiAvatarFailureUnknown", resourceCulture);
            }
        }
        public static string AiAvatarFailureUrlExpired {
            get {
                return ResourceManager.GetString("AiAvatarFailureUrlExpired", resourceCulture);
            }
        }
        public static string AiAvatarFailureValidationError {
            get {
                return ResourceManager.GetString("AiAvatarFailureValidationError", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackAdditionalDetailsHelpTextOptional {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackAdditionalDetailsHelpTextOptional", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackAdditionalDetailsHelpTextRequired {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackAdditionalDetailsHelpTextRequired", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackCancelButton {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackCancelButton", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackConsentLabel {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackConsentLabel", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackDetailPlaceholder {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackDetailPlaceholder", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackDetailPlaceholderRequired {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackDetailPlaceholderRequired", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackDialogTitle {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackDialogTitle", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackPrivacyLinkText {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackPrivacyLinkText", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackPrivacyStaticText {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackPrivacyStaticText", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackReasonAvatarAppearanceWrong {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackReasonAvatarAppearanceWrong", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackReasonLipSyncOff {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackReasonLipSyncOff", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackReasonOther {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackReasonOther", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackReasonPoorVideoQuality {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackReasonPoorVideoQuality", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackReasonUnexpectedVisual {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackReasonUnexpectedVisual", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackSubmitButton {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackSubmitButton", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackSubmitHelpTextEnterDetails {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackSubmitHelpTextEnterDetails", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackSubmitHelpTextSelectReason {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackSubmitHelpTextSelectReason", resourceCulture);
            }
        }
        public static string AiAvatarFeedbackThankYou {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackThankYou", resourceCulture);
            }
        }
        public static string AiAvatarGeneratingStatus {
            get {
                return ResourceManager.GetString("AiAvatarGeneratingStatus", resourceCulture);
            }
        }
        public static string AiAvatarGenerationCancelled {
            get {
                return ResourceManager.GetString("AiAvatarGenerationCancelled", resourceCulture);
            }
        }
        public static string AiAvatarsCalloutDescription {
            get {
                return ResourceManager.GetString("AiAvatarsCalloutDescription", resourceCulture);
            }
        }
        public static string AiAvatarsCalloutTitle {
            get {
                return ResourceManager.GetString("AiAvatarsCalloutTitle", resourceCulture);
            }
        }
        public static string AiAvatarsCommandText {
            get {
                return ResourceManager.GetString("AiAvatarsCommandText", resourceCulture);
            }
        }
        public static string AiAvatarsCommandToolTipDisabled {
            get {
                return ResourceManager.GetString("AiAvatarsCommandToolTipDisabled", resourceCulture);
            }
        }
        public static string AiAvatarsCommandToolTipTitle {
            get {
                return ResourceManager.GetString("AiAvatarsCommandToolTipTitle", resourceCulture);
            }
        }
        public static string AiAvatarsDialogTitle {
            get {
                return ResourceManager.GetString("AiAvatarsDialogTitle", resourceCulture);
            }
        }
        public static string AiAvatarTransactionName {
            get {
                return ResourceManager.GetString("AiAvatarTransactionName", resourceCulture);
            }
        }
        public static string AiAvatarVideoProcessingFailed {
            get {
                return ResourceManager.GetString("AiAvatarVideoProcessingFailed", resourceCulture);
            }
        }
        public static string AiChatExperimentalFeaturesText {
            get {
                return ResourceManager.GetString("AiChatExperimentalFeaturesText", resourceCulture);
            }
        }
        public static string AiContentEmptyHelperTextFormat {
            get {
                return ResourceManager.GetString("AiContentEmptyHelperTextFormat", resourceCulture);
            }
        }
        public static string AiContentGenerateError {
            get {
                return ResourceManager.GetString("AiContentGenerateError", resourceCulture);
            }
        }
        public static string AiContentImporterInsufficientTextMessage {
            get {
                return ResourceManager.GetString("AiContentImporterInsufficientTextMessage", resourceCulture);
            }
        }
        public static string AiCustomImageStyleWatermark {
            get {
                return ResourceManager.GetString("AiCustomImageStyleWatermark", resourceCulture);
            }
        }
        public static string AiHighTrafficDialogTitle {
            get {
                return ResourceManager.GetString("AiHighTrafficDialogTitle", resourceCulture);
            }
        }
        public static string AiImageAddAllToMediaLibrary {
            get {
                return ResourceManager.GetString("AiImageAddAllToMediaLibrary", resourceCulture);
            }
        }
        public static string AiImageAllImagesAddedToMediaLibrary {
            get {
                return ResourceManager.GetString("AiImageAllImagesAddedToMediaLibrary", resourceCulture);
            }
        }
        public static string AiImageCopyStylePromptToolTip {
            get {
                return ResourceManager.GetString("AiImageCopyStylePromptToolTip", resourceCulture);
            }
        }
        public static string AiImageDescriptionLabel {
            get {
                return ResourceManager.GetString("AiImageDescriptionLabel", resourceCulture);
            }
        }
        public static string AiImageDescriptionSubLabel {
            get {
                return ResourceManager.GetString("AiImageDescriptionSubLabel", resourceCulture);
            }
        }
        public static string AiImageDescriptionWatermark {
            get {
                return ResourceManager.GetString("AiImageDescriptionWatermark", resourceCulture);
            }
        }
        public static string AiImageDialogGeneratingImageCancelButtonText {
            get {
                return ResourceManager.GetString("AiImageDialogGeneratingImageCancelButtonText", resourceCulture);
            }
        }
        public static string AiImageDialogGeneratingImageHeaderText {
            get {
                return ResourceManager.GetString("AiImageDialogGeneratingImageHeaderText", resourceCulture);
            }
        }
        public static string AiImageDialogGeneratingImageSubHeaderText {
            get {
                return ResourceManager.GetString("AiImageDialogGeneratingImageSubHeaderText", resourceCulture);
            }
        }
        public static string AiImageDialogInsertButtonInsert {
            get {
                return ResourceManager.GetString("AiImageDialogInsertButtonInsert", resourceCulture);
            }
        }
        public static string AiImageDialogInsertButtonInsertMultipleFormatString {
            get {
                return ResourceManager.GetString("AiImageDialogInsertButtonInsertMultipleFormatString", resourceCulture);
            }
        }
        public static string AiImageDialogInsertButtonReplace {
            get {
                return ResourceManager.GetString("AiImageDialogInsertButtonReplace", resourceCulture);
            }
        }
        public static string AiImageDialogTitle {
            get {
                return ResourceManager.GetString("AiImageDialogTitle", resourceCulture);
            }
        }
        public static string AiImageEditAccept {
            get {
                return ResourceManager.GetString("AiImageEditAccept", resourceCulture);
            }
        }
        public static string AiImageEditAcceptToolTip {
            get {
                return ResourceManager.GetString("AiImageEditAcceptToolTip", resourceCulture);
            }
        }
        public static string AiImageEditApplyGlobalUnavailable {
            get {
                return ResourceManager.GetString("AiImageEditApplyGlobalUnavailable", resourceCulture);
            }
        }
        public static string AiImageEditAreaPicture {
            get {
                return ResourceManager.GetString("AiImageEditAreaPicture", resourceCulture);
            }
        }
        public static string AiImageEditBrushSizeLabel {
            get {
                return ResourceManager.GetString("AiImageEditBrushSizeLabel", resourceCulture);
            }
        }
        public static string AiImageEditCompare {
            get {
                return ResourceManager.GetString("AiImageEditCompare", resourceCulture);
            }
        }
        public static string AiImageEditCompareToolTip {
            get {
                return ResourceManager.GetString("AiImageEditCompareToolTip", resourceCulture);
            }
        }
        public static string AiImageEditCompareUnavailable {
            get {
                return ResourceManager.GetString("AiImageEditCompareUnavailable", resourceCulture);
            }
        }
        public static string AiImageEditDeleteEdit {
            get {
                return ResourceManager.GetString("AiImageEditDeleteEdit", resourceCulture);
            }
        }
        public static string AiImageEditDialogTitle {
            get {
                return ResourceManager.GetString("AiImageEditDialogTitle", resourceCulture);
            }
        }
        public static string AiImageEditDiscard {
            get {
                return ResourceManager.GetString("AiImageEditDiscard", resourceCulture);
            }
        }
        public static string AiImageEditDiscardMessage {
            get {
                return ResourceManager.GetString("AiImageEditDiscardMessage", resourceCulture);
            }
        }
        public static string AiImageEditEarlierVersions {
            get {
                return ResourceManager.GetString("AiImageEditEarlierVersions", resourceCulture);
            }
        }
        public static string AiImageEditErase {
            get {
                return ResourceManager.GetString("AiImageEditErase", resourceCulture);
            }
        }
        public static string AiImageEditEraserTool {
            get {
                return ResourceManager.GetString("AiImageEditEraserTool", resourceCulture);
            }
        }
        public static string AiImageEditErasurePromptWatermark {
            get {
                return ResourceManager.GetString("AiImageEditErasurePromptWatermark", resourceCulture);
            }
        }
        public static string AiImageEditFailed {
            get {
                return ResourceManager.GetString("AiImageEditFailed", resourceCulture);
            }
        }
        public static string AiImageEditFailedBusy {
            get {
                return ResourceManager.GetString("AiImageEditFailedBusy", resourceCulture);
            }
        }
        public static string AiImageEditFailedRefused {
            get {
                return ResourceManager.GetString("AiImageEditFailedRefused", resourceCulture);
            }
        }
        public static string AiImageEditFailedTimeout {
            get {
                return ResourceManager.GetString("AiImageEditFailedTimeout", resourceCulture);
            }
        }
        public static string AiImageEditGlobalEditIntro {
            get {
                return ResourceManager.GetString("AiImageEditGlobalEditIntro", resourceCulture);
            }
        }
        public static string AiImageEditGlobalEditLabel {
            get {
                return ResourceManager.GetString("AiImageEditGlobalEditLabel", resourceCulture);
            }
        }
        public static string AiImageEditGlobalEditWatermark {
            get {
                return ResourceManager.GetString("AiImageEditGlobalEditWatermark", resourceCulture);
            }
        }
        public static string AiImageEditHideGlobalEdit {
            get {
                return ResourceManager.GetString("AiImageEditHideGlobalEdit", resourceCulture);
            }
        }
        public static string AiImageEditHideVersionThumbnails {
            get {
                return ResourceManager.GetString("AiImageEditHideVersionThumbnails", resourceCulture);
            }
        }
        public static string AiImageEditHistoryEntryNameFormat {
            get {
                return ResourceManager.GetString("AiImageEditHistoryEntryNameFormat", resourceCulture);
            }
        }
        public static string AiImageEditHistoryLabel {
            get {
                return ResourceManager.GetString("AiImageEditHistoryLabel", resourceCulture);
            }
        }
        public static string AiImageEditImageAutomationName {
            get {
                return ResourceManager.GetString("AiImageEditImageAutomationName", resourceCulture);
            }
        }
        public static string AiImageEditImageInserted {
            get {
                return ResourceManager.GetString("AiImageEditImageInserted", resourceCulture);
            }
        }
        public static string AiImageEditImageReplaced {
            get {
                return ResourceManager.GetString("AiImageEditImageReplaced", resourceCulture);
            }
        }
        public static string AiImageEditKeepEditing {
            get {
                return ResourceManager.GetString("AiImageEditKeepEditing", resourceCulture);
            }
        }
        public static string AiImageEditLaterVersions {
            get {
                return ResourceManager.GetString("AiImageEditLaterVersions", resourceCulture);
            }
        }
        public static string AiImageEditLimitFormat {
            get {
                return ResourceManager.GetString("AiImageEditLimitFormat", resourceCulture);
            }
        }
        public static string AiImageEditMarkerAutomationNameFormat {
            get {
                return ResourceManager.GetString("AiImageEditMarkerAutomationNameFormat", resourceCulture);
            }
        }
        public static string AiImageEditMaskBrush {
            get {
                return ResourceManager.GetString("AiImageEditMaskBrush", resourceCulture);
            }
        }
        public static string AiImageEditMaskTool {
            get {
                return ResourceManager.GetString("AiImageEditMaskTool", resourceCulture);
            }
        }
        public static string AiImageEditMinimizeEdit {
            get {
                return ResourceManager.GetString("AiImageEditMinimizeEdit", resourceCulture);
            }
        }
        public static string AiImageEditMistakesFormat {
            get {
                return ResourceManager.GetString("AiImageEditMistakesFormat", resourceCulture);
            }
        }
        public static string AiImageEditMoveEditor {
            get {
                return ResourceManager.GetString("AiImageEditMoveEditor", resourceCulture);
            }
        }
        public static string AiImageEditNextVariant {
            get {
                return ResourceManager.GetString("AiImageEditNextVariant", resourceCulture);
            }
        }
        public static string AiImageEditNoDescription {
            get {
                return ResourceManager.GetString("AiImageEditNoDescription", resourceCulture);
            }
        }
        public static string AiImageEditOriginal {
            get {
                return ResourceManager.GetString("AiImageEditOriginal", resourceCulture);
            }
        }
        public static string AiImageEditPanTool {
            get {
                return ResourceManager.GetString("AiImageEditPanTool", resourceCulture);
            }
        }
        public static string AiImageEditPendingEditFormat {
            get {
                return ResourceManager.GetString("AiImageEditPendingEditFormat", resourceCulture);
            }
        }
        public static string AiImageEditPendingEditsFormat {
            get {
                return ResourceManager.GetString("AiImageEditPendingEditsFormat", resourceCulture);
            }
        }
        public static string AiImageEditPreviousVariant {
            get {
                return ResourceManager.GetString("AiImageEditPreviousVariant", resourceCulture);
            }
        }
        public static string AiImageEditProblem {
            get {
                return ResourceManager.GetString("AiImageEditProblem", resourceCulture);
            }
        }
        public static string AiImageEditRegenerate {
            get {
                return ResourceManager.GetString("AiImageEditRegenerate", resourceCulture);
            }
        }
        public static string AiImageEditRegenerateToolTip {
            get {
                return ResourceManager.GetString("AiImageEditRegenerateToolTip", resourceCulture);
            }
        }
        public static string AiImageEditRegionPromptAutomationName {
            get {
                return ResourceManager.GetString("AiImageEditRegionPromptAutomationName", resourceCulture);
            }
        }
        public static string AiImageEditRegionPromptWatermark {
            get {
                return ResourceManager.GetString("AiImageEditRegionPromptWatermark", resourceCulture);
            }
        }
        public static string AiImageEditRejectToolTip {
            get {
                return ResourceManager.GetString("AiImageEditRejectToolTip", resourceCulture);
            }
        }
        public static string AiImageEditResultFormat {
            get {
                return ResourceManager.GetString("AiImageEditResultFormat", resourceCulture);
            }
        }
        public static string AiImageEditResultSourceFormat {
            get {
                return ResourceManager.GetString("AiImageEditResultSourceFormat", resourceCulture);
            }
        }
        public static string AiImageEditRetries {
            get {
                return ResourceManager.GetString("AiImageEditRetries", resourceCulture);
            }
        }
        public static string AiImageEditReviewTitle {
            get {
                return ResourceManager.GetString("AiImageEditReviewTitle", resourceCulture);
            }
        }
        public static string AiImageEditShowGlobalEdit {
            get {
                return ResourceManager.GetString("AiImageEditShowGlobalEdit", resourceCulture);
            }
        }
        public static string AiImageEditShowVersionThumbnails {
            get {
                return ResourceManager.GetString("AiImageEditShowVersionThumbnails", resourceCulture);
            }
        }
        public static string AiImageEditSnapshot {
            get {
                return ResourceManager.GetString("AiImageEditSnapshot", resourceCulture);
            }
        }
        public static string AiImageEditSnapshotToolTip {
            get {
                return ResourceManager.GetString("AiImageEditSnapshotToolTip", resourceCulture);
            }
        }
        public static string AiImageEditSnapshotUnavailable {
            get {
                return ResourceManager.GetString("AiImageEditSnapshotUnavailable", resourceCulture);
            }
        }
        public static string AiImageEditSubmitHint {
            get {
                return ResourceManager.GetString("AiImageEditSubmitHint", resourceCulture);
            }
        }
        public static string AiImageEditTriesAtOnce {
            get {
                return ResourceManager.GetString("AiImageEditTriesAtOnce", resourceCulture);
            }
        }
        public static string AiImageEditVariantFormat {
            get {
                return ResourceManager.GetString("AiImageEditVariantFormat", resourceCulture);
            }
        }
        public static string AiImageEditVersionsLabel {
            get {
                return ResourceManager.GetString("AiImageEditVersionsLabel", resourceCulture);
            }
        }
        public static string AiImageEditVersionAddedFormat {
            get {
                return ResourceManager.GetString("AiImageEditVersionAddedFormat", resourceCulture);
            }
        }
        public static string AiImageEditVersionThumbnails {
            get {
                return ResourceManager.GetString("AiImageEditVersionThumbnails", resourceCulture);
            }
        }
        public static string AiImageEditWorkingOnEdit {
            get {
                return ResourceManager.GetString("AiImageEditWorkingOnEdit", resourceCulture);
            }
        }
        public static string AiImageEditZoomIn {
            get {
                return ResourceManager.GetString("AiImageEditZoomIn", resourceCulture);
            }
        }
        public static string AiImageEditZoomOut {
            get {
                return ResourceManager.GetString("AiImageEditZoomOut", resourceCulture);
            }
        }
        public static string AiImageGenerateButtonGenerate {
            get {
                return ResourceManager.GetString("AiImageGenerateButtonGenerate", resourceCulture);
            }
        }
        public static string AiImageGenerateButtonGenerateAgain {
            get {
                return ResourceManager.GetString("AiImageGenerateButtonGenerateAgain", resourceCulture);
            }
        }
        public static string AiImageGenerateButtonGenerating {
            get {
                return ResourceManager.GetString("AiImageGenerateButtonGenerating", resourceCulture);
            }
        }
        public static string AiImageHighDemandHeaderText {
            get {
                return ResourceManager.GetString("AiImageHighDemandHeaderText", resourceCulture);
            }
        }
        public static string AiImageHighDemandSubHeaderText {
            get {
                return ResourceManager.GetString("AiImageHighDemandSubHeaderText", resourceCulture);
            }
        }
        public static string AiImageHighDemandWaitTimeFormatString {
            get {
                return ResourceManager.GetString("AiImageHighDemandWaitTimeFormatString", resourceCulture);
            }
        }
    }
}
