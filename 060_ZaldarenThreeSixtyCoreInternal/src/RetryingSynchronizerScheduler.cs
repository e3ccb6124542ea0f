/*
 * Drives the retrying synchronizer from a boolean stream, logging each step: true calls Start and
 * false calls Cancel. Disposing stops it from reacting to later values but does not cancel a pass
 * that is already running.
 */
using Zaldaren.Diagnostics;
using Serilog;
using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class RetryingSynchronizerScheduler : IDisposable
    {
        private readonly IDisposable startOrCancelSubscription;

        public RetryingSynchronizerScheduler(IObservable<bool> startOrCancelObservable, IRetryingSynchronizer retryingSynchronizer, ILogger logger)
        {
            this.startOrCancelSubscription = startOrCancelObservable.Subscribe(shouldStart =>
            {
                if (shouldStart)
                {
                    logger.Information("starting the retrying synchronizer");
                    retryingSynchronizer.Start();
                }
                else
                {
                    logger.Information("canceling the retrying synchronizer");
                    retryingSynchronizer.Cancel();
                }
            });
        }

        public void Dispose()
        {
            startOrCancelSubscription.Dispose();
        }
    }
}
