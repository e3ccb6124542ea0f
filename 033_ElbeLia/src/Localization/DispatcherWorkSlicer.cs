using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Zaldaren.Threading;

namespace ElbeLia.Localization;

/// <summary>
/// Slices a long loop into short chunks that yield back to the dispatcher between slices.
/// <para>
/// Each slice:
/// <list type="number">
/// <item>is wrapped in a handle obtained from the injected <see cref="beginSlice"/></item>
/// <item>runs work until its slice budget is used up</item>
/// <item>then disposes the handle and yields the dispatcher at <see cref="DispatcherPriority.Background"/></item>
/// </list>
/// </para>
/// <para>
/// Thread safety: instances are not thread safe.
/// </para>
/// </summary>
internal sealed class DispatcherWorkSlicer : IWorkSlicer, IDisposable
{
    /// <summary>
    /// Uses a 30 ms budget per slice.
    /// </summary>
    public DispatcherWorkSlicer(Func<IDisposable> beginSlice)
        : this(beginSlice, DefaultSliceDuration)
    {
    }

    /// <summary>
    /// Creates a slicer and begins its first slice.
    /// </summary>
    internal DispatcherWorkSlicer(Func<IDisposable> beginSlice, TimeSpan sliceDuration)
    {
        this.beginSlice = beginSlice;
        this.sliceDuration = sliceDuration;
        //explicit *start* 
        currentSlice = beginSlice();
    }

    /// <summary>
    /// Time budget of a slice when none is given.
    /// </summary>
    private static readonly TimeSpan DefaultSliceDuration = TimeSpan.FromMilliseconds(30);

    private IDisposable currentSlice;
    private readonly Func<IDisposable> beginSlice;
    private readonly Stopwatch sliceStopwatch = Stopwatch.StartNew();
    private readonly TimeSpan sliceDuration;

    /// <summary>
    /// Ends any open slice; calling it again does nothing.
    /// </summary>
    public void Dispose()
    {
        //implicit stop:
        currentSlice?.Dispose();
        currentSlice = null;
    }

    /// <summary>
    /// Yields the dispatcher if the current slice's time budget has elapsed.
    /// <para>
    /// Call this once per item inside the loop, after finishing the item's work,
    /// so the loop ends at an item-consistent point. When the slice's budget has been used up,
    /// the current slice is disposed and an awaited
    /// <see cref="Dispatcher.Yield(DispatcherPriority)"/> at
    /// <see cref="DispatcherPriority.Background"/> hands control back to the dispatcher.
    /// Afterwards a fresh slice is begun so the next loop iteration continues.
    /// </para>
    /// </summary>
    /// <exception cref="OperationCanceledException">
    /// The provided cancellation token was canceled, either before or after
    /// yielding.
    /// </exception>
    public async Task YieldIfDueAsync(CancellationToken cancellationToken)
    {
        // Checked on every call, even when no yield is due.
        cancellationToken.ThrowIfCancellationRequested();

        // Within budget nothing changes, so calling per item costs only a clock read.
        if (sliceStopwatch.Elapsed < sliceDuration)
        {
            return;
        }

        // The slice is closed before yielding so other dispatcher work runs outside it.
        currentSlice?.Dispose();
        currentSlice = null;

        // Background priority lets input and rendering run before the loop continues.
        await Dispatcher.Yield(DispatcherPriority.Background);

        // If the caller cancelled while we were waiting for the dispatcher to yield,
        // stop now rather than spinning up another slice just to bail on it.  note slice is already torn down.
        cancellationToken.ThrowIfCancellationRequested();
        // Restarts the timer, so the next budget counts from here, not from construction.
        StartSlice();
    }

    /// <summary>
    /// Temporarily ends this slicer's current slice so other dispatcher work can run.
    /// <para>
    /// Dispose the returned handle to begin a new slice.
    /// </para>
    /// </summary>
    public IDisposable PauseSlice()
    {
        // Disposing the returned handle more than once does not begin extra slices.
        currentSlice?.Dispose();
        currentSlice = null;

        return System.Reactive.Disposables.Disposable.Create(StartSlice);
    }

    /// <summary>
    /// Begins a new time slice by invoking the injected factory. 
    /// The stopwatch is restarted so <see cref="YieldIfDueAsync"/> measures the new slice's budget from
    /// the resume point rather than from construction.
    /// </summary>
    private void StartSlice()
    {
        currentSlice = beginSlice();
        sliceStopwatch.Restart();
    }
}
