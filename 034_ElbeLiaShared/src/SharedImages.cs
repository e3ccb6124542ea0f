/*
 * Names a fixed set of PNG images as enum members, each tagged with a Resource attribute from
 * Zaldaren.Resources that carries the image's file name, so code can ask for a picture by a typed
 * member instead of a string. None sits first with no attribute, so it takes the value 0 and is
 * what a default or unset SharedImages holds. The member name is the key callers use, while the
 * attribute string is the file it stands for, and the two differ in several entries, so any change
 * to a picture should go by the attribute text. No member sets an explicit number, so each value
 * comes from its position in the list.
 */
using Zaldaren.Resources;

namespace ElbeLia.Shared
{
    /// <summary>
    /// Values run from 0 for None up to 268 for the last member, one per declaration in order.
    /// Inserting, deleting or reordering entries changes the number of every member after that
    /// point, which matters wherever a value is stored or compared as an integer rather than by
    /// name.
    /// </summary>
    public enum SharedImages
    {
        /// <summary>
        /// Holds 0 and has no Resource attribute, so it carries no file name at all, unlike every
        /// other member.
        /// </summary>
        None,

        /// <summary>
        /// As the first tagged member this takes the value 1; the next entry is 2, Account32 is 3,
        /// and so on in steps of one down the list.
        /// </summary>
        [Resource("AccessibilityCheckerStatusBarIcon16x16.png")]
        AccessibilityCheckerStatusBarIcon16x16,

        [Resource("AccessibilityCheckerRibbonIcon32x32.png")]
        AccessibilityCheckerRibbonIcon32x32,

        /// <summary>
        /// The member name keeps only the first dimension while the file name spells out 32x32;
        /// AccountOnline24 and AccountSignOut24 do the same with their 24x24 files.
        /// </summary>
        [Resource("Account32x32.png")]
        Account32,

        [Resource("AccountOnline24x24.png")]
        AccountOnline24,

        [Resource("AccountSignOut24x24.png")]
        AccountSignOut24,

        /// <summary>
        /// AeroCursor16 and AeroCursor32 differ only in the size number, and each size is its own
        /// entry pointing at its own file.
        /// </summary>
        [Resource("AeroCursor16.png")]
        AeroCursor16,

        [Resource("AeroCursor32.png")]
        AeroCursor32,

        [Resource("AiAddAllToMediaLibraryButton.png")]
        AiAddAllToMediaLibraryButton,

        [Resource("AiAddToMediaLibraryButton.png")]
        AiAddToMediaLibraryButton,

        /// <summary>
        /// Worked value: this member is the tenth after None and holds 10. Adding one member
        /// anywhere above it would give 10 to an earlier entry and move this one to 11.
        /// </summary>
        [Resource("AiAddQuestion16x16.png")]
        AiAddQuestion16x16,

        [Resource("AiAddQuestion32x32.png")]
        AiAddQuestion32x32,

        [Resource("AiAddedToMediaLibraryButton.png")]
        AiAddedToMediaLibraryButton,

        [Resource("AiAllAddedToMediaLibraryButton.png")]
        AiAllAddedToMediaLibraryButton,

        [Resource("AiAudience16x16.png")]
        AiAudience16x16,

        /// <summary>
        /// AiAudio32x32 points to AiAudio32x32.png, while the later AiAudio member points to the
        /// separate file AiAudio.png, so the two names are not interchangeable.
        /// </summary>
        [Resource("AiAudio32x32.png")]
        AiAudio32x32,

        [Resource("AiAudioEmpty.png")]
        AiAudioEmpty,

        [Resource("AiAudioPause.png")]
        AiAudioPause,

        [Resource("AiAudioPlay.png")]
        AiAudioPlay,

        [Resource("AiAudioPlayBullet.png")]
        AiAudioPlayBullet,

        [Resource("AiAudioSelectedBullet.png")]
        AiAudioSelectedBullet,

