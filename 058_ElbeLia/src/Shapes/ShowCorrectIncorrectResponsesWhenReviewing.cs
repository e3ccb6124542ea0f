/*
 * Adds review-time branches to the given if-then action for the zero-valued quiz type only. Each
 * enabled option adds a nested condition on the quiz's Passed player variable, and that condition
 * runs the named action group.
 */
using System.Globalization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Enums;
using ElbeLia.Quiz;

namespace ElbeLia.Shapes;

internal sealed class ShowCorrectIncorrectResponsesWhenReviewing
{
	public void Create(bwActIfThen bwActIfThen, string actionGroupName, QuizType quizType, string quizId, IShowCorrectIncorrectResponsesWhenReviewingOptions options)
	{
		// Any other quiz type returns without adding anything to the outer action.
		if (quizType != 0)
		{
			return;
		}
		if (options.ShowCorrectIncorrectInReviewPassed)
		{
			// The invariant culture plus lower-casing produce "true", which is compared against
			// the Passed variable as a string.
			bwActIfThen bwActIfThen2 = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", quizId, "Passed"), eValueType.var, true.ToString(CultureInfo.InvariantCulture).ToLowerInvariant(), eValueType.str));
			bwActIfThen2.AddThenAction(new bwActExeActionGroup(actionGroupName));
			bwActIfThen.AddThenAction(bwActIfThen2);
		}
		// When both options are set, both branches are added, and only the one matching the
		// variable's value fires.
		if (options.ShowCorrectIncorrectInReviewFailed)
		{
			bwActIfThen bwActIfThen3 = new bwActIfThen(new bwCompare(eCompareOp.eq, PlayerUtils.BuildPath("_player", quizId, "Passed"), eValueType.var, false.ToString(CultureInfo.InvariantCulture).ToLowerInvariant(), eValueType.str));
			bwActIfThen3.AddThenAction(new bwActExeActionGroup(actionGroupName));
			bwActIfThen.AddThenAction(bwActIfThen3);
		}
	}
}
