using System;

namespace Zaldaren.Doubles.Windows.Threading;

/// <summary>
/// A manual-reset event as its users call it, so that code can take the event or a double of it.
/// </summary>
public interface IManualResetEvent : IDisposable
{
    bool Set();

    bool WaitOne();
}