        [Resource("AiAudioSoundEffects16x16.png")]
        AiAudioSoundEffects16x16,

        /// <summary>
        /// The SFX and TTS timeline icons each come as a plain and a Cc variant, four members with
        /// four different files, and each pair follows the matching 16x16 sound-effects or
        /// text-to-speech icon.
        /// </summary>
        [Resource("AiAudioSFXTimeline16x16.png")]
        AiAudioSFXTimeline16x16,

        [Resource("AiAudioSFXCcTimeline16x16.png")]
        AiAudioSFXCcTimeline16x16,

        [Resource("AiAudioSoundEffects32x32.png")]
        AiAudioSoundEffects32x32,

        [Resource("AiAudioTextToSpeech16x16.png")]
        AiAudioTextToSpeech16x16,

        [Resource("AiAudioTTSTimeline16x16.png")]
        AiAudioTTSTimeline16x16,

        [Resource("AiAudioTTSCcTimeline16x16.png")]
        AiAudioTTSCcTimeline16x16,

        [Resource("AiAudioTextToSpeech32x32.png")]
        AiAudioTextToSpeech32x32,

        [Resource("AiAudioVoices16x16.png")]
        AiAudioVoices16x16,

        [Resource("AiBold16x16.png")]
        AiBold16x16,

        [Resource("AiBullets16x16.png")]
        AiBullets16x16,

        [Resource("AiCancel16x16.png")]
        AiCancel16x16,

        [Resource("AiCopy16x16.png")]
        AiCopy16x16,

        [Resource("AiCheck16x16.png")]
        AiCheck16x16,

        [Resource("AiDocumentCheck16x16.png")]
        AiDocumentCheck16x16,

        [Resource("AiFeedback16x16.png")]
        AiFeedback16x16,

        /// <summary>
        /// The size part of a name is not limited to 16 and 32: this one is 98x98, and the
        /// AiSparklesColor entries below come in 20x20, 40x40 and 96x96.
        /// </summary>
        [Resource("AiHighDemand98x98.png")]
        AiHighDemand98x98,

        /// <summary>
        /// AiInfoIcon and the later InfoIcon14x14 point to different files.
        /// </summary>
        [Resource("AiInfoIcon.png")]
        AiInfoIcon,

        [Resource("AiInsert16x16.png")]
        AiInsert16x16,

        [Resource("AiMinus16x16.png")]
        AiMinus16x16,

        [Resource("AiModifyQuestion32x32.png")]
        AiModifyQuestion32x32,

        [Resource("AiNext16x16.png")]
        AiNext16x16,

        [Resource("AiPicture16x16.png")]
        AiPicture16x16,

        [Resource("AiPlus16x16.png")]
        AiPlus16x16,

        [Resource("AiPrev16x16.png")]
        AiPrev16x16,

        [Resource("AiQuiz16x16.png")]
        AiQuiz16x16,

        [Resource("AiQuiz32x32.png")]
        AiQuiz32x32,

        [Resource("AiSimplify16x16.png")]
        AiSimplify16x16,

        [Resource("AiSmile16x16.png")]
        AiSmile16x16,

        /// <summary>
        /// These four stage icons split TTS and SFX layers, each with and without Cc. The four
        /// disabled entries at the end of the list follow the same split but use lower-case file
        /// names with underscores.
        /// </summary>
        [Resource("AiSoundLayerTtsStageIcon32x32.png")]
        AiSoundLayerTtsStageIcon32x32,

        [Resource("AiSoundLayerTtsWithCcStageIcon32x32.png")]
        AiSoundLayerTtsWithCcStageIcon32x32,

        [Resource("AiSoundLayerSfxStageIcon32x32.png")]
        AiSoundLayerSfxStageIcon32x32,

        [Resource("AiSoundLayerSfxWithCcStageIcon32x32.png")]
        AiSoundLayerSfxWithCcStageIcon32x32,

        [Resource("AiSparkles16x16.png")]
        AiSparkles16x16,

