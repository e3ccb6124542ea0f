using System;
using System.Threading.Tasks;

namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// Runs only the last of a burst of calls: each call restarts the wait, and once the interval
    /// (in milliseconds) passes with no new call, the latest function runs and every caller of the
    /// burst gets its result.
    /// </summary>
    public class DebounceDispatcher<T>
    {
        private readonly int interval;
        private readonly object locker = new();
        private DateTime lastCallTime;
        private Func<Task<T>> pendingFunction;
        private TaskCompletionSource<T> pendingCompletion;

        public DebounceDispatcher(int interval)
        {
            this.interval = interval;
        }

        public Task<T> DebounceAsync(Func<Task<T>> function)
        {
            lock (locker)
            {
                pendingFunction = function;
                lastCallTime = DateTime.UtcNow;
                if (pendingCompletion is null)
                {
                    pendingCompletion = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
                    _ = Task.Run(WaitAndRunAsync);
                }

                return pendingCompletion.Task;
            }
        }

        private async Task WaitAndRunAsync()
        {
            Func<Task<T>> function;
            TaskCompletionSource<T> completion;
            while (true)
            {
                TimeSpan remaining;
                lock (locker)
                {
                    remaining = lastCallTime.AddMilliseconds(interval) - DateTime.UtcNow;
                    if (remaining <= TimeSpan.Zero)
                    {
                        function = pendingFunction;
                        completion = pendingCompletion;
                        pendingFunction = null;
                        pendingCompletion = null;
                        break;
                    }
                }

                await Task.Delay(remaining).ConfigureAwait(false);
            }

            try
            {
                completion.SetResult(await function().ConfigureAwait(false));
            }
            catch (Exception exception)
            {
                completion.SetException(exception);
            }
        }
    }
}
