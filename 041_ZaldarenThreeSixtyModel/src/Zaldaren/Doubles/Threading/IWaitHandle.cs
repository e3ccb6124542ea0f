using System;

namespace Zaldaren.Doubles.Threading;

/// <summary>
/// A wait handle that can be replaced in tests: signal it, or block until it is signalled.
/// </summary>
public interface IWaitHandle : IDisposable
{
    bool Set();

    bool Wait();

    bool Wait(TimeSpan timeout);
}
