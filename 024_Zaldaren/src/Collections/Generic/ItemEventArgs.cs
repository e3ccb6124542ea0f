using System;

namespace Zaldaren.Collections.Generic
{
    /// <summary>
    /// The item a list inserted, removed or moved.
    /// </summary>
    public sealed class ItemEventArgs<T> : EventArgs
    {
        public ItemEventArgs(T value)
        {
            Value = value;
        }

        public T Value { get; }
    }
}
