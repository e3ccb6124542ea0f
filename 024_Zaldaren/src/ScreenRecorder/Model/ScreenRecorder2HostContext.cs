namespace Zaldaren.ScreenRecorder.Model
{
    using Zaldaren.Configuration.Subscriptions;

    /// <summary>
    /// The signed-in user and session that the recorder attaches to its metrics.
    /// </summary>
    public sealed class ScreenRecorder2HostContext
    {
        public string EmailAddress { get; set; }

        public string UserId { get; set; }

        public string HardwareId { get; set; }

        public string SubscriptionId { get; set; }

        public string SubscriptionRegion { get; set; }

        public SubscriptionMetadata Subscription { get; set; }

        public string StorylineSessionId { get; set; }

        public string MetricsUri { get; set; }
    }
}
