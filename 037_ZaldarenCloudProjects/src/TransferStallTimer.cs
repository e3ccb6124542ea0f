using System;
using System.Threading;
namespace Zaldaren.CloudProjects;

/// <summary>
/// A progress-reset watchdog for one chunked-transfer call: cancels the caller's token when no
/// <see cref="Reset" /> lands within <see cref="Timeout" />.
/// </summary>
/// <remarks>
/// <para>
/// The constructor ARMS the timer, so the idiom is a <c>using</c> declaration, which
/// disposes at scope exit — the timer can't outlive the call that owns it.
/// </para>
/// <para>
/// <see cref="HasStalled" /> distinguishes our timeout from the caller's cancellation, and
/// <see cref="Reset" /> re-arms the ORIGINAL window.
/// </para>
/// </remarks>
internal sealed class TransferStallTimer : IDisposable
{
    public TimeSpan Timeout { get; }

    private readonly CancellationTokenSource source;
    private readonly CancellationToken callerToken;

    public TransferStallTimer(TimeSpan timeout, CancellationToken cancellationToken)
    {
        Timeout = timeout;
        callerToken = cancellationToken;
        source = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        // Armed here, so the window starts at construction even before the first Reset.
        source.CancelAfter(timeout);
    }

    /// <summary>
    /// The linked token to pass to callees — cancelled either by the caller or by a stall
    /// (see <see cref="HasStalled" />).
    /// </summary>
    public CancellationToken Token => source.Token;

    /// <summary>
    /// Whether the window elapsed rather than the caller's own token being cancelled — the
    /// seam between "no data for <see cref="Timeout" />" and "the caller cancelled".
    /// </summary>
    public bool HasStalled => source.IsCancellationRequested && !callerToken.IsCancellationRequested;

    /// <summary>
    /// Re-arms the full <see cref="Timeout" /> window from now; a cancellation that has
    /// already fired stays fired.
    /// </summary>
    public void Reset()
    {
        try
        {
            // CancelAfter replaces the pending deadline rather than adding to it.
            source.CancelAfter(Timeout);
        }
        catch (ObjectDisposedException)
        {
            // A timer Reset after scope exit has nothing left to reset.
        }
    }

    /// <summary>
    /// Disposing does not cancel the token; a later Reset then hits the catch above.
    /// </summary>
    public void Dispose() => source.Dispose();
}
