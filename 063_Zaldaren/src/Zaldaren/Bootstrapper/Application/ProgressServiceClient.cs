/*
 * Relays progress events from an IProgressReporter to the bootstrapper service. The constructor
 * opens a channel to the endpoint and subscribes. Each event sends its percentage through
 * ReportProgress. Dispose unsubscribes, then closes the channel, aborting it if Close throws.
 */
using System;
using System.ServiceModel;

namespace Zaldaren.Bootstrapper.Application
{
    internal sealed class ProgressServiceClient : IDisposable
    {
        private readonly IProgressReporter progressReporter;
        private readonly IBootstrapperService service;

        public ProgressServiceClient(IChannelFactory<IBootstrapperService> channelFactory, Uri endpointUri, IProgressReporter progressReporter)
        {
            this.progressReporter = progressReporter;

            // The channel is created before subscribing, so no event can arrive while service is
            // still unset.
            service = channelFactory.CreateChannel(new EndpointAddress(endpointUri));
            progressReporter.ProgressUpdated += ProgressUpdated;
        }

        public void Dispose()
        {
            // Unsubscribing first keeps new events from reaching a channel that is being closed.
            progressReporter.ProgressUpdated -= ProgressUpdated;

            try
            {
                ((IClientChannel)service).Close();
            }
            catch
            {
                // Using a catch-all because any exception may occur during Close() or Dispose().
                // Anything that occurs should cause an abort.
                ((IClientChannel)service).Abort();
            }
        }

        private void ProgressUpdated(object sender, ProgressPercentEventArgs eventArgs)
        {
            // This runs on the thread raising the event, and a failed service call propagates back
            // to that raiser.
            service.ReportProgress(eventArgs.ProgressPercent);
        }
    }
}
