using System;
using System.Collections;
using System.Collections.Generic;

namespace Zaldaren.Collections.Generic
{
    /// <summary>
    /// Represents an ordered list that supports serialization, multicast notification, undo and redo, versioning, diagnostics and trace information generation.
    /// </summary>
    /// <typeparam name="T">The <see cref="Type"/> of the collection.</typeparam>
    public interface IThreadSafeList<T> : IThreadSafeList, IEnumerable<T>
    {
        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        /// <param name="index">The index to the item.</param>
        /// <returns>The item at the specified index.</returns>
        new T this[int index] { get; set; }

        /// <summary>
        /// Returns the number of items in the list.
        /// </summary>
        /// <returns>The total number of items in the collection.</returns>
        int Count { get; }

        /// <summary>
        /// Adds items to the collection.
        /// </summary>
        /// <param name="item">The item to add.</param>
        void Add(T item);
        /// <summary>
        /// Adds the item only if it is not present; the result tells whether it was added.
        /// </summary>
        bool AddIfAbsent(T item);

        /// <summary>
        /// Inserts the item directly after the anchor item.
        /// </summary>
        void InsertAfter(T anchor, T item);
        /// <summary>
        /// Like InsertAfter, but returns false when the insert cannot be done.
        /// </summary>
        bool TryInsertAfter(T anchor, T item);

        /// <summary>
        /// Inserts the item directly before the anchor item.
        /// </summary>
        void InsertBefore(T anchor, T item);
        /// <summary>
        /// Like InsertBefore, but returns false when the insert cannot be done.
        /// </summary>
        bool TryInsertBefore(T anchor, T item);

        /// <summary>
        /// Inserts the item at index 0.
        /// </summary>
        void InsertFirst(T item);

        /// <summary>
        /// Removes the specified item from the list.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <returns>A boolean value indicating if the <paramref name="item"/> was found and removed from the list.</returns>
        bool Remove(T item);

        /// <summary>
        /// Detaches the specified item from the list without disposing it.
        /// </summary>
        /// <param name="item">The item to detach.</param>
        /// <returns>A boolean value indicating if the <paramref name="item"/> was found and detached from the list.</returns>
        bool Detach(T item);
        /// <summary>
        /// True when the item is in the list.
        /// </summary>
        bool Contains(T item);
        /// <summary>
        /// Removes all items from the list.
        /// </summary>
        void Clear();

        /// <summary>
        /// Returns the index of the specified item in the collection.
        /// </summary>
        /// <param name="item">The item to search for.</param>
        /// <returns>The index of the item.</returns>
        int IndexOf(T item);
        /// <summary>
        /// Returns the first item that matches.
        /// </summary>
        T Find(Predicate<T> match);
        /// <summary>
        /// Returns a new list of every item that matches.
        /// </summary>
        List<T> FindAll(Predicate<T> match);

        /// <summary>
        /// Adds the items in order, at the end of the list.
        /// </summary>
        void AddRange(IEnumerable<T> collection);
        /// <summary>
        /// Replaces itemsToReplace with the replacement items, placed relative to the anchor;
        /// isAfterAnchor picks which side.
        /// </summary>
        void ReplaceRange(T anchor, IReadOnlyList<T> itemsToReplace, IEnumerable<T> replacement, bool isAfterAnchor = false);

        /// <summary>
        /// Removes all items that from the collection that match the given predicate.
        /// </summary>
        /// <param name="match">The <see cref="Predicate{T}"/> delegate used to determine if an item should be removed.</param>
        /// <returns>A value indicating the number of items removed.</returns>
        int RemoveAll(Predicate<T> match);

        /// <summary>
        /// Returns a new list with every item converted.
        /// </summary>
        List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter);

        /// <summary>
        /// Read-only view of the list.
        /// </summary>
        IReadOnlyList<T> AsReadOnly();
        /// <summary>
        /// Copies the items into a new array.
        /// </summary>
        T[] ToArray();

        /// <summary>
        /// Sorts the list in place with the given comparison.
        /// </summary>
        void Sort(Comparison<T> comparison);

        /// <summary>
        /// Moves an existing item to the given index.
        /// </summary>
        void MoveTo(T item, int index);

        /// <summary>
        /// Runs the action once for each item.
        /// </summary>
        void ForEach(Action<T> action);

        /// <summary>
        /// Raised after an item is inserted.
        /// </summary>
        event EventHandler<ItemEventArgs<T>> Inserted;
        /// <summary>
        /// Raised after an item is removed.
        /// </summary>
        event EventHandler<ItemEventArgs<T>> Removed;
        /// <summary>
        /// Raised after an item is moved.
        /// </summary>
        event EventHandler<ItemEventArgs<T>> Moved;
        /// <summary>
        /// Changing is raised before a change and Changed after it; CollectionChangeReason tells
        /// which kind.
        /// </summary>
        event EventHandler<CollectionChangeEventArgs<T>> Changing;
        event EventHandler<CollectionChangeEventArgs<T>> Changed;
    }
}
