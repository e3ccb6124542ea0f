using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Threading.TaskSchedulers
{
    /// <summary>
    /// Runs queued tasks on the thread pool, at most the given number at a time, in the order they were queued.
    /// </summary>
    public sealed class LimitedConcurrencyLevelTaskScheduler : TaskScheduler
    {
        private readonly LinkedList<Task> tasks = new LinkedList<Task>();
        private readonly int maximumConcurrencyLevel;
        private int runningWorkers;

        public LimitedConcurrencyLevelTaskScheduler(int maximumConcurrencyLevel)
        {
            if (maximumConcurrencyLevel < 1) throw new ArgumentOutOfRangeException(nameof(maximumConcurrencyLevel));
            this.maximumConcurrencyLevel = maximumConcurrencyLevel;
        }

        public override int MaximumConcurrencyLevel => maximumConcurrencyLevel;

        protected override void QueueTask(Task task)
        {
            lock (tasks)
            {
                tasks.AddLast(task);
                if (runningWorkers >= maximumConcurrencyLevel)
                {
                    return;
                }

                ++runningWorkers;
            }

            ThreadPool.UnsafeQueueUserWorkItem(_ => RunQueuedTasks(), null);
        }

        private void RunQueuedTasks()
        {
            while (true)
            {
                Task task;
                lock (tasks)
                {
                    if (tasks.Count == 0)
                    {
                        --runningWorkers;
                        return;
                    }

                    task = tasks.First!.Value;
                    tasks.RemoveFirst();
                }

                TryExecuteTask(task);
            }
        }

        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued)
        {
            if (taskWasPreviouslyQueued && !TryDequeue(task))
            {
                return false;
            }

            return TryExecuteTask(task);
        }

        protected override bool TryDequeue(Task task)
        {
            lock (tasks)
            {
                return tasks.Remove(task);
            }
        }

        protected override IEnumerable<Task> GetScheduledTasks()
        {
            lock (tasks)
            {
                return tasks.ToArray();
            }
        }
    }
}
