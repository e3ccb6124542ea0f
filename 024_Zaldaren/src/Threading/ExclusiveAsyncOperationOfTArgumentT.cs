using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Zaldaren.Threading
{
    /// <summary>
    /// Runs an asynchronous operation with an argument at most once at a time for each argument:
    /// callers that start it with the same argument while it runs share the run in flight.
    /// </summary>
    public sealed class ExclusiveAsyncOperation<TArgument, T>
    {
        private readonly object gate = new object();
        private readonly Func<TArgument, Task<T>> start;
        private readonly Dictionary<TArgument, Task<T>> running = new Dictionary<TArgument, Task<T>>();

        public ExclusiveAsyncOperation(Func<TArgument, Task<T>> start)
        {
            this.start = start;
        }

        /// <summary>
        /// For an operation with no result (T is Task): the run completes when the started task
        /// does, and its result is that task.
        /// </summary>
        public ExclusiveAsyncOperation(Func<TArgument, Task> start)
        {
            this.start = async argument =>
            {
                var task = start(argument);
                await task.ConfigureAwait(false);
                return (T)(object)task;
            };
        }

        public Task<T> StartAsync(TArgument argument)
        {
            lock (gate)
            {
                if (!running.TryGetValue(argument, out var task))
                {
                    task = RunAsync(argument);
                    running[argument] = task;
                }

                return task;
            }
        }

        private async Task<T> RunAsync(TArgument argument)
        {
            // Yields first, so the run is stored as in flight before it can finish.
            await Task.Yield();
            try
            {
                return await Task.Run(() => start(argument)).ConfigureAwait(false);
            }
            finally
            {
                lock (gate)
                {
                    running.Remove(argument);
                }
            }
        }
    }
}
