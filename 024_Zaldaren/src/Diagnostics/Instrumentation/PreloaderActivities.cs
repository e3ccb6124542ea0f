/*
 * Wraps each preloader phase in an IActivity by handing the matching start and stop writers of
 * PreloaderEventSource to the inherited Create. Every factory has the same shape, so adding a
 * phase means adding a start/stop pair to the event source and one method here.
 */
namespace Zaldaren.Diagnostics.Instrumentation
{
    public sealed class PreloaderActivities : Activities<PreloaderEventSource>
    {
        public PreloaderActivities(PreloaderEventSource eventSource)
            : base(eventSource)
        {
        }

        /// <summary>
        /// The lambdas take the event source as a parameter and capture nothing from the call, so
        /// one pair serves every call; Create decides when each one runs.
        /// </summary>
        public IActivity Preload()
        {
            return Create(
                eventSource => eventSource.PreloadStart(),
                eventSource => eventSource.PreloadStop()
            );
        }

        public IActivity CorrectDisplayNames()
        {
            return Create(
                eventSource => eventSource.CorrectDisplayNamesStart(),
                eventSource => eventSource.CorrectDisplayNamesStop()
            );
        }

        public IActivity CalculateConsumers()
        {
            return Create(
                eventSource => eventSource.CalculateConsumersStart(),
                eventSource => eventSource.CalculateConsumersStop()
            );
        }

        public IActivity CalculateStreamChecksum()
        {
            return Create(
                eventSource => eventSource.CalculateStreamChecksumStart(),
                eventSource => eventSource.CalculateStreamChecksumStop()
            );
        }

        public IActivity CalculateSourceChecksum()
        {
            return Create(
                eventSource => eventSource.CalculateSourceChecksumStart(),
                eventSource => eventSource.CalculateSourceChecksumStop()
            );
        }
    }
}
