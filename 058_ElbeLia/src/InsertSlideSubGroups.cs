/*
 * Subgroups of the insert-slide catalogue, each tied by InsertSlideSubGroupData to a parent
 * InsertSlideGroups value with an empty string as second argument. Values follow declaration
 * order, so None is 0 and carries no attribute. InsertSlideLayout names these members, so renaming
 * one means updating the layouts that point to it.
 */
namespace ElbeLia;

public enum InsertSlideSubGroups
{
    None,

    // CONTENT SUBGROUPS
    [InsertSlideSubGroupData(InsertSlideGroups.ContentSlides, "")]
    BasicContentLayouts,

    // INTERACTIVE SUBGROUPS
    [InsertSlideSubGroupData(InsertSlideGroups.QuizQuestions, "")]
    GradedQuestions,

    /// <summary>
    /// SurveyQuestions, FreeformQuestions and QuestionBankQuestions reuse the names of their parent
    /// groups, which belong to a different enum type.
    /// </summary>
    [InsertSlideSubGroupData(InsertSlideGroups.SurveyQuestions, "")]
    SurveyQuestions,

    [InsertSlideSubGroupData(InsertSlideGroups.FreeformQuestions, "")]
    FreeformQuestions,

    [InsertSlideSubGroupData(InsertSlideGroups.QuestionBankQuestions, "")]
    QuestionBankQuestions,

    // CAPTURE SLIDES
    [InsertSlideSubGroupData(InsertSlideGroups.CaptureSlides, "")]
    CaptureNewSlidesSubGroup,

    /// <summary>
    /// CaptureSlides has five subgroups: CaptureNewSlidesSubGroup and the captured video, view, try
    /// and test subgroups.
    /// </summary>
    [InsertSlideSubGroupData(InsertSlideGroups.CaptureSlides, "")]
    CapturedVideoSlidesSubGroup,

    [InsertSlideSubGroupData(InsertSlideGroups.CaptureSlides, "")]
    CapturedViewSlidesSubGroup,


    [InsertSlideSubGroupData(InsertSlideGroups.CaptureSlides, "")]
    CapturedTrySlidesSubGroup,

    [InsertSlideSubGroupData(InsertSlideGroups.CaptureSlides, "")]
    CapturedTestSlidesSubGroup,

    // TEMPLATE SLIDES
    [InsertSlideSubGroupData(InsertSlideGroups.SlideTemplates, "")]
    SlideTemplates,

    // IMPORTED SLIDES
    [InsertSlideSubGroupData(InsertSlideGroups.ImportSlides, "")]
    ImportSlidesSubGroup,

    [InsertSlideSubGroupData(InsertSlideGroups.ResultSlides, "")]
    ResultSlidesSubGroup,

    /// <summary>
    /// Three result subgroups share the ResultSlides parent, and each result layout picks exactly
    /// one of them.
    /// </summary>
    [InsertSlideSubGroupData(InsertSlideGroups.ResultSlides, "")]
    ResultSlidesRefreshedSubGroup,

    [InsertSlideSubGroupData(InsertSlideGroups.ResultSlides, "")]
    ResultSlidesLegacySubGroup
}
