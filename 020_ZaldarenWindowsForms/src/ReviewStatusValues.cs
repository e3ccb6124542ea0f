/*
 * String constants for review status, written in lower snake case rather than as an enum.
 */
namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Review status values.
    /// </summary>
    public static class ReviewStatusValues
    {
        public const string NoReviews = "no_reviews";
        public const string InReview = "in_review";
        public const string Complete = "complete";
    }
}
