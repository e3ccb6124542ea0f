namespace ElbeLia.Properties {
    public partial class Resources {
        
        public static string AiImageRetryDownloadButton {
            get { return ResourceManager.GetString("AiImageRetryDownloadButton", resourceCulture); }
        }
        
        public static string AiImageRetryDownloadMessage {
            get { return ResourceManager.GetString("AiImageRetryDownloadMessage", resourceCulture); }
        }
        
        public static string AiImageSizeLabel {
            get { return ResourceManager.GetString("AiImageSizeLabel", resourceCulture); }
        }
        
        public static string AiImageSizeSubLabel {
            get { return ResourceManager.GetString("AiImageSizeSubLabel", resourceCulture); }
        }
        
        public static string AiImageStyleCustom {
            get { return ResourceManager.GetString("AiImageStyleCustom", resourceCulture); }
        }
        
        public static string AiImageStyleLabel {
            get { return ResourceManager.GetString("AiImageStyleLabel", resourceCulture); }
        }
        
        public static string AiImageStyleSubLabel {
            get { return ResourceManager.GetString("AiImageStyleSubLabel", resourceCulture); }
        }
        
        public static string AiImageTipsLink {
            get { return ResourceManager.GetString("AiImageTipsLink", resourceCulture); }
        }
        
        public static string AiImageTipsMessage {
            get { return ResourceManager.GetString("AiImageTipsMessage", resourceCulture); }
        }
        
        public static string AiImportErrorMessage {
            get { return ResourceManager.GetString("AiImportErrorMessage", resourceCulture); }
        }
        
        public static string AiImportResultDescriptionMultipleSlidesFormatString {
            get { return ResourceManager.GetString("AiImportResultDescriptionMultipleSlidesFormatString", resourceCulture); }
        }
        
        public static string AiImportResultDescriptionSingleSlideFormatString {
            get { return ResourceManager.GetString("AiImportResultDescriptionSingleSlideFormatString", resourceCulture); }
        }
        
        public static string AiImportResultNoSlides {
            get { return ResourceManager.GetString("AiImportResultNoSlides", resourceCulture); }
        }
        
        public static string AiKnowledgeCheckContentTypeName {
            get { return ResourceManager.GetString("AiKnowledgeCheckContentTypeName", resourceCulture); }
        }
        
        public static string AiNewBadgeCalloutTooltipViewModelLearnMoreLabel {
            get { return ResourceManager.GetString("AiNewBadgeCalloutTooltipViewModelLearnMoreLabel", resourceCulture); }
        }
        
        public static string AiQuizContentTypeName {
            get { return ResourceManager.GetString("AiQuizContentTypeName", resourceCulture); }
        }
        
        public static string AiQuizSceneName {
            get { return ResourceManager.GetString("AiQuizSceneName", resourceCulture); }
        }
        
        public static string AiSummaryContentTypeName {
            get { return ResourceManager.GetString("AiSummaryContentTypeName", resourceCulture); }
        }
        
        public static string AiSummaryLayoutBulletPlaceholderFormatString {
            get { return ResourceManager.GetString("AiSummaryLayoutBulletPlaceholderFormatString", resourceCulture); }
        }
        
        public static string AiSummaryLayoutConclusionPlaceholder {
            get { return ResourceManager.GetString("AiSummaryLayoutConclusionPlaceholder", resourceCulture); }
        }
        
        public static string AiSummaryLayoutPicturePlaceholder {
            get { return ResourceManager.GetString("AiSummaryLayoutPicturePlaceholder", resourceCulture); }
        }
        
        public static string AiSummaryLayoutSubtitlePlaceholder {
            get { return ResourceManager.GetString("AiSummaryLayoutSubtitlePlaceholder", resourceCulture); }
        }
        
        public static string AiSummaryLayoutTitlePlaceholder {
            get { return ResourceManager.GetString("AiSummaryLayoutTitlePlaceholder", resourceCulture); }
        }
        
        public static string AiSummarySceneName {
            get { return ResourceManager.GetString("AiSummarySceneName", resourceCulture); }
        }
        
        public static string AiSummaryTitle {
            get { return ResourceManager.GetString("AiSummaryTitle", resourceCulture); }
        }
        
        public static string AiWriterBoldKeyTerms {
            get { return ResourceManager.GetString("AiWriterBoldKeyTerms", resourceCulture); }
        }
        
        public static string AiWriterBulletedList {
            get { return ResourceManager.GetString("AiWriterBulletedList", resourceCulture); }
        }
        
        public static string AiWriterCancel {
            get { return ResourceManager.GetString("AiWriterCancel", resourceCulture); }
        }
        
        public static string AiWriterCasual {
            get { return ResourceManager.GetString("AiWriterCasual", resourceCulture); }
        }
        
        public static string AiWriterChangeAudience {
            get { return ResourceManager.GetString("AiWriterChangeAudience", resourceCulture); }
        }
        
        public static string AiWriterChangeAudiencePromptPrefix {
            get { return ResourceManager.GetString("AiWriterChangeAudiencePromptPrefix", resourceCulture); }
        }
        
        public static string AiWriterChangeTone {
            get { return ResourceManager.GetString("AiWriterChangeTone", resourceCulture); }
        }
        
        public static string AiWriterChangeTonePromptPrefix {
            get { return ResourceManager.GetString("AiWriterChangeTonePromptPrefix", resourceCulture); }
        }
        
        public static string AiWriterChangeToneToX {
            get { return ResourceManager.GetString("AiWriterChangeToneToX", resourceCulture); }
        }
        
        public static string AiWriterConfident {
            get { return ResourceManager.GetString("AiWriterConfident", resourceCulture); }
        }
        
        public static string AiWriterContinue {
            get { return ResourceManager.GetString("AiWriterContinue", resourceCulture); }
        }
        
        public static string AiWriterCopy {
            get { return ResourceManager.GetString("AiWriterCopy", resourceCulture); }
        }
        
        public static string AiWriterCreateAnalogy {
            get { return ResourceManager.GetString("AiWriterCreateAnalogy", resourceCulture); }
        }
        
        public static string AiWriterCreateImagePrompt {
            get { return ResourceManager.GetString("AiWriterCreateImagePrompt", resourceCulture); }
        }
        
        public static string AiWriterCreateKeyTakeaways {
            get { return ResourceManager.GetString("AiWriterCreateKeyTakeaways", resourceCulture); }
        }
        
        public static string AiWriterCreateScenario {
            get { return ResourceManager.GetString("AiWriterCreateScenario", resourceCulture); }
        }
        
        public static string AiWriterCustom {
            get { return ResourceManager.GetString("AiWriterCustom", resourceCulture); }
        }
        
        public static string AiWriterEditSelection {
            get { return ResourceManager.GetString("AiWriterEditSelection", resourceCulture); }
        }
        
        public static string AiWriterEmptyWatermark {
            get { return ResourceManager.GetString("AiWriterEmptyWatermark", resourceCulture); }
        }
        
        public static string AiWriterExplainThis {
            get { return ResourceManager.GetString("AiWriterExplainThis", resourceCulture); }
        }
        
        public static string AiWriterFindSynonyms {
            get { return ResourceManager.GetString("AiWriterFindSynonyms", resourceCulture); }
        }
        
        public static string AiWriterFixSpellingGrammar {
            get { return ResourceManager.GetString("AiWriterFixSpellingGrammar", resourceCulture); }
        }
        
        public static string AiWriterFriendly {
            get { return ResourceManager.GetString("AiWriterFriendly", resourceCulture); }
        }
        
        public static string AiWriterImproveWriting {
            get { return ResourceManager.GetString("AiWriterImproveWriting", resourceCulture); }
        }
        
        public static string AiWriterInsertBelow {
            get { return ResourceManager.GetString("AiWriterInsertBelow", resourceCulture); }
        }
        
        public static string AiWriterInsertIntoEmpty {
            get { return ResourceManager.GetString("AiWriterInsertIntoEmpty", resourceCulture); }
        }
        
        public static string AiWriterMakeLonger {
            get { return ResourceManager.GetString("AiWriterMakeLonger", resourceCulture); }
        }
        
        public static string AiWriterMakeShorter {
            get { return ResourceManager.GetString("AiWriterMakeShorter", resourceCulture); }
        }
        
        public static string AiWriterMenuHeaderEditSelection {
            get { return ResourceManager.GetString("AiWriterMenuHeaderEditSelection", resourceCulture); }
        }
        
        public static string AiWriterMenuHeaderFormatSelection {
            get { return ResourceManager.GetString("AiWriterMenuHeaderFormatSelection", resourceCulture); }
        }
        
        public static string AiWriterMenuHeaderGenerateFromScratch {
            get { return ResourceManager.GetString("AiWriterMenuHeaderGenerateFromScratch", resourceCulture); }
        }
        
        public static string AiWriterMenuHeaderGenerateFromSelection {
            get { return ResourceManager.GetString("AiWriterMenuHeaderGenerateFromSelection", resourceCulture); }
        }
        
        public static string AiWriterPageXofYFormatString {
            get { return ResourceManager.GetString("AiWriterPageXofYFormatString", resourceCulture); }
        }
        
        public static string AiWriterProfessional {
            get { return ResourceManager.GetString("AiWriterProfessional", resourceCulture); }
        }
        
        public static string AiWriterReplace {
            get { return ResourceManager.GetString("AiWriterReplace", resourceCulture); }
        }
        
        public static string AiWriterSimplify {
            get { return ResourceManager.GetString("AiWriterSimplify", resourceCulture); }
        }
        
        public static string AiWriterStopGenerating {
            get { return ResourceManager.GetString("AiWriterStopGenerating", resourceCulture); }
        }
        
        public static string AiWriterStraightforward {
            get { return ResourceManager.GetString("AiWriterStraightforward", resourceCulture); }
        }
        
        public static string AiWriterSuggestImprovements {
            get { return ResourceManager.GetString("AiWriterSuggestImprovements", resourceCulture); }
        }
        
        public static string AiWriterWatermark {
            get { return ResourceManager.GetString("AiWriterWatermark", resourceCulture); }
        }
        
        public static string AiWriterWriteAboutTopic {
            get { return ResourceManager.GetString("AiWriterWriteAboutTopic", resourceCulture); }
        }
        
        public static string AiWriterWriteBulletedList {
            get { return ResourceManager.GetString("AiWriterWriteBulletedList", resourceCulture); }
        }
        
        public static string AiWriterWriteBulletedListPromptPrefix {
            get { return ResourceManager.GetString("AiWriterWriteBulletedListPromptPrefix", resourceCulture); }
        }
        
        public static string AiWriterWriteHaiku {
            get { return ResourceManager.GetString("AiWriterWriteHaiku", resourceCulture); }
        }
        
        public static string AiWriterWriteNumberedList {
            get { return ResourceManager.GetString("AiWriterWriteNumberedList", resourceCulture); }
        }
        
        public static string AiWriterWriteNumberedListPromptPrefix {
            get { return ResourceManager.GetString("AiWriterWriteNumberedListPromptPrefix", resourceCulture); }
        }
        
        public static string AiWriterWriteOneParagraphAboutTopic {
            get { return ResourceManager.GetString("AiWriterWriteOneParagraphAboutTopic", resourceCulture); }
        }
        
        public static string AiWriterWriteOneParagraphPromptPrefix {
            get { return ResourceManager.GetString("AiWriterWriteOneParagraphPromptPrefix", resourceCulture); }
        }
        
        public static string AiWriterWriteThreeParagraphsAboutTopic {
            get { return ResourceManager.GetString("AiWriterWriteThreeParagraphsAboutTopic", resourceCulture); }
        }
        
        public static string AiWriterWriteTopicPromptPrefix {
            get { return ResourceManager.GetString("AiWriterWriteTopicPromptPrefix", resourceCulture); }
        }
        
        public static string AiWriterWriteTwoParagraphsAboutTopic {
            get { return ResourceManager.GetString("AiWriterWriteTwoParagraphsAboutTopic", resourceCulture); }
        }
        
        public static string AiWriterWriteXParagraphsPromptPrefixFormatString {
            get { return ResourceManager.GetString("AiWriterWriteXParagraphsPromptPrefixFormatString", resourceCulture); }
        }
        
        public static string All {
            get { return ResourceManager.GetString("All", resourceCulture); }
        }
        
        public static string AllErrors {
            get { return ResourceManager.GetString("AllErrors", resourceCulture); }
        }
        
        public static string AllLanguages {
            get { return ResourceManager.GetString("AllLanguages", resourceCulture); }
        }
        
        public static string AllowOnlyOneDropItem {
            get { return ResourceManager.GetString("AllowOnlyOneDropItem", resourceCulture); }
        }
        
        public static string AlreadyNonNumericVariableWithName {
            get { return ResourceManager.GetString("AlreadyNonNumericVariableWithName", resourceCulture); }
        }
        
        public static string AltTextGenerationBackgroundJobFailure {
            get { return ResourceManager.GetString("AltTextGenerationBackgroundJobFailure", resourceCulture); }
        }
        
        public static string AltTextGenerationBackgroundJobLabel {
            get { return ResourceManager.GetString("AltTextGenerationBackgroundJobLabel", resourceCulture); }
        }
        
        public static string AltTextGenerationBackgroundJobProgress {
            get { return ResourceManager.GetString("AltTextGenerationBackgroundJobProgress", resourceCulture); }
        }
        
        public static string Always {
            get { return ResourceManager.GetString("Always", resourceCulture); }
        }
        
        public static string Anchor {
            get { return ResourceManager.GetString("Anchor", resourceCulture); }
        }
        
        public static string AndActionFineTuning {
            get { return ResourceManager.GetString("AndActionFineTuning", resourceCulture); }
        }
        
        public static string AndAnchorChoice {
            get { return ResourceManager.GetString("AndAnchorChoice", resourceCulture); }
        }
        
        public static string AndAnchorChoiceShuffle {
            get { return ResourceManager.GetString("AndAnchorChoiceShuffle", resourceCulture); }
        }
        
        public static string AndAudioEditorDotDotDot {
            get { return ResourceManager.GetString("AndAudioEditorDotDotDot", resourceCulture); }
        }
        
        public static string AndClearAll {
            get { return ResourceManager.GetString("AndClearAll", resourceCulture); }
        }
        
        public static string AndCopy {
            get { return ResourceManager.GetString("AndCopy", resourceCulture); }
        }
        
        public static string AndCopySpaceReference {
            get { return ResourceManager.GetString("AndCopySpaceReference", resourceCulture); }
        }
        
        public static string AndCreateQuestionBankDotDotDot {
            get { return ResourceManager.GetString("AndCreateQuestionBankDotDotDot", resourceCulture); }
        }
        
        public static string AndCursor {
            get { return ResourceManager.GetString("AndCursor", resourceCulture); }
        }
        
        public static string AndCut {
            get { return ResourceManager.GetString("AndCut", resourceCulture); }
        }
        
        public static string AndDelete {
            get { return ResourceManager.GetString("AndDelete", resourceCulture); }
        }
        
        public static string AndDeleteChoice {
            get { return ResourceManager.GetString("AndDeleteChoice", resourceCulture); }
        }
        
        public static string AndDeleteMedia {
            get { return ResourceManager.GetString("AndDeleteMedia", resourceCulture); }
        }
        
        public static string AndDeleteSound {
            get { return ResourceManager.GetString("AndDeleteSound", resourceCulture); }
        }
        
        public static string AndDial {
            get { return ResourceManager.GetString("AndDial", resourceCulture); }
        }
        
        public static string AndDim {
            get { return ResourceManager.GetString("AndDim", resourceCulture); }
        }
        
        public static string AndDown {
            get { return ResourceManager.GetString("AndDown", resourceCulture); }
        }
        
        public static string AndDuplicate {
            get { return ResourceManager.GetString("AndDuplicate", resourceCulture); }
        }
        
        public static string AndDuplicateQuestion {
            get { return ResourceManager.GetString("AndDuplicateQuestion", resourceCulture); }
        }
        
        public static string AndDuplicateQuestions {
            get { return ResourceManager.GetString("AndDuplicateQuestions", resourceCulture); }
        }
        
        public static string AndEdit {
            get { return ResourceManager.GetString("AndEdit", resourceCulture); }
        }
        
        public static string AndEditNewLineQuestion {
            get { return ResourceManager.GetString("AndEditNewLineQuestion", resourceCulture); }
        }
        
        public static string AndEditQuestion {
            get { return ResourceManager.GetString("AndEditQuestion", resourceCulture); }
        }
        
        public static string AndEditSound {
            get { return ResourceManager.GetString("AndEditSound", resourceCulture); }
        }
        
        public static string AndExportDotDotDot {
            get { return ResourceManager.GetString("AndExportDotDotDot", resourceCulture); }
        }
        
        public static string AndFolder {
            get { return ResourceManager.GetString("AndFolder", resourceCulture); }
        }
        
        public static string AndFreeform {
            get { return ResourceManager.GetString("AndFreeform", resourceCulture); }
        }
        
        public static string AndHotspotNewLine {
            get { return ResourceManager.GetString("AndHotspotNewLine", resourceCulture); }
        }
        
        public static string AndImport {
            get { return ResourceManager.GetString("AndImport", resourceCulture); }
        }
        
        public static string AndImportNewLineQuestions {
            get { return ResourceManager.GetString("AndImportNewLineQuestions", resourceCulture); }
        }
        
        public static string AndIncludeAll {
            get { return ResourceManager.GetString("AndIncludeAll", resourceCulture); }
        }
        
        public static string AndInsert1Slide {
            get { return ResourceManager.GetString("AndInsert1Slide", resourceCulture); }
        }
        
        public static string AndInsertSlide {
            get { return ResourceManager.GetString("AndInsertSlide", resourceCulture); }
        }
        
        public static string AndInsertSlidesFormat {
            get { return ResourceManager.GetString("AndInsertSlidesFormat", resourceCulture); }
        }
        
        public static string AndLayout {
            get { return ResourceManager.GetString("AndLayout", resourceCulture); }
        }
        
        public static string AndMiddle {
            get { return ResourceManager.GetString("AndMiddle", resourceCulture); }
        }
        
        public static string AndMoreAccentColorsDotDotDot {
            get { return ResourceManager.GetString("AndMoreAccentColorsDotDotDot", resourceCulture); }
        }
        
        public static string AndMoreBoderColorsDotDotDot {
            get { return ResourceManager.GetString("AndMoreBoderColorsDotDotDot", resourceCulture); }
        }
        
        public static string AndMoreFaceColorsDotDotDot {
            get { return ResourceManager.GetString("AndMoreFaceColorsDotDotDot", resourceCulture); }
        }
        
        public static string AndMoreIconColorsDotDotDot {
            get { return ResourceManager.GetString("AndMoreIconColorsDotDotDot", resourceCulture); }
        }
        
        public static string AndMoreLabelColorsDotDotDot {
            get { return ResourceManager.GetString("AndMoreLabelColorsDotDotDot", resourceCulture); }
        }
        
        public static string AndMoreTrackColorsDotDotDot {
            get { return ResourceManager.GetString("AndMoreTrackColorsDotDotDot", resourceCulture); }
        }
        
        public static string AndMouseCursorAccelerated {
            get { return ResourceManager.GetString("AndMouseCursorAccelerated", resourceCulture); }
        }
        
        public static string AndMouseEffect {
            get { return ResourceManager.GetString("AndMouseEffect", resourceCulture); }
        }
        
        public static string AndMousePathCurved {
            get { return ResourceManager.GetString("AndMousePathCurved", resourceCulture); }
        }
        
        public static string AndMoveChoiceDown {
            get { return ResourceManager.GetString("AndMoveChoiceDown", resourceCulture); }
        }
        
        public static string AndMoveChoiceUp {
            get { return ResourceManager.GetString("AndMoveChoiceUp", resourceCulture); }
        }
        
        public static string AndMoveGroup {
            get { return ResourceManager.GetString("AndMoveGroup", resourceCulture); }
        }
        
        public static string AndMoveQuestion {
            get { return ResourceManager.GetString("AndMoveQuestion", resourceCulture); }
        }
        
        public static string AndNewDotDotDot {
            get { return ResourceManager.GetString("AndNewDotDotDot", resourceCulture); }
        }
        
        public static string AndNewScene {
            get { return ResourceManager.GetString("AndNewScene", resourceCulture); }
        }
        
        public static string AndNewSlide {
            get { return ResourceManager.GetString("AndNewSlide", resourceCulture); }
        }
        
        public static string AndNoFill {
            get { return ResourceManager.GetString("AndNoFill", resourceCulture); }
        }
        
        public static string AndNoOutline {
            get { return ResourceManager.GetString("AndNoOutline", resourceCulture); }
        }
        
        public static string AndOpenSpaceReference {
            get { return ResourceManager.GetString("AndOpenSpaceReference", resourceCulture); }
        }
        
        public static string AndOptionsDotDotDot {
            get { return ResourceManager.GetString("AndOptionsDotDotDot", resourceCulture); }
        }
        
        public static string AndOval {
            get { return ResourceManager.GetString("AndOval", resourceCulture); }
        }
        
        public static string AndPaste {
            get { return ResourceManager.GetString("AndPaste", resourceCulture); }
        }
        
        public static string AndPictureFromFileDotDotDot {
            get { return ResourceManager.GetString("AndPictureFromFileDotDotDot", resourceCulture); }
        }
        
        public static string AndPlayer {
            get { return ResourceManager.GetString("AndPlayer", resourceCulture); }
        }
        
        public static string AndPlaySound {
            get { return ResourceManager.GetString("AndPlaySound", resourceCulture); }
        }
        
        public static string AndPreview {
            get { return ResourceManager.GetString("AndPreview", resourceCulture); }
        }
        
        public static string AndPrimary {
            get { return ResourceManager.GetString("AndPrimary", resourceCulture); }
        }
        
        public static string AndRectangle {
            get { return ResourceManager.GetString("AndRectangle", resourceCulture); }
        }
        
        public static string AndReferenceDotDotDot {
            get { return ResourceManager.GetString("AndReferenceDotDotDot", resourceCulture); }
        }
        
        public static string AndRemoveLock {
            get { return ResourceManager.GetString("AndRemoveLock", resourceCulture); }
        }
        
        public static string AndRemoveMedia {
            get { return ResourceManager.GetString("AndRemoveMedia", resourceCulture); }
        }
        
        public static string AndRemoveSound {
            get { return ResourceManager.GetString("AndRemoveSound", resourceCulture); }
        }
        
        public static string AndRemoveSpaceReference {
            get { return ResourceManager.GetString("AndRemoveSpaceReference", resourceCulture); }
        }
        
        public static string AndRename {
            get { return ResourceManager.GetString("AndRename", resourceCulture); }
        }
        
        public static string AndReplaceAnExistingProject {
            get { return ResourceManager.GetString("AndReplaceAnExistingProject", resourceCulture); }
        }
        
        public static string AndResetSlide {
            get { return ResourceManager.GetString("AndResetSlide", resourceCulture); }
        }
        
        public static string AndSceneProperties {
            get { return ResourceManager.GetString("AndSceneProperties", resourceCulture); }
        }
        
        public static string AndScreenShotSizeColon {
            get { return ResourceManager.GetString("AndScreenShotSizeColon", resourceCulture); }
        }
        
        public static string AndShowLayers {
            get { return ResourceManager.GetString("AndShowLayers", resourceCulture); }
        }
        
        public static string AndShowSlideNotes {
            get { return ResourceManager.GetString("AndShowSlideNotes", resourceCulture); }
        }
        
        public static string AndSlideNewLineLayer {
            get { return ResourceManager.GetString("AndSlideNewLineLayer", resourceCulture); }
        }
        
        public static string AndSlider {
            get { return ResourceManager.GetString("AndSlider", resourceCulture); }
        }
        
        public static string AndStartingScene {
            get { return ResourceManager.GetString("AndStartingScene", resourceCulture); }
        }
        
        public static string AndStop {
            get { return ResourceManager.GetString("AndStop", resourceCulture); }
        }
        
        public static string AndStopSound {
            get { return ResourceManager.GetString("AndStopSound", resourceCulture); }
        }
        
        public static string AndToBottomOfGroup {
            get { return ResourceManager.GetString("AndToBottomOfGroup", resourceCulture); }
        }
        
        public static string AndToQuestionAbove {
            get { return ResourceManager.GetString("AndToQuestionAbove", resourceCulture); }
        }
        
        public static string AndToQuestionBelow {
            get { return ResourceManager.GetString("AndToQuestionBelow", resourceCulture); }
        }
        
        public static string AndToTopOfGroup {
            get { return ResourceManager.GetString("AndToTopOfGroup", resourceCulture); }
        }
        
        public static string AndUp {
            get { return ResourceManager.GetString("AndUp", resourceCulture); }
        }
        
        public static string AndVideoFromFileDotDotDot {
            get { return ResourceManager.GetString("AndVideoFromFileDotDotDot", resourceCulture); }
        }
        
        public static string AndVolume {
            get { return ResourceManager.GetString("AndVolume", resourceCulture); }
        }
        
        public static string AndXMoreError {
            get { return ResourceManager.GetString("AndXMoreError", resourceCulture); }
        }
        
        public static string AndXMoreErrors {
            get { return ResourceManager.GetString("AndXMoreErrors", resourceCulture); }
        }
        
        public static string AnimateColon {
            get { return ResourceManager.GetString("AnimateColon", resourceCulture); }
        }
        
        public static string AnimateMarkerToolTip {
            get { return ResourceManager.GetString("AnimateMarkerToolTip", resourceCulture); }
        }
        
        public static string AnimationScheme {
            get { return ResourceManager.GetString("AnimationScheme", resourceCulture); }
        }
        
        public static string AnswerLowerCase {
            get { return ResourceManager.GetString("AnswerLowerCase", resourceCulture); }
        }
        
        public static string Answers {
            get { return ResourceManager.GetString("Answers", resourceCulture); }
        }
        
        public static string AnswersLowerCase {
            get { return ResourceManager.GetString("AnswersLowerCase", resourceCulture); }
        }
        
        public static string ApplyFeedbackMaster {
            get { return ResourceManager.GetString("ApplyFeedbackMaster", resourceCulture); }
        }
        
        public static string ApplyingTranslations {
            get { return ResourceManager.GetString("ApplyingTranslations", resourceCulture); }
        }
        
        public static string ApplyToAll {
            get { return ResourceManager.GetString("ApplyToAll", resourceCulture); }
        }
        
        public static string ApplyToAllSliderToolTip {
            get { return ResourceManager.GetString("ApplyToAllSliderToolTip", resourceCulture); }
        }
        
        public static string AppMenuExit {
            get { return ResourceManager.GetString("AppMenuExit", resourceCulture); }
        }
        
        public static string AppMenuFileToolTip {
            get { return ResourceManager.GetString("AppMenuFileToolTip", resourceCulture); }
        }
        
        public static string AppMenuOptions {
            get { return ResourceManager.GetString("AppMenuOptions", resourceCulture); }
        }
        
        public static string LandaraIsTemporarilyUnavailable {
            get { return ResourceManager.GetString("LandaraIsTemporarilyUnavailable", resourceCulture); }
        }
        
        public static System.Drawing.Bitmap LandaraLibrary {
            get {
                object obj = ResourceManager.GetObject("LandaraLibrary", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string AssetLibrary {
            get { return ResourceManager.GetString("AssetLibrary", resourceCulture); }
        }
        
        public static string AssetLibraryToolTip {
            get { return ResourceManager.GetString("AssetLibraryToolTip", resourceCulture); }
        }
        
        public static string AsteriskNeededForCorrectAnswer {
            get { return ResourceManager.GetString("AsteriskNeededForCorrectAnswer", resourceCulture); }
        }
        
        public static string AttemptsColon {
            get { return ResourceManager.GetString("AttemptsColon", resourceCulture); }
        }
        
        public static string AttemptsToolTipEnabled {
            get { return ResourceManager.GetString("AttemptsToolTipEnabled", resourceCulture); }
        }
        
        public static string AttemptsToolTipNotEnabled {
            get { return ResourceManager.GetString("AttemptsToolTipNotEnabled", resourceCulture); }
        }
        
        public static string AudioNewLineEditor {
            get { return ResourceManager.GetString("AudioNewLineEditor", resourceCulture); }
        }
        
        public static string AudioOnly {
            get { return ResourceManager.GetString("AudioOnly", resourceCulture); }
        }
        
        public static string AudioOnlyToolTip {
            get { return ResourceManager.GetString("AudioOnlyToolTip", resourceCulture); }
        }
        
        public static string AuthorNoGlossariesMessage {
            get { return ResourceManager.GetString("AuthorNoGlossariesMessage", resourceCulture); }
        }
        
        public static string AvailableVersionsDisplayName {
            get { return ResourceManager.GetString("AvailableVersionsDisplayName", resourceCulture); }
        }
        
        public static string BackgroundJobsProcessing {
            get { return ResourceManager.GetString("BackgroundJobsProcessing", resourceCulture); }
        }
        
        public static string BackgroundJobsProcessingComplete {
            get { return ResourceManager.GetString("BackgroundJobsProcessingComplete", resourceCulture); }
        }
        
        public static string BackgroundJobsToolTip {
            get { return ResourceManager.GetString("BackgroundJobsToolTip", resourceCulture); }
        }
        
        public static string BasicLayoutsEllipsis {
            get { return ResourceManager.GetString("BasicLayoutsEllipsis", resourceCulture); }
        }
        
        public static string BasicLayoutsTab {
            get { return ResourceManager.GetString("BasicLayoutsTab", resourceCulture); }
        }
        
        public static string BasicNewLineLayouts {
            get { return ResourceManager.GetString("BasicNewLineLayouts", resourceCulture); }
        }
        
        public static string Blank {
            get { return ResourceManager.GetString("Blank", resourceCulture); }
        }
        
        public static string BNoneB {
            get { return ResourceManager.GetString("BNoneB", resourceCulture); }
        }
        
        public static string BorderColor {
            get { return ResourceManager.GetString("BorderColor", resourceCulture); }
        }
        
        public static string BQuizTitleB {
            get { return ResourceManager.GetString("BQuizTitleB", resourceCulture); }
        }
        
        public static string BrowseDotDotDot {
            get { return ResourceManager.GetString("BrowseDotDotDot", resourceCulture); }
        }
        
        public static string BrowseForCursors {
            get { return ResourceManager.GetString("BrowseForCursors", resourceCulture); }
        }
        
        public static string BrowseForCursorsDotDotDot {
            get { return ResourceManager.GetString("BrowseForCursorsDotDotDot", resourceCulture); }
        }
        
        public static string BuiltInDialTools {
            get { return ResourceManager.GetString("BuiltInDialTools", resourceCulture); }
        }
        
        public static string BuiltInStateToolTip {
            get { return ResourceManager.GetString("BuiltInStateToolTip", resourceCulture); }
        }
        
        public static string BulkExportErrors {
            get { return ResourceManager.GetString("BulkExportErrors", resourceCulture); }
        }
    }
}
