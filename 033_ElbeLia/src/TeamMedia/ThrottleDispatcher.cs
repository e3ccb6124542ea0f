/*
 * Non-generic form of ThrottleDispatcher<bool> that wraps untyped work in bool-returning tasks so
 * the generic base can throttle it.
 */
using System;
using System.Threading.Tasks;

namespace ElbeLia.TeamMedia
{
    public class ThrottleDispatcher : ThrottleDispatcher<bool>
    {
        public ThrottleDispatcher(int interval, bool intervalFromStart = false, bool resetIntervalOnException = false)
            : base(interval, intervalFromStart, resetIntervalOnException)
        {
        }

        public Task ThrottleAsync(Func<Task> action) =>
            base.ThrottleAsync(() =>
            {
                // Wait blocks until the inner task ends, and that task's failures surface wrapped
                // in an AggregateException.
                action().Wait();
                return Task.FromResult(true);
            });

        /// <summary>
        /// Runs the action on the thread pool and discards the returned task, so the caller neither
        /// waits for it nor sees its exceptions.
        /// </summary>
        public void Throttle(Action action) =>
            ThrottleAsync(() => Task.Run(() =>
            {
                action();
                return true;
            }));
    }
}