        [Resource("AiSparklesColor20x20.png")]
        AiSparklesColor20x20,

        [Resource("AiSparklesColor40x40.png")]
        AiSparklesColor40x40,

        [Resource("AiSparklesColor96x96.png")]
        AiSparklesColor96x96,

        [Resource("AiSubmit16x16.png")]
        AiSubmit16x16,

        /// <summary>
        /// AiSubmitDisabled16x16 has its own file, separate from the AiSubmit16x16 image above it.
        /// </summary>
        [Resource("AiSubmitDisabled16x16.png")]
        AiSubmitDisabled16x16,

        [Resource("AiSummary16x16.png")]
        AiSummary16x16,

        [Resource("AiSummary32x32.png")]
        AiSummary32x32,

        [Resource("AiTextEdit32x32.png")]
        AiTextEdit32x32,

        [Resource("AiWand16x16.png")]
        AiWand16x16,

        [Resource("AiWrite16x16.png")]
        AiWrite16x16,

        [Resource("ApplyToAll16.png")]
        ApplyToAll16,

        [Resource("BasicLayouts16x16.png")]
        BasicLayouts16x16,

        [Resource("BasicLayouts32x32.png")]
        BasicLayouts32x32,

        [Resource("Buttons32x32.png")]
        Buttons32x32,

        [Resource("ContentLibrary32x32.png")]
        ContentLibrary32x32,

        [Resource("ContentLibrary16x16.png")]
        ContentLibrary16x16,

        [Resource("ConvertToDial16x16.png")]
        ConvertToDial16x16,

        [Resource("ConvertToFreeform.png")]
        ConvertToFreeform,

        [Resource("Delete.png")]
        Delete,

        [Resource("Dial32x32.png")]
        Dial32x32,

        [Resource("DontResize.png")]
        DontResize,

        [Resource("FeedbackMasterView.png")]
        FeedbackMasterView,

        [Resource("FeedbackMasterGallery.png")]
        FeedbackMasterGallery,

        [Resource("FormView.png")]
        FormView,

        [Resource("FreeformQuestion16x16.png")]
        FreeformQuestion16x16,

        [Resource("GradedQuestion16x16.png")]
        GradedQuestion16x16,

        [Resource("HideSlide.png")]
        HideSlide,

        [Resource("Hotspot32x32.png")]
        Hotspot32x32,

        /// <summary>
        /// The member name and the file name differ here: ImageBasedRecording maps to IBR.png, and
        /// VideoBasedRecording further down maps to vbr.png. A text search for either member name
        /// will not find its file.
        /// </summary>
        [Resource("IBR.png")]
        ImageBasedRecording,

        [Resource("ImportSlides16x16.png")]
        ImportSlides16x16,

        [Resource("ImportSlides32x32.png")]
        ImportSlides32x32,

        [Resource("InfoIcon14x14.png")]
        InfoIcon14x14,

        [Resource("InsertInput32x32.png")]
        InsertInput32x32,

        [Resource("InsertScreenshot16x16.png")]
        InsertScreenshot16x16,

        /// <summary>
        /// ZoomPan maps to insert_zoom.png, so the file shares no word with the member name and is
        /// written in lower case with an underscore.
        /// </summary>
        [Resource("insert_zoom.png")]
        ZoomPan,

        /// <summary>
        /// Each arrow has three files, a plain one, a down one and a hover one, held as LeftArrow,
        /// LeftArrowDown and LeftArrowHover. The right arrow has the same trio, and all six file
        /// names are lower case.
        /// </summary>
        [Resource("left.png")]
        LeftArrow,

        [Resource("leftdown.png")]
        LeftArrowDown,

        [Resource("lefthover.png")]
        LeftArrowHover,

        [Resource("MouseDoubleClick.png")]
        MouseDoubleClick,

        [Resource("MouseSingleClick.png")]
        MouseSingleClick,

