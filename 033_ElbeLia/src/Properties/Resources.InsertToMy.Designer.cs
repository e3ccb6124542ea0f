namespace ElbeLia.Properties {
    public partial class Resources {
        
        public static string InsertTableCommandTooltipText {
            get {
                return ResourceManager.GetString("InsertTableCommandTooltipText", resourceCulture);
            }
        }
        
        public static string InsertTabsInteraction {
            get {
                return ResourceManager.GetString("InsertTabsInteraction", resourceCulture);
            }
        }
        
        public static string InsertTextEntryField {
            get {
                return ResourceManager.GetString("InsertTextEntryField", resourceCulture);
            }
        }
        
        public static string InsertTextWithWriterDisplayPrompt {
            get {
                return ResourceManager.GetString("InsertTextWithWriterDisplayPrompt", resourceCulture);
            }
        }
        
        public static string InsertTextWithWriterHiddenPrompt {
            get {
                return ResourceManager.GetString("InsertTextWithWriterHiddenPrompt", resourceCulture);
            }
        }
        
        public static string InsertTrueFalse {
            get {
                return ResourceManager.GetString("InsertTrueFalse", resourceCulture);
            }
        }
        
        public static string InsertWhichWordInteraction {
            get {
                return ResourceManager.GetString("InsertWhichWordInteraction", resourceCulture);
            }
        }
        
        public static string InsertWordBankInteraction {
            get {
                return ResourceManager.GetString("InsertWordBankInteraction", resourceCulture);
            }
        }
        
        public static string InsertZoom {
            get {
                return ResourceManager.GetString("InsertZoom", resourceCulture);
            }
        }
        
        public static string InsertZoomRegion {
            get {
                return ResourceManager.GetString("InsertZoomRegion", resourceCulture);
            }
        }
        
        public static string InsertZoomRegionToolTip {
            get {
                return ResourceManager.GetString("InsertZoomRegionToolTip", resourceCulture);
            }
        }
        
        public static string Instantaneous {
            get {
                return ResourceManager.GetString("Instantaneous", resourceCulture);
            }
        }
        
        public static string InsufficentTranslationCreditsText {
            get {
                return ResourceManager.GetString("InsufficentTranslationCreditsText", resourceCulture);
            }
        }
        
        public static string InsufficentTranslationCreditsTitle {
            get {
                return ResourceManager.GetString("InsufficentTranslationCreditsTitle", resourceCulture);
            }
        }
        
        public static string Interaction {
            get {
                return ResourceManager.GetString("Interaction", resourceCulture);
            }
        }
        
        public static string InteractionFeedbackLeaveBlank {
            get {
                return ResourceManager.GetString("InteractionFeedbackLeaveBlank", resourceCulture);
            }
        }
        
        public static string InteractionFeedbackTextTypeCorrect {
            get {
                return ResourceManager.GetString("InteractionFeedbackTextTypeCorrect", resourceCulture);
            }
        }
        
        public static string InteractionFeedbackTextTypeFeedback {
            get {
                return ResourceManager.GetString("InteractionFeedbackTextTypeFeedback", resourceCulture);
            }
        }
        
        public static string InteractionFeedbackTextTypeIncorrect {
            get {
                return ResourceManager.GetString("InteractionFeedbackTextTypeIncorrect", resourceCulture);
            }
        }
        
        public static string InteractionFeedbackTextTypeReview {
            get {
                return ResourceManager.GetString("InteractionFeedbackTextTypeReview", resourceCulture);
            }
        }
        
        public static string InteractionFeedbackTextTypeTryAgain {
            get {
                return ResourceManager.GetString("InteractionFeedbackTextTypeTryAgain", resourceCulture);
            }
        }
        
        public static string InteractionNewLineDialog {
            get {
                return ResourceManager.GetString("InteractionNewLineDialog", resourceCulture);
            }
        }
        
        public static string Interactions {
            get {
                return ResourceManager.GetString("Interactions", resourceCulture);
            }
        }
        
        public static string InteractionSubmittedOnKey {
            get {
                return ResourceManager.GetString("InteractionSubmittedOnKey", resourceCulture);
            }
        }
        
        public static string InteractiveNewLineControls {
            get {
                return ResourceManager.GetString("InteractiveNewLineControls", resourceCulture);
            }
        }
        
        public static string InteractiveObjects {
            get {
                return ResourceManager.GetString("InteractiveObjects", resourceCulture);
            }
        }
        
        public static string InternalErrors {
            get {
                return ResourceManager.GetString("InternalErrors", resourceCulture);
            }
        }
        
        public static string IntroSceneName {
            get {
                return ResourceManager.GetString("IntroSceneName", resourceCulture);
            }
        }
        
        public static string InvalidFileSelection {
            get {
                return ResourceManager.GetString("InvalidFileSelection", resourceCulture);
            }
        }
        
        public static string InvalidLinkMessage {
            get {
                return ResourceManager.GetString("InvalidLinkMessage", resourceCulture);
            }
        }
        
        public static string InvertMarkerTheme {
            get {
                return ResourceManager.GetString("InvertMarkerTheme", resourceCulture);
            }
        }
        
        public static string InvertMarkerThemeTooltip {
            get {
                return ResourceManager.GetString("InvertMarkerThemeTooltip", resourceCulture);
            }
        }
        
        public static string JobPendingLabel {
            get {
                return ResourceManager.GetString("JobPendingLabel", resourceCulture);
            }
        }
        
        public static string LabelBorder {
            get {
                return ResourceManager.GetString("LabelBorder", resourceCulture);
            }
        }
        
        public static string LabelBorderToolTip {
            get {
                return ResourceManager.GetString("LabelBorderToolTip", resourceCulture);
            }
        }
        
        public static string LabelColor {
            get {
                return ResourceManager.GetString("LabelColor", resourceCulture);
            }
        }
        
        public static string LabeledGraphic {
            get {
                return ResourceManager.GetString("LabeledGraphic", resourceCulture);
            }
        }
        
        public static string LabelFill {
            get {
                return ResourceManager.GetString("LabelFill", resourceCulture);
            }
        }
        
        public static string LabelFillToolTip {
            get {
                return ResourceManager.GetString("LabelFillToolTip", resourceCulture);
            }
        }
        
        public static string LabelStyle {
            get {
                return ResourceManager.GetString("LabelStyle", resourceCulture);
            }
        }
        
        public static string LabelStyles {
            get {
                return ResourceManager.GetString("LabelStyles", resourceCulture);
            }
        }
        
        public static string Labs {
            get {
                return ResourceManager.GetString("Labs", resourceCulture);
            }
        }
        
        public static string LabsTooltip {
            get {
                return ResourceManager.GetString("LabsTooltip", resourceCulture);
            }
        }
        
        public static string LanguageValidation {
            get {
                return ResourceManager.GetString("LanguageValidation", resourceCulture);
            }
        }
        
        public static string Large {
            get {
                return ResourceManager.GetString("Large", resourceCulture);
            }
        }
        
        public static string Later {
            get {
                return ResourceManager.GetString("Later", resourceCulture);
            }
        }
        
        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }
        
        public static string LayoutIssuesDetectedPlural {
            get {
                return ResourceManager.GetString("LayoutIssuesDetectedPlural", resourceCulture);
            }
        }
        
        public static string LayoutIssuesDetectedSingular {
            get {
                return ResourceManager.GetString("LayoutIssuesDetectedSingular", resourceCulture);
            }
        }
        
        public static string LayoutIssueSearching {
            get {
                return ResourceManager.GetString("LayoutIssueSearching", resourceCulture);
            }
        }
        
        public static string LearnMoreAboutImportingDotDotDot {
            get {
                return ResourceManager.GetString("LearnMoreAboutImportingDotDotDot", resourceCulture);
            }
        }
        
        public static string LearnMoreAboutTemplates {
            get {
                return ResourceManager.GetString("LearnMoreAboutTemplates", resourceCulture);
            }
        }
        
        public static string LearnMoreAboutUpgradingQuizzes {
            get {
                return ResourceManager.GetString("LearnMoreAboutUpgradingQuizzes", resourceCulture);
            }
        }
        
        public static string LearnMoreAboutViewTryAndTestModes {
            get {
                return ResourceManager.GetString("LearnMoreAboutViewTryAndTestModes", resourceCulture);
            }
        }
        
        public static string LearnMoreCaps {
            get {
                return ResourceManager.GetString("LearnMoreCaps", resourceCulture);
            }
        }
        
        public static string LearnMoreImportingResizing {
            get {
                return ResourceManager.GetString("LearnMoreImportingResizing", resourceCulture);
            }
        }
        
        public static string LearnWhatsNew {
            get {
                return ResourceManager.GetString("LearnWhatsNew", resourceCulture);
            }
        }
        
        public static string LightThemeName {
            get {
                return ResourceManager.GetString("LightThemeName", resourceCulture);
            }
        }
        
        public static string LightThemeToolTip {
            get {
                return ResourceManager.GetString("LightThemeToolTip", resourceCulture);
            }
        }
        
        public static string Likert {
            get {
                return ResourceManager.GetString("Likert", resourceCulture);
            }
        }
        
        public static string LikertQuestionControlChoicesColumnTitle {
            get {
                return ResourceManager.GetString("LikertQuestionControlChoicesColumnTitle", resourceCulture);
            }
        }
        
        public static string LikertQuestionControlEnterChoicesLabel {
            get {
                return ResourceManager.GetString("LikertQuestionControlEnterChoicesLabel", resourceCulture);
            }
        }
        
        public static string LikertQuestionControlEnterInstructionsLabel {
            get {
                return ResourceManager.GetString("LikertQuestionControlEnterInstructionsLabel", resourceCulture);
            }
        }
        
        public static string LikertScale {
            get {
                return ResourceManager.GetString("LikertScale", resourceCulture);
            }
        }
        
        public static string LikertScaleFormText {
            get {
                return ResourceManager.GetString("LikertScaleFormText", resourceCulture);
            }
        }
        
        public static string LikertScaleQuestion {
            get {
                return ResourceManager.GetString("LikertScaleQuestion", resourceCulture);
            }
        }
        
        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }
        
        public static string LineColor {
            get {
                return ResourceManager.GetString("LineColor", resourceCulture);
            }
        }
        
        public static string LineXError {
            get {
                return ResourceManager.GetString("LineXError", resourceCulture);
            }
        }
        
        public static string LinkNoLongerSupportedMessage {
            get {
                return ResourceManager.GetString("LinkNoLongerSupportedMessage", resourceCulture);
            }
        }
        
        public static string LinkQuestionToBottomOfGroup {
            get {
                return ResourceManager.GetString("LinkQuestionToBottomOfGroup", resourceCulture);
            }
        }
        
        public static string LinkQuestionToTopOfGroup {
            get {
                return ResourceManager.GetString("LinkQuestionToTopOfGroup", resourceCulture);
            }
        }
        
        public static string LinkToQuestionAbove {
            get {
                return ResourceManager.GetString("LinkToQuestionAbove", resourceCulture);
            }
        }
        
        public static string LinkToQuestionBelow {
            get {
                return ResourceManager.GetString("LinkToQuestionBelow", resourceCulture);
            }
        }
        
        public static string LinkToScene {
            get {
                return ResourceManager.GetString("LinkToScene", resourceCulture);
            }
        }
        
        public static string LinkToSlide {
            get {
                return ResourceManager.GetString("LinkToSlide", resourceCulture);
            }
        }
        
        public static string LinkToSlideDotDotDot {
            get {
                return ResourceManager.GetString("LinkToSlideDotDotDot", resourceCulture);
            }
        }
        
        public static string Localization {
            get {
                return ResourceManager.GetString("Localization", resourceCulture);
            }
        }
        
        public static string LocalizationDemoDownloadFetchingList {
            get {
                return ResourceManager.GetString("LocalizationDemoDownloadFetchingList", resourceCulture);
            }
        }
        
        public static string LocalizationDemoDownloadProgressFormat {
            get {
                return ResourceManager.GetString("LocalizationDemoDownloadProgressFormat", resourceCulture);
            }
        }
        
        public static string LockQuestion {
            get {
                return ResourceManager.GetString("LockQuestion", resourceCulture);
            }
        }
        
        public static string LockQuestionInBankToolTip {
            get {
                return ResourceManager.GetString("LockQuestionInBankToolTip", resourceCulture);
            }
        }
        
        public static string LockQuestionToolTip {
            get {
                return ResourceManager.GetString("LockQuestionToolTip", resourceCulture);
            }
        }
        
        public static string LowDiskSpaceStartupWarning {
            get {
                return ResourceManager.GetString("LowDiskSpaceStartupWarning", resourceCulture);
            }
        }
        
        public static string MakeCorrectionsToQuestionFileAndRetry {
            get {
                return ResourceManager.GetString("MakeCorrectionsToQuestionFileAndRetry", resourceCulture);
            }
        }
        
        public static string ManageAiVoicesCommandText {
            get {
                return ResourceManager.GetString("ManageAiVoicesCommandText", resourceCulture);
            }
        }
        
        public static string ManageAiVoicesCommandToolTip {
            get {
                return ResourceManager.GetString("ManageAiVoicesCommandToolTip", resourceCulture);
            }
        }
        
        public static string ManageQuestionBanks {
            get {
                return ResourceManager.GetString("ManageQuestionBanks", resourceCulture);
            }
        }
        
        public static string ManageRecordingsToolTip {
            get {
                return ResourceManager.GetString("ManageRecordingsToolTip", resourceCulture);
            }
        }
        
        public static string MarkerAnimation {
            get {
                return ResourceManager.GetString("MarkerAnimation", resourceCulture);
            }
        }
        
        public static string MarkerApplyToAllToolTip {
            get {
                return ResourceManager.GetString("MarkerApplyToAllToolTip", resourceCulture);
            }
        }
        
        public static string MarkerBorder {
            get {
                return ResourceManager.GetString("MarkerBorder", resourceCulture);
            }
        }
        
        public static string MarkerBorderToolTip {
            get {
                return ResourceManager.GetString("MarkerBorderToolTip", resourceCulture);
            }
        }
        
        public static string MarkerFill {
            get {
                return ResourceManager.GetString("MarkerFill", resourceCulture);
            }
        }
        
        public static string MarkerFillToolTip {
            get {
                return ResourceManager.GetString("MarkerFillToolTip", resourceCulture);
            }
        }
        
        public static string MarkerLabelChange {
            get {
                return ResourceManager.GetString("MarkerLabelChange", resourceCulture);
            }
        }
        
        public static string MarkerNewLine {
            get {
                return ResourceManager.GetString("MarkerNewLine", resourceCulture);
            }
        }
        
        public static string MarkerOptions {
            get {
                return ResourceManager.GetString("MarkerOptions", resourceCulture);
            }
        }
        
        public static string MarkerStyles {
            get {
                return ResourceManager.GetString("MarkerStyles", resourceCulture);
            }
        }
        
        public static string MarkerTools {
            get {
                return ResourceManager.GetString("MarkerTools", resourceCulture);
            }
        }
        
        public static string Match {
            get {
                return ResourceManager.GetString("Match", resourceCulture);
            }
        }
        
        public static string MatchDragDropQuestionMayNotHaveCorrectAnswers {
            get {
                return ResourceManager.GetString("MatchDragDropQuestionMayNotHaveCorrectAnswers", resourceCulture);
            }
        }
        
        public static string MatchDragDropQuestionMustHaveMatch {
            get {
                return ResourceManager.GetString("MatchDragDropQuestionMustHaveMatch", resourceCulture);
            }
        }
        
        public static string MatchDragQuestionMustHaveOneAnswer {
            get {
                return ResourceManager.GetString("MatchDragQuestionMustHaveOneAnswer", resourceCulture);
            }
        }
        
        public static string MatchDropDownQuestionMayNotHaveCorrectAnswers {
            get {
                return ResourceManager.GetString("MatchDropDownQuestionMayNotHaveCorrectAnswers", resourceCulture);
            }
        }
        
        public static string MatchDropDownQuestionMustHaveMatch {
            get {
                return ResourceManager.GetString("MatchDropDownQuestionMustHaveMatch", resourceCulture);
            }
        }
        
        public static string MatchDropDownQuestionMustHaveOneAnswer {
            get {
                return ResourceManager.GetString("MatchDropDownQuestionMustHaveOneAnswer", resourceCulture);
            }
        }
        
        public static string MatchingDragAndDropQuestion {
            get {
                return ResourceManager.GetString("MatchingDragAndDropQuestion", resourceCulture);
            }
        }
        
        public static string MatchingDragDrop {
            get {
                return ResourceManager.GetString("MatchingDragDrop", resourceCulture);
            }
        }
        
        public static string MatchingDropDown {
            get {
                return ResourceManager.GetString("MatchingDropDown", resourceCulture);
            }
        }
        
        public static string MathEquationErrorString {
            get {
                return ResourceManager.GetString("MathEquationErrorString", resourceCulture);
            }
        }
        
        public static string MathEquationGuidanceString {
            get {
                return ResourceManager.GetString("MathEquationGuidanceString", resourceCulture);
            }
        }
        
        public static string MathEquationLongDescriptionPlaceholder {
            get {
                return ResourceManager.GetString("MathEquationLongDescriptionPlaceholder", resourceCulture);
            }
        }
        
        public static string MathEquationsMarkupPlaceholder {
            get {
                return ResourceManager.GetString("MathEquationsMarkupPlaceholder", resourceCulture);
            }
        }
        
        public static string MathEquationsShortDescriptionPlaceholder {
            get {
                return ResourceManager.GetString("MathEquationsShortDescriptionPlaceholder", resourceCulture);
            }
        }
        
        public static string MathExpressionAccessibilitySupport {
            get {
                return ResourceManager.GetString("MathExpressionAccessibilitySupport", resourceCulture);
            }
        }
        
        public static string MathExpressionDialogColorLabelText {
            get {
                return ResourceManager.GetString("MathExpressionDialogColorLabelText", resourceCulture);
            }
        }
        
        public static string MathExpressionDialogDefineEquation {
            get {
                return ResourceManager.GetString("MathExpressionDialogDefineEquation", resourceCulture);
            }
        }
        
        public static string MathExpressionDialogDefineEquationDescription {
            get {
                return ResourceManager.GetString("MathExpressionDialogDefineEquationDescription", resourceCulture);
            }
        }
        
        public static string MathExpressionDialogPreview {
            get {
                return ResourceManager.GetString("MathExpressionDialogPreview", resourceCulture);
            }
        }
        
        public static string MathExpressionDialogTitleInsert {
            get {
                return ResourceManager.GetString("MathExpressionDialogTitleInsert", resourceCulture);
            }
        }
        
        public static string MathExpressionDialogTitleReplace {
            get {
                return ResourceManager.GetString("MathExpressionDialogTitleReplace", resourceCulture);
            }
        }
        
        public static string MathExpressionEditExpressionTransactionName {
            get {
                return ResourceManager.GetString("MathExpressionEditExpressionTransactionName", resourceCulture);
            }
        }
        
        public static string MathExpressionInsertButtonText {
            get {
                return ResourceManager.GetString("MathExpressionInsertButtonText", resourceCulture);
            }
        }
        
        public static string MathExpressionInsertExpressionTransactionName {
            get {
                return ResourceManager.GetString("MathExpressionInsertExpressionTransactionName", resourceCulture);
            }
        }
        
        public static string MathExpressionLongDescriptionLabelText {
            get {
                return ResourceManager.GetString("MathExpressionLongDescriptionLabelText", resourceCulture);
            }
        }
        
        public static string MathExpressionReplaceButtonText {
            get {
                return ResourceManager.GetString("MathExpressionReplaceButtonText", resourceCulture);
            }
        }
        
        public static string MathExpressionsDialogLearnMoreText {
            get {
                return ResourceManager.GetString("MathExpressionsDialogLearnMoreText", resourceCulture);
            }
        }
        
        public static string MathExpressionShortDescriptionLabelText {
            get {
                return ResourceManager.GetString("MathExpressionShortDescriptionLabelText", resourceCulture);
            }
        }
        
        public static string MaximumHeightErrorMessage {
            get {
                return ResourceManager.GetString("MaximumHeightErrorMessage", resourceCulture);
            }
        }
        
        public static string MaximumWidthErrorMessage {
            get {
                return ResourceManager.GetString("MaximumWidthErrorMessage", resourceCulture);
            }
        }
        
        public static string MaxVideoSizeOrDurationReached {
            get {
                return ResourceManager.GetString("MaxVideoSizeOrDurationReached", resourceCulture);
            }
        }
        
        public static string MediaAccentColorPlayerToggle {
            get {
                return ResourceManager.GetString("MediaAccentColorPlayerToggle", resourceCulture);
            }
        }
        
        public static string MediaAccentColorPlayerToggleTooltip {
            get {
                return ResourceManager.GetString("MediaAccentColorPlayerToggleTooltip", resourceCulture);
            }
        }
        
        public static string MediaAccentToolTip {
            get {
                return ResourceManager.GetString("MediaAccentToolTip", resourceCulture);
            }
        }
        
        public static string MediaNewLine {
            get {
                return ResourceManager.GetString("MediaNewLine", resourceCulture);
            }
        }
        
        public static string MediaSectionHeader {
            get {
                return ResourceManager.GetString("MediaSectionHeader", resourceCulture);
            }
        }
        
        public static string MediaToolTip {
            get {
                return ResourceManager.GetString("MediaToolTip", resourceCulture);
            }
        }
        
        public static string Medium {
            get {
                return ResourceManager.GetString("Medium", resourceCulture);
            }
        }
        
        public static string MediumAlreadyInFolder {
            get {
                return ResourceManager.GetString("MediumAlreadyInFolder", resourceCulture);
            }
        }
        
        public static string Menu {
            get {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }
        
        public static string MenuHeaderComboItem {
            get {
                return ResourceManager.GetString("MenuHeaderComboItem", resourceCulture);
            }
        }
        
        public static string MenuSectionHeaderComboItem {
            get {
                return ResourceManager.GetString("MenuSectionHeaderComboItem", resourceCulture);
            }
        }
        
        public static string MenuSectionNumberComboItem {
            get {
                return ResourceManager.GetString("MenuSectionNumberComboItem", resourceCulture);
            }
        }
        
        public static string MenuSectionNumberContextMenuTitle {
            get {
                return ResourceManager.GetString("MenuSectionNumberContextMenuTitle", resourceCulture);
            }
        }
        
        public static string MenuSectionsViewedComboItem {
            get {
                return ResourceManager.GetString("MenuSectionsViewedComboItem", resourceCulture);
            }
        }
        
        public static string MenuSectionsViewedContextMenuTitle {
            get {
                return ResourceManager.GetString("MenuSectionsViewedContextMenuTitle", resourceCulture);
            }
        }
        
        public static string MenuSlideNumberComboItem {
            get {
                return ResourceManager.GetString("MenuSlideNumberComboItem", resourceCulture);
            }
        }
        
        public static string MenuSlideNumberContextMenuTitle {
            get {
                return ResourceManager.GetString("MenuSlideNumberContextMenuTitle", resourceCulture);
            }
        }
        
        public static string MenuSlideReferenceComboItem {
            get {
                return ResourceManager.GetString("MenuSlideReferenceComboItem", resourceCulture);
            }
        }
        
        public static string MenuSlideReferenceContextMenuTitle {
            get {
                return ResourceManager.GetString("MenuSlideReferenceContextMenuTitle", resourceCulture);
            }
        }
        
        public static string MenuSlideTitleComboItem {
            get {
                return ResourceManager.GetString("MenuSlideTitleComboItem", resourceCulture);
            }
        }
        
        public static string MenuSlideTitleContextMenuTitle {
            get {
                return ResourceManager.GetString("MenuSlideTitleContextMenuTitle", resourceCulture);
            }
        }
        
        public static string Merge {
            get {
                return ResourceManager.GetString("Merge", resourceCulture);
            }
        }
        
        public static string MergeCells {
            get {
                return ResourceManager.GetString("MergeCells", resourceCulture);
            }
        }
        
        public static string MergeNewlineCells {
            get {
                return ResourceManager.GetString("MergeNewlineCells", resourceCulture);
            }
        }
        
        public static string MinimumExcelVersionNotInstalled {
            get {
                return ResourceManager.GetString("MinimumExcelVersionNotInstalled", resourceCulture);
            }
        }
        
        public static string MinimumHeightErrorMessage {
            get {
                return ResourceManager.GetString("MinimumHeightErrorMessage", resourceCulture);
            }
        }
        
        public static string MinimumVersionForXlsxNotInstalled {
            get {
                return ResourceManager.GetString("MinimumVersionForXlsxNotInstalled", resourceCulture);
            }
        }
        
        public static string MinimumWidthErrorMessage {
            get {
                return ResourceManager.GetString("MinimumWidthErrorMessage", resourceCulture);
            }
        }
        
        public static string MissingGlossaryMessage {
            get {
                return ResourceManager.GetString("MissingGlossaryMessage", resourceCulture);
            }
        }
        
        public static string MissingSourceLanguage {
            get {
                return ResourceManager.GetString("MissingSourceLanguage", resourceCulture);
            }
        }
        
        public static string MissingTemplate {
            get {
                return ResourceManager.GetString("MissingTemplate", resourceCulture);
            }
        }
        
        public static string ModalChangeTransactionName {
            get {
                return ResourceManager.GetString("ModalChangeTransactionName", resourceCulture);
            }
        }
        
        public static string ModifyQuestionDisplayPrompt {
            get {
                return ResourceManager.GetString("ModifyQuestionDisplayPrompt", resourceCulture);
            }
        }
        
        public static string ModifyQuestionHiddenPrompt {
            get {
                return ResourceManager.GetString("ModifyQuestionHiddenPrompt", resourceCulture);
            }
        }
        
        public static string MoreAccentColors {
            get {
                return ResourceManager.GetString("MoreAccentColors", resourceCulture);
            }
        }
        
        public static string MoreBoderColors {
            get {
                return ResourceManager.GetString("MoreBoderColors", resourceCulture);
            }
        }
        
        public static string MoreFaceColors {
            get {
                return ResourceManager.GetString("MoreFaceColors", resourceCulture);
            }
        }
        
        public static string MoreIconColors {
            get {
                return ResourceManager.GetString("MoreIconColors", resourceCulture);
            }
        }
        
        public static string MoreLabelColors {
            get {
                return ResourceManager.GetString("MoreLabelColors", resourceCulture);
            }
        }
        
        public static string MoreTrackColors {
            get {
                return ResourceManager.GetString("MoreTrackColors", resourceCulture);
            }
        }
        
        public static string Mouse {
            get {
                return ResourceManager.GetString("Mouse", resourceCulture);
            }
        }
        
        public static string MouseCursorAcceleratedToolTip {
            get {
                return ResourceManager.GetString("MouseCursorAcceleratedToolTip", resourceCulture);
            }
        }
        
        public static string MouseCursorNewLine {
            get {
                return ResourceManager.GetString("MouseCursorNewLine", resourceCulture);
            }
        }
        
        public static string MouseCursorsToolTip {
            get {
                return ResourceManager.GetString("MouseCursorsToolTip", resourceCulture);
            }
        }
        
        public static string MouseEffect {
            get {
                return ResourceManager.GetString("MouseEffect", resourceCulture);
            }
        }
        
        public static string MouseEnterFromToolTip {
            get {
                return ResourceManager.GetString("MouseEnterFromToolTip", resourceCulture);
            }
        }
        
        public static string MousePathCurvedToolTip {
            get {
                return ResourceManager.GetString("MousePathCurvedToolTip", resourceCulture);
            }
        }
        
        public static string MouseTools {
            get {
                return ResourceManager.GetString("MouseTools", resourceCulture);
            }
        }
        
        public static string Move {
            get {
                return ResourceManager.GetString("Move", resourceCulture);
            }
        }
        
        public static string MoveAllCaps {
            get {
                return ResourceManager.GetString("MoveAllCaps", resourceCulture);
            }
        }
        
        public static string MoveAndDown {
            get {
                return ResourceManager.GetString("MoveAndDown", resourceCulture);
            }
        }
        
        public static string MoveAndUp {
            get {
                return ResourceManager.GetString("MoveAndUp", resourceCulture);
            }
        }
        
        public static string MoveChoice {
            get {
                return ResourceManager.GetString("MoveChoice", resourceCulture);
            }
        }
        
        public static string MoveChoices {
            get {
                return ResourceManager.GetString("MoveChoices", resourceCulture);
            }
        }
        
        public static string MoveCommandText {
            get {
                return ResourceManager.GetString("MoveCommandText", resourceCulture);
            }
        }
        
        public static string MoveFiles {
            get {
                return ResourceManager.GetString("MoveFiles", resourceCulture);
            }
        }
        
        public static string MoveFolderDialogNewFolderButton {
            get {
                return ResourceManager.GetString("MoveFolderDialogNewFolderButton", resourceCulture);
            }
        }
        
        public static string MoveFolders {
            get {
                return ResourceManager.GetString("MoveFolders", resourceCulture);
            }
        }
        
        public static string MoveGroupDownToolTip {
            get {
                return ResourceManager.GetString("MoveGroupDownToolTip", resourceCulture);
            }
        }
        
        public static string MoveGroupToolTip {
            get {
                return ResourceManager.GetString("MoveGroupToolTip", resourceCulture);
            }
        }
        
        public static string MoveGroupUpToolTip {
            get {
                return ResourceManager.GetString("MoveGroupUpToolTip", resourceCulture);
            }
        }
        
        public static string MoveItem {
            get {
                return ResourceManager.GetString("MoveItem", resourceCulture);
            }
        }
        
        public static string MoveQuestionsDownToolTip {
            get {
                return ResourceManager.GetString("MoveQuestionsDownToolTip", resourceCulture);
            }
        }
        
        public static string MoveQuestionsUpToolTip {
            get {
                return ResourceManager.GetString("MoveQuestionsUpToolTip", resourceCulture);
            }
        }
        
        public static string MoveQuestionToolTip {
            get {
                return ResourceManager.GetString("MoveQuestionToolTip", resourceCulture);
            }
        }
        
        public static string MoveSlideDownToolTip {
            get {
                return ResourceManager.GetString("MoveSlideDownToolTip", resourceCulture);
            }
        }
        
        public static string MoveSlideUpToolTip {
            get {
                return ResourceManager.GetString("MoveSlideUpToolTip", resourceCulture);
            }
        }
        
        public static string MoveZoom {
            get {
                return ResourceManager.GetString("MoveZoom", resourceCulture);
            }
        }
        
        public static string MultipleChoice {
            get {
                return ResourceManager.GetString("MultipleChoice", resourceCulture);
            }
        }
        
        public static string MultipleChoiceQuestion {
            get {
                return ResourceManager.GetString("MultipleChoiceQuestion", resourceCulture);
            }
        }
        
        public static string MultipleGlossaryResultDetailsPlural {
            get {
                return ResourceManager.GetString("MultipleGlossaryResultDetailsPlural", resourceCulture);
            }
        }
        
        public static string MultipleGlossaryResultDetailsSingular {
            get {
                return ResourceManager.GetString("MultipleGlossaryResultDetailsSingular", resourceCulture);
            }
        }
        
        public static string MultipleGlossarySpaceParenthesisDefaultSuffix {
            get {
                return ResourceManager.GetString("MultipleGlossarySpaceParenthesisDefaultSuffix", resourceCulture);
            }
        }
        
        public static string MultipleGlossaryTranslationResultInfo {
            get {
                return ResourceManager.GetString("MultipleGlossaryTranslationResultInfo", resourceCulture);
            }
        }
        
        public static string MultipleResponse {
            get {
                return ResourceManager.GetString("MultipleResponse", resourceCulture);
            }
        }
        
        public static string MultipleResponseQuestion {
            get {
                return ResourceManager.GetString("MultipleResponseQuestion", resourceCulture);
            }
        }
        
        public static string MultipleResultSlides {
            get {
                return ResourceManager.GetString("MultipleResultSlides", resourceCulture);
            }
        }
        
        public static string MultipleResultSlidesAreTracked {
            get {
                return ResourceManager.GetString("MultipleResultSlidesAreTracked", resourceCulture);
            }
        }
        
        public static string MultipleTrackingOptions {
            get {
                return ResourceManager.GetString("MultipleTrackingOptions", resourceCulture);
            }
        }
        
        public static string MultipleTrackingOptionsSelected {
            get {
                return ResourceManager.GetString("MultipleTrackingOptionsSelected", resourceCulture);
            }
        }
        
        public static string MultipleValuesComboBoxText {
            get {
                return ResourceManager.GetString("MultipleValuesComboBoxText", resourceCulture);
            }
        }
        
        public static string MultiSlideNavigationAndGestures {
            get {
                return ResourceManager.GetString("MultiSlideNavigationAndGestures", resourceCulture);
            }
        }
        
        public static string MyNewLineTemplates {
            get {
                return ResourceManager.GetString("MyNewLineTemplates", resourceCulture);
            }
        }
    }
}
