/*
 * Runs a synchronization pass with retries. Start hands SynchronizeAsync to an
 * ExclusiveAsyncOperation, and the pass calls the synchronizer until it succeeds, fails in a way
 * not retried, is canceled, or reaches five attempts. Network, I/O, timeout, cancellation, client
 * and serialization errors are retried after a growing delay. Unauthorized or forbidden responses
 * and any other exception are logged and end the pass.
 */
using Zaldaren.Diagnostics;
using Zaldaren.Threading;
using Microsoft.Extensions.Logging;
using System;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class RetryingSynchronizer : IRetryingSynchronizer
    {
        private const int MaxRetries = 5;
        private static readonly TimeSpan RetryInterval = TimeSpan.FromSeconds(30);

        private bool canceled;
        private readonly ExclusiveAsyncOperation synchronizationOperation;
        private readonly ISynchronizer synchronizer;
        private readonly ITaskFactory taskFactory;

        public RetryingSynchronizer(ISynchronizer synchronizer, ITaskFactory taskFactory)
        {
            this.synchronizer = synchronizer;
            this.taskFactory = taskFactory;
            this.synchronizationOperation = new ExclusiveAsyncOperation(this.SynchronizeAsync);
        }

        public void Start()
        {
            Loggers.ThreeSixtySynchronization.LogEnter(nameof(RetryingSynchronizer), nameof(Start));

            // The returned task is not awaited, so Start returns at once and failures show only in
            // the logs written inside SynchronizeAsync.
            this.synchronizationOperation.StartAsync();
        }

        public void Cancel()
        {
            Loggers.ThreeSixtySynchronization.LogEnter(nameof(RetryingSynchronizer), nameof(Cancel));

            // Does not stop an attempt or a delay already running; the loop reads the flag only
            // after a failed attempt and its delay.
            canceled = true;
        }

        private async Task SynchronizeAsync()
        {
            Loggers.ThreeSixtySynchronization.LogEnter(nameof(RetryingSynchronizer), nameof(SynchronizeAsync));

            // Cleared at the start of each pass, so a Cancel made before the pass begins does not
            // affect it.
            this.canceled = false;
            var numRetries = 0;
            bool needRetry;

            do
            {
                needRetry = false;

                try
                {
                    Loggers.ThreeSixtySynchronization.LogInformation($"{nameof(RetryingSynchronizer)}.{nameof(SynchronizeAsync)} awaiting synchronization");
                    await this.synchronizer.SynchronizeAsync().ConfigureAwait(false);
                }
                catch (Model.HttpClientException e) when (e.IsUnauthorizedOrForbidden)
                {
                    // needRetry stays false, so the loop ends after this attempt.
                    Loggers.ThreeSixtySynchronization.LogError($"{nameof(RetryingSynchronizer)}.{nameof(SynchronizeAsync)} unauthorized or forbidden during synchronization {e}");
                }
                catch (Exception e) when (e is WebException ||
                                         e is OperationCanceledException ||
                                         e is HttpRequestException ||
                                         e is Model.ClientException ||
                                         e is System.IO.IOException || 
                                         e is TimeoutException ||
                                         e is SerializationException)
                {
                    needRetry = true;
                    Loggers.ThreeSixtySynchronization.LogError($"{nameof(RetryingSynchronizer)}.{nameof(SynchronizeAsync)} retriable exception during synchronization {e}");
                }
                catch (Exception e)
                {
                    // Any other exception is logged as critical and ends the pass without a retry.
                    Loggers.ThreeSixtySynchronization.LogCritical($"{nameof(RetryingSynchronizer)}.{nameof(SynchronizeAsync)} non-retriable exception during synchronization {e}");
                }

                // Trace with five failures: attempts one to four raise numRetries to 1 through 4
                // and each waits; the fifth makes it 5, fails this check, skips the delay, and the
                // while condition ends the loop.
                if (needRetry && ++numRetries < MaxRetries)
                {
                    Loggers.ThreeSixtySynchronization.LogInformation($"{nameof(RetryingSynchronizer)}.{nameof(SynchronizeAsync)} awaiting retry interval");
                    // Delay is 30 s × 2^(n-1): 30, 60, 120, 240 s; the pre-increment counts this
                    // attempt, and no delay follows the last one.
                    await this.taskFactory.Delay(TimeSpan.FromSeconds(RetryInterval.TotalSeconds * Math.Pow(2, numRetries - 1))).ConfigureAwait(false);
                }
            }
            while (needRetry && !canceled && numRetries < MaxRetries);

            Loggers.ThreeSixtySynchronization.LogExit(nameof(RetryingSynchronizer), nameof(SynchronizeAsync));
        }
    }
}