        [Resource("MoveCross.png")]
        MoveCross,

        /// <summary>
        /// MyCaptures drops the 32x32 that its file name carries.
        /// </summary>
        [Resource("MyCaptures32x32.png")]
        MyCaptures,

        [Resource("MyTemplates16x16.png")]
        MyTemplates16x16,

        [Resource("MyTemplates32x32.png")]
        MyTemplates32x32,

        [Resource("NewGradedQuestion32x32.png")]
        NewGradedQuestion32x32,

        [Resource("PreviewScene.png")]
        PreviewScene,

        [Resource("Print32x32.png")]
        Print32x32,

        [Resource("QuestionBanks16x16.png")]
        QuestionBanks16x16,

        [Resource("QuestionBanks32x32.png")]
        QuestionBanks32x32,

        [Resource("Questions32x32.png")]
        Questions32x32,

        [Resource("Record16x16.png")]
        Record16,

        [Resource("Record24x24.png")]
        Record24,

        /// <summary>
        /// Record names the 32x32 file while Record16 and Record24 name the smaller ones, so here
        /// the bare name stands for the largest size.
        /// </summary>
        [Resource("Record32x32.png")]
        Record,

        [Resource("Reference16x16.png")]
        Reference16x16,

        [Resource("Reference28x28.png")]
        Reference28x28,

        [Resource("ResizeQuiz.png")]
        ResizeQuiz,

        [Resource("ResizeStory.png")]
        ResizeStory,

        [Resource("WarningFlat.png")]
        WarningFlat,

        [Resource("Results16x16.png")]
        Results16x16,

        [Resource("Results32x32.png")]
        Results32x32,

        [Resource("Retry32x32.png")]
        Retry32x32,

        [Resource("Review32x32.png")]
        Review32x32,

        [Resource("RibbonToc.png")]
        RibbonToc,

        [Resource("right.png")]
        RightArrow,

        [Resource("rightdown.png")]
        RightArrowDown,

        [Resource("righthover.png")]
        RightArrowHover,

        [Resource("RightPanelAiTab32x32.png")]
        RightPanelAiTab32x32,

        [Resource("RightPanelCommentsTab32x32.png")]
        RightPanelCommentsTab32x32,

        [Resource("RightPanelSlidesTab32x32.png")]
        RightPanelSlidesTab32x32,

        /// <summary>
        /// StoryBoardQuestionMark maps to SbQuestionMark.png, and StoryBoardArrow below maps to
        /// StoryboardArrow.png with a lower-case b, so member and file spellings do not line up.
        /// </summary>
        [Resource("SbQuestionMark.png")]
        StoryBoardQuestionMark,

        [Resource("ScreenClipping.png")]
        ScreenClipping,

        [Resource("ScreenRecorder16x16.png")]
        ScreenRecorder16,

        [Resource("ScreenRecorder32x32.png")]
        ScreenRecorder32,

        [Resource("Screenshot.png")]
        Screenshot,

        [Resource("sizeHandleRound.png")]
        SizeHandleRound,

        [Resource("SlideNumber32x32.png")]
        SlideNumber32x32,

        [Resource("Slider32x32.png")]
        Slider32x32,

        [Resource("SlideView.png")]
        SlideView,

        [Resource("StartingPoint.png")]
        StartingPoint,

        [Resource("Storyboard32x32.png")]
        Storyboard32x32,

        [Resource("StoryboardArrow.png")]
        StoryBoardArrow,

        [Resource("StoryProperties.png")]
        StoryProperties,

        [Resource("SurveyQuestion16x16.png")]
        SurveyQuestion16x16,

        [Resource("TableCellSelect16x6.png")]
        TableCellSelect16x6,

        [Resource("TableColumnSelect16x6.png")]
        TableColumnSelect16x6,

        [Resource("TableDelete32x32.png")]
        TableDelete32x32,

        [Resource("TableDeleteColumn16x16.png")]
        TableDeleteColumn16x16,

