/*
 * Builds a ProgressServiceClient only when the model allows progress reporting, using the model's
 * endpoint and the shared channel factory.
 */
using Zaldaren.Bootstrapper.Application.Models;
using System;

namespace Zaldaren.Bootstrapper.Application
{
    internal sealed class ProgressServiceClientFactory
    {
        private readonly IModel model;
        private readonly IChannelFactory<IBootstrapperService> channelFactory;

        public ProgressServiceClientFactory(IModel model, IChannelFactory<IBootstrapperService> channelFactory)
        {
            this.model = model;
            this.channelFactory = channelFactory;
        }

        public IDisposable Create(IProgressReporter progressReporter)
        {
            if (model.CanReportProgress)
            {
                return new ProgressServiceClient(channelFactory, model.ProgressServiceEndpoint, progressReporter);
            }

            // Callers get null when reporting is disabled; a using statement accepts null, but a
            // direct Dispose call needs a null check.
            return null;
        }
    }
}
