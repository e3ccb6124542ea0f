/*
 * Cancelable event data that starts with Cancel false and records whether multiple items are being
 * deleted.
 */
using System.ComponentModel;

namespace Zaldaren.Timeline.Events;

public sealed class TimeManagerCancelEventArgs : CancelEventArgs
{
    public bool DeletingMultiple { get; }

    public TimeManagerCancelEventArgs(bool deletingMultiple) : base(false)
    {
        DeletingMultiple = deletingMultiple;
    }
}
