using System.Threading.Tasks;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren
{
    /// <summary>
    /// For tasks that are started and not awaited.
    /// </summary>
    public static class JoinableTaskExtensions
    {
        /// <summary>
        /// Lets the task run on unobserved; a failure is observed so it is not rethrown later by the
        /// finalizer.
        /// </summary>
        public static void Forget(this Task task)
        {
            task.ContinueWith(t => _ = t.Exception, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// The same, naming the operation: a failure is traced under that name.
        /// </summary>
        public static void Forget(this Task task, string operationName)
        {
            task.ContinueWith(t => System.Diagnostics.Trace.TraceWarning("{0} failed: {1}", operationName, t.Exception), TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
        }

        /// <summary>
        /// The same for a joinable task: its task is left to run and a failure is observed.
        /// </summary>
        public static void Forget(this JoinableTask joinableTask)
        {
            joinableTask.Task.Forget();
        }

        /// <summary>
        /// Rethrows a failure of the task on the caller's synchronization context (the UI thread),
        /// where it reaches the unhandled-exception handlers, instead of leaving it in the task.
        /// </summary>
        public static async void ForceExceptionsToForeground(this Task task)
        {
            await task;
        }
    }
}
