using System;
using System.Text;
using System.Threading;

namespace Zaldaren.Capture.Recording;

/// <summary>
/// A delegate call queued for the recording or Flashback editor thread, handed back to the caller
/// as its IAsyncResult. The wait handle is set once the call has run, or at once by Signal when the
/// queue is blocked.
/// </summary>
public sealed class RecordingThreadWorkItem : IAsyncResult
{
    private readonly object? asyncState;
    private readonly Delegate method;
    private readonly object[] args;
    private readonly ManualResetEvent completedEvent = new ManualResetEvent(false);
    private volatile bool completed;

    public RecordingThreadWorkItem(object? asyncState, Delegate method, object[] args)
    {
        this.asyncState = asyncState;
        this.method = method;
        this.args = args;
    }

    public object? AsyncState => asyncState;
    public WaitHandle AsyncWaitHandle => completedEvent;
    public bool CompletedSynchronously => false;
    public bool IsCompleted => completed;

    /// <summary>
    /// True once the method has run; false for an item signalled without running.
    /// </summary>
    public bool Completed
    {
        get => completed;
        set => completed = value;
    }

    public object? MethodReturnedValue { get; private set; }

    /// <summary>
    /// Runs the method on the calling thread, keeps its result and releases the waiters.
    /// </summary>
    public void CallBack()
    {
        MethodReturnedValue = method.DynamicInvoke(args);
        Completed = true;
        completedEvent.Set();
    }

    /// <summary>
    /// Releases the waiters without running the method.
    /// </summary>
    public void Signal()
    {
        completedEvent.Set();
    }

    public override string ToString()
    {
        var sb = new StringBuilder(method.Method.Name).Append('(');
        if (args != null)
        {
            sb.Append(string.Join(", ", args));
        }
        return sb.Append(") = ").Append(MethodReturnedValue).ToString();
    }
}
