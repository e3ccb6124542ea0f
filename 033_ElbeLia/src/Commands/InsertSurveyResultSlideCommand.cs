/*
 * Result-slide command that keeps its base's insertion flow but builds a survey result slide
 * instead of a graded one.
 */
using Zaldaren.Enums;
namespace ElbeLia.Commands;

public sealed class InsertSurveyResultSlideCommand : InsertResultSlideCommand
{
    internal InsertSurveyResultSlideCommand()
    {

    }

    protected override ResultSlideType ResultType => ResultSlideType.Survey;
}
