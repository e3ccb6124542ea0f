/*
 * Event data reporting whether a stage operation was cancelled, optionally naming the affected
 * shape. Both values are fixed at construction, and Shape stays null when the single-argument
 * constructor is used.
 */
using System;

namespace Zaldaren.Design
{
    public sealed class StageOperationCancelEventArgs : EventArgs
    {

        public IShape Shape { get; }

        public bool Cancelled { get; }

        public StageOperationCancelEventArgs(bool cancelled)
        {
            Cancelled = cancelled;
        }

        public StageOperationCancelEventArgs(IShape shape, bool cancelled)
            : this(cancelled)
        {
            Shape = shape;
        }

    }
}
