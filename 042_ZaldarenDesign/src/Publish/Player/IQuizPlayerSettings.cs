/*
 * Quiz player options added to INavigationSettings: Likert tooltips with an int threshold,
 * decision scrolling, answer submission and finishing with unanswered questions.
 */
namespace Zaldaren.Design.Publish.Player
{
    public interface IQuizPlayerSettings : INavigationSettings
    {
        bool UseLikertTooltips { get; set; }
        int ShowLikertTooltipsAfter { get; set; }
        bool ForceDecisionScroll { get; set; }
        AnswerSubmission AnswerSubmission { get; set; }
        bool AllowFinishWithoutAnsweringAll { get; set; }
    }
}
