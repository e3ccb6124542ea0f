/*
 * Holds fixed snake_case literals rather than nameof values, so renaming a constant leaves its
 * text unchanged; each of the six question and result values is plural, for example
 * "graded_questions".
 */
namespace Zaldaren.ContentLibrary.Resources;

public static class SlideTypeKeys
{
    public const string SlideType = "slide_type";
    public const string GradedQuestion = "graded_questions";
    public const string SurveyQuestion = "survey_questions";    
    public const string FreeFormQuestion = "freeform_questions";
    public const string GradedResult = "graded_results";
    public const string SurveyResult = "survey_results";
    public const string BlankResult = "blank_results";
}
