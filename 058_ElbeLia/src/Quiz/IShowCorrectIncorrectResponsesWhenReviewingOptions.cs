/*
 * Exposes read-only flags for showing correct and incorrect responses in review, split by passed
 * and failed outcome.
 */
namespace ElbeLia.Quiz
{
    public interface IShowCorrectIncorrectResponsesWhenReviewingOptions
    {
        bool ShowCorrectIncorrectInReviewPassed { get; }

        bool ShowCorrectIncorrectInReviewFailed { get; }
    }
}
