/*
 * Top-level groups for inserting slides, each tagged with an icon resource name through
 * InsertSlideGroupData; several groups share one icon. InsertSlideSubGroups names these values as
 * parents, so renaming or removing one affects its subgroups.
 */
namespace ElbeLia;

public enum InsertSlideGroups
{
    [InsertSlideGroupData("ResourceAll.png")] All,

    [InsertSlideGroupData("Notes.png")] ContentSlides,

    [InsertSlideGroupData("Cog.png")] InteractiveSlides,

    [InsertSlideGroupData("Branching2.png")]
    QuizQuestions,

    [InsertSlideGroupData("AnswerGroupShape.png")]
    SurveyQuestions,

    [InsertSlideGroupData("AnswerGroupShape.png")]
    FreeformQuestions,

    [InsertSlideGroupData("AnswerGroupShape.png")]
    QuestionBankQuestions,

    [InsertSlideGroupData("Audio_Record_16X16.png")]
    CaptureSlides,

    [InsertSlideGroupData("Layout.png")] SlideTemplates,

    [InsertSlideGroupData("SoundChange.png")]
    ImportSlides,

    [InsertSlideGroupData("Cog.png")] ResultSlides
}
