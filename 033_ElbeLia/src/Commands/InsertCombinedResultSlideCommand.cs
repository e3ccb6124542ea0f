/*
 * Inserts result slide shapes after setting the interaction's quiz to results-slides mode, with
 * passing required and a passing score of zero. Text and tooltip are empty.
 */
using Zaldaren.Design.Publish;
using Zaldaren.Enums;
using ElbeLia.Shapes.Interactions;

namespace ElbeLia.Commands;

public class InsertCombinedResultSlideCommand : InsertResultSlideCommand
{
	public override string Text => string.Empty;

	public override string ToolTipTitle => string.Empty;

	internal InsertCombinedResultSlideCommand()
	{
	}

	protected override void CreateResultSlideShapes(IResultsInteraction resultsInteraction)
	{
		IQuiz quiz = resultsInteraction.GetQuiz();
		quiz.ResultsMode = QuizResultsMode.ResultsSlides;
		quiz.MustPass = true;
		quiz.PassingScore = 0;
		// Uses the type reported by ResultType, which this class does not override.
		resultsInteraction.CreateResultSlideShapes(ResultType);
	}
}
