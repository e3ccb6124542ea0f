using System;

namespace Zaldaren.Threading;

/// <summary>
/// A delegate called after a work item has executed.
/// </summary>
public delegate void PostExecuteWorkItemCallback(IWorkItemResult wir);

/// <summary>
/// Defines when to call the PostExecuteWorkItemCallback
/// </summary>
[Flags]
public enum CallToPostExecute
{
    Never = 0x00,
    WhenWorkItemCanceled = 0x01,
    WhenWorkItemNotCanceled = 0x02,
    /// <summary>
    /// Always has both bits set. Never is zero, so test for it by equality, because HasFlag(Never)
    /// is true for every value.
    /// </summary>
    Always = WhenWorkItemCanceled | WhenWorkItemNotCanceled
}

/// <summary>
/// The handle of a queued work item.
/// </summary>
public interface IWorkItemResult
{
    /// <summary>
    /// Cancels the work item if it has not started; false when it could not be cancelled.
    /// </summary>
    bool Cancel();
}
