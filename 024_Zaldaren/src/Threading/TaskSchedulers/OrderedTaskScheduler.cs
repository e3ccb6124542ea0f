using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Threading.TaskSchedulers
{
    /// <summary>
    /// Runs its tasks one at a time on the thread pool, in the order they were queued.
    /// </summary>
    public sealed class OrderedTaskScheduler : TaskScheduler
    {
        private readonly LinkedList<Task> tasks = new LinkedList<Task>();
        private bool isRunning;

        public override int MaximumConcurrencyLevel => 1;

        protected override void QueueTask(Task task)
        {
            lock (tasks)
            {
                tasks.AddLast(task);
                if (isRunning)
                {
                    return;
                }

                isRunning = true;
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
                        isRunning = false;
                        return;
                    }

                    task = tasks.First!.Value;
                    tasks.RemoveFirst();
                }

                TryExecuteTask(task);
            }
        }

        /// <summary>
        /// Never inlined: a task inlined on the caller's thread could run beside the queued one.
        /// </summary>
        protected override bool TryExecuteTaskInline(Task task, bool taskWasPreviouslyQueued) => false;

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
