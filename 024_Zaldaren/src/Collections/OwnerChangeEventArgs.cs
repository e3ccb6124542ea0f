using System;

namespace Zaldaren.Collections
{
    /// <summary>
    /// Why an item's owner is changing or changed.
    /// </summary>
    public sealed class OwnerChangeEventArgs : EventArgs
    {
        public OwnerChangeEventArgs(OwnerChangeReason reason)
        {
            Reason = reason;
        }

        public OwnerChangeReason Reason { get; }
    }
}
