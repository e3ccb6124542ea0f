/*
 * Holds one process-wide event aggregator, which stays null until Initialize runs.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace ElbeLia.Bootstrapper.Application.ViewModels
{
    internal static class Events
    {
        public static IEventAggregator Aggregator { get; private set; }

        public static void Initialize()
        {
            Aggregator = new EventAggregator();
        }
    }
}
