using System.Threading.Tasks;

namespace Zaldaren.Threading;

/// <summary>
/// A gate that is open while its count is at most <c>maximumCount</c>: each Increment closes it
/// one step and each Decrement opens it one step. WaitAsync completes once the gate is open.
/// </summary>
public sealed class AsyncGate : IAsyncGate
{
    private readonly object syncRoot = new object();
    private readonly int maximumCount;
    private int count;
    private TaskCompletionSource<bool> opened = NewOpened();

    public AsyncGate(int maximumCount)
    {
        this.maximumCount = maximumCount;
        opened.SetResult(true);
    }

    public bool IsOpen
    {
        get
        {
            lock (syncRoot)
            {
                return count <= maximumCount;
            }
        }
    }

    public void Increment()
    {
        lock (syncRoot)
        {
            count++;
            if (count == maximumCount + 1)
            {
                opened = NewOpened();
            }
        }
    }

    public void Decrement()
    {
        TaskCompletionSource<bool> toOpen = null;
        lock (syncRoot)
        {
            count--;
            if (count == maximumCount)
            {
                toOpen = opened;
            }
        }

        toOpen?.TrySetResult(true);
    }

    public Task WaitAsync()
    {
        lock (syncRoot)
        {
            return opened.Task;
        }
    }

    private static TaskCompletionSource<bool> NewOpened()
    {
        return new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
    }
}
