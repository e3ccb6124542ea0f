using System;

namespace Zaldaren.Threading;

/// <summary>
/// Thrown when a token is asked of a cancellation source that has already been disposed.
/// </summary>
public sealed class CancellationTokenDisposedException : Exception
{
    public CancellationTokenDisposedException(ObjectDisposedException innerException)
        : base(innerException.Message, innerException)
    {
    }
}
