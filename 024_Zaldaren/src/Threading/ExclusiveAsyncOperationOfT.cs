using System;
using System.Threading.Tasks;

namespace Zaldaren.Threading
{
    /// <summary>
    /// Runs an asynchronous operation with a result at most once at a time: callers that start it
    /// while it runs share the result of the run in flight.
    /// </summary>
    public sealed class ExclusiveAsyncOperation<T>
    {
        private readonly object gate = new object();
        private readonly Func<Task<T>> start;
        private Task<T> running;

        public ExclusiveAsyncOperation(Func<Task<T>> start)
        {
            this.start = start;
        }

        public Task<T> StartAsync()
        {
            lock (gate)
            {
                if (running == null)
                {
                    running = RunAsync();
                }

                return running;
            }
        }

        private async Task<T> RunAsync()
        {
            // Yields first, so the run is stored as in flight before it can finish.
            await Task.Yield();
            try
            {
                return await Task.Run(start).ConfigureAwait(false);
            }
            finally
            {
                lock (gate)
                {
                    running = null;
                }
            }
        }
    }
}
