using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Threading.TaskSchedulers
{
    /// <summary>
    /// Runs its tasks on a fixed number of its own single-threaded-apartment threads, which COM
    /// controls such as the rich edit box need.
    /// </summary>
    public sealed class StaTaskScheduler : TaskScheduler, IDisposable
    {
        private readonly BlockingCollection<Task> tasks = new BlockingCollection<Task>();
        private readonly List<Thread> threads;

        public StaTaskScheduler(int numberOfThreads)
        {
            if (numberOfThreads < 1)
                throw new ArgumentOutOfRangeException(nameof(numberOfThreads));

            threads = Enumerable.Range(0, numberOfThreads).Select(_ =>
            {
                var thread = new Thread(() =>
                {
                    foreach (var task in tasks.GetConsumingEnumerable())
                        TryExecuteTask(task);
                }) { IsBackground = true };
                // Where the platform has no apartments the threads run as they are.
                thread.TrySetApartmentState(ApartmentState.STA);
                thread.Start();
                return thread;
            }).ToList();
        }

        public override int MaximumConcurrencyLevel => threads.Count;

        protected override void QueueTask(Task task) => tasks.Add(task);

        protected override IEnumerable<Task> GetScheduledTasks() => tasks.ToArray();

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) =>
            threads.Contains(Thread.CurrentThread) && TryExecuteTask(task);

        public void Dispose()
        {
            tasks.CompleteAdding();
            foreach (var thread in threads)
                thread.Join();
            tasks.Dispose();
        }
    }
}
