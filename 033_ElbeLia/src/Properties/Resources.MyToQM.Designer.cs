namespace ElbeLia.Properties {
    using System;
    
    
    public partial class Resources {

        public static string MyTemplatesEllipsis => ResourceManager.GetString("MyTemplatesEllipsis", resourceCulture);

        public static string Name => ResourceManager.GetString("Name", resourceCulture);

        public static string NameColon => ResourceManager.GetString("NameColon", resourceCulture);

        public static string NameQB => ResourceManager.GetString("NameQB", resourceCulture);

        public static string NeedPermissionsToMoveHere => ResourceManager.GetString("NeedPermissionsToMoveHere", resourceCulture);

        public static string New => ResourceManager.GetString("New", resourceCulture);

        public static string NewAccessibleFeedbackMasterTooltipExtended => ResourceManager.GetString("NewAccessibleFeedbackMasterTooltipExtended", resourceCulture);

        public static string NewAndGroup => ResourceManager.GetString("NewAndGroup", resourceCulture);

        public static string NewAndGroupToolTip => ResourceManager.GetString("NewAndGroupToolTip", resourceCulture);

        public static string NewAndSlide => ResourceManager.GetString("NewAndSlide", resourceCulture);

        public static System.Drawing.Bitmap NewBadge => ((System.Drawing.Bitmap)(ResourceManager.GetObject("NewBadge", resourceCulture)));

        public static string NewBadgeCalloutTooltipViewModelContent => ResourceManager.GetString("NewBadgeCalloutTooltipViewModelContent", resourceCulture);

        public static string NewBadgeCalloutTooltipViewModelTitle => ResourceManager.GetString("NewBadgeCalloutTooltipViewModelTitle", resourceCulture);

        public static string NewDialCommand => ResourceManager.GetString("NewDialCommand", resourceCulture);

        public static string NewDialToolTip => ResourceManager.GetString("NewDialToolTip", resourceCulture);

        public static string NewFolderCommandText => ResourceManager.GetString("NewFolderCommandText", resourceCulture);

        public static string NewFolderDialog => ResourceManager.GetString("NewFolderDialog", resourceCulture);

        public static string NewFolderNamePlaceholder => ResourceManager.GetString("NewFolderNamePlaceholder", resourceCulture);

        public static string NewFolderTextPrompt => ResourceManager.GetString("NewFolderTextPrompt", resourceCulture);

        public static string NewFromQuizTemplate => ResourceManager.GetString("NewFromQuizTemplate", resourceCulture);

        public static string NewGroup => ResourceManager.GetString("NewGroup", resourceCulture);

        public static System.Drawing.Bitmap NewImport => ((System.Drawing.Bitmap)(ResourceManager.GetObject("NewImport", resourceCulture)));

        public static string NewLanguageVersionOfThisCourseWillBeCreated => ResourceManager.GetString("NewLanguageVersionOfThisCourseWillBeCreated", resourceCulture);

        public static string NewQuestionBank => ResourceManager.GetString("NewQuestionBank", resourceCulture);

        public static string NewQuestionBankToolTip => ResourceManager.GetString("NewQuestionBankToolTip", resourceCulture);

        public static string NewQuestionBankTransactionName => ResourceManager.GetString("NewQuestionBankTransactionName", resourceCulture);

        public static string NewQuiz => ResourceManager.GetString("NewQuiz", resourceCulture);

        public static string NewQuizScene => ResourceManager.GetString("NewQuizScene", resourceCulture);

        public static string NewQuizSceneToolTip => ResourceManager.GetString("NewQuizSceneToolTip", resourceCulture);

        public static string NewScene => ResourceManager.GetString("NewScene", resourceCulture);

        public static string NewSceneToolTip => ResourceManager.GetString("NewSceneToolTip", resourceCulture);

        public static string NewSimulationScene => ResourceManager.GetString("NewSimulationScene", resourceCulture);

        public static string NewSlide => ResourceManager.GetString("NewSlide", resourceCulture);

        public static string NewSlideDotDotDot => ResourceManager.GetString("NewSlideDotDotDot", resourceCulture);

        public static string NewSlideFromQB => ResourceManager.GetString("NewSlideFromQB", resourceCulture);

        public static string NewSlideFromQuestionBank => ResourceManager.GetString("NewSlideFromQuestionBank", resourceCulture);

        public static string NewSlideFromQuestionBankTransactionName => ResourceManager.GetString("NewSlideFromQuestionBankTransactionName", resourceCulture);

        public static string NewSliderCommand => ResourceManager.GetString("NewSliderCommand", resourceCulture);

        public static string NewSliderToolTip => ResourceManager.GetString("NewSliderToolTip", resourceCulture);

        public static string NewSpaceScene => ResourceManager.GetString("NewSpaceScene", resourceCulture);

        public static string NewState => ResourceManager.GetString("NewState", resourceCulture);

        public static string NewStateTransactionName => ResourceManager.GetString("NewStateTransactionName", resourceCulture);

        public static string NewStory => ResourceManager.GetString("NewStory", resourceCulture);

        public static string NewStoryDescription => ResourceManager.GetString("NewStoryDescription", resourceCulture);

        public static string NewTriggerDotDotDot => ResourceManager.GetString("NewTriggerDotDotDot", resourceCulture);

        public static string NewUI => ResourceManager.GetString("NewUI", resourceCulture);

        public static string NewVersionAvailable => ResourceManager.GetString("NewVersionAvailable", resourceCulture);

        public static string NextFrame => ResourceManager.GetString("NextFrame", resourceCulture);

        public static string NextSlide => ResourceManager.GetString("NextSlide", resourceCulture);

        public static string NextSlideButton => ResourceManager.GetString("NextSlideButton", resourceCulture);

        public static string NoButton => ResourceManager.GetString("NoButton", resourceCulture);

        public static string NoDrawFBInQB => ResourceManager.GetString("NoDrawFBInQB", resourceCulture);

        public static string NoGlossariesAvailable => ResourceManager.GetString("NoGlossariesAvailable", resourceCulture);

        public static string Noline => ResourceManager.GetString("Noline", resourceCulture);

        public static string NoMouseClickToolTip => ResourceManager.GetString("NoMouseClickToolTip", resourceCulture);

        public static string None => ResourceManager.GetString("None", resourceCulture);

        public static string NoPeopleFound => ResourceManager.GetString("NoPeopleFound", resourceCulture);

        public static string NormalStateToolTip => ResourceManager.GetString("NormalStateToolTip", resourceCulture);

        public static string NoSelection => ResourceManager.GetString("NoSelection", resourceCulture);

        public static string NoShapeSelected => ResourceManager.GetString("NoShapeSelected", resourceCulture);

        public static string NoTemplatesAvailable => ResourceManager.GetString("NoTemplatesAvailable", resourceCulture);

        public static string NoTemplatesInstalled => ResourceManager.GetString("NoTemplatesInstalled", resourceCulture);

        public static string NotesColon => ResourceManager.GetString("NotesColon", resourceCulture);

        public static string NoTextEntry => ResourceManager.GetString("NoTextEntry", resourceCulture);

        public static string NotifyIconText => ResourceManager.GetString("NotifyIconText", resourceCulture);

        public static string NoTrackingOptions => ResourceManager.GetString("NoTrackingOptions", resourceCulture);

        public static string NumberInScene => ResourceManager.GetString("NumberInScene", resourceCulture);

        public static string Numeric => ResourceManager.GetString("Numeric", resourceCulture);

        public static string NumericAcceptibleAnswersLabel => ResourceManager.GetString("NumericAcceptibleAnswersLabel", resourceCulture);

        public static string NumericEntry => ResourceManager.GetString("NumericEntry", resourceCulture);

        public static string NumericEntryField => ResourceManager.GetString("NumericEntryField", resourceCulture);

        public static string NumericQuestion => ResourceManager.GetString("NumericQuestion", resourceCulture);

        public static string NumericQuestionAsteriskNotNeeded => ResourceManager.GetString("NumericQuestionAsteriskNotNeeded", resourceCulture);

        public static string NumericQuestionCannotConvertAnswerToNumericValue => ResourceManager.GetString("NumericQuestionCannotConvertAnswerToNumericValue", resourceCulture);

        public static string NumericQuestionDoNotSupportChoiceLevelFeedback => ResourceManager.GetString("NumericQuestionDoNotSupportChoiceLevelFeedback", resourceCulture);

        public static string NumericQuestionMustHaveOneAnswer => ResourceManager.GetString("NumericQuestionMustHaveOneAnswer", resourceCulture);

        public static string NumericQuestionsCanOnlyHaveOneAnswer => ResourceManager.GetString("NumericQuestionsCanOnlyHaveOneAnswer", resourceCulture);

        public static string ObjectColon => ResourceManager.GetString("ObjectColon", resourceCulture);

        public static string OneAttemptPermitted => ResourceManager.GetString("OneAttemptPermitted", resourceCulture);

        public static string OneFolder => ResourceManager.GetString("OneFolder", resourceCulture);

        public static string OneItem => ResourceManager.GetString("OneItem", resourceCulture);

        public static string OneItemSomeShown => ResourceManager.GetString("OneItemSomeShown", resourceCulture);

        public static string OneOrMoreQuestions => ResourceManager.GetString("OneOrMoreQuestions", resourceCulture);

        public static string OneOrMoreSelectedSlides => ResourceManager.GetString("OneOrMoreSelectedSlides", resourceCulture);

        public static string OpenARecentProject => ResourceManager.GetString("OpenARecentProject", resourceCulture);

        public static string OpenDialogLibraryButton => ResourceManager.GetString("OpenDialogLibraryButton", resourceCulture);

        public static string Other => ResourceManager.GetString("Other", resourceCulture);

        public static string OtherMenuGroupName => ResourceManager.GetString("OtherMenuGroupName", resourceCulture);

        public static string OutOfTranslationCreditsText => ResourceManager.GetString("OutOfTranslationCreditsText", resourceCulture);

        public static string OutOfTranslationCreditsTitle => ResourceManager.GetString("OutOfTranslationCreditsTitle", resourceCulture);

        public static string OutputSize => ResourceManager.GetString("OutputSize", resourceCulture);

        public static string OutsideAnyCorrectDropTarget => ResourceManager.GetString("OutsideAnyCorrectDropTarget", resourceCulture);

        public static string OutsideCorrectDropTarget => ResourceManager.GetString("OutsideCorrectDropTarget", resourceCulture);

        public static string Oval => ResourceManager.GetString("Oval", resourceCulture);

        public static string OvalHotSpot => ResourceManager.GetString("OvalHotSpot", resourceCulture);

        public static string OwnerLabel => ResourceManager.GetString("OwnerLabel", resourceCulture);

        public static string PackageAContentLibraryCharacterTooltip => ResourceManager.GetString("PackageAContentLibraryCharacterTooltip", resourceCulture);

        public static string PackageAContentLibraryTemplateTooltip => ResourceManager.GetString("PackageAContentLibraryTemplateTooltip", resourceCulture);

        public static string PackageContentLibraryCharacter => ResourceManager.GetString("PackageContentLibraryCharacter", resourceCulture);

        public static string PackageContentLibraryTemplate => ResourceManager.GetString("PackageContentLibraryTemplate", resourceCulture);

        public static string PackageOperationFailed => ResourceManager.GetString("PackageOperationFailed", resourceCulture);

        public static string PackagingYourNewTeamSlides => ResourceManager.GetString("PackagingYourNewTeamSlides", resourceCulture);

        public static System.Drawing.Bitmap Page16x16 => ((System.Drawing.Bitmap)(ResourceManager.GetObject("Page16x16", resourceCulture)));

        public static string PassingPoints => ResourceManager.GetString("PassingPoints", resourceCulture);

        public static string PassingPointsToolTip => ResourceManager.GetString("PassingPointsToolTip", resourceCulture);

        public static string PassingScore => ResourceManager.GetString("PassingScore", resourceCulture);

        public static string PassingScoreColon => ResourceManager.GetString("PassingScoreColon", resourceCulture);

        public static string PassingScorePercent => ResourceManager.GetString("PassingScorePercent", resourceCulture);

        public static string PassingScorePercentToolTip => ResourceManager.GetString("PassingScorePercentToolTip", resourceCulture);

        public static string PassingScoreValueTooltip => ResourceManager.GetString("PassingScoreValueTooltip", resourceCulture);

        public static string PassResult => ResourceManager.GetString("PassResult", resourceCulture);

        public static string PassResultToolTip => ResourceManager.GetString("PassResultToolTip", resourceCulture);

        public static string Paste => ResourceManager.GetString("Paste", resourceCulture);

        public static string PauseMainTimelineChangeTransactionName => ResourceManager.GetString("PauseMainTimelineChangeTransactionName", resourceCulture);

        public static string PendingUpdateOnClose => ResourceManager.GetString("PendingUpdateOnClose", resourceCulture);

        public static string PermissionsSearchPrompt => ResourceManager.GetString("PermissionsSearchPrompt", resourceCulture);

        public static string PickMany => ResourceManager.GetString("PickMany", resourceCulture);

        public static string PickManyQuestion => ResourceManager.GetString("PickManyQuestion", resourceCulture);

        public static string PickOne => ResourceManager.GetString("PickOne", resourceCulture);

        public static string PickOneQuestion => ResourceManager.GetString("PickOneQuestion", resourceCulture);

        public static string PictureFromAndFileDotDotDot => ResourceManager.GetString("PictureFromAndFileDotDotDot", resourceCulture);

        public static string PictureFromAndWebDotDotDot => ResourceManager.GetString("PictureFromAndWebDotDotDot", resourceCulture);

        public static string PictureFromFileToolTip => ResourceManager.GetString("PictureFromFileToolTip", resourceCulture);

        public static string PinBorder => ResourceManager.GetString("PinBorder", resourceCulture);

        public static string PinBorderToolTip => ResourceManager.GetString("PinBorderToolTip", resourceCulture);

        public static string PinEffects => ResourceManager.GetString("PinEffects", resourceCulture);

        public static string PinEffectsToolTip => ResourceManager.GetString("PinEffectsToolTip", resourceCulture);

        public static string PinFill => ResourceManager.GetString("PinFill", resourceCulture);

        public static string PinFillToolTip => ResourceManager.GetString("PinFillToolTip", resourceCulture);

        public static string PinStyles => ResourceManager.GetString("PinStyles", resourceCulture);

        public static string PlayerCustom => ResourceManager.GetString("PlayerCustom", resourceCulture);

        public static string PlayerDefaults => ResourceManager.GetString("PlayerDefaults", resourceCulture);

        public static string Players => ResourceManager.GetString("Players", resourceCulture);

        public static string PlayersManagerToolTip => ResourceManager.GetString("PlayersManagerToolTip", resourceCulture);

        public static string PlayerToolTip => ResourceManager.GetString("PlayerToolTip", resourceCulture);

        public static string PlayPauseRecording => ResourceManager.GetString("PlayPauseRecording", resourceCulture);

        public static string PlaySound => ResourceManager.GetString("PlaySound", resourceCulture);

        public static string PlaySoundToolTip => ResourceManager.GetString("PlaySoundToolTip", resourceCulture);

        public static string PleaseEnterNameForQuestionBank => ResourceManager.GetString("PleaseEnterNameForQuestionBank", resourceCulture);

        public static string PleaseSelectQToDrawFrom => ResourceManager.GetString("PleaseSelectQToDrawFrom", resourceCulture);

        public static string PlgCourseUpdatesNoGlossariesMessage => ResourceManager.GetString("PlgCourseUpdatesNoGlossariesMessage", resourceCulture);

        public static string PlgNoGlossariesMessage => ResourceManager.GetString("PlgNoGlossariesMessage", resourceCulture);

        public static string PointerBorder => ResourceManager.GetString("PointerBorder", resourceCulture);

        public static string PointerBorderToolTip => ResourceManager.GetString("PointerBorderToolTip", resourceCulture);

        public static string PointerEffects => ResourceManager.GetString("PointerEffects", resourceCulture);

        public static string PointerEffectsToolTip => ResourceManager.GetString("PointerEffectsToolTip", resourceCulture);

        public static string PointerFill => ResourceManager.GetString("PointerFill", resourceCulture);

        public static string PointerFillToolTip => ResourceManager.GetString("PointerFillToolTip", resourceCulture);

        public static string PointerStyle => ResourceManager.GetString("PointerStyle", resourceCulture);

        public static string PointerStyles => ResourceManager.GetString("PointerStyles", resourceCulture);

        public static string Points => ResourceManager.GetString("Points", resourceCulture);

        public static string PowerPoint => ResourceManager.GetString("PowerPoint", resourceCulture);

        public static string PowerPointErrorFileReadonly => ResourceManager.GetString("PowerPointErrorFileReadonly", resourceCulture);

        public static string PowerPointErrorGeneral => ResourceManager.GetString("PowerPointErrorGeneral", resourceCulture);

        public static string PowerPointErrorOpenInOtherProcess => ResourceManager.GetString("PowerPointErrorOpenInOtherProcess", resourceCulture);

        public static string PowerPointErrorOtherFailure => ResourceManager.GetString("PowerPointErrorOtherFailure", resourceCulture);

        public static string PowerPointErrorPasswordProtected => ResourceManager.GetString("PowerPointErrorPasswordProtected", resourceCulture);

        public static string PowerPointOpenFilter => ResourceManager.GetString("PowerPointOpenFilter", resourceCulture);

        public static string PreparingToEncodeVideo => ResourceManager.GetString("PreparingToEncodeVideo", resourceCulture);

        public static string PreparingYourNewTeamSlides => ResourceManager.GetString("PreparingYourNewTeamSlides", resourceCulture);

        public static string Presentation => ResourceManager.GetString("Presentation", resourceCulture);

        public static string PressKeyOrCombination => ResourceManager.GetString("PressKeyOrCombination", resourceCulture);

        public static string PreviewEntireProject => ResourceManager.GetString("PreviewEntireProject", resourceCulture);

        public static string PreviewInteractionTooltip => ResourceManager.GetString("PreviewInteractionTooltip", resourceCulture);

        public static string PreviewSceneToolTip => ResourceManager.GetString("PreviewSceneToolTip", resourceCulture);

        public static string PreviewSelectedScenes => ResourceManager.GetString("PreviewSelectedScenes", resourceCulture);

        public static string PreviewSelectedScenesToolTip => ResourceManager.GetString("PreviewSelectedScenesToolTip", resourceCulture);

        public static string PreviewSelectedSlides => ResourceManager.GetString("PreviewSelectedSlides", resourceCulture);

        public static string PreviewSelectedSlidesToolTip => ResourceManager.GetString("PreviewSelectedSlidesToolTip", resourceCulture);

        public static string PreviousFrame => ResourceManager.GetString("PreviousFrame", resourceCulture);

        public static string PreviousSlide => ResourceManager.GetString("PreviousSlide", resourceCulture);

        public static string Primary => ResourceManager.GetString("Primary", resourceCulture);

        public static string PrimaryScene => ResourceManager.GetString("PrimaryScene", resourceCulture);

        public static string PrimarySceneToolTip => ResourceManager.GetString("PrimarySceneToolTip", resourceCulture);

        public static string PrimarySlide => ResourceManager.GetString("PrimarySlide", resourceCulture);

        public static string PrimarySlideToolTip => ResourceManager.GetString("PrimarySlideToolTip", resourceCulture);

        public static string PrimaryToolTip => ResourceManager.GetString("PrimaryToolTip", resourceCulture);

        public static string PrintButton => ResourceManager.GetString("PrintButton", resourceCulture);

        public static string PrintButtonToolTip => ResourceManager.GetString("PrintButtonToolTip", resourceCulture);

        public static string PrintInstructions => ResourceManager.GetString("PrintInstructions", resourceCulture);

        public static string Private => ResourceManager.GetString("Private", resourceCulture);

        public static string PrivateFolderName => ResourceManager.GetString("PrivateFolderName", resourceCulture);

        public static string PrivateFolderTreeName => ResourceManager.GetString("PrivateFolderTreeName", resourceCulture);

        public static string Process => ResourceManager.GetString("Process", resourceCulture);

        public static string ProcessingDotDotDot => ResourceManager.GetString("ProcessingDotDotDot", resourceCulture);

        public static string Progress => ResourceManager.GetString("Progress", resourceCulture);

        public static string ProgressThroughCourseComboItem => ResourceManager.GetString("ProgressThroughCourseComboItem", resourceCulture);

        public static string ProgressThroughCourseContextMenuTitle => ResourceManager.GetString("ProgressThroughCourseContextMenuTitle", resourceCulture);

        public static string ProgressThroughMenuComboItem => ResourceManager.GetString("ProgressThroughMenuComboItem", resourceCulture);

        public static string ProgressThroughMenuContextMenuTitle => ResourceManager.GetString("ProgressThroughMenuContextMenuTitle", resourceCulture);

        public static string ProgressThroughMenuSectionComboItem => ResourceManager.GetString("ProgressThroughMenuSectionComboItem", resourceCulture);

        public static string ProgressThroughMenuSectionContextMenuTitle => ResourceManager.GetString("ProgressThroughMenuSectionContextMenuTitle", resourceCulture);

        public static string ProgressThroughSceneComboItem => ResourceManager.GetString("ProgressThroughSceneComboItem", resourceCulture);

        public static string ProgressThroughSceneContextMenuTitle => ResourceManager.GetString("ProgressThroughSceneContextMenuTitle", resourceCulture);

        public static string ProjectLanguagesLanguageCount => ResourceManager.GetString("ProjectLanguagesLanguageCount", resourceCulture);

        public static string ProjectLanguagesSelectLanguages => ResourceManager.GetString("ProjectLanguagesSelectLanguages", resourceCulture);

        public static string ProjectTemplateOpenFilter => ResourceManager.GetString("ProjectTemplateOpenFilter", resourceCulture);

        public static string ProjectXSizeColon => ResourceManager.GetString("ProjectXSizeColon", resourceCulture);

        public static string Properties => ResourceManager.GetString("Properties", resourceCulture);

        public static string PropertiesDotDotDot => ResourceManager.GetString("PropertiesDotDotDot", resourceCulture);

        public static string PropertiesForX => ResourceManager.GetString("PropertiesForX", resourceCulture);

        public static string Property => ResourceManager.GetString("Property", resourceCulture);

        public static string PropsForManySlides => ResourceManager.GetString("PropsForManySlides", resourceCulture);

        public static string Publish => ResourceManager.GetString("Publish", resourceCulture);

        public static string PublishContent => ResourceManager.GetString("PublishContent", resourceCulture);

        public static string PublishFailedErrorMessage => ResourceManager.GetString("PublishFailedErrorMessage", resourceCulture);

        public static string PublishingSlideXofY => ResourceManager.GetString("PublishingSlideXofY", resourceCulture);

        public static string PublishingTeamSlides => ResourceManager.GetString("PublishingTeamSlides", resourceCulture);

        public static string PublishLMSLRSTargetTitle => ResourceManager.GetString("PublishLMSLRSTargetTitle", resourceCulture);

        public static string PublishPropertiesTrackingLabel => ResourceManager.GetString("PublishPropertiesTrackingLabel", resourceCulture);

        public static string PublishReviewTargetTitle => ResourceManager.GetString("PublishReviewTargetTitle", resourceCulture);

        public static string PublishSuccessNoTitle => ResourceManager.GetString("PublishSuccessNoTitle", resourceCulture);

        public static string Publishtocmi5 => ResourceManager.GetString("Publishtocmi5", resourceCulture);

        public static string PublishTrackingBackfillMessage => ResourceManager.GetString("PublishTrackingBackfillMessage", resourceCulture);

        public static string PublishTrackingBackfillTitle => ResourceManager.GetString("PublishTrackingBackfillTitle", resourceCulture);

        public static string PublishTrackingBackfillUploadingMessage => ResourceManager.GetString("PublishTrackingBackfillUploadingMessage", resourceCulture);

        public static string PublishTrackingGeneralErrorMessage => ResourceManager.GetString("PublishTrackingGeneralErrorMessage", resourceCulture);

        public static string PublishVideoTargetTitle => ResourceManager.GetString("PublishVideoTargetTitle", resourceCulture);

        public static string QBxExists => ResourceManager.GetString("QBxExists", resourceCulture);

        public static string QM_AddFLVCommandFlashFromFileToolTip => ResourceManager.GetString("QM_AddFLVCommandFlashFromFileToolTip", resourceCulture);

        public static string QM_AddFLVCommandVideoFromFileText => ResourceManager.GetString("QM_AddFLVCommandVideoFromFileText", resourceCulture);

        public static string QM_AddFLVCommandVideoFromFileToolTip => ResourceManager.GetString("QM_AddFLVCommandVideoFromFileToolTip", resourceCulture);

        public static string QM_AddPictureCommandText => ResourceManager.GetString("QM_AddPictureCommandText", resourceCulture);

        public static string QM_AddPictureCommandToolTip => ResourceManager.GetString("QM_AddPictureCommandToolTip", resourceCulture);

        public static string QM_AddPictureCommandTransactionName => ResourceManager.GetString("QM_AddPictureCommandTransactionName", resourceCulture);
    }
}
