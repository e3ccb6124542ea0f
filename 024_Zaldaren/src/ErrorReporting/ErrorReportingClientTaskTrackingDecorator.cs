using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Zaldaren.Model;

namespace Zaldaren.ErrorReporting
{
    /// <summary>
    /// Remembers the sends it passes on, so a program can wait for them before it exits.
    /// </summary>
    internal sealed class ErrorReportingClientTaskTrackingDecorator : IErrorReportingClientTaskTrackingDecorator
    {
        private readonly IErrorReportingClient errorReportingClient;
        private readonly List<Task> tasks = new();

        public ErrorReportingClientTaskTrackingDecorator(IErrorReportingClient errorReportingClient)
        {
            this.errorReportingClient = errorReportingClient;
        }

        public Task SendAsync(IErrorReport errorReport)
        {
            var task = errorReportingClient.SendAsync(errorReport);
            lock (tasks)
            {
                tasks.RemoveAll(pending => pending.IsCompleted);
                tasks.Add(task);
            }

            return task;
        }

        public Task WaitAllTasks()
        {
            lock (tasks)
            {
                // Waits for each send to end, whether or not it succeeded.
                return Task.WhenAll(tasks.Select(task => task.ContinueWith(_ => { }, TaskScheduler.Default)));
            }
        }
    }
}
