using System;
using System.Threading.Tasks;

namespace Zaldaren.Threading
{
    /// <summary>
    /// Runs an asynchronous operation at most once at a time: a start while it runs joins the run
    /// in flight instead of starting another.
    /// </summary>
    public sealed class ExclusiveAsyncOperation
    {
        private readonly ExclusiveAsyncOperation<bool> operation;

        public ExclusiveAsyncOperation(Func<Task> start)
        {
            operation = new ExclusiveAsyncOperation<bool>(async () =>
            {
                await start().ConfigureAwait(false);
                return true;
            });
        }

        public Task StartAsync() => operation.StartAsync();
    }
}
