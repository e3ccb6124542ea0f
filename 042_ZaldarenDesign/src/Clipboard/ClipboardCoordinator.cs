/*
 * Keeps the latest clipboard snapshot and runs paste requests against it. RefreshSnapshot expires
 * the old snapshot and publishes a new capture. When the clipboard is unavailable, a read throws
 * or payload kinds fail to capture, a one-shot timer retries on a small budget and calls the
 * change callback once a usable snapshot arrives. Paste cancels any earlier paste, then tries a V2
 * handler, then the binding's own Paste, then the fallback delegate.
 */
using Zaldaren.Model;
using Microsoft.VisualStudio.Threading;
using System;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Design.Clipboard;

/// <summary>
/// Coordinates clipboard snapshot lifecycle and paste behavior.
/// </summary>
internal sealed class ClipboardCoordinator : IDisposable
{
    /// <summary>
    /// A capture with failed kinds gets 2 timed retries, so at most 3 attempts. An unavailable
    /// clipboard or a thrown read gets 3 retries. Retries are 100 ms apart.
    /// </summary>
    private const int MaxFormatDataReadRetryCount = 2;
    private const int MaxSnapshotRefreshRetryCount = 3;
    private const int SnapshotRefreshRetryIntervalMs = 100;
    private bool _isDisposed;
    private int _formatDataReadRetryCount;
    private int _snapshotRefreshRetryCount;
    private readonly ClipboardSnapshotFactory _snapshotFactory;
    private readonly JoinableTaskFactory _joinableTaskFactory;
    private readonly Action _notifyClipboardChange;
    private readonly System.Windows.Forms.Timer _snapshotRefreshRetryTimer;

    /// <summary>
    /// Gets the current clipboard data.
    /// </summary>
    public ClipboardSnapshot CurrentSnapshot => Volatile.Read(ref _currentSnapshot);

    public ClipboardCoordinator(
        ClipboardSnapshotFactory snapshotFactory,
        JoinableTaskFactory joinableTaskFactory,
        Action notifyClipboardChange)
        : this(snapshotFactory, joinableTaskFactory, notifyClipboardChange, new System.Windows.Forms.Timer())
    {
    }

    /// <summary>
    /// Starts as Unavailable, so CanPaste and Paste refuse until a capture is published.
    /// </summary>
    private ClipboardSnapshot _currentSnapshot = ClipboardSnapshot.Unavailable;
    private CancellationTokenSource _pasteCancellationTokenSource = new();

    internal ClipboardCoordinator(
        ClipboardSnapshotFactory snapshotFactory,
        JoinableTaskFactory joinableTaskFactory,
        Action notifyClipboardChange,
        System.Windows.Forms.Timer snapshotRefreshRetryTimer)
    {
        _snapshotFactory = snapshotFactory ?? throw new ArgumentNullException(nameof(snapshotFactory));
        _joinableTaskFactory = joinableTaskFactory ?? throw new ArgumentNullException(nameof(joinableTaskFactory));
        _notifyClipboardChange = notifyClipboardChange ?? throw new ArgumentNullException(nameof(notifyClipboardChange));
        _snapshotRefreshRetryTimer = snapshotRefreshRetryTimer ?? throw new ArgumentNullException(nameof(snapshotRefreshRetryTimer));
        // A WinForms timer raises Tick on the UI thread through the message loop, which lets the
        // retry rebuild the snapshot there.
        _snapshotRefreshRetryTimer.Interval = SnapshotRefreshRetryIntervalMs;
        _snapshotRefreshRetryTimer.Tick += SnapshotRefreshRetryTimer_Tick;
    }

    /// <summary>
    /// Cancels any active paste request and releases the retry timer.
    /// </summary>
    public void Dispose()
    {
        if (_isDisposed)
        {
            return;
        }

        _isDisposed = true;
        _pasteCancellationTokenSource.Cancel();
        _pasteCancellationTokenSource.Dispose();
        _snapshotRefreshRetryTimer.Dispose();
    }

    public void RefreshSnapshot()
    {
        ThreadHelper.ThrowIfNotOnUIThread();

        // Expiring first makes anyone holding the old snapshot see it as no longer current. Expire
        // leaves the shared Unavailable instance unchanged.
        CurrentSnapshot.Expire();
        Volatile.Write(ref _currentSnapshot, CreateSafeSnapshot());
    }

    public ClipboardPasteContext CreatePasteContext(IClipboard binding, PasteFormatting pasteFormatting)
    {
        return new ClipboardPasteContext(binding, pasteFormatting, CurrentSnapshot);
    }

    /// <summary>
    /// Determines whether the current snapshot can paste.
    /// </summary>
    public bool CanPaste(IClipboard binding)
    {
        if (!CurrentSnapshot.IsCurrent)
        {
            return false;
        }

        // A V2 handler decides from a context built with Formatted paste. Other bindings use their
        // CanPaste flag, and a null binding gives false.
        return binding is IClipboardPasteHandlerV2 pasteHandler
            ? pasteHandler.CanPaste(CreatePasteContext(binding, PasteFormatting.Formatted))
            : binding?.CanPaste == true;
    }

