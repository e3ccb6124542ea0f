using System;
using System.Threading.Tasks;

namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// Runs a function at most once per interval (in milliseconds): a call while the last run is
    /// busy or within the interval gets the last run's task. The interval counts from the run's end,
    /// or from its start when intervalFromStart is set; a failed run clears it when
    /// resetIntervalOnException is set, so the next call runs at once.
    /// </summary>
    public class ThrottleDispatcher<T>
    {
        private readonly TimeSpan interval;
        private readonly bool intervalFromStart;
        private readonly bool resetIntervalOnException;
        private readonly object locker = new();
        private Task<T> lastTask;
        private DateTime lastRunTime;
        private bool busy;

        public ThrottleDispatcher(int interval, bool intervalFromStart = false, bool resetIntervalOnException = false)
        {
            this.interval = TimeSpan.FromMilliseconds(interval);
            this.intervalFromStart = intervalFromStart;
            this.resetIntervalOnException = resetIntervalOnException;
        }

        public Task<T> ThrottleAsync(Func<Task<T>> function)
        {
            lock (locker)
            {
                if (lastTask != null && (busy || DateTime.UtcNow - lastRunTime < interval))
                {
                    return lastTask;
                }

                busy = true;
                lastRunTime = DateTime.UtcNow;
                lastTask = RunAsync(function);
                return lastTask;
            }
        }

        private async Task<T> RunAsync(Func<Task<T>> function)
        {
            var failed = false;
            try
            {
                return await function().ConfigureAwait(false);
            }
            catch
            {
                failed = true;
                throw;
            }
            finally
            {
                lock (locker)
                {
                    busy = false;
                    if (failed && resetIntervalOnException)
                    {
                        lastTask = null;
                    }
                    else if (!intervalFromStart)
                    {
                        lastRunTime = DateTime.UtcNow;
                    }
                }
            }
        }
    }
}