        [Resource("TableDeleteRow16x16.png")]
        TableDeleteRow16x16,

        [Resource("TableDistributeColumns16x16.png")]
        TableDistributeColumns16x16,

        [Resource("TableDistributeRows16x16.png")]
        TableDistributeRows16x16,

        [Resource("TableInsert32x32.png")]
        TableInsert32x32,

        [Resource("TableInsertAbove32x32.png")]
        TableInsertAbove32x32,

        [Resource("TableInsertBelow32x32.png")]
        TableInsertBelow32x32,

        [Resource("TableInsertLeft32x32.png")]
        TableInsertLeft32x32,

        [Resource("TableInsertRight32x32.png")]
        TableInsertRight32x32,

        [Resource("TableMergeCells32x32.png")]
        TableMergeCells32x32,

        [Resource("TableRowSelect16x16.png")]
        TableRowSelect16x16,

        [Resource("TableSelectAll16x16.png")]
        TableSelectAll16x16,

        [Resource("TableSplitCells32x32.png")]
        TableSplitCells32x32,

        [Resource("TableTimeline16x16.png")]
        TableTimeline16x16,

        [Resource("TimedQuiz32x32.png")]
        TimedQuiz32x32,

        [Resource("vbr.png")]
        VideoBasedRecording,

        [Resource("NewPassingScore32x32.png")]
        NewPassingScore32x32,

        [Resource("NewUserScore32x32.png")]
        NewUserScore32x32,

        [Resource("PassingPoints32x32.png")]
        PassingPoints32x32,

        [Resource("UserPoints32x32.png")]
        UserPoints32x32,

        [Resource("StorylineLabsIconDark16x16.png")]
        StorylineLabsIconDark16x16,

        [Resource("EarlyAccess.png")]
        EarlyAccess,

        [Resource("Lab.png")]
        Lab,

        /// <summary>
        /// From here through iUserPointsSmall16 each member copies its file name without the
        /// extension, and the entries run in ordinal order of those file names. Upper case sorts
        /// ahead of lower case in that order, which is why CONTENT_16x16 comes before Clapperboard
        /// and the i-prefixed entries come last.
        /// </summary>
        [Resource("Accessibility.png")]
        Accessibility,

        [Resource("AccessibilityCheckerRibbonTabItemIcon.png")]
        AccessibilityCheckerRibbonTabItemIcon,

        /// <summary>
        /// Account, the earlier Account32 and the later My_Account are three members with three
        /// different files.
        /// </summary>
        [Resource("Account.png")]
        Account,

        [Resource("AddUserVariable_16.png")]
        AddUserVariable_16,

        [Resource("AddVariable_16.png")]
        AddVariable_16,

        [Resource("AiAudio.png")]
        AiAudio,

        [Resource("AiGenerateQuestion.png")]
        AiGenerateQuestion,

        [Resource("AiGenerateQuiz.png")]
        AiGenerateQuiz,

        [Resource("AiGenerateSummary.png")]
        AiGenerateSummary,

        [Resource("AiGenerateSummaryStoryboard.png")]
        AiGenerateSummaryStoryboard,

        [Resource("AiModifyQuestion.png")]
        AiModifyQuestion,

        [Resource("AiQuestion.png")]
        AiQuestion,

        [Resource("AiSfx_16x16.png")]
        AiSfx_16x16,

        [Resource("AiSoundEffects.png")]
        AiSoundEffects,

        [Resource("AiSpeech128.png")]
        AiSpeech128,

        [Resource("AiTextToSpeech.png")]
        AiTextToSpeech,

        [Resource("AiTts_16x16.png")]
        AiTts_16x16,

        [Resource("AiVoices_16x16.png")]
        AiVoices_16x16,

        [Resource("AnimationMouseDouble.png")]
        AnimationMouseDouble,

        [Resource("AnimationMouseNone.png")]
        AnimationMouseNone,

