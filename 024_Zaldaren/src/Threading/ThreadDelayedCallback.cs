using System;
using System.Threading;

namespace Zaldaren.Threading;

/// <summary>
/// Runs Start on a timer thread once the delay has passed, unless the callback is disposed first;
/// disposing after Start has run calls Finish. A callback made with enabled false never starts.
/// </summary>
public abstract class ThreadDelayedCallback : IDisposable
{
    private readonly object syncRoot = new object();
    private Timer timer;
    private bool started;

    protected ThreadDelayedCallback(TimeSpan delay, bool enabled)
    {
        if (enabled)
            timer = new Timer(_ => Elapsed(), null, delay, Timeout.InfiniteTimeSpan);
    }

    public virtual void Start()
    {
        started = true;
    }

    public virtual void Finish()
    {
        started = false;
    }

    private void Elapsed()
    {
        lock (syncRoot)
        {
            if (timer is not null)
                Start();
        }
    }

    public void Dispose()
    {
        lock (syncRoot)
        {
            timer?.Dispose();
            timer = null;
            if (started)
                Finish();
        }
    }
}
