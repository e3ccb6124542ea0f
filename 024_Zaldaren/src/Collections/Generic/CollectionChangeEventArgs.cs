using System;

namespace Zaldaren.Collections.Generic
{
    /// <summary>
    /// The kind of change a list is making or made, and the item it concerns (default for changes
    /// such as Clear or Sort that concern no single item).
    /// </summary>
    public sealed class CollectionChangeEventArgs<T> : EventArgs
    {
        public CollectionChangeEventArgs(CollectionChangeReason reason, T value = default)
        {
            Reason = reason;
            Value = value;
        }

        public CollectionChangeReason Reason { get; }

        public T Value { get; }
    }
}
