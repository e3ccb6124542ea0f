using System;
using System.Text;
using System.Threading;

namespace Zaldaren.Design;

/// <summary>
/// Tracks a single asynchronous preview request.
/// </summary>
/// <remarks>
/// Bundles a method delegate, its arguments, and a manual reset event so callers can await the result of a
/// background operation.
/// </remarks>
public sealed class PreviewWorkItem : IAsyncResult
{
    /// <summary>
    /// Holds a delegate call for the preview queue and exposes it as IAsyncResult; Id and Version
    /// identify which request it belongs to.
    /// </summary>
    private readonly System.AsyncCallback callback;
    private readonly Guid id;
    private readonly int version;

    private readonly object[] args;
    private readonly ManualResetEvent completedEvent;
    private readonly object asyncState;
    private readonly Delegate method;
    private bool completed;
    private object methodReturnedValue;

    internal PreviewWorkItem(object asyncState, Delegate method, AsyncCallback callback, Guid id, int version, object[] args)
    {
        this.asyncState = asyncState;
        this.method = method;
        this.args = args;
        // Never signaled until CallBack runs, so waiters block until the work item is executed.
        completedEvent = new ManualResetEvent(false);
        completed = false;
        this.callback = callback;
        this.id = id;
        this.version = version;
    }

    object IAsyncResult.AsyncState => asyncState;

    public Guid Id => id;

    public int Version => version;

    WaitHandle IAsyncResult.AsyncWaitHandle => completedEvent;

    bool IAsyncResult.CompletedSynchronously => false;

    bool IAsyncResult.IsCompleted => Completed;

    private bool Completed
    {
        get
        {
            // Locks on this instance; external code locking the same object would contend with
            // these accessors.
            lock (this)
            {
                return completed;
            }
        }
        set
        {
            lock (this)
            {
                completed = value;
            }
        }
    }

    internal void CallBack()
    {
        // Exceptions from the invoked method propagate out of CallBack, but the event is still set
        // and Completed is true.
        try
        {
            MethodReturnedValue = method.DynamicInvoke(args);
        }
        finally
        {
            // Completed is set before the wait handle is signaled, so a woken waiter sees
            // IsCompleted as true.
            Completed = true;
            completedEvent.Set();
        }
        if (callback != null)
        {
            // The callback runs on the thread that calls CallBack, after the result is stored.
            callback(this);
        }
    }

    internal object MethodReturnedValue
    {
        get
        {
            lock (this)
            {
                return methodReturnedValue;
            }
        }
        set
        {
            lock (this)
            {
                methodReturnedValue = value;
            }
        }
    }

    /// <summary>
    /// Returns a string representation of the object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        var sb = new StringBuilder();
        sb.Append(method.Method.Name);
        sb.Append('(');
        var first = true;
        if (args != null)
        {
            foreach (var arg in args)
            {
                if (first)
                {
                    first = false;
                }
                else
                {
                    sb.Append(", ");
                }
                sb.Append(arg);
            }
        }
        sb.Append(") = ");
        // Before CallBack runs, this appends nothing after "=", since the returned value is still
        // null.
        sb.Append(MethodReturnedValue);
        return sb.ToString();
    }
}
