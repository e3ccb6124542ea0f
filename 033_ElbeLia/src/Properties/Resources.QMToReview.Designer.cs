namespace ElbeLia.Properties {
    public partial class Resources {
        
        public static string QM_ChoicesMenuAnchorCommandText {
            get => ResourceManager.GetString("QM_ChoicesMenuAnchorCommandText", resourceCulture);
        }
        
        public static string QM_ChoicesMenuAnchorCommandTransactionName {
            get => ResourceManager.GetString("QM_ChoicesMenuAnchorCommandTransactionName", resourceCulture);
        }
        
        public static string QM_ChoicesMenuDeleteCommandText {
            get => ResourceManager.GetString("QM_ChoicesMenuDeleteCommandText", resourceCulture);
        }
        
        public static string QM_ChoicesMenuMoveDownCommandText {
            get => ResourceManager.GetString("QM_ChoicesMenuMoveDownCommandText", resourceCulture);
        }
        
        public static string QM_ChoicesMenuMoveDownCommandTransactionName {
            get => ResourceManager.GetString("QM_ChoicesMenuMoveDownCommandTransactionName", resourceCulture);
        }
        
        public static string QM_ChoicesMenuMoveUpCommandText {
            get => ResourceManager.GetString("QM_ChoicesMenuMoveUpCommandText", resourceCulture);
        }
        
        public static string QM_ChoicesMenuMoveUpCommandTransactionName {
            get => ResourceManager.GetString("QM_ChoicesMenuMoveUpCommandTransactionName", resourceCulture);
        }
        
        public static string QM_ContextMenuCutCommandText {
            get => ResourceManager.GetString("QM_ContextMenuCutCommandText", resourceCulture);
        }
        
        public static string QM_ContextMenuEditCommandText {
            get => ResourceManager.GetString("QM_ContextMenuEditCommandText", resourceCulture);
        }
        
        public static string QM_ContextMenuPasteCommandText {
            get => ResourceManager.GetString("QM_ContextMenuPasteCommandText", resourceCulture);
        }
        
        public static string QM_ContextMenuPreviewCommandText {
            get => ResourceManager.GetString("QM_ContextMenuPreviewCommandText", resourceCulture);
        }
        
        public static string QM_ContextMenuPreviewGroupCommandText {
            get => ResourceManager.GetString("QM_ContextMenuPreviewGroupCommandText", resourceCulture);
        }
        
        public static string QM_HotspotAddOvalFormViewCommandText {
            get => ResourceManager.GetString("QM_HotspotAddOvalFormViewCommandText", resourceCulture);
        }
        
        public static string QM_HotspotAddPolygonFormViewCommandText {
            get => ResourceManager.GetString("QM_HotspotAddPolygonFormViewCommandText", resourceCulture);
        }
        
        public static string QM_HotspotAddRectangleFormViewCommandText {
            get => ResourceManager.GetString("QM_HotspotAddRectangleFormViewCommandText", resourceCulture);
        }
        
        public static string QM_RemoveMediaCommandText {
            get => ResourceManager.GetString("QM_RemoveMediaCommandText", resourceCulture);
        }
        
        public static string QM_RemoveMediaCommandToolTip {
            get => ResourceManager.GetString("QM_RemoveMediaCommandToolTip", resourceCulture);
        }
        
        public static string QM_RemoveMediaCommandTransactionName {
            get => ResourceManager.GetString("QM_RemoveMediaCommandTransactionName", resourceCulture);
        }
        
        public static string QM_RibbonAttemptsLabelCommandText {
            get => ResourceManager.GetString("QM_RibbonAttemptsLabelCommandText", resourceCulture);
        }
        
        public static string QM_RibbonChunkClipboardCommandText {
            get => ResourceManager.GetString("QM_RibbonChunkClipboardCommandText", resourceCulture);
        }
        
        public static string QM_RibbonChunkDeleteInteractionCommand {
            get => ResourceManager.GetString("QM_RibbonChunkDeleteInteractionCommand", resourceCulture);
        }
        
        public static string QM_RibbonChunkDeleteInteractionCommandText {
            get => ResourceManager.GetString("QM_RibbonChunkDeleteInteractionCommandText", resourceCulture);
        }
        
        public static string QM_RibbonChunkInsertSlideCommandText {
            get => ResourceManager.GetString("QM_RibbonChunkInsertSlideCommandText", resourceCulture);
        }
        
        public static string QM_RibbonChunkMediaCommandText {
            get => ResourceManager.GetString("QM_RibbonChunkMediaCommandText", resourceCulture);
        }
        
        public static string QM_RibbonChunkTextCommandText {
            get => ResourceManager.GetString("QM_RibbonChunkTextCommandText", resourceCulture);
        }
        
        public static string QM_RibbonDeleteInteractionCommandText {
            get => ResourceManager.GetString("QM_RibbonDeleteInteractionCommandText", resourceCulture);
        }
        
        public static string QM_RibbonDeleteInteractionCommandToolTip {
            get => ResourceManager.GetString("QM_RibbonDeleteInteractionCommandToolTip", resourceCulture);
        }
        
        public static string QM_RibbonEditSoundCommandText {
            get => ResourceManager.GetString("QM_RibbonEditSoundCommandText", resourceCulture);
        }
        
        public static string QM_RibbonEditSoundCommandToolTip {
            get => ResourceManager.GetString("QM_RibbonEditSoundCommandToolTip", resourceCulture);
        }
        
        public static string QM_RibbonFeedbackTypeCommandText {
            get => ResourceManager.GetString("QM_RibbonFeedbackTypeCommandText", resourceCulture);
        }
        
        public static string QM_RibbonFeedbackTypeLabelCommandText {
            get => ResourceManager.GetString("QM_RibbonFeedbackTypeLabelCommandText", resourceCulture);
        }
        
        public static string QM_RibbonMediaCommandText {
            get => ResourceManager.GetString("QM_RibbonMediaCommandText", resourceCulture);
        }
        
        public static string QM_RibbonMediaCommandToolTip {
            get => ResourceManager.GetString("QM_RibbonMediaCommandToolTip", resourceCulture);
        }
        
        public static string QM_RibbonPasteCommandText {
            get => ResourceManager.GetString("QM_RibbonPasteCommandText", resourceCulture);
        }
        
        public static string QM_RibbonPlaySoundCommandStopSound {
            get => ResourceManager.GetString("QM_RibbonPlaySoundCommandStopSound", resourceCulture);
        }
        
        public static string QM_RibbonPlaySoundCommandText {
            get => ResourceManager.GetString("QM_RibbonPlaySoundCommandText", resourceCulture);
        }
        
        public static string QM_RibbonPlaySoundCommandToolTip {
            get => ResourceManager.GetString("QM_RibbonPlaySoundCommandToolTip", resourceCulture);
        }
        
        public static string QM_RibbonRemoveSoundCommandText {
            get => ResourceManager.GetString("QM_RibbonRemoveSoundCommandText", resourceCulture);
        }
        
        public static string QM_RibbonRemoveSoundCommandToolTip {
            get => ResourceManager.GetString("QM_RibbonRemoveSoundCommandToolTip", resourceCulture);
        }
        
        public static string QM_RibbonRemoveSoundCommandTransactionName {
            get => ResourceManager.GetString("QM_RibbonRemoveSoundCommandTransactionName", resourceCulture);
        }
        
        public static string QM_RibbonScoreLabelCommandText {
            get => ResourceManager.GetString("QM_RibbonScoreLabelCommandText", resourceCulture);
        }
        
        public static string QM_RibbonScoreTypeCommandToolTip {
            get => ResourceManager.GetString("QM_RibbonScoreTypeCommandToolTip", resourceCulture);
        }
        
        public static string QM_RibbonShuffleTypeCommandToolTip {
            get => ResourceManager.GetString("QM_RibbonShuffleTypeCommandToolTip", resourceCulture);
        }
        
        public static string QM_RibbonShuffleTypeLabelCommandText {
            get => ResourceManager.GetString("QM_RibbonShuffleTypeLabelCommandText", resourceCulture);
        }
        
        public static string QM_RibbonSoundCommandText {
            get => ResourceManager.GetString("QM_RibbonSoundCommandText", resourceCulture);
        }
        
        public static string QM_RibbonSoundCommandToolTip {
            get => ResourceManager.GetString("QM_RibbonSoundCommandToolTip", resourceCulture);
        }
        
        public static string QM_RibbonTabHomeCommandText {
            get => ResourceManager.GetString("QM_RibbonTabHomeCommandText", resourceCulture);
        }
        
        public static string QM_RibbonUserMaySkipComboCommandToolTip {
            get => ResourceManager.GetString("QM_RibbonUserMaySkipComboCommandToolTip", resourceCulture);
        }
        
        public static string QM_RibbonUserMaySkipLabelCommandText {
            get => ResourceManager.GetString("QM_RibbonUserMaySkipLabelCommandText", resourceCulture);
        }
        
        public static string Question {
            get => ResourceManager.GetString("Question", resourceCulture);
        }
        
        public static string QuestionBanks {
            get => ResourceManager.GetString("QuestionBanks", resourceCulture);
        }
        
        public static string QuestionBanksToolTip {
            get => ResourceManager.GetString("QuestionBanksToolTip", resourceCulture);
        }
        
        public static string QuestionBankXExists {
            get => ResourceManager.GetString("QuestionBankXExists", resourceCulture);
        }
        
        public static string QuestionCanOnlyHaveXAnswers {
            get => ResourceManager.GetString("QuestionCanOnlyHaveXAnswers", resourceCulture);
        }
        
        public static string QuestionCorrectPointsAttempts {
            get => ResourceManager.GetString("QuestionCorrectPointsAttempts", resourceCulture);
        }
        
        public static string QuestionFileNotValid {
            get => ResourceManager.GetString("QuestionFileNotValid", resourceCulture);
        }
        
        public static string QuestionFilesFilter {
            get => ResourceManager.GetString("QuestionFilesFilter", resourceCulture);
        }
        
        public static string QuestionFormatIssue {
            get => ResourceManager.GetString("QuestionFormatIssue", resourceCulture);
        }
        
        public static string QuestionMustHaveOneChoice {
            get => ResourceManager.GetString("QuestionMustHaveOneChoice", resourceCulture);
        }
        
        public static string QuestionMustHaveShortcut {
            get => ResourceManager.GetString("QuestionMustHaveShortcut", resourceCulture);
        }
        
        public static string QuestionMustHaveXChoices {
            get => ResourceManager.GetString("QuestionMustHaveXChoices", resourceCulture);
        }
        
        public static string QuestionMustIncludeHotSpot {
            get => ResourceManager.GetString("QuestionMustIncludeHotSpot", resourceCulture);
        }
        
        public static string QuestionNewLineBanks {
            get => ResourceManager.GetString("QuestionNewLineBanks", resourceCulture);
        }
        
        public static string QuestionsCannotHaveMoreThanOneCorrectAnswer {
            get => ResourceManager.GetString("QuestionsCannotHaveMoreThanOneCorrectAnswer", resourceCulture);
        }
        
        public static string QuestionsDoNotSupportBlankAnswers {
            get => ResourceManager.GetString("QuestionsDoNotSupportBlankAnswers", resourceCulture);
        }
        
        public static string QuestionsDoNotSupportChoiceLevelFeedback {
            get => ResourceManager.GetString("QuestionsDoNotSupportChoiceLevelFeedback", resourceCulture);
        }
        
        public static string QuestionsEllipsis {
            get => ResourceManager.GetString("QuestionsEllipsis", resourceCulture);
        }
        
        public static string QuestionsFromFile {
            get => ResourceManager.GetString("QuestionsFromFile", resourceCulture);
        }
        
        public static string QuestionsImproperlyFormatted {
            get => ResourceManager.GetString("QuestionsImproperlyFormatted", resourceCulture);
        }
        
        public static string QuestionsMayNotHaveAnswersMarkedCorrect {
            get => ResourceManager.GetString("QuestionsMayNotHaveAnswersMarkedCorrect", resourceCulture);
        }
        
        public static string QuestionsMustHaveAtLeastOneCorrectAnswer {
            get => ResourceManager.GetString("QuestionsMustHaveAtLeastOneCorrectAnswer", resourceCulture);
        }
        
        public static string QuestionsMustHaveOneCorrectAnswer {
            get => ResourceManager.GetString("QuestionsMustHaveOneCorrectAnswer", resourceCulture);
        }
        
        public static string QuestionsMustHaveXAnswers {
            get => ResourceManager.GetString("QuestionsMustHaveXAnswers", resourceCulture);
        }
        
        public static string QuestionTab {
            get => ResourceManager.GetString("QuestionTab", resourceCulture);
        }
        
        public static string QuestionView {
            get => ResourceManager.GetString("QuestionView", resourceCulture);
        }
        
        public static string QuizeSizeToolTip {
            get => ResourceManager.GetString("QuizeSizeToolTip", resourceCulture);
        }
        
        public static string QuizMagicImportDialogMessage {
            get => ResourceManager.GetString("QuizMagicImportDialogMessage", resourceCulture);
        }
        
        public static string QuizMagicImportDialogTitle {
            get => ResourceManager.GetString("QuizMagicImportDialogTitle", resourceCulture);
        }
        
        public static string QuizMagicImportDone {
            get => ResourceManager.GetString("QuizMagicImportDone", resourceCulture);
        }
        
        public static string QuizMagicImportImportAgain {
            get => ResourceManager.GetString("QuizMagicImportImportAgain", resourceCulture);
        }
        
        public static string QuizMagicImportNoSupportedBlocks {
            get => ResourceManager.GetString("QuizMagicImportNoSupportedBlocks", resourceCulture);
        }
        
        public static string QuizMagicImportPhaseConvertingQuiz {
            get => ResourceManager.GetString("QuizMagicImportPhaseConvertingQuiz", resourceCulture);
        }
        
        public static string QuizMagicImportPhaseCreatingQuizSlides {
            get => ResourceManager.GetString("QuizMagicImportPhaseCreatingQuizSlides", resourceCulture);
        }
        
        public static string QuizMagicImportQuizSlidesAdded {
            get => ResourceManager.GetString("QuizMagicImportQuizSlidesAdded", resourceCulture);
        }
        
        public static string QuizMagicImportQuizSlidesAddedWithSkipped {
            get => ResourceManager.GetString("QuizMagicImportQuizSlidesAddedWithSkipped", resourceCulture);
        }
        
        public static string QuizMagicImportResultsHeading {
            get => ResourceManager.GetString("QuizMagicImportResultsHeading", resourceCulture);
        }
        
        public static string QuizMagicImportStopImport {
            get => ResourceManager.GetString("QuizMagicImportStopImport", resourceCulture);
        }
        
        public static string QuizMagicImportStructuringHeader {
            get => ResourceManager.GetString("QuizMagicImportStructuringHeader", resourceCulture);
        }
        
        public static string QuizMagicImportSubmit {
            get => ResourceManager.GetString("QuizMagicImportSubmit", resourceCulture);
        }
        
        public static string QuizMagicImportVerbatimSubtext {
            get => ResourceManager.GetString("QuizMagicImportVerbatimSubtext", resourceCulture);
        }
        
        public static string Quizmaker {
            get => ResourceManager.GetString("Quizmaker", resourceCulture);
        }
        
        public static string QuizmakerFileMissingDescription {
            get => ResourceManager.GetString("QuizmakerFileMissingDescription", resourceCulture);
        }
        
        public static string QuizmakerFileMissingTitle {
            get => ResourceManager.GetString("QuizmakerFileMissingTitle", resourceCulture);
        }
        
        public static string QuizmakerFilesFilter {
            get => ResourceManager.GetString("QuizmakerFilesFilter", resourceCulture);
        }
        
        public static string QuizmakerImportFailedDescription {
            get => ResourceManager.GetString("QuizmakerImportFailedDescription", resourceCulture);
        }
        
        public static string QuizmakerImportFailedTitle {
            get => ResourceManager.GetString("QuizmakerImportFailedTitle", resourceCulture);
        }
        
        public static string QuizManagerToolTip {
            get => ResourceManager.GetString("QuizManagerToolTip", resourceCulture);
        }
        
        public static string QuizNewlineManager {
            get => ResourceManager.GetString("QuizNewlineManager", resourceCulture);
        }
        
        public static string QuizNewLineSize {
            get => ResourceManager.GetString("QuizNewLineSize", resourceCulture);
        }
        
        public static string QuizProperties {
            get => ResourceManager.GetString("QuizProperties", resourceCulture);
        }
        
        public static string QuizResultsSlide {
            get => ResourceManager.GetString("QuizResultsSlide", resourceCulture);
        }
        
        public static string QuizScene {
            get => ResourceManager.GetString("QuizScene", resourceCulture);
        }
        
        public static string QuizSettings {
            get => ResourceManager.GetString("QuizSettings", resourceCulture);
        }
        
        public static string QuizSettingsToolTip {
            get => ResourceManager.GetString("QuizSettingsToolTip", resourceCulture);
        }
        
        public static string QuizTypeSelectionToolTip {
            get => ResourceManager.GetString("QuizTypeSelectionToolTip", resourceCulture);
        }
        
        public static string Quizzing {
            get => ResourceManager.GetString("Quizzing", resourceCulture);
        }
        
        public static string QuizzingTab {
            get => ResourceManager.GetString("QuizzingTab", resourceCulture);
        }
        
        public static string RandomizeGroupToolTip {
            get => ResourceManager.GetString("RandomizeGroupToolTip", resourceCulture);
        }
        
        public static string RandomizeNewlineGroup {
            get => ResourceManager.GetString("RandomizeNewlineGroup", resourceCulture);
        }
        
        public static string RandomizeQuestions {
            get => ResourceManager.GetString("RandomizeQuestions", resourceCulture);
        }
        
        public static string RankingDragAndDropQuestion {
            get => ResourceManager.GetString("RankingDragAndDropQuestion", resourceCulture);
        }
        
        public static string RankingDragDrop {
            get => ResourceManager.GetString("RankingDragDrop", resourceCulture);
        }
        
        public static string RankingDropDown {
            get => ResourceManager.GetString("RankingDropDown", resourceCulture);
        }
        
        public static string RankingDropDownQuestion {
            get => ResourceManager.GetString("RankingDropDownQuestion", resourceCulture);
        }
        
        public static string ReadingPPTProject {
            get => ResourceManager.GetString("ReadingPPTProject", resourceCulture);
        }
        
        public static string ReadingQuestionFile {
            get => ResourceManager.GetString("ReadingQuestionFile", resourceCulture);
        }
        
        public static string ReadingQuizmakerProject {
            get => ResourceManager.GetString("ReadingQuizmakerProject", resourceCulture);
        }
        
        public static string RecentlyUsed {
            get => ResourceManager.GetString("RecentlyUsed", resourceCulture);
        }
        
        public static string RecentProjects {
            get => ResourceManager.GetString("RecentProjects", resourceCulture);
        }
        
        public static string Record {
            get => ResourceManager.GetString("Record", resourceCulture);
        }
        
        public static string RecordingInUseCantDelete {
            get => ResourceManager.GetString("RecordingInUseCantDelete", resourceCulture);
        }
        
        public static string RecordingX {
            get => ResourceManager.GetString("RecordingX", resourceCulture);
        }
        
        public static string RecordNewLineScreen {
            get => ResourceManager.GetString("RecordNewLineScreen", resourceCulture);
        }
        
        public static string RecordScreen {
            get => ResourceManager.GetString("RecordScreen", resourceCulture);
        }
        
        public static string RecordScreenEllipses {
            get => ResourceManager.GetString("RecordScreenEllipses", resourceCulture);
        }
        
        public static string RecordScreenRecorder2ToolTip {
            get => ResourceManager.GetString("RecordScreenRecorder2ToolTip", resourceCulture);
        }
        
        public static string RecordScreenToolTip {
            get => ResourceManager.GetString("RecordScreenToolTip", resourceCulture);
        }
        
        public static string RecordYourScreen {
            get => ResourceManager.GetString("RecordYourScreen", resourceCulture);
        }
        
        public static string RecordYourScreenDotDotDot {
            get => ResourceManager.GetString("RecordYourScreenDotDotDot", resourceCulture);
        }
        
        public static string RecordYourScreenRecorder2 {
            get => ResourceManager.GetString("RecordYourScreenRecorder2", resourceCulture);
        }
        
        public static string Rectangle {
            get => ResourceManager.GetString("Rectangle", resourceCulture);
        }
        
        public static string RectangleHotSpot {
            get => ResourceManager.GetString("RectangleHotSpot", resourceCulture);
        }
        
        public static string Redo {
            get => ResourceManager.GetString("Redo", resourceCulture);
        }
        
        public static string RedockAllNewLineWindows {
            get => ResourceManager.GetString("RedockAllNewLineWindows", resourceCulture);
        }
        
        public static string RedoLast {
            get => ResourceManager.GetString("RedoLast", resourceCulture);
        }
        
        public static string RedoToolTip {
            get => ResourceManager.GetString("RedoToolTip", resourceCulture);
        }
        
        public static string RedoX {
            get => ResourceManager.GetString("RedoX", resourceCulture);
        }
        
        public static string ReduceSpeedBeforeClick {
            get => ResourceManager.GetString("ReduceSpeedBeforeClick", resourceCulture);
        }
        
        public static string ReduceSpeedBeforeClickToolTip {
            get => ResourceManager.GetString("ReduceSpeedBeforeClickToolTip", resourceCulture);
        }
        
        public static string Reference {
            get => ResourceManager.GetString("Reference", resourceCulture);
        }
        
        public static string References {
            get => ResourceManager.GetString("References", resourceCulture);
        }
        
        public static string ReferenceToolTip {
            get => ResourceManager.GetString("ReferenceToolTip", resourceCulture);
        }
        
        public static string Remaining {
            get => ResourceManager.GetString("Remaining", resourceCulture);
        }
        
        public static string Remove {
            get => ResourceManager.GetString("Remove", resourceCulture);
        }
        
        public static string RemoveAllLocks {
            get => ResourceManager.GetString("RemoveAllLocks", resourceCulture);
        }
        
        public static string RemoveAndAnchor {
            get => ResourceManager.GetString("RemoveAndAnchor", resourceCulture);
        }
        
        public static string RemoveFreeformToolTip {
            get => ResourceManager.GetString("RemoveFreeformToolTip", resourceCulture);
        }
        
        public static string RemoveInteractionTransactionName {
            get => ResourceManager.GetString("RemoveInteractionTransactionName", resourceCulture);
        }
        
        public static string RemoveMedia {
            get => ResourceManager.GetString("RemoveMedia", resourceCulture);
        }
        
        public static string RemoveMediaToolTip {
            get => ResourceManager.GetString("RemoveMediaToolTip", resourceCulture);
        }
        
        public static string RemoveNewLineFreeform {
            get => ResourceManager.GetString("RemoveNewLineFreeform", resourceCulture);
        }
        
        public static string RemoveSound {
            get => ResourceManager.GetString("RemoveSound", resourceCulture);
        }
        
        public static string RemoveSoundToolTip {
            get => ResourceManager.GetString("RemoveSoundToolTip", resourceCulture);
        }
        
        public static string Rename {
            get => ResourceManager.GetString("Rename", resourceCulture);
        }
        
        public static string RenameSceneToolTip {
            get => ResourceManager.GetString("RenameSceneToolTip", resourceCulture);
        }
        
        public static string RenameSelectedQuestionBank {
            get => ResourceManager.GetString("RenameSelectedQuestionBank", resourceCulture);
        }
        
        public static string RenameSelectedQuiz {
            get => ResourceManager.GetString("RenameSelectedQuiz", resourceCulture);
        }
        
        public static string RenameSlideToolTip {
            get => ResourceManager.GetString("RenameSlideToolTip", resourceCulture);
        }
        
        public static string RenameStateTooltip {
            get => ResourceManager.GetString("RenameStateTooltip", resourceCulture);
        }
        
        public static string RenameStateTransactionName {
            get => ResourceManager.GetString("RenameStateTransactionName", resourceCulture);
        }
        
        public static string ReorderScenesCommandText {
            get => ResourceManager.GetString("ReorderScenesCommandText", resourceCulture);
        }
        
        public static string ReorderScenesCommandTooltip {
            get => ResourceManager.GetString("ReorderScenesCommandTooltip", resourceCulture);
        }
        
        public static string ReorderScenesUndoTransaction {
            get => ResourceManager.GetString("ReorderScenesUndoTransaction", resourceCulture);
        }
        
        public static string ReorderStates {
            get => ResourceManager.GetString("ReorderStates", resourceCulture);
        }
        
        public static string ReplaceAudio {
            get => ResourceManager.GetString("ReplaceAudio", resourceCulture);
        }
        
        public static string ReplaceInteraction {
            get => ResourceManager.GetString("ReplaceInteraction", resourceCulture);
        }
        
        public static string ReplaceInteractionTooltip {
            get => ResourceManager.GetString("ReplaceInteractionTooltip", resourceCulture);
        }
        
        public static string ReplaceLanguageAudio {
            get => ResourceManager.GetString("ReplaceLanguageAudio", resourceCulture);
        }
        
        public static string ReplaceReference {
            get => ResourceManager.GetString("ReplaceReference", resourceCulture);
        }
        
        public static string ReplaceSlideNumber {
            get => ResourceManager.GetString("ReplaceSlideNumber", resourceCulture);
        }
        
        public static string RequireColon {
            get => ResourceManager.GetString("RequireColon", resourceCulture);
        }
        
        public static string Required {
            get => ResourceManager.GetString("Required", resourceCulture);
        }
        
        public static string ResetModeChangeTransactionName {
            get => ResourceManager.GetString("ResetModeChangeTransactionName", resourceCulture);
        }
        
        public static string ResetSlide {
            get => ResourceManager.GetString("ResetSlide", resourceCulture);
        }
        
        public static string ResetSlideTransactionName {
            get => ResourceManager.GetString("ResetSlideTransactionName", resourceCulture);
        }
        
        public static string ResetState {
            get => ResourceManager.GetString("ResetState", resourceCulture);
        }
        
        public static string ResizeModeCrop {
            get => ResourceManager.GetString("ResizeModeCrop", resourceCulture);
        }
        
        public static string ResizeModeFill {
            get => ResourceManager.GetString("ResizeModeFill", resourceCulture);
        }
        
        public static string ResizeModeScale {
            get => ResourceManager.GetString("ResizeModeScale", resourceCulture);
        }
        
        public static string ResourcesMenuAllVariablesDotDotDot {
            get => ResourceManager.GetString("ResourcesMenuAllVariablesDotDotDot", resourceCulture);
        }
        
        public static string RestartNow {
            get => ResourceManager.GetString("RestartNow", resourceCulture);
        }
        
        public static string RestartStoryline {
            get => ResourceManager.GetString("RestartStoryline", resourceCulture);
        }
        
        public static string Restore {
            get => ResourceManager.GetString("Restore", resourceCulture);
        }
        
        public static string ResultColon {
            get => ResourceManager.GetString("ResultColon", resourceCulture);
        }
        
        public static string ResultNewLineSlide {
            get => ResourceManager.GetString("ResultNewLineSlide", resourceCulture);
        }
        
        public static string ResultNewLineSlideToolTip {
            get => ResourceManager.GetString("ResultNewLineSlideToolTip", resourceCulture);
        }
        
        public static string Results {
            get => ResourceManager.GetString("Results", resourceCulture);
        }
        
        public static string ResultsEllipsis {
            get => ResourceManager.GetString("ResultsEllipsis", resourceCulture);
        }
        
        public static string ResultsFor {
            get => ResourceManager.GetString("ResultsFor", resourceCulture);
        }
        
        public static string ResultSlide {
            get => ResourceManager.GetString("ResultSlide", resourceCulture);
        }
        
        public static string ResultSlideFailureOptions {
            get => ResourceManager.GetString("ResultSlideFailureOptions", resourceCulture);
        }
        
        public static string ResultSlideProperties {
            get => ResourceManager.GetString("ResultSlideProperties", resourceCulture);
        }
        
        public static string ResultSlidesCannotBeImportedToQuestionBanks {
            get => ResourceManager.GetString("ResultSlidesCannotBeImportedToQuestionBanks", resourceCulture);
        }
        
        public static string ResultSlideSuccessOptions {
            get => ResourceManager.GetString("ResultSlideSuccessOptions", resourceCulture);
        }
        
        public static string ResultsSlideColon {
            get => ResourceManager.GetString("ResultsSlideColon", resourceCulture);
        }
        
        public static string ResultsSlideUnassigned {
            get => ResourceManager.GetString("ResultsSlideUnassigned", resourceCulture);
        }
        
        public static string ResultsSlideX {
            get => ResourceManager.GetString("ResultsSlideX", resourceCulture);
        }
        
        public static string RetryButton {
            get => ResourceManager.GetString("RetryButton", resourceCulture);
        }
        
        public static string RetryButtonToolTip {
            get => ResourceManager.GetString("RetryButtonToolTip", resourceCulture);
        }
        
        public static string RetryImports {
            get => ResourceManager.GetString("RetryImports", resourceCulture);
        }
        
        public static string RetryTranslation {
            get => ResourceManager.GetString("RetryTranslation", resourceCulture);
        }
        
        public static string RevealOneAtTime {
            get => ResourceManager.GetString("RevealOneAtTime", resourceCulture);
        }
        
        public static string ReviewButton {
            get => ResourceManager.GetString("ReviewButton", resourceCulture);
        }
        
        public static string ReviewButtonToolTip {
            get => ResourceManager.GetString("ReviewButtonToolTip", resourceCulture);
        }
        
        public static string ReviewInstructions {
            get => ResourceManager.GetString("ReviewInstructions", resourceCulture);
        }
        
        public static string ReviewLabel {
            get => ResourceManager.GetString("ReviewLabel", resourceCulture);
        }
        
        public static string ReviewTranslationImportCanceled {
            get => ResourceManager.GetString("ReviewTranslationImportCanceled", resourceCulture);
        }
        
        public static string ReviewTranslationImportFailed {
            get => ResourceManager.GetString("ReviewTranslationImportFailed", resourceCulture);
        }
    }
}
