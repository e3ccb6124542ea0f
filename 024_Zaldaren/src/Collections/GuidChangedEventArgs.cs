using System;

namespace Zaldaren.Collections
{
    /// <summary>
    /// An item's Guid replaced: references to OldGuid now go to NewGuid.
    /// </summary>
    public sealed class GuidChangedEventArgs : EventArgs
    {
        public GuidChangedEventArgs(Guid oldGuid, Guid newGuid)
        {
            OldGuid = oldGuid;
            NewGuid = newGuid;
        }

        public Guid OldGuid { get; }

        public Guid NewGuid { get; }
    }
}
