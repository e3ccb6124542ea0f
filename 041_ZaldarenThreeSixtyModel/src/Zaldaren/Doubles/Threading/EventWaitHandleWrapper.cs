using System;
using System.Threading;

namespace Zaldaren.Doubles.Threading;

/// <summary>
/// IWaitHandle over an EventWaitHandle; disposing it closes the handle.
/// </summary>
public sealed class EventWaitHandleWrapper : IWaitHandle
{
    private readonly EventWaitHandle eventWaitHandle;

    public EventWaitHandleWrapper(EventWaitHandle eventWaitHandle)
    {
        this.eventWaitHandle = eventWaitHandle;
    }

    public bool Set() => eventWaitHandle.Set();

    public bool Wait() => eventWaitHandle.WaitOne();

    public bool Wait(TimeSpan timeout) => eventWaitHandle.WaitOne(timeout);

    public void Dispose() => eventWaitHandle.Dispose();
}