        [Resource("AnimationMouseSingle.png")]
        AnimationMouseSingle,

        /// <summary>
        /// The Base entries sort as text rather than by number, so Base6 lands after Base144
        /// instead of first.
        /// </summary>
        [Resource("Base130.png")]
        Base130,

        [Resource("Base144.png")]
        Base144,

        [Resource("Base6.png")]
        Base6,

        [Resource("Base68.png")]
        Base68,

        [Resource("Base72.png")]
        Base72,

        [Resource("Base74.png")]
        Base74,

        [Resource("Base76.png")]
        Base76,

        [Resource("Base82.png")]
        Base82,

        [Resource("Base87.png")]
        Base87,

        [Resource("BasicLayouts.png")]
        BasicLayouts,

        [Resource("BasicLayouts_Menu.png")]
        BasicLayouts_Menu,

        [Resource("CONTENT_16x16.png")]
        CONTENT_16x16,

        /// <summary>
        /// CONTENT_16x16 and CONTENT_16x9 are separate files whose names differ only in the last
        /// digits.
        /// </summary>
        [Resource("CONTENT_16x9.png")]
        CONTENT_16x9,

        [Resource("Clapperboard.png")]
        Clapperboard,

        [Resource("CursorArrow24x24.png")]
        CursorArrow24x24,

        [Resource("DeleteColumns.png")]
        DeleteColumns,

        [Resource("DeleteRows.png")]
        DeleteRows,

        [Resource("DeleteTable.png")]
        DeleteTable,

        [Resource("DistributeColumns.png")]
        DistributeColumns,

        [Resource("DistributeRows.png")]
        DistributeRows,

        [Resource("EditPictureWithAi.png")]
        EditPictureWithAi,

        [Resource("FeedbackMaster16.png")]
        FeedbackMaster16,

        [Resource("GRADED_CONTENT_16x16.png")]
        GRADED_CONTENT_16x16,

        [Resource("INTERACTION_GRADED_16x16.png")]
        INTERACTION_GRADED_16x16,

        [Resource("Icon_DialTools_Convert.png")]
        Icon_DialTools_Convert,

        [Resource("ImportFile.png")]
        ImportFile,

        [Resource("ImportFile_Menu.png")]
        ImportFile_Menu,

        [Resource("InsertRowBelow.png")]
        InsertRowBelow,

        [Resource("InsertSlideNumber16x16.png")]
        InsertSlideNumber16x16,

        [Resource("InsertTableColumnLeft.png")]
        InsertTableColumnLeft,

        [Resource("InsertTableRowAbove.png")]
        InsertTableRowAbove,

        [Resource("InsertZoomRegion.png")]
        InsertZoomRegion,

        [Resource("ManageClonedVoices128.png")]
        ManageClonedVoices128,

        [Resource("MicrophoneWithSparkles.png")]
        MicrophoneWithSparkles,

        [Resource("MouseEntryAnimation.png")]
        MouseEntryAnimation,

        [Resource("My_Account.png")]
        My_Account,

        [Resource("NewFreeformQuestionSlidesFromLocalFiles.png")]
        NewFreeformQuestionSlidesFromLocalFiles,

        [Resource("NewFreeformQuestionSlidesFromLocalFilesMenu.png")]
        NewFreeformQuestionSlidesFromLocalFilesMenu,

        [Resource("NewQuiz.png")]
        NewQuiz,

        [Resource("NewScreenRecording16Color.png")]
        NewScreenRecording16Color,

        [Resource("NewSurveyQuestion16x16.png")]
        NewSurveyQuestion16x16,

        [Resource("OpenFileColor32x32.png")]
        OpenFileColor32x32,

        [Resource("OpenFileColorBeyond16x16.png")]
        OpenFileColorBeyond16x16,

        [Resource("PassingScorePercent16Color.png")]
        PassingScorePercent16Color,

        [Resource("PassingScorePoints16Color.png")]
        PassingScorePoints16Color,

