namespace Zaldaren.ThreeSixty.Model.Publishing
{
    /// <summary>
    /// Error codes carried in the <c>code</c> field of a publishing failure response,
    /// used by the client to branch on the failure class.
    /// </summary>
    public static class PublishingErrorCodes
    {
        public const string UngroupedUser = "PUBLISHING_CREDIT_UNGROUPED_USER";

        public const string GroupUnallocated = "PUBLISHING_CREDIT_GROUP_UNALLOCATED";

        public const string GroupLimitExceeded = "PUBLISHING_CREDIT_GROUP_LIMIT_EXCEEDED";

        public const string SubscriptionLimitExceeded = "PUBLISHING_CREDIT_SUBSCRIPTION_LIMIT_EXCEEDED";

        public const string InsufficientForRequest = "PUBLISHING_CREDIT_INSUFFICIENT_FOR_REQUEST";

        public const string VerificationUnavailable = "PUBLISHING_CREDIT_VERIFICATION_UNAVAILABLE";

        /// <summary>
        /// These codes do not carry the PUBLISHING_CREDIT_ prefix, so they cannot be matched by
        /// prefix together with the credit codes.
        /// </summary>
        public const string LocalizationSubscriptionUnavailable = "LOCALIZATION_SUBSCRIPTION_UNAVAILABLE";

        public const string UniversalCreditsBackfillSourceContentRequired = "UNIVERSAL_CREDITS_BACKFILL_SOURCE_CONTENT_REQUIRED";

        public const string EndpointUnreachable = "PUBLISHING_ENDPOINT_UNREACHABLE";

        public const string RequestTimedOut = "PUBLISHING_REQUEST_TIMED_OUT";
    }
}
