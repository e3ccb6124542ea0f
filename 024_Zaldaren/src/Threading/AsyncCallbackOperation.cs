using System;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace Zaldaren.Threading
{
    /// <summary>
    /// Pending operations form a stack, so each OperationComplete result goes to the most recently
    /// started operation that is still waiting.
    /// </summary>
    public sealed class AsyncCallbackOperation<T>
    {
        private readonly ConcurrentStack<TaskCompletionSource<T>> completionSourceStack;

        public AsyncCallbackOperation()
        {
            this.completionSourceStack = new ConcurrentStack<TaskCompletionSource<T>>();
        }

        /// <summary>
        ///     Starts the operation.
        /// </summary>
        /// <param name="startOperation">
        ///     Starts an operation the results of which will be handled by
        ///     OperationComplete.
        /// </param>
        /// <returns>A task that will wait for the result reported via call to OperationComplete</returns>
        public Task<T> StartOperation(Action startOperation)
        {
            var completionSource = new TaskCompletionSource<T>();
            // The source is pushed before starting, so a callback that completes synchronously
            // inside startOperation already finds it.
            this.completionSourceStack.Push(completionSource);
            startOperation();
            return completionSource.Task;
        }

        public void OperationComplete(T result)
        {
            if(!this.completionSourceStack.TryPop(out var completionSource))
            {
                throw new InvalidOperationException("No tasks pending");
            }

            completionSource.SetResult(result);
        }
    }
}
