/*
 * Declares the preloader's trace events as five start/stop pairs, with odd IDs for starts and even
 * IDs for stops, and none with a payload. PreloaderActivities calls these in pairs through the
 * activities object this class builds in CreateActivitiesInstance. Listeners subscribe by the
 * provider name in the attribute, and EventSource derives the provider's identity from that name,
 * so renaming it stops existing trace sessions from matching.
 */
using System.Diagnostics.Tracing;

namespace Zaldaren.Diagnostics.Instrumentation
{
    [EventSource(Name = "Zaldaren-360-Assets-Preloader")]
    public sealed class PreloaderEventSource : EventSourceWithActivities<PreloaderActivities>
    {
        /// <summary>
        /// Each ID is used twice, once in the Event attribute and once in WriteEvent. EventSource
        /// requires the two to agree, and IDs must be unique within this source, so a new pair
        /// would take 11 and 12.
        /// </summary>
        private const int PreloadStartId = 1;
        private const int PreloadStopId = 2;

        private const int CorrectDisplayNamesStartId = 3;
        private const int CorrectDisplayNamesStopId = 4;

        private const int CalculateConsumersStartId = 5;
        private const int CalculateConsumersStopId = 6;

        private const int CalculateStreamChecksumStartId = 7;
        private const int CalculateStreamChecksumStopId = 8;

        private const int CalculateSourceChecksumStartId = 9;
        private const int CalculateSourceChecksumStopId = 10;

        [Event(PreloadStartId, Level = EventLevel.Informational)]
        public void PreloadStart()
        {
            WriteEvent(PreloadStartId);
        }

        [Event(PreloadStopId, Level = EventLevel.Informational)]
        public void PreloadStop()
        {
            WriteEvent(PreloadStopId);
        }
        
        [Event(CorrectDisplayNamesStartId, Level = EventLevel.Informational)]
        public void CorrectDisplayNamesStart()
        {
            WriteEvent(CorrectDisplayNamesStartId);
        }

        [Event(CorrectDisplayNamesStopId, Level = EventLevel.Informational)]
        public void CorrectDisplayNamesStop()
        {
            WriteEvent(CorrectDisplayNamesStopId);
        }

        [Event(CalculateConsumersStartId, Level = EventLevel.Informational)]
        public void CalculateConsumersStart()
        {
            WriteEvent(CalculateConsumersStartId);
        }
        
        [Event(CalculateConsumersStopId, Level = EventLevel.Informational)]
        public void CalculateConsumersStop()
        {
            WriteEvent(CalculateConsumersStopId);
        }

        [Event(CalculateStreamChecksumStartId, Level = EventLevel.Informational)]
        public void CalculateStreamChecksumStart()
        {
            WriteEvent(CalculateStreamChecksumStartId);
        }

        [Event(CalculateStreamChecksumStopId, Level = EventLevel.Informational)]
        public void CalculateStreamChecksumStop()
        {
            WriteEvent(CalculateStreamChecksumStopId);
        }

        [Event(CalculateSourceChecksumStartId, Level = EventLevel.Informational)]
        public void CalculateSourceChecksumStart()
        {
            WriteEvent(CalculateSourceChecksumStartId);
        }

        [Event(CalculateSourceChecksumStopId, Level = EventLevel.Informational)]
        public void CalculateSourceChecksumStop()
        {
            WriteEvent(CalculateSourceChecksumStopId);
        }

        /// <summary>
        /// Returns a PreloaderActivities bound to this instance, so its factories write through
        /// this source.
        /// </summary>
        protected override PreloaderActivities CreateActivitiesInstance()
        {
            return new PreloaderActivities(this);
        }
    }
}
