using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class AccessibilityCheckerActivities : Activities<AccessibilityCheckerEventSource>
    {
        public AccessibilityCheckerActivities(AccessibilityCheckerEventSource eventSource) : base(eventSource)
        {
        }

        public IActivity UpdateIssueCountCore(bool isUpdatingIssueCount)
        {
            return Create(
                isUpdatingIssueCount,
                (eventSource, value) => eventSource.UpdateIssueCountCoreStart(BoolToString(value)),
                (eventSource, _) => eventSource.UpdateIssueCountCoreStop());
        }

        private static string BoolToString(bool value) => value ? bool.TrueString : bool.FalseString;
    }

    [EventSource(Name = "Zaldaren-360-AccessibilityChecker")]
    public sealed class AccessibilityCheckerEventSource : EventSourceWithActivities<AccessibilityCheckerActivities>
    {
        private const int CalculateAndUpdateAccessibilityIssueCountId = 1;

        /// <summary>
        /// A single event for each request to recount; the recount itself is the activity below.
        /// </summary>
        [Event(CalculateAndUpdateAccessibilityIssueCountId, Level = EventLevel.Informational)]
        public void CalculateAndUpdateAccessibilityIssueCount()
        {
            WriteEvent(CalculateAndUpdateAccessibilityIssueCountId);
        }

        private const int UpdateIssueCountCoreStartId = 2;

        [Event(UpdateIssueCountCoreStartId, Level = EventLevel.Informational)]
        public void UpdateIssueCountCoreStart(string isUpdatingIssueCount)
        {
            WriteEvent(UpdateIssueCountCoreStartId, isUpdatingIssueCount);
        }

        private const int UpdateIssueCountCoreStopId = 3;

        [Event(UpdateIssueCountCoreStopId, Level = EventLevel.Informational)]
        public void UpdateIssueCountCoreStop()
        {
            WriteEvent(UpdateIssueCountCoreStopId);
        }

        protected override AccessibilityCheckerActivities CreateActivitiesInstance()
        {
            return new AccessibilityCheckerActivities(this);
        }
    }
}
