/*
 * Catalogue of insertable slide layouts; each InsertSlideLayoutData attribute names a subgroup, a
 * thumbnail resource name and a command name string. No values are assigned, so members number
 * from 0 in declaration order: TrueFalse is 0, HotSpot 10, HowMany 19 and ResultSlideSurveyLegacy
 * 39, and inserting anywhere but the end shifts every later value. No layout here refers to
 * BasicContentLayouts, QuestionBankQuestions, SlideTemplates or the captured video, view, try and
 * test subgroups.
 */
namespace ElbeLia;

public enum InsertSlideLayout
{
    /// <summary>
    /// TrueFalse through HotSpot, values 0 to 10, all sit in the graded questions subgroup with
    /// thumbnails under Quiz.InteractionThumbs.Graded.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions, "Quiz.InteractionThumbs.Graded.TrueFalse.png",
        "InsertTrueFalseInteraction")]
    TrueFalse,

    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions, "Quiz.InteractionThumbs.Graded.MultipleChoice.png",
        "InsertMultipleChoiceInteraction")]
    MultiChoice,

    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions, "Quiz.InteractionThumbs.Graded.MultipleResponse.png",
        "InsertMultipleResponseInteraction")]
    MultiResponse,

    /// <summary>
    /// The command string is not derived from the member name: FillInTheBlank issues
    /// InsertTextEntryInteraction.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions,
        "Quiz.InteractionThumbs.Graded.FillInTheBlank.png", "InsertTextEntryInteraction")]
    FillInTheBlank,

    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions, "Quiz.InteractionThumbs.Graded.WordBank.png",
        "InsertWordBankInteraction")]
    WordBank,

    /// <summary>
    /// Matching and sequence layouts each come as a drag-and-drop and a drop-down member with
    /// separate commands.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions,
        "Quiz.InteractionThumbs.Graded.MatchingDragAndDrop.png", "InsertMatchingDragDropInteraction")]
    MatchingDragDrop,

    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions,
        "Quiz.InteractionThumbs.Graded.MatchingDropDown.png", "InsertMatchingDropDownInteraction")]
    MatchingDropDown,

    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions,
        "Quiz.InteractionThumbs.Graded.SequenceDragAndDrop.png", "InsertSequenceDragDropInteraction")]
    SequenceDragDrop,

    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions,
        "Quiz.InteractionThumbs.Graded.SequenceDropDown.png", "InsertSequenceDropDownInteraction")]
    SequenceDropDown,

    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions, "Quiz.InteractionThumbs.Graded.Numeric.png",
        "InsertNumericInteraction")]
    Numeric,

    [InsertSlideLayoutData(InsertSlideSubGroups.GradedQuestions, "Quiz.InteractionThumbs.Graded.HotSpot.png",
        "InsertHotspotInteraction")]
    HotSpot,

    //SurveyType ////////////////////////
    [InsertSlideLayoutData(InsertSlideSubGroups.SurveyQuestions, "Quiz.InteractionThumbs.Survey.Likert.png",
        "InsertLikertInteraction")]
    LikertScale,

    /// <summary>
    /// LikertScale through HowMany, values 11 to 19, form the survey subgroup with thumbnails under
    /// Quiz.InteractionThumbs.Survey.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.SurveyQuestions, "Quiz.InteractionThumbs.Survey.PickOne.png",
        "InsertPickOneInteraction")]
    PickOne,

    [InsertSlideLayoutData(InsertSlideSubGroups.SurveyQuestions, "Quiz.InteractionThumbs.Survey.PickMany.png",
        "InsertPickManyInteraction")]
    PickMany,

    [InsertSlideLayoutData(InsertSlideSubGroups.SurveyQuestions, "Quiz.InteractionThumbs.Survey.WhichWord.png",
        "InsertWhichWordInteraction")]
    WhichWord,

    [InsertSlideLayoutData(InsertSlideSubGroups.SurveyQuestions, "Quiz.InteractionThumbs.Survey.ShortAnswer.png",
        "InsertShortAnswerInteraction")]
    ShortAnswer,

    [InsertSlideLayoutData(InsertSlideSubGroups.SurveyQuestions, "Quiz.InteractionThumbs.Survey.Essay.png",
        "InsertEssayInteraction")]
    Essay,

    /// <summary>
    /// Ranking mirrors the graded sequence pair: one drag-and-drop member and one drop-down member.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.SurveyQuestions,
        "Quiz.InteractionThumbs.Survey.RankingDragAndDrop.png", "InsertRankingDragDropInteraction")]
    RankingDragDrop,

    [InsertSlideLayoutData(InsertSlideSubGroups.SurveyQuestions,
        "Quiz.InteractionThumbs.Survey.RankingDropDown.png", "InsertRankingDropDownInteraction")]
    RankingDropDown,

    [InsertSlideLayoutData(InsertSlideSubGroups.SurveyQuestions, "Quiz.InteractionThumbs.Survey.HowMany.png",
        "InsertHowManyInteraction")]
    HowMany,

    //QuestionType Free Form  ////////////////////////
    [InsertSlideLayoutData(InsertSlideSubGroups.FreeformQuestions, "Quiz.InteractionThumbs.FreeForm.DragDrop.png",
        "InsertFreeFormDragDropInteractionSlide")]
    FreeFormDragDrop,

    /// <summary>
    /// FreeFormDragDrop through FreeFormShortcutKeys, values 20 to 25, belong to the freeform
    /// subgroup, and their commands end in InteractionSlide rather than Interaction.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.FreeformQuestions, "Quiz.InteractionThumbs.FreeForm.PicOne.png",
        "InsertFreeFormPickOneInteractionSlide")]
    FreeFormPickOne,

    [InsertSlideLayoutData(InsertSlideSubGroups.FreeformQuestions, "Quiz.InteractionThumbs.FreeForm.PickMany.png",
        "InsertFreeFormPickManyInteractionSlide")]
    FreeFormPickMany,

    [InsertSlideLayoutData(InsertSlideSubGroups.FreeformQuestions, "Quiz.InteractionThumbs.FreeForm.FFTextEntry.png",
        "InsertFreeFormTextEntryInteractionSlide")]
    FreeFormTextEntry,

    /// <summary>
    /// FreeFormHotspot uses the FFHotSpot thumbnail, separate from the graded HotSpot image.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.FreeformQuestions, "Quiz.InteractionThumbs.FreeForm.FFHotSpot.png",
        "InsertFreeFormHotspotInteractionSlide")]
    FreeFormHotspot,

    [InsertSlideLayoutData(InsertSlideSubGroups.FreeformQuestions, "Quiz.InteractionThumbs.FreeForm.ShortCutKeys.png",
        "InsertFreeFormShortcutKeysInteractionSlide")]
    FreeFormShortcutKeys,

    /// <summary>
    /// Capture and import entries pass an empty string as thumbnail and a command name without the
    /// Insert prefix.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.CaptureNewSlidesSubGroup, "", "StartRecording")]
    CaptureNewSlides,

    /// <summary>
    /// The four import layouts, values 27 to 30, share the import subgroup and differ only in
    /// member and command name.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.ImportSlidesSubGroup, "", "ImportPowerPoint")]
    ImportSlidesFromPPT,

    [InsertSlideLayoutData(InsertSlideSubGroups.ImportSlidesSubGroup, "", "ImportQuizMaker")]
    ImportSlidesFromQM,

    [InsertSlideLayoutData(InsertSlideSubGroups.ImportSlidesSubGroup, "", "FromStory")]
    ImportSlidesFromProject,

    [InsertSlideLayoutData(InsertSlideSubGroups.ImportSlidesSubGroup, "", "ImportEngage")]
    ImportSlideFromEngage,

    /// <summary>
    /// Result layouts span three subgroups: ResultSlideGraded to ResultSlideBlank (31 to 33), the
    /// refreshed set (34 to 37) and the legacy set (38 and 39).
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.ResultSlidesSubGroup, "Quiz.InteractionThumbs.Result.GradedResult.png",
        "InsertResultSlideLegacy")]
    ResultSlideGraded,

    [InsertSlideLayoutData(InsertSlideSubGroups.ResultSlidesSubGroup,
        "Quiz.InteractionThumbs.Result.SurveyResult.png", "InsertSurveyResultSlideLegacy")]
    ResultSlideSurvey,

    /// <summary>
    /// ResultSlideBlank and ResultSlideRefreshedBlank issue the same InsertBlankResultSlide command
    /// but show different thumbnails.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.ResultSlidesSubGroup,
        "Quiz.InteractionThumbs.Result.BlankResult.png", "InsertBlankResultSlide")]
    ResultSlideBlank,

    /// <summary>
    /// Refreshed result layouts use NewGraded, NewSurvey and NewBlank thumbnails and commands
    /// without the Legacy suffix.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.ResultSlidesRefreshedSubGroup,
        "Quiz.InteractionThumbs.Result.NewGradedResult.png", "InsertResultSlide")]
    ResultSlideRefreshedGraded,

    [InsertSlideLayoutData(InsertSlideSubGroups.ResultSlidesRefreshedSubGroup,
        "Quiz.InteractionThumbs.Result.NewSurveyResult.png", "InsertSurveyResultSlide")]
    ResultSlideRefreshedSurvey,

    [InsertSlideLayoutData(InsertSlideSubGroups.ResultSlidesRefreshedSubGroup,
        "Quiz.InteractionThumbs.Result.NewBlankResult.png", "InsertBlankResultSlide")]
    ResultSlideRefreshedBlank,

    /// <summary>
    /// ResultSlideRefreshedCombined has no counterpart in the other two result subgroups.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.ResultSlidesRefreshedSubGroup,
        "Quiz.InteractionThumbs.Result.CombinedResult.png", "InsertCombinedResultSlide")]
    ResultSlideRefreshedCombined,

    /// <summary>
    /// The legacy pair repeats the thumbnails and commands of ResultSlideGraded and
    /// ResultSlideSurvey, so two members lead to each of those commands.
    /// </summary>
    [InsertSlideLayoutData(InsertSlideSubGroups.ResultSlidesLegacySubGroup,
        "Quiz.InteractionThumbs.Result.GradedResult.png", "InsertResultSlideLegacy")]
    ResultSlideGradedLegacy,

    [InsertSlideLayoutData(InsertSlideSubGroups.ResultSlidesLegacySubGroup,
        "Quiz.InteractionThumbs.Result.SurveyResult.png", "InsertSurveyResultSlideLegacy")]
    ResultSlideSurveyLegacy
}
