/*
 * Records question-control load and show spans as four events. The start event logs the
 * interaction name. The stop event logs whether loading succeeded as a string: the public bool
 * overload is a NonEvent that converts the flag with the inherited BoolToString and then calls the
 * private event method that owns ID 2. The show pair carries no payload.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    [EventSource(Name = "Zaldaren-360-QuestionControl")]
    public sealed class QuestionControlEventSource : EventSourceWithActivities<QuestionControlActivities>
    {
        private const int QuestionControlLoadStartId = 1;
        private const int QuestionControlLoadStopId = 2;

        private const int QuestionControlShowStartId = 3;
        private const int QuestionControlShowStopId = 4;

        [Event(QuestionControlLoadStartId, Level = EventLevel.Informational)]
        public void LoadStart(string interactionName)
        {
            WriteEvent(QuestionControlLoadStartId, interactionName);
        }

        [NonEvent]
        public void LoadStop(bool wasLoaded)
        {
            LoadStop(BoolToString(wasLoaded));
        }

        /// <summary>
        /// This private method is still the registered event for ID 2, and its string parameter
        /// must stay the only payload WriteEvent receives.
        /// </summary>
        [Event(QuestionControlLoadStopId, Level = EventLevel.Informational)]
        private void LoadStop(string wasLoaded)
        {
            WriteEvent(QuestionControlLoadStopId, wasLoaded);
        }

        [Event(QuestionControlShowStartId, Level = EventLevel.Informational)]
        public void ShowStart()
        {
            WriteEvent(QuestionControlShowStartId);
        }
        
        [Event(QuestionControlShowStopId, Level = EventLevel.Informational)]
        public void ShowStop()
        {
            WriteEvent(QuestionControlShowStopId);
        }

        protected override QuestionControlActivities CreateActivitiesInstance()
        {
            return new QuestionControlActivities(this);
        }
    }
}
