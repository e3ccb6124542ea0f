using System;
using System.ComponentModel;

namespace Zaldaren.Threading;

/// <summary>
/// A callback invoked when an asynchronous task finishes.
/// </summary>
public delegate void AsyncTaskCallback(
    Guid taskId,
    object? methodReturnState,
    bool completed,
    bool taskCancelled,
    Exception? exception);

/// <summary>
/// Defines a work item and execution context
/// </summary>
public interface IAsyncTaskStatus
{
    Guid CorrelationGuid { get; set; }
    Guid TaskId { get; }

    
    void Ready();

    /// <summary>
    /// Cancels the task's execution
    /// </summary>
    void CancelTask();

    /// <summary>
    /// Blocks the calling thread until the task completes
    /// </summary>
    void WaitToComplete(int timeout);

    void WaitToComplete();

    /// <summary>
    /// The callback reports completion, cancellation and any exception as separate arguments, so
    /// handlers should check each rather than only the exception.
    /// </summary>
    event AsyncTaskCallback TaskCompleted;

    event ProgressTypeChangedHandler ProgressTypeChanged;
    event StatusMessageEventHandler ProgressStatusTextChanged;
    event ProgressChangedEventHandler ProgressChanged;
}

/// <summary>
/// This is distinct from System.IProgress&lt;T&gt;. It is not generic, and it also carries status
/// text, a progress type and a cancellation flag.
/// </summary>
public interface IProgress
{
    bool Cancelled { get; }
    void UpdateProgress(int progressPercentage);
    void SetStatusMessage(string statusMessage);
    void SetProgressType(ProgressType progressType);
}

public interface ITickableProgress : IProgress
{
    int MajorTickThreshold { get; set; }
    int MinorTickThreshold { get; set; }

    void MinorTick();
    void MajorTick();
}

/// <summary>
/// Represents a group of work items.
/// </summary>
public interface IWorkItemsGroup
{
    string Name { get; set; }

    void WaitForIdle();
    bool WaitForIdle(TimeSpan timeout);
    bool WaitForIdle(int millisecondsTimeout);
    int WaitingCallbacks { get; }
    void Cancel();
    void Start();
}
