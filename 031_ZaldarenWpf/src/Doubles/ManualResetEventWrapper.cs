using System.Threading;

namespace Zaldaren.Doubles.Windows.Threading;

/// <summary>
/// <see cref="ManualResetEvent"/> behind <see cref="IManualResetEvent"/>; the container's factory
/// passes the initial state.
/// </summary>
public sealed class ManualResetEventWrapper : IManualResetEvent
{
    private readonly ManualResetEvent manualResetEvent;

    public ManualResetEventWrapper(bool initialState)
    {
        manualResetEvent = new ManualResetEvent(initialState);
    }

    public bool Set() => manualResetEvent.Set();

    public bool WaitOne() => manualResetEvent.WaitOne();

    public void Dispose() => manualResetEvent.Dispose();
}
