using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Threading;

/// <summary>
/// Provides cooperative yielding for background workers whose foreground time slice has elapsed.
/// </summary>
public interface IWorkSlicer
{
    /// <summary>
    /// Yields control to another thread when the foreground time slice is due.
    /// </summary>
    /// <param name="cancellationToken">The token used to observe cancellation.</param>
    /// <returns>A task that completes after control has yielded, if the time slice was due.</returns>
    Task YieldIfDueAsync(CancellationToken cancellationToken);

    /// <summary>
    /// Temporarily stops time-slice accounting for CPU time outside the protected worker.
    /// </summary>
    /// <returns>A disposable scope that resumes accounting when disposed.</returns>
    IDisposable PauseSlice();
}
