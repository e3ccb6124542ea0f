/*
 * Signal that async callers await: waiters share one task, Set completes it, and Reset swaps in a
 * pending one.
 */
using System.Threading.Tasks;

namespace Zaldaren.Threading;

public sealed class AsyncManualResetEvent
{
    private readonly object lockObject;
    private TaskCompletionSource<bool> taskCompletionSource;

    public AsyncManualResetEvent(bool initialState)
    {
        lockObject = new object();
        taskCompletionSource = new TaskCompletionSource<bool>();
        if (initialState)
        {
            taskCompletionSource.SetResult(true);
        }
    }

    public Task WaitAsync()
    {
        lock (lockObject)
        {
            return taskCompletionSource.Task;
        }
    }

    public void Set()
    {
        lock (lockObject)
        {
            // TrySetResult makes repeated Set calls harmless once the task is already complete.
            taskCompletionSource.TrySetResult(true);
        }
    }

    public void Reset()
    {
        lock (lockObject)
        {
            // Only a completed task is replaced, so resetting an unset event keeps earlier waiters
            // on the task that a later Set completes.
            if (taskCompletionSource.Task.IsCompleted)
            {
                taskCompletionSource = new TaskCompletionSource<bool>();
            }
        }
    }
}