        [Resource("Play.png")]
        Play,

        [Resource("Print32Color_0.png")]
        Print32Color_0,

        [Resource("Question24x24.png")]
        Question24x24,

        /// <summary>
        /// The Png in this member's name is part of the file name as well, giving a file that ends
        /// in Png.png.
        /// </summary>
        [Resource("QuestionBanksQuizTabIcon16Png.png")]
        QuestionBanksQuizTabIcon16Png,

        [Resource("QuestionBanksTabIcon16Png.png")]
        QuestionBanksTabIcon16Png,

        [Resource("QuestionListView32Color_3.png")]
        QuestionListView32Color_3,

        [Resource("RESULTS_16x16.png")]
        RESULTS_16x16,

        [Resource("RESULTS_CONTENT_16x16.png")]
        RESULTS_CONTENT_16x16,

        [Resource("Recording.png")]
        Recording,

        [Resource("Redo16Color_0.png")]
        Redo16Color_0,

        [Resource("RemoveWatermark.png")]
        RemoveWatermark,

        [Resource("ReplaceAiSfx.png")]
        ReplaceAiSfx,

        [Resource("RibbonRewriteWithAI16x16.png")]
        RibbonRewriteWithAI16x16,

        [Resource("RightTableCell.png")]
        RightTableCell,

        [Resource("SignOut.png")]
        SignOut,

        [Resource("SparkleProfile.png")]
        SparkleProfile,

        [Resource("SpeakerWithSparkles.png")]
        SpeakerWithSparkles,

        [Resource("SplitTableCell.png")]
        SplitTableCell,

        [Resource("StartScene.png")]
        StartScene,

        [Resource("StoryboardInsertObject16Color.png")]
        StoryboardInsertObject16Color,

        [Resource("StorylineLabs.png")]
        StorylineLabs,

        [Resource("TableMergeCells.png")]
        TableMergeCells,

        [Resource("TriggerReference16Png.png")]
        TriggerReference16Png,

        [Resource("UpdateAiTts.png")]
        UpdateAiTts,

        [Resource("UserScorePercent16Color.png")]
        UserScorePercent16Color,

        [Resource("iTimer16.png")]
        iTimer16,

        [Resource("iUserPointsSmall16.png")]
        iUserPointsSmall16,

        // The pictures the main window, the story view and the stage ask for.
        [Resource("AillustrateChart.png")]
        AillustrateChart,

        /// <summary>
        /// The entries from here to the end are not sorted and mix naming styles, so the file for
        /// each one has to be read from its own attribute.
        /// </summary>
        [Resource("Comments16.png")]
        Comments16,

        [Resource("ExpandState16.png")]
        ExpandState16,

        [Resource("Insertarrow.png")]
        Insertarrow,

        [Resource("PrimaryIcon.png")]
        PrimaryIcon,

        [Resource("Skill.png")]
        Skill,

        /// <summary>
        /// The leading underscore is in both the member and the file name. A C# identifier cannot
        /// begin with a digit, so the member could not drop it.
        /// </summary>
        [Resource("_8pxsquare_handle.png")]
        _8pxsquare_handle,

        [Resource("Icon16CoreAi.png")]
        Icon16CoreAi,

        /// <summary>
        /// The four disabled entries use lower-case names with underscores that match their files.
        /// They split into sound effects and TTS, each with and without closed captions.
        /// </summary>
        [Resource("ai_sound_effects_disabled.png")]
        ai_sound_effects_disabled,

        [Resource("ai_sound_effects_closed_captions_disabled.png")]
        ai_sound_effects_closed_captions_disabled,

        [Resource("ai_tts_disabled.png")]
        ai_tts_disabled,

        /// <summary>
        /// As the last member this has no trailing comma and holds 268. A member added after it
        /// needs a comma here and will take 269.
        /// </summary>
        [Resource("ai_tts_closed_captions_disabled.png")]
        ai_tts_closed_captions_disabled
    }
}
