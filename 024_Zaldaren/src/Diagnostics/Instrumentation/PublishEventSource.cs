using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    /// <summary>
    /// Low-overhead structured events for Desktop publish pipeline (phases + failures).
    /// Subscribe with <c>PublishEventSource.Log</c> for in-proc observers. Guard event methods with
    /// <see cref="EventSource.IsEnabled()" /> on the source itself so disabled sessions skip argument marshalling.
    /// </summary>
    [EventSource(Name = "Zaldaren-Desktop-Publish")]
    public sealed class PublishEventSource : EventSource
    {
        /// <summary>
        /// In-process singleton instance.
        /// </summary>
        public static readonly PublishEventSource Log = new();

        /// <summary>
        /// Private, so Log is the only instance.
        /// </summary>
        private PublishEventSource()
        {
        }

        [Event(1, Level = EventLevel.Informational)]
        public void PhaseStart(string publishInstanceId, string phase)
        {
            if (!IsEnabled())
            {
                return;
            }

            WriteEvent(1, publishInstanceId, phase);
        }

        [Event(2, Level = EventLevel.Informational)]
        public void PhaseStop(string publishInstanceId, string phase, double durationMs)
        {
            // No typed WriteEvent overload takes a double. This call therefore goes through params
            // object[], which allocates an array and boxes durationMs, and the guard above skips
            // that when nobody listens.
            if (!IsEnabled())
            {
                return;
            }

            WriteEvent(2, publishInstanceId, phase, durationMs);
        }

        /// <summary>
        /// Warning level lets a session filtered to warnings receive failures and abandoned scopes
        /// without the phase events.
        /// </summary>
        [Event(3, Level = EventLevel.Warning)]
        public void PublishFailure(string publishInstanceId, string phase, string exceptionType, string category)
        {
            if (!IsEnabled())
            {
                return;
            }

            WriteEvent(3, publishInstanceId, phase, exceptionType, category);
        }

        [Event(4, Level = EventLevel.Warning)]
        public void PublishScopeAbandoned(string publishInstanceId, string phase)
        {
            if (!IsEnabled())
            {
                return;
            }

            WriteEvent(4, publishInstanceId, phase);
        }
    }
}
