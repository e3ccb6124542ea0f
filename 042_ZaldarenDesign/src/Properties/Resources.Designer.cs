namespace Zaldaren.Design.Properties {
    public partial class Resources {

        public static string AccessibilityCheckerProject {
            get {
                return ResourceManager.GetString("AccessibilityCheckerProject", resourceCulture);
            }
        }

        public static string AccessibilityCheckerProjectBackgroundAudio {
            get {
                return ResourceManager.GetString("AccessibilityCheckerProjectBackgroundAudio", resourceCulture);
            }
        }

        public static string AccessibilityCheckerProjectTextOrientation {
            get {
                return ResourceManager.GetString("AccessibilityCheckerProjectTextOrientation", resourceCulture);
            }
        }

        public static string AccessibilityCheckerProjectTextSettings {
            get {
                return ResourceManager.GetString("AccessibilityCheckerProjectTextSettings", resourceCulture);
            }
        }

        public static string AccessibilityCheckerShareFeedbackOpensInBrowserHelpText {
            get {
                return ResourceManager.GetString("AccessibilityCheckerShareFeedbackOpensInBrowserHelpText", resourceCulture);
            }
        }

        public static string AccessibilityCheckerSkippedPlural {
            get {
                return ResourceManager.GetString("AccessibilityCheckerSkippedPlural", resourceCulture);
            }
        }

        public static string AccessibilityCheckerSkippedSingular {
            get {
                return ResourceManager.GetString("AccessibilityCheckerSkippedSingular", resourceCulture);
            }
        }

        public static string AccessibilityCheckerSummaryTab {
            get {
                return ResourceManager.GetString("AccessibilityCheckerSummaryTab", resourceCulture);
            }
        }

        public static string AccessibilityCommandText {
            get {
                return ResourceManager.GetString("AccessibilityCommandText", resourceCulture);
            }
        }

        public static string AccessibilityFocusColorTipText {
            get {
                return ResourceManager.GetString("AccessibilityFocusColorTipText", resourceCulture);
            }
        }

        public static string AccessibilityListAddCaptionsButton {
            get {
                return ResourceManager.GetString("AccessibilityListAddCaptionsButton", resourceCulture);
            }
        }

        public static string AccessibilityListAutoFixButton {
            get {
                return ResourceManager.GetString("AccessibilityListAutoFixButton", resourceCulture);
            }
        }

        public static string AccessibilityListCategoryLabel {
            get {
                return ResourceManager.GetString("AccessibilityListCategoryLabel", resourceCulture);
            }
        }

        public static string AccessibilityListClearFiltersButton {
            get {
                return ResourceManager.GetString("AccessibilityListClearFiltersButton", resourceCulture);
            }
        }

        public static string AccessibilityListComplexityLabel {
            get {
                return ResourceManager.GetString("AccessibilityListComplexityLabel", resourceCulture);
            }
        }

        public static string AccessibilityListConformanceLevelFormatString {
            get {
                return ResourceManager.GetString("AccessibilityListConformanceLevelFormatString", resourceCulture);
            }
        }

        public static string AccessibilityListExplanationLabel {
            get {
                return ResourceManager.GetString("AccessibilityListExplanationLabel", resourceCulture);
            }
        }

        public static string AccessibilityListFilterA {
            get {
                return ResourceManager.GetString("AccessibilityListFilterA", resourceCulture);
            }
        }

        public static string AccessibilityListFilterAA {
            get {
                return ResourceManager.GetString("AccessibilityListFilterAA", resourceCulture);
            }
        }

        public static string AccessibilityListFilterAAA {
            get {
                return ResourceManager.GetString("AccessibilityListFilterAAA", resourceCulture);
            }
        }

        public static string AccessibilityListFilterAccessibilityCategory {
            get {
                return ResourceManager.GetString("AccessibilityListFilterAccessibilityCategory", resourceCulture);
            }
        }

        public static string AccessibilityListFilterFailed {
            get {
                return ResourceManager.GetString("AccessibilityListFilterFailed", resourceCulture);
            }
        }

        public static string AccessibilityListFilterLayoutCategory {
            get {
                return ResourceManager.GetString("AccessibilityListFilterLayoutCategory", resourceCulture);
            }
        }

        public static string AccessibilityListFilterPassed {
            get {
                return ResourceManager.GetString("AccessibilityListFilterPassed", resourceCulture);
            }
        }

        public static string AccessibilityListFilterRecommended {
            get {
                return ResourceManager.GetString("AccessibilityListFilterRecommended", resourceCulture);
            }
        }

        public static string AccessibilityListFilterWarning {
            get {
                return ResourceManager.GetString("AccessibilityListFilterWarning", resourceCulture);
            }
        }

        public static string AccessibilityListGenerateAiAltTextButton {
            get {
                return ResourceManager.GetString("AccessibilityListGenerateAiAltTextButton", resourceCulture);
            }
        }

        public static string AccessibilityListGenerateCaptionsButton {
            get {
                return ResourceManager.GetString("AccessibilityListGenerateCaptionsButton", resourceCulture);
            }
        }

        public static string AccessibilityListIssuesFilterLabel {
            get {
                return ResourceManager.GetString("AccessibilityListIssuesFilterLabel", resourceCulture);
            }
        }

        public static string AccessibilityListIssuesSortLabel {
            get {
                return ResourceManager.GetString("AccessibilityListIssuesSortLabel", resourceCulture);
            }
        }

        public static string AccessibilityListLevelLabel {
            get {
                return ResourceManager.GetString("AccessibilityListLevelLabel", resourceCulture);
            }
        }

        public static string AccessibilityListLocationLabel {
            get {
                return ResourceManager.GetString("AccessibilityListLocationLabel", resourceCulture);
            }
        }

        public static string AccessibilityListNextIssueButton {
            get {
                return ResourceManager.GetString("AccessibilityListNextIssueButton", resourceCulture);
            }
        }

        public static string AccessibilityListNoSelectionLabelFormatString {
            get {
                return ResourceManager.GetString("AccessibilityListNoSelectionLabelFormatString", resourceCulture);
            }
        }

        public static string AccessibilityListNoSelectionLabelSingular {
            get {
                return ResourceManager.GetString("AccessibilityListNoSelectionLabelSingular", resourceCulture);
            }
        }

        public static string AccessibilityListPassed {
            get {
                return ResourceManager.GetString("AccessibilityListPassed", resourceCulture);
            }
        }

        public static string AccessibilityListPreviousIssueButton {
            get {
                return ResourceManager.GetString("AccessibilityListPreviousIssueButton", resourceCulture);
            }
        }

        public static string AccessibilityListRefreshButton {
            get {
                return ResourceManager.GetString("AccessibilityListRefreshButton", resourceCulture);
            }
        }

        public static string AccessibilityListReviewCaptionsButton {
            get {
                return ResourceManager.GetString("AccessibilityListReviewCaptionsButton", resourceCulture);
            }
        }

        public static string AccessibilityListReviewInstancesButton {
            get {
                return ResourceManager.GetString("AccessibilityListReviewInstancesButton", resourceCulture);
            }
        }

        public static string AccessibilityListReviewSingleInstanceButton {
            get {
                return ResourceManager.GetString("AccessibilityListReviewSingleInstanceButton", resourceCulture);
            }
        }

        public static string AccessibilityListScopeProject {
            get {
                return ResourceManager.GetString("AccessibilityListScopeProject", resourceCulture);
            }
        }

        public static string AccessibilityListScopeScene {
            get {
                return ResourceManager.GetString("AccessibilityListScopeScene", resourceCulture);
            }
        }

        public static string AccessibilityListScopeSlide {
            get {
                return ResourceManager.GetString("AccessibilityListScopeSlide", resourceCulture);
            }
        }

        public static string AccessibilityListShowSkipped {
            get {
                return ResourceManager.GetString("AccessibilityListShowSkipped", resourceCulture);
            }
        }

        public static string AccessibilityListSolutionLabel {
            get {
                return ResourceManager.GetString("AccessibilityListSolutionLabel", resourceCulture);
            }
        }

        public static string AccessibilityListSortAscending {
            get {
                return ResourceManager.GetString("AccessibilityListSortAscending", resourceCulture);
            }
        }

        public static string AccessibilityListSortDescending {
            get {
                return ResourceManager.GetString("AccessibilityListSortDescending", resourceCulture);
            }
        }

        public static string AccessibilityListSortInstanceCount {
            get {
                return ResourceManager.GetString("AccessibilityListSortInstanceCount", resourceCulture);
            }
        }

        public static string AccessibilityListSortIssueName {
            get {
                return ResourceManager.GetString("AccessibilityListSortIssueName", resourceCulture);
            }
        }

        public static string AccessibilityListSortLevel {
            get {
                return ResourceManager.GetString("AccessibilityListSortLevel", resourceCulture);
            }
        }

        public static string AccessibilityListSortOrder {
            get {
                return ResourceManager.GetString("AccessibilityListSortOrder", resourceCulture);
            }
        }

        public static string AccessibilityListSortStatus {
            get {
                return ResourceManager.GetString("AccessibilityListSortStatus", resourceCulture);
            }
        }

        public static string AccessibilityListStatusLabel {
            get {
                return ResourceManager.GetString("AccessibilityListStatusLabel", resourceCulture);
            }
        }

        public static string AccessibilityListSummaryIssuesByComplexity {
            get {
                return ResourceManager.GetString("AccessibilityListSummaryIssuesByComplexity", resourceCulture);
            }
        }

        public static string AccessibilityListSummaryIssuesByWcag21 {
            get {
                return ResourceManager.GetString("AccessibilityListSummaryIssuesByWcag21", resourceCulture);
            }
        }

        public static string AccessibilityListSummaryIssuesFoundPlural {
            get {
                return ResourceManager.GetString("AccessibilityListSummaryIssuesFoundPlural", resourceCulture);
            }
        }

        public static string AccessibilityListSummaryIssuesFoundSingular {
            get {
                return ResourceManager.GetString("AccessibilityListSummaryIssuesFoundSingular", resourceCulture);
            }
        }

        public static string AccessibilityListSummaryNoteMarkdownFormatString {
            get {
                return ResourceManager.GetString("AccessibilityListSummaryNoteMarkdownFormatString", resourceCulture);
            }
        }

        public static string AccessibilityListVisibleToAccessibilityToolsCheckbox {
            get {
                return ResourceManager.GetString("AccessibilityListVisibleToAccessibilityToolsCheckbox", resourceCulture);
            }
        }

        public static string AccessibilityPublishHeaderPluralFormatString {
            get {
                return ResourceManager.GetString("AccessibilityPublishHeaderPluralFormatString", resourceCulture);
            }
        }

        public static string AccessibilityPublishHeaderReviewButton {
            get {
                return ResourceManager.GetString("AccessibilityPublishHeaderReviewButton", resourceCulture);
            }
        }

        public static string AccessibilityPublishHeaderSingular {
            get {
                return ResourceManager.GetString("AccessibilityPublishHeaderSingular", resourceCulture);
            }
        }

        public static string AccessibilityPublishHeaderTextPlural {
            get {
                return ResourceManager.GetString("AccessibilityPublishHeaderTextPlural", resourceCulture);
            }
        }

        public static string AccessibilityPublishHeaderTextSingular {
            get {
                return ResourceManager.GetString("AccessibilityPublishHeaderTextSingular", resourceCulture);
            }
        }

        public static string Accessible {
            get {
                return ResourceManager.GetString("Accessible", resourceCulture);
            }
        }

        public static string AccessibleNameStage {
            get {
                return ResourceManager.GetString("AccessibleNameStage", resourceCulture);
            }
        }

        public static string AccountInformation {
            get {
                return ResourceManager.GetString("AccountInformation", resourceCulture);
            }
        }

        public static string AccountMenuItem {
            get {
                return ResourceManager.GetString("AccountMenuItem", resourceCulture);
            }
        }

        public static string AccountSignInFailedCaption {
            get {
                return ResourceManager.GetString("AccountSignInFailedCaption", resourceCulture);
            }
        }

        public static string AccountSignInFailedMessage {
            get {
                return ResourceManager.GetString("AccountSignInFailedMessage", resourceCulture);
            }
        }

        public static string AccountSignOut {
            get {
                return ResourceManager.GetString("AccountSignOut", resourceCulture);
            }
        }

        public static string AccountSignOutConfirmMessage {
            get {
                return ResourceManager.GetString("AccountSignOutConfirmMessage", resourceCulture);
            }
        }

        public static string AccountSignOutToolTip {
            get {
                return ResourceManager.GetString("AccountSignOutToolTip", resourceCulture);
            }
        }

        public static string AccountViewOnline {
            get {
                return ResourceManager.GetString("AccountViewOnline", resourceCulture);
            }
        }

        public static string AccountViewOnlineToolTip {
            get {
                return ResourceManager.GetString("AccountViewOnlineToolTip", resourceCulture);
            }
        }

        public static string Action {
            get {
                return ResourceManager.GetString("Action", resourceCulture);
            }
        }

        public static string ActionCommandText {
            get {
                return ResourceManager.GetString("ActionCommandText", resourceCulture);
            }
        }

        public static string ActionGroupCommonActions {
            get {
                return ResourceManager.GetString("ActionGroupCommonActions", resourceCulture);
            }
        }

        public static string ActionGroupInteractionsActions {
            get {
                return ResourceManager.GetString("ActionGroupInteractionsActions", resourceCulture);
            }
        }

        public static string ActionGroupMediaActions {
            get {
                return ResourceManager.GetString("ActionGroupMediaActions", resourceCulture);
            }
        }

        public static string ActionGroupMoreActions {
            get {
                return ResourceManager.GetString("ActionGroupMoreActions", resourceCulture);
            }
        }

        public static string ActionGroupQuizActions {
            get {
                return ResourceManager.GetString("ActionGroupQuizActions", resourceCulture);
            }
        }

        public static string Activate {
            get {
                return ResourceManager.GetString("Activate", resourceCulture);
            }
        }

        public static string ActivateProductCommandText {
            get {
                return ResourceManager.GetString("ActivateProductCommandText", resourceCulture);
            }
        }

        public static string ActivateProductCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ActivateProductCommandToolTipTitle", resourceCulture);
            }
        }

        public static string Active {
            get {
                return ResourceManager.GetString("Active", resourceCulture);
            }
        }

        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }

        public static string AddAllShapesToTabOrder {
            get {
                return ResourceManager.GetString("AddAllShapesToTabOrder", resourceCulture);
            }
        }

        public static string AddASlideToGetStarted {
            get {
                return ResourceManager.GetString("AddASlideToGetStarted", resourceCulture);
            }
        }

        public static string AddCaptions {
            get {
                return ResourceManager.GetString("AddCaptions", resourceCulture);
            }
        }

        public static string AddCaptionsSingleLine {
            get {
                return ResourceManager.GetString("AddCaptionsSingleLine", resourceCulture);
            }
        }

        public static string AddClosedCaptions {
            get {
                return ResourceManager.GetString("AddClosedCaptions", resourceCulture);
            }
        }

        public static string AddCustomColorToolTipText {
            get {
                return ResourceManager.GetString("AddCustomColorToolTipText", resourceCulture);
            }
        }

        public static string AddDotDotDot {
            get {
                return ResourceManager.GetString("AddDotDotDot", resourceCulture);
            }
        }

        public static string AddEditJavaScript {
            get {
                return ResourceManager.GetString("AddEditJavaScript", resourceCulture);
            }
        }

        public static string AddGlossaryTermToPlayerFrame {
            get {
                return ResourceManager.GetString("AddGlossaryTermToPlayerFrame", resourceCulture);
            }
        }

        public static string AddGradientStop {
            get {
                return ResourceManager.GetString("AddGradientStop", resourceCulture);
            }
        }

        public static string AdditionalOptions {
            get {
                return ResourceManager.GetString("AdditionalOptions", resourceCulture);
            }
        }

        public static string AddMarkerAtPlayheadCommandText {
            get {
                return ResourceManager.GetString("AddMarkerAtPlayheadCommandText", resourceCulture);
            }
        }

        public static string AddMarkerAtPlayheadCommandTransactionName {
            get {
                return ResourceManager.GetString("AddMarkerAtPlayheadCommandTransactionName", resourceCulture);
            }
        }

        public static string AddNameForLink {
            get {
                return ResourceManager.GetString("AddNameForLink", resourceCulture);
            }
        }

        public static string AddNewVariable {
            get {
                return ResourceManager.GetString("AddNewVariable", resourceCulture);
            }
        }

        public static string AddResource {
            get {
                return ResourceManager.GetString("AddResource", resourceCulture);
            }
        }

        public static string AddStyle {
            get {
                return ResourceManager.GetString("AddStyle", resourceCulture);
            }
        }

        public static string AddStyleDotDotDot {
            get {
                return ResourceManager.GetString("AddStyleDotDotDot", resourceCulture);
            }
        }

        public static string AddStyleToolTip {
            get {
                return ResourceManager.GetString("AddStyleToolTip", resourceCulture);
            }
        }

        public static string AddTextStyleCommandTransactionName {
            get {
                return ResourceManager.GetString("AddTextStyleCommandTransactionName", resourceCulture);
            }
        }

        public static string AddTrackButtonTooltip {
            get {
                return ResourceManager.GetString("AddTrackButtonTooltip", resourceCulture);
            }
        }

        public static string AddTrackedQuiz {
            get {
                return ResourceManager.GetString("AddTrackedQuiz", resourceCulture);
            }
        }

        public static string AddTrigger {
            get {
                return ResourceManager.GetString("AddTrigger", resourceCulture);
            }
        }

        public static string AddTriggerCommandText {
            get {
                return ResourceManager.GetString("AddTriggerCommandText", resourceCulture);
            }
        }

        public static string Adjust {
            get {
                return ResourceManager.GetString("Adjust", resourceCulture);
            }
        }

        public static string AdjustChildren {
            get {
                return ResourceManager.GetString("AdjustChildren", resourceCulture);
            }
        }

        public static string AdvanceModeAutomatically {
            get {
                return ResourceManager.GetString("AdvanceModeAutomatically", resourceCulture);
            }
        }

        public static string AdvanceModeByUser {
            get {
                return ResourceManager.GetString("AdvanceModeByUser", resourceCulture);
            }
        }

        public static string AfterEverySlide {
            get {
                return ResourceManager.GetString("AfterEverySlide", resourceCulture);
            }
        }

        public static string AiAltTextBulkUploadImageMessage {
            get {
                return ResourceManager.GetString("AiAltTextBulkUploadImageMessage", resourceCulture);
            }
        }

        public static string AiAltTextSuggestionsReadyToastMessage {
            get {
                return ResourceManager.GetString("AiAltTextSuggestionsReadyToastMessage", resourceCulture);
            }
        }

        public static string AiAudioDotDotDot {
            get {
                return ResourceManager.GetString("AiAudioDotDotDot", resourceCulture);
            }
        }

        public static string AiAudioMenuItem {
            get {
                return ResourceManager.GetString("AiAudioMenuItem", resourceCulture);
            }
        }

        public static string AiAutoCaptionDisclaimer {
            get {
                return ResourceManager.GetString("AiAutoCaptionDisclaimer", resourceCulture);
            }
        }

        public static string AiAutoCaptionSettingsMessage {
            get {
                return ResourceManager.GetString("AiAutoCaptionSettingsMessage", resourceCulture);
            }
        }

        public static string AiAutoGenAltTextLabel {
            get {
                return ResourceManager.GetString("AiAutoGenAltTextLabel", resourceCulture);
            }
        }

        public static string AiAutoGenCaptionsLabel {
            get {
                return ResourceManager.GetString("AiAutoGenCaptionsLabel", resourceCulture);
            }
        }

        public static string AiAutoGenDisclaimer {
            get {
                return ResourceManager.GetString("AiAutoGenDisclaimer", resourceCulture);
            }
        }

        public static string AiAutoGenSettingsDialogHeader {
            get {
                return ResourceManager.GetString("AiAutoGenSettingsDialogHeader", resourceCulture);
            }
        }

        public static string AiAutoGenSettingsDialogMessage {
            get {
                return ResourceManager.GetString("AiAutoGenSettingsDialogMessage", resourceCulture);
            }
        }

        public static string AiAutoGenSettingsDialogSave {
            get {
                return ResourceManager.GetString("AiAutoGenSettingsDialogSave", resourceCulture);
            }
        }

        public static string AiAvatarEditActionName {
            get {
                return ResourceManager.GetString("AiAvatarEditActionName", resourceCulture);
            }
        }

        public static string AiAvatarEditTooltip {
            get {
                return ResourceManager.GetString("AiAvatarEditTooltip", resourceCulture);
            }
        }

        public static string AiAvatarFailedOverlayDescriptionConnectivity {
            get {
                return ResourceManager.GetString("AiAvatarFailedOverlayDescriptionConnectivity", resourceCulture);
            }
        }

        public static string AiAvatarFailedOverlayDescriptionNeedsEditFormat {
            get {
                return ResourceManager.GetString("AiAvatarFailedOverlayDescriptionNeedsEditFormat", resourceCulture);
            }
        }

        public static string AiAvatarFailedOverlayDescriptionRetryable {
            get {
                return ResourceManager.GetString("AiAvatarFailedOverlayDescriptionRetryable", resourceCulture);
            }
        }

        public static string AiAvatarFailedOverlayTitle {
            get {
                return ResourceManager.GetString("AiAvatarFailedOverlayTitle", resourceCulture);
            }
        }

        public static string AiAvatarFailureConnectivity {
            get {
                return ResourceManager.GetString("AiAvatarFailureConnectivity", resourceCulture);
            }
        }

        public static string AiAvatarFeedbackPillAccessibleDescription {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackPillAccessibleDescription", resourceCulture);
            }
        }

        public static string AiAvatarFeedbackPillTooltip {
            get {
                return ResourceManager.GetString("AiAvatarFeedbackPillTooltip", resourceCulture);
            }
        }

        public static string AiAvatarGeneratingOverlayDescription {
            get {
                return ResourceManager.GetString("AiAvatarGeneratingOverlayDescription", resourceCulture);
            }
        }

        public static string AiAvatarGeneratingOverlayTitle {
            get {
                return ResourceManager.GetString("AiAvatarGeneratingOverlayTitle", resourceCulture);
            }
        }

        public static string AiAvatarGenerationInProgressMessage {
            get {
                return ResourceManager.GetString("AiAvatarGenerationInProgressMessage", resourceCulture);
            }
        }

        public static string AiAvatarGenerationInProgressTitle {
            get {
                return ResourceManager.GetString("AiAvatarGenerationInProgressTitle", resourceCulture);
            }
        }

        public static string AiAvatarInactiveSubscriptionOverlayDescription {
            get {
                return ResourceManager.GetString("AiAvatarInactiveSubscriptionOverlayDescription", resourceCulture);
            }
        }

        public static string AiAvatarInactiveSubscriptionOverlayTitle {
            get {
                return ResourceManager.GetString("AiAvatarInactiveSubscriptionOverlayTitle", resourceCulture);
            }
        }

        public static string AiAvatarRetryButtonLabel {
            get {
                return ResourceManager.GetString("AiAvatarRetryButtonLabel", resourceCulture);
            }
        }

        public static System.Drawing.Bitmap AiAvatarSparkleIcon {
            get {
                object obj = ResourceManager.GetObject("AiAvatarSparkleIcon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        public static string AiAvatarTypeName {
            get {
                return ResourceManager.GetString("AiAvatarTypeName", resourceCulture);
            }
        }

        public static string AiAvatarUnsavedChangesCreditWarning {
            get {
                return ResourceManager.GetString("AiAvatarUnsavedChangesCreditWarning", resourceCulture);
            }
        }

        public static string AiAvatarUnwatermarkFailedJobStatusMessage {
            get {
                return ResourceManager.GetString("AiAvatarUnwatermarkFailedJobStatusMessage", resourceCulture);
            }
        }

        public static string AiAvatarUnwatermarkFatalFailureToastMessage {
            get {
                return ResourceManager.GetString("AiAvatarUnwatermarkFatalFailureToastMessage", resourceCulture);
            }
        }

        public static string AiAvatarUnwatermarkJobDisplayName {
            get {
                return ResourceManager.GetString("AiAvatarUnwatermarkJobDisplayName", resourceCulture);
            }
        }

        public static string AiAvatarUnwatermarkJobStatusMessage {
            get {
                return ResourceManager.GetString("AiAvatarUnwatermarkJobStatusMessage", resourceCulture);
            }
        }

        public static string AiAvatarUnwatermarkLearnMoreActionText {
            get {
                return ResourceManager.GetString("AiAvatarUnwatermarkLearnMoreActionText", resourceCulture);
            }
        }

        public static string AiAvatarUnwatermarkMoreInfoActionText {
            get {
                return ResourceManager.GetString("AiAvatarUnwatermarkMoreInfoActionText", resourceCulture);
            }
        }

        public static string AiAvatarUnwatermarkRetryableFailureToastMessage {
            get {
                return ResourceManager.GetString("AiAvatarUnwatermarkRetryableFailureToastMessage", resourceCulture);
            }
        }

        public static string AiAvatarUnwatermarkRetryActionText {
            get {
                return ResourceManager.GetString("AiAvatarUnwatermarkRetryActionText", resourceCulture);
            }
        }

        public static string AiBulkClosedCaptionsCompleteToastMessage {
            get {
                return ResourceManager.GetString("AiBulkClosedCaptionsCompleteToastMessage", resourceCulture);
            }
        }

        public static string AiCaptionBackgroundJobBusyActionText {
            get {
                return ResourceManager.GetString("AiCaptionBackgroundJobBusyActionText", resourceCulture);
            }
        }

        public static string AiCaptionBackgroundJobBusyMessage {
            get {
                return ResourceManager.GetString("AiCaptionBackgroundJobBusyMessage", resourceCulture);
            }
        }

        public static string AiCaptionBackgroundJobCancelledActionText {
            get {
                return ResourceManager.GetString("AiCaptionBackgroundJobCancelledActionText", resourceCulture);
            }
        }

        public static string AiCaptionBackgroundJobCancelledMessage {
            get {
                return ResourceManager.GetString("AiCaptionBackgroundJobCancelledMessage", resourceCulture);
            }
        }

        public static string AiCaptionBackgroundJobCompleteActionText {
            get {
                return ResourceManager.GetString("AiCaptionBackgroundJobCompleteActionText", resourceCulture);
            }
        }

        public static string AiCaptionBackgroundJobCompleteMessage {
            get {
                return ResourceManager.GetString("AiCaptionBackgroundJobCompleteMessage", resourceCulture);
            }
        }

        public static string AiCaptionBackgroundJobFailedActionText {
            get {
                return ResourceManager.GetString("AiCaptionBackgroundJobFailedActionText", resourceCulture);
            }
        }

        public static string AiCaptionBackgroundJobFailedMessage {
            get {
                return ResourceManager.GetString("AiCaptionBackgroundJobFailedMessage", resourceCulture);
            }
        }

        public static string AiCaptionsCancelButtonText {
            get {
                return ResourceManager.GetString("AiCaptionsCancelButtonText", resourceCulture);
            }
        }

        public static string AiCaptionsError {
            get {
                return ResourceManager.GetString("AiCaptionsError", resourceCulture);
            }
        }

        public static string AiCaptionsErrorDescription {
            get {
                return ResourceManager.GetString("AiCaptionsErrorDescription", resourceCulture);
            }
        }

        public static string AiCaptionsFailedToastMessage {
            get {
                return ResourceManager.GetString("AiCaptionsFailedToastMessage", resourceCulture);
            }
        }

        public static string AiCaptionsFailureReasonAudioTooShort {
            get {
                return ResourceManager.GetString("AiCaptionsFailureReasonAudioTooShort", resourceCulture);
            }
        }

        public static string AiCaptionsFailureReasonEmptyCaptions {
            get {
                return ResourceManager.GetString("AiCaptionsFailureReasonEmptyCaptions", resourceCulture);
            }
        }

        public static string AiCaptionsFailureReasonFileSizeTooLarge {
            get {
                return ResourceManager.GetString("AiCaptionsFailureReasonFileSizeTooLarge", resourceCulture);
            }
        }

        public static string AiCaptionsFailureReasonInvalidSampleRate {
            get {
                return ResourceManager.GetString("AiCaptionsFailureReasonInvalidSampleRate", resourceCulture);
            }
        }

        public static string AiCaptionsFailureReasonTooManyAudioChannels {
            get {
                return ResourceManager.GetString("AiCaptionsFailureReasonTooManyAudioChannels", resourceCulture);
            }
        }

        public static string AiCaptionsFailureReasonUnsupportedMediaFormat {
            get {
                return ResourceManager.GetString("AiCaptionsFailureReasonUnsupportedMediaFormat", resourceCulture);
            }
        }

        public static string AiCaptionsGenerating {
            get {
                return ResourceManager.GetString("AiCaptionsGenerating", resourceCulture);
            }
        }

        public static string AiCaptionsGeneratingDescription {
            get {
                return ResourceManager.GetString("AiCaptionsGeneratingDescription", resourceCulture);
            }
        }

        public static string AiCaptionsNoAudioDialogHeader {
            get {
                return ResourceManager.GetString("AiCaptionsNoAudioDialogHeader", resourceCulture);
            }
        }

        public static string AiCaptionsNoAudioDialogMessage {
            get {
                return ResourceManager.GetString("AiCaptionsNoAudioDialogMessage", resourceCulture);
            }
        }

        public static string AiCaptionsRetry {
            get {
                return ResourceManager.GetString("AiCaptionsRetry", resourceCulture);
            }
        }

        public static string AiCaptionsSuccessToastMessage {
            get {
                return ResourceManager.GetString("AiCaptionsSuccessToastMessage", resourceCulture);
            }
        }

        public static string AICC {
            get {
                return ResourceManager.GetString("AICC", resourceCulture);
            }
        }

        public static string AiCourseAccessibilityDialogFirstTimeMessage {
            get {
                return ResourceManager.GetString("AiCourseAccessibilityDialogFirstTimeMessage", resourceCulture);
            }
        }

        public static string AiCourseAccessibilityDialogHeader {
            get {
                return ResourceManager.GetString("AiCourseAccessibilityDialogHeader", resourceCulture);
            }
        }

        public static string AiCourseAccessibilityDialogProjectOpenMessage {
            get {
                return ResourceManager.GetString("AiCourseAccessibilityDialogProjectOpenMessage", resourceCulture);
            }
        }

        public static string AiCourseAccessibilityGenerateAltTextForFutureMediaOption {
            get {
                return ResourceManager.GetString("AiCourseAccessibilityGenerateAltTextForFutureMediaOption", resourceCulture);
            }
        }

        public static string AiCourseAccessibilityGenerateCaptionsForExistingMediaOption {
            get {
                return ResourceManager.GetString("AiCourseAccessibilityGenerateCaptionsForExistingMediaOption", resourceCulture);
            }
        }

        public static string AiCourseAccessibilityGenerateCaptionsForExistingMediaSubText {
            get {
                return ResourceManager.GetString("AiCourseAccessibilityGenerateCaptionsForExistingMediaSubText", resourceCulture);
            }
        }

        public static string AiCourseAccessibilityGenerateCaptionsForFutureMediaOption {
            get {
                return ResourceManager.GetString("AiCourseAccessibilityGenerateCaptionsForFutureMediaOption", resourceCulture);
            }
        }

        public static string AiSuggestedAltTextDiscardTooltip {
            get {
                return ResourceManager.GetString("AiSuggestedAltTextDiscardTooltip", resourceCulture);
            }
        }

        public static string AiTranscriptionBackgroundJobBusyActionText {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobBusyActionText", resourceCulture);
            }
        }

        public static string AiTranscriptionBackgroundJobBusyMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobBusyMessage", resourceCulture);
            }
        }
    }
}
