/*
 * Joins the design quiz, player quiz and player timer contracts. It adds settable versions of the
 * two review flags that IShowCorrectIncorrectResponsesWhenReviewingOptions exposes read-only.
 */
using Zaldaren.Design.Publish;
using Zaldaren.Player;

namespace ElbeLia.Quizmaker
{
    public interface IQuizmakerQuiz : IQuiz, IPlayerQuiz, IPlayerTimer
    {
        bool ShowCorrectIncorrectInReviewPassed { get; set; }
        bool ShowCorrectIncorrectInReviewFailed { get; set; }
    }
}
