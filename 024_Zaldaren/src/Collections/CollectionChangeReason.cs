namespace Zaldaren.Collections
{
    /// <summary>
    /// Indicates the reason for a <see cref="Zaldaren.Collections.ObservableCollection{T}.CollectionChanging"/> 
    /// notification.
    /// </summary>
    public enum CollectionChangeReason
    {
        /// <summary>
        /// <see cref="Zaldaren.Collections.ObservableCollection{T}"/> method Add() was called, or operator += was used.
        /// </summary>
        Add,
        /// <summary>
        /// Observable collection method Remove() was called, or operator -= was used.
        /// </summary>
        Remove,
        /// <summary>
        /// Observable collection method Move() was called.
        /// </summary>
        Move,
        /// <summary>
        /// The collection indexer was used to replace an existing item; e.g. myCollection[0] = someItem.
        /// </summary>
        Set,
        /// <summary>
        /// The Clear() method was called.
        /// </summary>
        Clear,
        /// <summary>
        /// The Sort() method was called.
        /// </summary>
        Sort,
        /// <summary>
        /// The Reverse() method was called.
        /// </summary>
        Reverse,
        /// <summary>
        /// The BeginUpdate() method was called.
        /// </summary>
        Batch
    }
}