    public bool Paste(
        IClipboard binding,
        PasteFormatting pasteFormatting,
        Action<PasteFormatting>? fallbackPaste,
        CancellationToken cancellationToken = default)
    {
        if (_isDisposed)
        {
            throw new ObjectDisposedException(nameof(ClipboardCoordinator));
        }

        ClipboardSnapshot snapshot = CurrentSnapshot;
        if (binding == null || (snapshot is not null && !snapshot.IsCurrent))
        {
            return false;
        }

        // The linked token fires if a later StartPaste or Dispose supersedes this paste, or if the
        // caller cancels. The using statement disposes only the linked source.
        using var pasteCancellationTokenSource = StartPaste(cancellationToken);
        var pasteCancellationToken = pasteCancellationTokenSource.Token;
        var context = new ClipboardPasteContext(binding, pasteFormatting, snapshot);
        pasteCancellationToken.ThrowIfCancellationRequested();

        if (binding is IClipboardPasteHandlerV2 pasteHandler)
        {
            try
            {
                // Run blocks until PasteAsync completes. Only a Handled result ends the paste
                // here; other results fall through to the binding's synchronous Paste.
                if (_joinableTaskFactory.Run(() => pasteHandler.PasteAsync(context, pasteCancellationToken)) is PasteResult.Handled)
                {
                    return true;
                }
            }
            catch (OperationCanceledException) when (pasteCancellationToken.IsCancellationRequested)
            {
                // Cancellation of this paste counts as handled, so neither the binding paste nor
                // the fallback runs.
                return true;
            }

            if (pasteCancellationToken.IsCancellationRequested)
            {
                return true;
            }
        }

        if (context.Binding.Paste(context.PasteFormatting))
        {
            return true;
        }

        if (pasteCancellationToken.IsCancellationRequested)
        {
            return true;
        }

        // Reached when the binding's Paste returned false without cancellation. The method returns
        // true even when no fallback delegate was given.
        fallbackPaste?.Invoke(context.PasteFormatting);
        return true;
    }

    /// <summary>
    /// The stored source is replaced before the old one is cancelled, so an earlier paste still
    /// running sees cancellation while the new source stays live. The next call or Dispose disposes
    /// the stored source; the caller disposes the returned one.
    /// </summary>
    private CancellationTokenSource StartPaste(CancellationToken cancellationToken)
    {
        var previousPasteCancellationTokenSource = _pasteCancellationTokenSource;
        var currentPasteCancellationTokenSource = new CancellationTokenSource();
        var linkedPasteCancellationTokenSource = CancellationTokenSource.CreateLinkedTokenSource(
            currentPasteCancellationTokenSource.Token,
            cancellationToken);
        _pasteCancellationTokenSource = currentPasteCancellationTokenSource;

        previousPasteCancellationTokenSource.Cancel();
        previousPasteCancellationTokenSource.Dispose();
        return linkedPasteCancellationTokenSource;
    }

    private ClipboardSnapshot CreateSafeSnapshot(bool resetRetryState = true)
    {
        ThreadHelper.ThrowIfNotOnUIThread();

        // A fresh operation should get the normal retry budget. A timer-driven retry
        // keeps the counters so its attempt is included and retry scheduling is capped.
        if (resetRetryState)
        {
            _snapshotRefreshRetryTimer.Stop();
            _formatDataReadRetryCount = 0;
            _snapshotRefreshRetryCount = 0;
        }

        try
        {
            // Read failures are logged only on the last allowed attempt. Trace: the refresh runs
            // at count 0, kinds fail, count becomes 1 and Unavailable is returned. The tick runs
            // at count 1, fails, and count becomes 2. The next tick logs, fails, finds the budget
            // spent, and the partial snapshot is returned.
            var snapshot = _snapshotFactory.Create(
                reportFormatDataReadFailures: _formatDataReadRetryCount >= MaxFormatDataReadRetryCount);

            if (snapshot.IsUnavailable)
            {
                ScheduleSnapshotRefreshRetry(
                    ref _snapshotRefreshRetryCount,
                    MaxSnapshotRefreshRetryCount);
            }
            else if (snapshot.HasCaptureFailures)
            {
                if (ScheduleSnapshotRefreshRetry(
                        ref _formatDataReadRetryCount,
                        MaxFormatDataReadRetryCount))
                {
                    // While retries remain, a partial capture is hidden as Unavailable so pasting
                    // waits for the retry.
                    return ClipboardSnapshot.Unavailable;
                }
            }
            else
            {
                _formatDataReadRetryCount = 0;
                _snapshotRefreshRetryCount = 0;
                _snapshotRefreshRetryTimer.Stop();
            }

            return snapshot;
        }
        catch (Exception ex) when (ex is not ClipboardSnapshotDataException)
        {
            // ClipboardSnapshotDataException, raised for disposable data, is not caught here. It
            // reaches the caller of RefreshSnapshot or the tick handler. Any other exception
            // counts as an unavailable clipboard.
            ScheduleSnapshotRefreshRetry(
                ref _snapshotRefreshRetryCount,
                MaxSnapshotRefreshRetryCount);
            return ClipboardSnapshot.Unavailable;
        }
    }

    private bool ScheduleSnapshotRefreshRetry(ref int retryCount, int maxRetryCount)
    {
        if (retryCount >= maxRetryCount)
        {
            return false;
        }

        retryCount++;
        _snapshotRefreshRetryTimer.Stop();
        _snapshotRefreshRetryTimer.Start();
        return true;
    }

    private void SnapshotRefreshRetryTimer_Tick(object? sender, EventArgs e)
    {
        _snapshotRefreshRetryTimer.Stop();

        CurrentSnapshot.Expire();

        var snapshot = CreateSafeSnapshot(resetRetryState: false);
        Volatile.Write(ref _currentSnapshot, snapshot);

        // Notifies only for a usable snapshot, which includes a partial one once the format retry
        // budget is spent.
        if (!snapshot.IsUnavailable)
        {
            _notifyClipboardChange();
        }
    }
}
