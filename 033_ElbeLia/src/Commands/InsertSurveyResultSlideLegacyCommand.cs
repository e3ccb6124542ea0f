/*
 * Legacy result-slide command switched to the survey result type.
 */
using Zaldaren.Enums;
namespace ElbeLia.Commands;

public class InsertSurveyResultSlideLegacyCommand : InsertResultSlideLegacyCommand
{
    protected override ResultSlideType ResultType => ResultSlideType.Survey;
}
