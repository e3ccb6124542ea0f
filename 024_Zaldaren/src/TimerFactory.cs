using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren
{
    /// <summary>
    /// Makes single-shot timers on the thread pool: a timer does nothing until Change gives it a
    /// due time, then runs its action once.
    /// </summary>
    public sealed class TimerFactory : ITimerFactory
    {
        public ITimer Create(Action action) => new ThreadPoolTimer(() =>
        {
            action();
            return Task.CompletedTask;
        });

        public ITimer Create(Func<Task> action) => new ThreadPoolTimer(action);

        private sealed class ThreadPoolTimer : ITimer
        {
            private readonly Timer timer;

            public ThreadPoolTimer(Func<Task> action)
            {
                timer = new Timer(_ => action(), null, Timeout.Infinite, Timeout.Infinite);
            }

            public void Stop() => timer.Change(Timeout.Infinite, Timeout.Infinite);

            public void Change(TimeSpan dueTime) => timer.Change(dueTime, Timeout.InfiniteTimeSpan);

            public void Dispose() => timer.Dispose();
        }
    }
}
