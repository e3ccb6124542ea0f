/*
 * Immutable outcome of the feedback dialog, created only through Cancelled or Submitted because
 * the constructor is private; a cancelled result leaves reason and details null and consent false.
 */
namespace Zaldaren.Wpf.Feedback
{
    public sealed class FeedbackResult
    {
        public bool IsSubmitted { get; private init; }

        public string SelectedReason { get; private init; }

        public string AdditionalDetails { get; private init; }

        public bool HasContactConsent { get; private init; }

        private FeedbackResult()
        {
        }

        /// <summary>
        /// Creates a new instance on each access, so two cancelled results are never the same
        /// object.
        /// </summary>
        public static FeedbackResult Cancelled => new FeedbackResult { IsSubmitted = false };

        public static FeedbackResult Submitted(string selectedReason, string additionalDetails, bool hasContactConsent) =>
            new FeedbackResult
            {
                IsSubmitted = true,
                SelectedReason = selectedReason,
                AdditionalDetails = additionalDetails,
                HasContactConsent = hasContactConsent,
            };
    }
}
