namespace ElbeLia.Properties
{
    public partial class Resources
    {
        public static string RibbonAccessibilityCheckerCommandText
        {
            get { return ResourceManager.GetString("RibbonAccessibilityCheckerCommandText", resourceCulture); }
        }

        public static string RibbonAccessibilityCheckerCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonAccessibilityCheckerCommandToolTip", resourceCulture); }
        }

        public static string RibbonAddEntireProjectToTeamSlidesCommandText
        {
            get { return ResourceManager.GetString("RibbonAddEntireProjectToTeamSlidesCommandText", resourceCulture); }
        }

        public static string RibbonAddEntireProjectToTeamSlidesCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonAddEntireProjectToTeamSlidesCommandToolTip", resourceCulture); }
        }

        public static string RibbonAiAddQuestionCommandText
        {
            get { return ResourceManager.GetString("RibbonAiAddQuestionCommandText", resourceCulture); }
        }

        public static string RibbonAiAddQuestionCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonAiAddQuestionCommandToolTip", resourceCulture); }
        }

        public static string RibbonAiAddQuestionCommandToolTipDisabled
        {
            get { return ResourceManager.GetString("RibbonAiAddQuestionCommandToolTipDisabled", resourceCulture); }
        }

        public static string RibbonAiAddQuestionFromQuestionToolsCommandText
        {
            get { return ResourceManager.GetString("RibbonAiAddQuestionFromQuestionToolsCommandText", resourceCulture); }
        }

        public static string RibbonAiModifyQuestionCommandText
        {
            get { return ResourceManager.GetString("RibbonAiModifyQuestionCommandText", resourceCulture); }
        }

        public static string RibbonAiModifyQuestionCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonAiModifyQuestionCommandToolTip", resourceCulture); }
        }

        public static string RibbonAiQuizCommandText
        {
            get { return ResourceManager.GetString("RibbonAiQuizCommandText", resourceCulture); }
        }

        public static string RibbonAiQuizCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonAiQuizCommandToolTip", resourceCulture); }
        }

        public static string RibbonAiQuizStoryboardCommandText
        {
            get { return ResourceManager.GetString("RibbonAiQuizStoryboardCommandText", resourceCulture); }
        }

        public static string RibbonAiSummaryCommandText
        {
            get { return ResourceManager.GetString("RibbonAiSummaryCommandText", resourceCulture); }
        }

        public static string RibbonAiSummaryCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonAiSummaryCommandToolTip", resourceCulture); }
        }

        public static string RibbonCheckingForNewSourceText
        {
            get { return ResourceManager.GetString("RibbonCheckingForNewSourceText", resourceCulture); }
        }

        public static string RibbonChunkQMEditCommandText
        {
            get { return ResourceManager.GetString("RibbonChunkQMEditCommandText", resourceCulture); }
        }

        public static string RibbonChunkQMGroupCommandText
        {
            get { return ResourceManager.GetString("RibbonChunkQMGroupCommandText", resourceCulture); }
        }

        public static string RibbonChunkQMInsertCommandText
        {
            get { return ResourceManager.GetString("RibbonChunkQMInsertCommandText", resourceCulture); }
        }

        public static string RibbonChunkQMQuizCommandText
        {
            get { return ResourceManager.GetString("RibbonChunkQMQuizCommandText", resourceCulture); }
        }

        public static string RibbonChunkQMResultCommandText
        {
            get { return ResourceManager.GetString("RibbonChunkQMResultCommandText", resourceCulture); }
        }

        public static string RibbonChunkTableBorderStylesCommand
        {
            get { return ResourceManager.GetString("RibbonChunkTableBorderStylesCommand", resourceCulture); }
        }

        public static string RibbonChunkTableStyleOptions
        {
            get { return ResourceManager.GetString("RibbonChunkTableStyleOptions", resourceCulture); }
        }

        public static string RibbonChunkTableStylesCommand
        {
            get { return ResourceManager.GetString("RibbonChunkTableStylesCommand", resourceCulture); }
        }

        public static string RibbonConnectQuestionCommandText
        {
            get { return ResourceManager.GetString("RibbonConnectQuestionCommandText", resourceCulture); }
        }

        public static string RibbonConnectQuestionCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonConnectQuestionCommandToolTip", resourceCulture); }
        }

        public static string RibbonEditAiAvatarCommandText
        {
            get { return ResourceManager.GetString("RibbonEditAiAvatarCommandText", resourceCulture); }
        }

        public static string RibbonEditAiSoundEffectsCommandText
        {
            get { return ResourceManager.GetString("RibbonEditAiSoundEffectsCommandText", resourceCulture); }
        }

        public static string RibbonEditAiTextToSpeechCommandText
        {
            get { return ResourceManager.GetString("RibbonEditAiTextToSpeechCommandText", resourceCulture); }
        }

        public static string RibbonExcludeSlidesToolTip
        {
            get { return ResourceManager.GetString("RibbonExcludeSlidesToolTip", resourceCulture); }
        }

        public static string RibbonIncludeCountComboItemText
        {
            get { return ResourceManager.GetString("RibbonIncludeCountComboItemText", resourceCulture); }
        }

        public static string RibbonIncludeCountLabelCommandText
        {
            get { return ResourceManager.GetString("RibbonIncludeCountLabelCommandText", resourceCulture); }
        }

        public static string RibbonInsertAccessibleFeedbackMasterCommandText
        {
            get { return ResourceManager.GetString("RibbonInsertAccessibleFeedbackMasterCommandText", resourceCulture); }
        }

        public static string RibbonInsertAccessibleFeedbackMasterCommandTooltip
        {
            get { return ResourceManager.GetString("RibbonInsertAccessibleFeedbackMasterCommandTooltip", resourceCulture); }
        }

        public static string RibbonInsertAiAudioCommandText
        {
            get { return ResourceManager.GetString("RibbonInsertAiAudioCommandText", resourceCulture); }
        }

        public static string RibbonInsertAiAudioCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonInsertAiAudioCommandToolTip", resourceCulture); }
        }

        public static string RibbonInsertAiImageCommandText
        {
            get { return ResourceManager.GetString("RibbonInsertAiImageCommandText", resourceCulture); }
        }

        public static string RibbonInsertAiImageCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonInsertAiImageCommandToolTip", resourceCulture); }
        }

        public static string RibbonInsertFreeformQuestionsCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonInsertFreeformQuestionsCommandToolTip", resourceCulture); }
        }

        public static string RibbonInsertFreeformSlideCommandText
        {
            get { return ResourceManager.GetString("RibbonInsertFreeformSlideCommandText", resourceCulture); }
        }

        public static string RibbonInsertFreeformSlideCommandTransactionName
        {
            get { return ResourceManager.GetString("RibbonInsertFreeformSlideCommandTransactionName", resourceCulture); }
        }

        public static string RibbonInsertFromAiWriterCommandText
        {
            get { return ResourceManager.GetString("RibbonInsertFromAiWriterCommandText", resourceCulture); }
        }

        public static string RibbonInsertFromAiWriterCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonInsertFromAiWriterCommandToolTip", resourceCulture); }
        }

        public static string RibbonInsertFromAiWriterCommandToolTipNotesPane
        {
            get { return ResourceManager.GetString("RibbonInsertFromAiWriterCommandToolTipNotesPane", resourceCulture); }
        }

        public static string RibbonInsertFromAiWriterCommandTransactionName
        {
            get { return ResourceManager.GetString("RibbonInsertFromAiWriterCommandTransactionName", resourceCulture); }
        }

        public static string RibbonInsertGradedCommandText
        {
            get { return ResourceManager.GetString("RibbonInsertGradedCommandText", resourceCulture); }
        }

        public static string RibbonInsertGradedCommandTransactionName
        {
            get { return ResourceManager.GetString("RibbonInsertGradedCommandTransactionName", resourceCulture); }
        }

        public static string RibbonInsertGradedQuestionsCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonInsertGradedQuestionsCommandToolTip", resourceCulture); }
        }

        public static string RibbonInsertSlideNumberInMenuToolTip
        {
            get { return ResourceManager.GetString("RibbonInsertSlideNumberInMenuToolTip", resourceCulture); }
        }

        public static string RibbonInsertSlideNumberInProjectToolTip
        {
            get { return ResourceManager.GetString("RibbonInsertSlideNumberInProjectToolTip", resourceCulture); }
        }

        public static string RibbonInsertSurveyCommandText
        {
            get { return ResourceManager.GetString("RibbonInsertSurveyCommandText", resourceCulture); }
        }

        public static string RibbonInsertSurveyCommandTransactionName
        {
            get { return ResourceManager.GetString("RibbonInsertSurveyCommandTransactionName", resourceCulture); }
        }

        public static string RibbonInsertSurveyQuestionsCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonInsertSurveyQuestionsCommandToolTip", resourceCulture); }
        }

        public static string RibbonLocalizationHelpCommandText
        {
            get { return ResourceManager.GetString("RibbonLocalizationHelpCommandText", resourceCulture); }
        }

        public static string RibbonMarkerPictureFromAiCommandText
        {
            get { return ResourceManager.GetString("RibbonMarkerPictureFromAiCommandText", resourceCulture); }
        }

        public static string RibbonMarkerPictureFromAiCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonMarkerPictureFromAiCommandToolTip", resourceCulture); }
        }

        public static string RibbonNoTranslationsToUpdate
        {
            get { return ResourceManager.GetString("RibbonNoTranslationsToUpdate", resourceCulture); }
        }

        public static string RibbonQMDeleteQuestionCommandDeleteGroup
        {
            get { return ResourceManager.GetString("RibbonQMDeleteQuestionCommandDeleteGroup", resourceCulture); }
        }

        public static string RibbonQMDeleteQuestionCommandDeleteQuestion
        {
            get { return ResourceManager.GetString("RibbonQMDeleteQuestionCommandDeleteQuestion", resourceCulture); }
        }

        public static string RibbonQMDeleteQuestionCommandDeleteQuestions
        {
            get { return ResourceManager.GetString("RibbonQMDeleteQuestionCommandDeleteQuestions", resourceCulture); }
        }

        public static string RibbonQMDeleteQuestionCommandText
        {
            get { return ResourceManager.GetString("RibbonQMDeleteQuestionCommandText", resourceCulture); }
        }

        public static string RibbonQMDeleteQuestionCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMDeleteQuestionCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMEditQuestionCommandText
        {
            get { return ResourceManager.GetString("RibbonQMEditQuestionCommandText", resourceCulture); }
        }

        public static string RibbonQMEditQuestionCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMEditQuestionCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMFailResultCommand
        {
            get { return ResourceManager.GetString("RibbonQMFailResultCommand", resourceCulture); }
        }

        public static string RibbonQMFailResultCommandText
        {
            get { return ResourceManager.GetString("RibbonQMFailResultCommandText", resourceCulture); }
        }

        public static string RibbonQMFailResultCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMFailResultCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMFreeFormInteractionCommandConvertToFreeform
        {
            get { return ResourceManager.GetString("RibbonQMFreeFormInteractionCommandConvertToFreeform", resourceCulture); }
        }

        public static string RibbonQMFreeFormInteractionCommandConvertToFreeformText
        {
            get { return ResourceManager.GetString("RibbonQMFreeFormInteractionCommandConvertToFreeformText", resourceCulture); }
        }

        public static string RibbonQMFreeFormInteractionCommandConvertToFreeformToolTip
        {
            get { return ResourceManager.GetString("RibbonQMFreeFormInteractionCommandConvertToFreeformToolTip", resourceCulture); }
        }

        public static string RibbonQMFreeFormInteractionCommandRemoveFreeformText
        {
            get { return ResourceManager.GetString("RibbonQMFreeFormInteractionCommandRemoveFreeformText", resourceCulture); }
        }

        public static string RibbonQMFreeFormInteractionCommandRemoveFreeformTooltip
        {
            get { return ResourceManager.GetString("RibbonQMFreeFormInteractionCommandRemoveFreeformTooltip", resourceCulture); }
        }

        public static string RibbonQMImportQuestionsCommandImportQuestionGeneralError
        {
            get { return ResourceManager.GetString("RibbonQMImportQuestionsCommandImportQuestionGeneralError", resourceCulture); }
        }

        public static string RibbonQMImportQuestionsCommandInvalidQuizFile
        {
            get { return ResourceManager.GetString("RibbonQMImportQuestionsCommandInvalidQuizFile", resourceCulture); }
        }

        public static string RibbonQMImportQuestionsCommandOpenFileFilter
        {
            get { return ResourceManager.GetString("RibbonQMImportQuestionsCommandOpenFileFilter", resourceCulture); }
        }

        public static string RibbonQMImportQuestionsCommandText
        {
            get { return ResourceManager.GetString("RibbonQMImportQuestionsCommandText", resourceCulture); }
        }

        public static string RibbonQMImportQuestionsCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMImportQuestionsCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMImportQuestionsMenuCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMImportQuestionsMenuCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMIncludeCountCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMIncludeCountCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMInsertBlankSlideCommandText
        {
            get { return ResourceManager.GetString("RibbonQMInsertBlankSlideCommandText", resourceCulture); }
        }

        public static string RibbonQMInsertBlankSlideCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMInsertBlankSlideCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMInsertBlankSlideCommandTransactionName
        {
            get { return ResourceManager.GetString("RibbonQMInsertBlankSlideCommandTransactionName", resourceCulture); }
        }

        public static string RibbonQMInsertFreeformSlideCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMInsertFreeformSlideCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMInsertGradedCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMInsertGradedCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMInsertQuestionBaseText
        {
            get { return ResourceManager.GetString("RibbonQMInsertQuestionBaseText", resourceCulture); }
        }

        public static string RibbonQMInsertQuestionGroupCommandText
        {
            get { return ResourceManager.GetString("RibbonQMInsertQuestionGroupCommandText", resourceCulture); }
        }

        public static string RibbonQMInsertQuestionGroupCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMInsertQuestionGroupCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMInsertSurveyCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMInsertSurveyCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionCommandMoveGroup
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionCommandMoveGroup", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionCommandMoveQuestion
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionCommandMoveQuestion", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionCommandMoveQuestions
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionCommandMoveQuestions", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionCommandText
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionCommandText", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsBaseCommandDownLower
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsBaseCommandDownLower", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsBaseCommandDownUpper
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsBaseCommandDownUpper", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsBaseCommandMoveGroupXX
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsBaseCommandMoveGroupXX", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsBaseCommandMoveQuestionsXX
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsBaseCommandMoveQuestionsXX", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsBaseCommandMoveQuestionXX
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsBaseCommandMoveQuestionXX", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsBaseCommandUpLower
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsBaseCommandUpLower", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsBaseCommandUpUpper
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsBaseCommandUpUpper", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsDownCommandText
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsDownCommandText", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsDownCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsDownCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsUpCommandText
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsUpCommandText", resourceCulture); }
        }

        public static string RibbonQMMoveQuestionsUpCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMMoveQuestionsUpCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMPassResultCommandText
        {
            get { return ResourceManager.GetString("RibbonQMPassResultCommandText", resourceCulture); }
        }

        public static string RibbonQMPassResultCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMPassResultCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMQuizPropertiesCommandText
        {
            get { return ResourceManager.GetString("RibbonQMQuizPropertiesCommandText", resourceCulture); }
        }

        public static string RibbonQMQuizPropertiesCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMQuizPropertiesCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMRandomizeGroupCommand
        {
            get { return ResourceManager.GetString("RibbonQMRandomizeGroupCommand", resourceCulture); }
        }

        public static string RibbonQMRandomizeGroupCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMRandomizeGroupCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMResultCommandText
        {
            get { return ResourceManager.GetString("RibbonQMResultCommandText", resourceCulture); }
        }

        public static string RibbonQMResultCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMResultCommandToolTip", resourceCulture); }
        }

        public static string RibbonQMResultEditCommandText
        {
            get { return ResourceManager.GetString("RibbonQMResultEditCommandText", resourceCulture); }
        }

        public static string RibbonQMResultReplaceBigCommandText
        {
            get { return ResourceManager.GetString("RibbonQMResultReplaceBigCommandText", resourceCulture); }
        }

        public static string RibbonQMResultReplaceCommandText
        {
            get { return ResourceManager.GetString("RibbonQMResultReplaceCommandText", resourceCulture); }
        }

        public static string RibbonQMResultReplaceCommandTooltip
        {
            get { return ResourceManager.GetString("RibbonQMResultReplaceCommandTooltip", resourceCulture); }
        }

        public static string RibbonQMSpellingCommandText
        {
            get { return ResourceManager.GetString("RibbonQMSpellingCommandText", resourceCulture); }
        }

        public static string RibbonQMSurveyResultCommandText
        {
            get { return ResourceManager.GetString("RibbonQMSurveyResultCommandText", resourceCulture); }
        }

        public static string RibbonQMSurveyResultCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQMSurveyResultCommandToolTip", resourceCulture); }
        }

        public static string RibbonQuizMagicImportCommandText
        {
            get { return ResourceManager.GetString("RibbonQuizMagicImportCommandText", resourceCulture); }
        }

        public static string RibbonQuizMagicImportCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonQuizMagicImportCommandToolTip", resourceCulture); }
        }

        public static string RibbonScrubProjectCommandText
        {
            get { return ResourceManager.GetString("RibbonScrubProjectCommandText", resourceCulture); }
        }

        public static string RibbonScrubProjectCommandToolTipDescription
        {
            get { return ResourceManager.GetString("RibbonScrubProjectCommandToolTipDescription", resourceCulture); }
        }

        public static string RibbonShuffleComboItemAnswersText
        {
            get { return ResourceManager.GetString("RibbonShuffleComboItemAnswersText", resourceCulture); }
        }

        public static string RibbonShuffleComboItemNoneText
        {
            get { return ResourceManager.GetString("RibbonShuffleComboItemNoneText", resourceCulture); }
        }

        public static string RibbonSkipComboItemUserMaySkipText
        {
            get { return ResourceManager.GetString("RibbonSkipComboItemUserMaySkipText", resourceCulture); }
        }

        public static string RibbonSkipComboItemUserMustAnswerText
        {
            get { return ResourceManager.GetString("RibbonSkipComboItemUserMustAnswerText", resourceCulture); }
        }

        public static string RibbonSlideNumberInMenuToolTip
        {
            get { return ResourceManager.GetString("RibbonSlideNumberInMenuToolTip", resourceCulture); }
        }

        public static string RibbonSlideNumberInProjectToolTip
        {
            get { return ResourceManager.GetString("RibbonSlideNumberInProjectToolTip", resourceCulture); }
        }

        public static string RibbonTableBandedRowsCommand
        {
            get { return ResourceManager.GetString("RibbonTableBandedRowsCommand", resourceCulture); }
        }

        public static string RibbonTableBandedRowsCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonTableBandedRowsCommandToolTip", resourceCulture); }
        }

        public static string RibbonTableBorderColorCommand
        {
            get { return ResourceManager.GetString("RibbonTableBorderColorCommand", resourceCulture); }
        }

        public static string RibbonTableBorderColorCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonTableBorderColorCommandToolTip", resourceCulture); }
        }

        public static string RibbonTableBorderCommand
        {
            get { return ResourceManager.GetString("RibbonTableBorderCommand", resourceCulture); }
        }

        public static string RibbonTableBorderCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonTableBorderCommandToolTip", resourceCulture); }
        }

        public static string RibbonTableBorderWeightCommand
        {
            get { return ResourceManager.GetString("RibbonTableBorderWeightCommand", resourceCulture); }
        }

        public static string RibbonTableBorderWeightCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonTableBorderWeightCommandToolTip", resourceCulture); }
        }

        public static string RibbonTableFillCommand
        {
            get { return ResourceManager.GetString("RibbonTableFillCommand", resourceCulture); }
        }

        public static string RibbonTableFillCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonTableFillCommandToolTip", resourceCulture); }
        }

        public static string RibbonTableHeaderRowCommand
        {
            get { return ResourceManager.GetString("RibbonTableHeaderRowCommand", resourceCulture); }
        }

        public static string RibbonTableHeaderRowCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonTableHeaderRowCommandToolTip", resourceCulture); }
        }

        public static string RibbonTabTableToolsDesign
        {
            get { return ResourceManager.GetString("RibbonTabTableToolsDesign", resourceCulture); }
        }

        public static string RibbonTabTableToolsFormat
        {
            get { return ResourceManager.GetString("RibbonTabTableToolsFormat", resourceCulture); }
        }

        public static string RibbonTeamSlidesCommandText
        {
            get { return ResourceManager.GetString("RibbonTeamSlidesCommandText", resourceCulture); }
        }

        public static string RibbonTeamSlidesCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonTeamSlidesCommandToolTip", resourceCulture); }
        }

        public static string RibbonTeamSlidesMenuCommandText
        {
            get { return ResourceManager.GetString("RibbonTeamSlidesMenuCommandText", resourceCulture); }
        }

        public static string RibbonTranslateCourseCommandText
        {
            get { return ResourceManager.GetString("RibbonTranslateCourseCommandText", resourceCulture); }
        }

        public static string RibbonUpdateTranslatesCheckingCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonUpdateTranslatesCheckingCommandToolTip", resourceCulture); }
        }

        public static string RibbonUpdateTranslatesCommandText
        {
            get { return ResourceManager.GetString("RibbonUpdateTranslatesCommandText", resourceCulture); }
        }

        public static string RibbonUpdateTranslatesFoundCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonUpdateTranslatesFoundCommandToolTip", resourceCulture); }
        }

        public static string RibbonUpdateTranslatesNotFoundCommandToolTip
        {
            get { return ResourceManager.GetString("RibbonUpdateTranslatesNotFoundCommandToolTip", resourceCulture); }
        }

        public static string RibbonZoomShortcutPercentCharacter
        {
            get { return ResourceManager.GetString("RibbonZoomShortcutPercentCharacter", resourceCulture); }
        }

        public static string RightPanelAiTabShortName
        {
            get { return ResourceManager.GetString("RightPanelAiTabShortName", resourceCulture); }
        }

        public static string RightPanelCommentsTabName
        {
            get { return ResourceManager.GetString("RightPanelCommentsTabName", resourceCulture); }
        }

        public static string RightPanelSlideTabName
        {
            get { return ResourceManager.GetString("RightPanelSlideTabName", resourceCulture); }
        }

        public static string RoleEditor
        {
            get { return ResourceManager.GetString("RoleEditor", resourceCulture); }
        }

        public static string RoleManager
        {
            get { return ResourceManager.GetString("RoleManager", resourceCulture); }
        }

        public static string RoleOwner
        {
            get { return ResourceManager.GetString("RoleOwner", resourceCulture); }
        }

        public static string RoleUnknown
        {
            get { return ResourceManager.GetString("RoleUnknown", resourceCulture); }
        }

        public static string RoleViewer
        {
            get { return ResourceManager.GetString("RoleViewer", resourceCulture); }
        }

        public static string RowHeight
        {
            get { return ResourceManager.GetString("RowHeight", resourceCulture); }
        }

        public static string RowsAndColumns
        {
            get { return ResourceManager.GetString("RowsAndColumns", resourceCulture); }
        }

        public static string SaveNewLineFBRFile
        {
            get { return ResourceManager.GetString("SaveNewLineFBRFile", resourceCulture); }
        }

        public static string SaveRecordingConfirm
        {
            get { return ResourceManager.GetString("SaveRecordingConfirm", resourceCulture); }
        }

        public static string SaveRecordingDialogTitle
        {
            get { return ResourceManager.GetString("SaveRecordingDialogTitle", resourceCulture); }
        }

        public static string SavingChanges
        {
            get { return ResourceManager.GetString("SavingChanges", resourceCulture); }
        }

        public static string ScaleLabel
        {
            get { return ResourceManager.GetString("ScaleLabel", resourceCulture); }
        }

        public static string Scene
        {
            get { return ResourceManager.GetString("Scene", resourceCulture); }
        }

        public static System.Drawing.Bitmap SceneDropShadow
        {
            get { return (System.Drawing.Bitmap)ResourceManager.GetObject("SceneDropShadow", resourceCulture); }
        }

        public static string SceneHeaderComboItem
        {
            get { return ResourceManager.GetString("SceneHeaderComboItem", resourceCulture); }
        }

        public static string SceneNumber
        {
            get { return ResourceManager.GetString("SceneNumber", resourceCulture); }
        }

        public static string SceneNumberComboItem
        {
            get { return ResourceManager.GetString("SceneNumberComboItem", resourceCulture); }
        }

        public static string SceneNumberContextMenuTitle
        {
            get { return ResourceManager.GetString("SceneNumberContextMenuTitle", resourceCulture); }
        }

        public static string SceneProperties
        {
            get { return ResourceManager.GetString("SceneProperties", resourceCulture); }
        }

        public static string Scenes
        {
            get { return ResourceManager.GetString("Scenes", resourceCulture); }
        }

        public static string ScenesAndSlides
        {
            get { return ResourceManager.GetString("ScenesAndSlides", resourceCulture); }
        }

        public static string ScenesViewedComboItem
        {
            get { return ResourceManager.GetString("ScenesViewedComboItem", resourceCulture); }
        }

        public static string ScenesViewedContextMenuTitle
        {
            get { return ResourceManager.GetString("ScenesViewedContextMenuTitle", resourceCulture); }
        }

        public static string ScoreColon
        {
            get { return ResourceManager.GetString("ScoreColon", resourceCulture); }
        }
    }
}
