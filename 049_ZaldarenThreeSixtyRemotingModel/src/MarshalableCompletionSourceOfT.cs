using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Remoting.Model
{
    /// <summary>
    /// Represents a <see cref="TaskCompletionSource{TResult}"/> that the service completes across the
    /// process boundary. Its lifetime is managed: while the task is pending the service is checked
    /// now and then, and when the service is gone the task fails instead of waiting for ever.
    /// </summary>
    public class MarshalableCompletionSource<T> : MarshalByRefObject
    {
        private static readonly TimeSpan ServiceCheckInterval = TimeSpan.FromSeconds(5);

        private readonly TaskCompletionSource<T> completionSource = new(TaskCreationOptions.RunContinuationsAsynchronously);
        private readonly IRemotingService remotingService;
        private readonly string context;
        private readonly Timer serviceCheckTimer;

        public MarshalableCompletionSource(IRemotingService remotingService, string context)
        {
            this.remotingService = remotingService;
            this.context = context;
            serviceCheckTimer = new Timer(_ => CheckService(), null, ServiceCheckInterval, ServiceCheckInterval);
            completionSource.Task.ContinueWith(_ => serviceCheckTimer.Dispose(), TaskScheduler.Default);
        }

        /// <summary>
        /// Gets the task that completes when the service reports the outcome of the operation.
        /// </summary>
        public Task<T> Task => completionSource.Task;

        public void SetResult(T result)
        {
            completionSource.TrySetResult(result);
        }

        public void SetException(IEnumerable<Exception> exceptions)
        {
            completionSource.TrySetException(exceptions);
        }

        public void SetCanceled()
        {
            completionSource.TrySetCanceled();
        }

        private void CheckService()
        {
            try
            {
                if (!remotingService.IsAlive)
                {
                    completionSource.TrySetException(new ServiceException($"The service ended before completing {context}"));
                }
            }
            catch (Exception exception)
            {
                completionSource.TrySetException(new ServiceException($"The service could not be checked while completing {context}", exception));
            }
        }
    }
}
