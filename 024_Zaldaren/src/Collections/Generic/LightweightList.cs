using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Collections.Generic
{
    /// <summary>
    /// Provides an implementation of an enumerable mutable strongly-typed indexed lookup list, as <see cref="List{T}"/> does. Unlike <see cref="List{T}"/>, this class does not allocate unnecessary memory until necessary.
    /// </summary>
    /// <typeparam name="T">The type of the elements in this list.</typeparam>
    public class LightweightList<T> : IList<T>, IEnumerator<T>, ICollection
    {
        #region fields
        /// <summary>
        /// Current mode of the list.
        /// </summary>
        private ListMode currentMode;

        /// <summary>
        /// Inner <see cref="List{T}"/> used when in <see cref="ListMode.List"/> mode.
        /// </summary>
        private List<T>? list;

        /// <summary>
        /// Single item stored when in <see cref="ListMode.Single"/> mode.
        /// </summary>
        private T? item;

        /// <summary>
        /// Determines if the enumerator has already enumerated the item.
        /// </summary>
        private bool enumerated;
        #endregion

        #region properties
        /// <summary>
        /// Gets the number of items currently in this list.
        /// </summary>
        public int Count
        {
            get
            {
                // Based on the mode we know the correct count
                switch (this.currentMode)
                {
                    case ListMode.Empty:
                        return 0;

                    case ListMode.Single:
                        return 1;

                    case ListMode.List:
                        // In List mode the count comes from the inner list; Empty and Single need
                        // no storage to know it.
                        return this.list!.Count;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Gets an object that holds a private lock for the object.
        /// </summary>
        public object SyncRoot => this;

        /// <summary>
        /// Gets a boolean value indicating whether access to this list is synchronized (thread safe).
        /// </summary>
        public bool IsSynchronized => false;

        /// <summary>
        /// Gets a boolean value indicating whether the list is read-only.
        /// </summary>
        public bool IsReadOnly => false;

        /// <summary>
        /// Gets or sets an item in the list by its index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get or set.</param>
        /// <returns>The element at the specified index.</returns>
        public T this[int index]
        {
            get
            {
                switch (this.currentMode)
                {
                    case ListMode.Empty:
                        throw new IndexOutOfRangeException();

                    case ListMode.Single:
                        // Single mode holds only index 0; any other index throws like an
                        // out-of-range list access.
                        if (index == 0)
                        {
                            return this.item!;
                        }
                        else
                        {
                            throw new IndexOutOfRangeException();
                        }

                    case ListMode.List:
                        return this.list![index];

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            set
            {
                switch (this.currentMode)
                {
                    case ListMode.Empty:
                        throw new IndexOutOfRangeException();

                    case ListMode.Single:
                        // Setting index 0 in Single mode replaces the held item without changing
                        // the mode.
                        if (index == 0)
                        {
                            this.item = value;
                        }
                        else
                        {
                            throw new IndexOutOfRangeException();
                        }
                        break;

                    case ListMode.List:
                        this.list![index] = value;
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Gets the current enumerator element. When in <see cref="ListMode.List"/> mode, calling this property would produce an exception, as the inner enumerator owns the current enumerator element.
        /// </summary>
        public T Current
        {
            get
            {
                switch (this.currentMode)
                {
                    case ListMode.Empty:
                        throw new IndexOutOfRangeException();

                    case ListMode.Single:
                        return this.item!;

                    case ListMode.List:
                    // In List mode the inner enumerator owns the position, so this object holds no
                    // current element to return.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Instantiates a new <see cref="LightweightList{T}"/>.
        /// </summary>
        public LightweightList()
        {
            // Set default mode
            this.currentMode = ListMode.Empty;
        }

        /// <summary>
        /// Instantiates a new <see cref="LightweightList{T}"/> with the given minimum capacity.
        /// </summary>
        /// <param name="capacity">The minimum capacity of the list.</param>
        public LightweightList(int capacity)
        {
            switch (capacity)
            {
                case 0:
                    this.currentMode = ListMode.Empty;
                    break;

                // A capacity of 1 starts the list Empty, so no inner list is allocated; the first
                // Add fills the item field.
                case 1:
                    this.currentMode = ListMode.Empty;
                    break;

                // Any capacity of 2 or more starts in List mode with a preallocated inner list, so
                // this list can be in List mode with fewer than two items until it changes.
                default:
                    this.currentMode = ListMode.List;
                    this.list = new List<T>(capacity);
                    break;
            }
        }

        /// <summary>
        /// Instantiates a copy of another list.
        /// </summary>
        /// <param name="collection">The list to copy.</param>
        public LightweightList(LightweightList<T> collection)
        {
            // A Single-mode source's item is copied by assignment; a List-mode source's inner list
            // is copied into a new List, so the two lists do not share storage.
            this.currentMode = collection.currentMode;
            this.item = collection.item;
            if (collection.currentMode == ListMode.List)
            {
                this.list = new List<T>(collection.list!);
            }
        }

        /// <summary>
        /// Instantiates a copy of another <see cref="IEnumerable{T}"/>.
        /// </summary>
        /// <param name="collection">The <see cref="IEnumerable{T}"/> to copy.</param>
        public LightweightList(IEnumerable<T> collection)
        {
            // Check if we can optimize it by knowing how many items are avaliable
            if (collection is ICollection<T> icollection)
            {
                // A known count picks the final mode up front, avoiding Empty-to-Single-to-List
                // promotions during the copy.
                switch (icollection.Count)
                {
                    case 0:
                        // Echo
                        this.currentMode = ListMode.Empty;
                        break;

                    case 1:
                        // Go single
                        this.currentMode = ListMode.Single;
                        this.item = icollection.First();
                        break;

                    default:
                        // Go full blast
                        this.currentMode = ListMode.List;
                        this.list = new List<T>(icollection);
                        break;
                }
            }
            else
            {
                // Echo
                this.currentMode = ListMode.Empty;

                // Try to add it manually into the list
                foreach (T item in collection)
                {
                    this.Add(item);
                }
            }
        }
        #endregion

        #region IList<T> functions
        /// <summary>
        /// Adds an <paramref name="item"/> into the list.
        /// </summary>
        /// <param name="item">Item to add.</param>
        public void Add(T item)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    // Empty to Single only switches the mode; the item is stored after the switch.
                    this.UpgradeMode();
                    this.item = item;
                    break;

                case ListMode.Single:
                    // Single to List moves the held item into a new list of capacity 2 before the
                    // new item is appended, keeping insertion order.
                    this.UpgradeMode();
                    this.list!.Add(item);
                    break;

                case ListMode.List:
                    this.list!.Add(item);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Clears the list.
        /// </summary>
        public void Clear()
        {
            // Clearing from any mode goes to Empty, releasing the item field or the inner list.
            this.DowngradeMode(ListMode.Empty);
        }

        /// <summary>
        /// Determines if the given <paramref name="item"/> is present in the list.
        /// </summary>
        /// <param name="item">The item to look for.</param>
        /// <returns>Whether the <paramref name="item"/> is present.</returns>
        public bool Contains(T item)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    return false;

                case ListMode.Single:
                    // The default equality comparer is used, matching how List<T>.Contains
                    // compares items.
                    return EqualityComparer<T>.Default.Equals(this.item, item);

                case ListMode.List:
                    return this.list!.Contains(item);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Copies the elements of the <see cref="ICollection{T}"/> to an <see cref="Array"/>, starting at a particular <see cref="Array"/> index.
        /// The <see cref="Array"/> must have zero-based indexing.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from <see cref="ICollection{T}"/>. The <see cref="Array"/> must have zero-based indexing.</param>
        /// <param name="arrayIndex">The zero-based index in <paramref name="array"/> at which copying begins.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    break;

                case ListMode.Single:
                    // Only the lower bound of the array is checked against the index here; a
                    // single element needs one free slot at arrayIndex.
                    if (arrayIndex < array.Length)
                    {
                        array[arrayIndex] = item!;
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(arrayIndex));
                    }
                    break;

                case ListMode.List:
                    this.list!.CopyTo(array, arrayIndex);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Copies the elements of the <see cref="Array"/> to the <see cref="ICollection{T}"/> at a particular index.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from <see cref="ICollection{T}"/>. The <see cref="Array"/> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <paramref name="array"/> to start copying.</param>
        public void CopyTo(Array array, int index)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    break;

                case ListMode.Single:
                    if (index < array.Length)
                    {
                        array.SetValue(this.item, index);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(index));
                    }
                    break;

                case ListMode.List:
                    ((ICollection)this.list!).CopyTo(array, index);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the <see cref="ICollection{T}"/>.
        /// </summary>
        /// <param name="item">The item to search and remove.</param>
        /// <returns>Whether the item was removed.</returns>
        public bool Remove(T item)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    return false;

                case ListMode.Single:
                    // The held item is compared with the same rule Contains uses before the list
                    // goes Empty.
                    if (this.Contains(item))
                    {
                        this.DowngradeMode();
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case ListMode.List:
                    var result = this.list!.Remove(item);
                    // Dropping to one item moves it back into the item field and releases the
                    // inner list, so List mode normally holds two or more items.
                    if (result && this.list.Count == 1)
                    {
                        // DowngradeMode copies list[0] into the item field before the list
                        // reference is cleared.
                        this.DowngradeMode();
                    }
                    return result;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Determines the index of a <paramref name="item"/> in the list.
        /// </summary>
        /// <param name="item">The item to search.</param>
        /// <returns>The index of the item or -1.</returns>
        public int IndexOf(T item)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    return -1;

                case ListMode.Single:
                    if (EqualityComparer<T>.Default.Equals(this.item, item))
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }

                case ListMode.List:
                    return this.list!.IndexOf(item);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Inserts an item into the list at the provided index.
        /// </summary>
        /// <param name="index">The index to add the item at.</param>
        /// <param name="item">The item to add.</param>
        public void Insert(int index, T item)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    // In an empty list only index 0 is a valid insert position.
                    if (index == 0)
                    {
                        this.Add(item);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(index));
                    }
                    break;

                case ListMode.Single:
                    // In Single mode the valid insert positions are 0 (before the held item) and 1
                    // (after it).
                    if (index < 2)
                    {
                        // The upgrade moves the held item into a two-slot list at index 0, so the
                        // insert at index 0 or 1 lands in the right order.
                        this.UpgradeMode();
                        this.list!.Insert(index, item);
                    }
                    else
                    {
                        throw new ArgumentOutOfRangeException(nameof(index));
                    }
                    break;

                case ListMode.List:
                    this.list!.Insert(index, item);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Removes the item from the list at the given index.
        /// </summary>
        /// <param name="index">The index where the item should be removed from.</param>
        public void RemoveAt(int index)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    throw new IndexOutOfRangeException();

                case ListMode.Single:
                    if (index == 0)
                    {
                        this.DowngradeMode();
                    }
                    else
                    {
                        throw new IndexOutOfRangeException();
                    }
                    break;

                case ListMode.List:
                    this.list!.RemoveAt(index);
                    // Same rule as Remove: once one item remains it moves into the item field and
                    // the inner list is released.
                    if (this.list.Count == 1)
                    {
                        this.DowngradeMode();
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        #region IEnumerable<T> functions
        /// <summary>
        /// Returns an enumerator over the items in this list.
        /// </summary>
        /// <returns>An enumerator over the items in this list.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            if (this.currentMode == ListMode.List)
            {
                // With two or more items the inner list's own enumerator is returned, so MoveNext,
                // Current and Reset on this object are never reached through it and throw in List
                // mode.
                return this.list!.GetEnumerator();
            }
            else if (this.currentMode == ListMode.Single)
            {
                // With one item each enumeration gets its own enumerator, so enumerations of the
                // same list never share position state.
                return ((IEnumerable<T>)new T[] { this.item! }).GetEnumerator();
            }
            else
            {
                this.enumerated = false;
                // For zero items the list is its own enumerator, so no enumerator object is
                // allocated; there is no position state to share.
                return this;
            }
        }
        #endregion

        #region IEnumerator<T> functions
        /// <summary>
        /// Advances the enumerator position to the next item in the list.
        /// </summary>
        /// <returns>Whether the enumerator movement was successfull (no end of list reached).</returns>
        public bool MoveNext()
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    return false;

                case ListMode.Single:
                    // The single item is yielded exactly once: the first call returns true and
                    // later calls return false until GetEnumerator or Reset clears the flag.
                    if (!this.enumerated)
                    {
                        this.enumerated = true;
                        return true;
                    }
                    else
                    {
                        return false;
                    }

                case ListMode.List:
                // List mode never reaches here through GetEnumerator, which hands out the inner
                // list's enumerator instead.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Resets the enumerator location to the first item in the list.
        /// </summary>
        public void Reset()
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    break;

                case ListMode.Single:
                    this.enumerated = false;
                    break;

                case ListMode.List:
                // Reset is only meaningful while this object is the enumerator, which happens in
                // Empty and Single mode only.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        #region List<T> functions
        /// <summary>
        /// Searches for an element that matches the conditions.
        /// </summary>
        public T? Find(Predicate<T> match)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    return default;

                case ListMode.Single:
                    // Like List<T>.Find, a miss returns default, which cannot be told apart from a
                    // matching item equal to default.
                    return match.Invoke(this.item!) ? this.item : default;

                case ListMode.List:
                    return this.list!.Find(match);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Searches for an element that matches the  conditions.
        /// </summary>
        public List<T> FindAll(Predicate<T> match)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    return [];

                case ListMode.Single:
                    // A new list is always returned, even in Single mode, so callers may change it
                    // freely.
                    return match.Invoke(this.item!) ? [this.item!] : [];

                case ListMode.List:
                    return this.list!.FindAll(match);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Adds the elements of an IEnumerable to the end of the List.
        /// </summary>
        /// <param name="collection">The collection to add.</param>
        public void AddRange(IEnumerable<T> collection)
        {
            // Appending is an insert at the current end, which InsertRange allows.
            this.InsertRange(this.Count, collection);
        }

        /// <summary>
        /// Inserts the elements of a collection into the List at the specified index.
        /// </summary>
        /// <param name="index">The index to insert into.</param>
        /// <param name="collection">The collection to insert.</param>
        public void InsertRange(int index, IEnumerable<T> collection)
        {
            // Index may equal Count, which appends; AddRange relies on this by passing Count.
            if (index > this.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, null);
            }

            // Check if the collection is accurate
            if (collection is ICollection<T> icoll)
            {
                // Count is read once so the mode switch and capacity below see the same value.
                var icollCount = icoll.Count;
                if (icollCount == 0)
                {
                    return;
                }

                switch (this.currentMode)
                {
                    case ListMode.Empty:
                        if (icollCount > 1)
                        {
                            // Set the upgrade without more space because we plan on either adding 0 (no items changed) or the entire icollection is placed into it.
                            this.UpgradeMode(ListMode.List, icollCount);
                            this.list!.InsertRange(index, icoll);
                        }
                        else if (icollCount == 1)
                        {
                            // A one-element collection goes through Add, so the list stays in
                            // Single mode without allocating an inner list.
                            this.Add(icoll.First());
                        }
                        break;

                    case ListMode.Single:
                        // Assume Count + 1 capacity
                        this.UpgradeMode(ListMode.List, this.Count + icollCount);
                        this.list!.InsertRange(index, icoll);
                        break;

                    case ListMode.List:
                        this.list!.InsertRange(index, icoll);
                        break;

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else
            {
                // Cannot determine item count, just add it normally
                foreach (T item in collection)
                {
                    // The index is advanced after each item so the sequence keeps its order; each
                    // Insert upgrades the mode as needed.
                    this.Insert(index++, item);
                }
            }
        }

        /// <summary>
        /// Removes all the elements that match the conditions.
        /// </summary>
        /// <param name="match">The conditions to check against.</param>
        public int RemoveAll(Predicate<T> match)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    return 0;

                case ListMode.Single:
                    if (match.Invoke(this.item!))
                    {
                        this.Clear();
                        return 1;
                    }
                    else
                    {
                        return 0;
                    }

                case ListMode.List:
                    int removed = this.list!.RemoveAll(match);
                    if (removed > 0)
                    {
                        // RemoveAll can leave zero items, which goes straight to Empty instead of
                        // through Single.
                        if (this.list.Count == 0)
                        {
                            this.DowngradeMode(ListMode.Empty);
                            return removed;
                        }
                        // For example, 3 items with 2 matching leaves 1, which moves into the item
                        // field.
                        if (this.list.Count == 1)
                        {
                            this.DowngradeMode(ListMode.Single);
                        }
                    }
                    return removed;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Removes a range of elements from the List.
        /// </summary>
        /// <param name="index">The starting index to remove from.</param>
        /// <param name="count">The amount of items to remove.</param>
        public void RemoveRange(int index, int count)
        {
            if (index > this.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), index, null);
            }
            // The count + index sum is checked against Count, so, for example, index 1 with count
            // 2 on a 2-item list throws.
            if (count < 0 || count + index > this.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(count), count, null);
            }
            if (count == 0)
            {
                return;
            }

            switch (this.currentMode)
            {
                case ListMode.Empty:
                    // Unreachable in practice: with Count 0 the checks above either throw or
                    // return on count 0.
                    break;

                case ListMode.Single:
                    // Removal will always remove the single element, as count is at least 1 and index + count cannot exceed 1
                    this.Clear();
                    break;

                case ListMode.List:
                    this.list!.RemoveRange(index, count);
                    // Removing a range can leave zero or one items, and each case maps to its own
                    // mode.
                    if (this.list.Count == 0)
                    {
                        this.DowngradeMode(ListMode.Empty);
                    }
                    else if (this.list.Count == 1)
                    {
                        this.DowngradeMode(ListMode.Single);
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Uses the provided comparison function to sort the list.
        /// </summary>
        /// <param name="comparison">The comparison function.</param>
        public void Sort(Comparison<T> comparison)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                case ListMode.Single:
                    // No need to sort
                    break;

                case ListMode.List:
                    this.list!.Sort(comparison);
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Converts all the elements of this list using the given converter.
        /// </summary>
        /// <typeparam name="TOutput">Converted type.</typeparam>
        /// <param name="converter">The converter to use.</param>
        /// <returns>The converted list.</returns>
        internal List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    return [];

                case ListMode.Single:
                    // The result is always a new List, holding one converted element in Single
                    // mode.
                    return [converter.Invoke(this.item!)];

                case ListMode.List:
                    return this.list!.ConvertAll(converter);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Sorts the list using the default comparer.
        /// </summary>
        internal void Sort()
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                case ListMode.Single:
                    // No need to sort
                    break;

                case ListMode.List:
                    this.list!.Sort();
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion

        #region logic functions
        /// <summary>
        /// Upgrades the current mode into the next applicable mode.
        /// </summary>
        private void UpgradeMode()
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    this.UpgradeMode(ListMode.Single, 1);
                    break;

                case ListMode.Single:
                    this.UpgradeMode(ListMode.List, 2);
                    break;

                // List is the highest mode; callers only upgrade from Empty or Single.
                case ListMode.List:
                    throw new InvalidOperationException();

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Upgrades the current mode into the target mode with the given capacity.
        /// </summary>
        /// <param name="targetMode">The target mode.</param>
        /// <param name="targetCapacity">The capacity needed especially if upgrading into <see cref="ListMode.List"/>.</param>
        /// <exception cref="ArgumentOutOfRangeException">Cannot handle the current situation.</exception>
        private void UpgradeMode(ListMode targetMode, int targetCapacity)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    switch (targetMode)
                    {
                        case ListMode.List:
                            // When going straight from Empty to List, the list starts empty with
                            // the requested capacity, and callers fill it afterwards.
                            this.list = new List<T>(targetCapacity);
                            this.currentMode = targetMode;
                            break;

                        case ListMode.Empty:
                        case ListMode.Single:
                            this.currentMode = targetMode;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException(nameof(targetMode), targetMode, null);
                    }
                    break;

                case ListMode.Single:
                    switch (targetMode)
                    {
                        case ListMode.Empty:
                            throw new ArgumentOutOfRangeException(nameof(targetMode), targetMode, null);

                        // The held item is copied into the new list first, then the item field is
                        // reset to default so it no longer holds a reference to it.
                        case ListMode.List:
                            this.list = new List<T>(targetCapacity);
                            this.list.Add(this.item!);
                            this.item = default;
                            this.currentMode = targetMode;
                            break;

                        case ListMode.Single:
                            this.currentMode = targetMode;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException(nameof(targetMode), targetMode, null);
                    }
                    break;

                case ListMode.List:
                    switch (targetMode)
                    {
                        case ListMode.List:
                            // Already correct mode
                            break;

                        case ListMode.Empty:
                        case ListMode.Single:
                            throw new ArgumentOutOfRangeException(nameof(targetMode), targetMode, null);

                        default:
                            throw new ArgumentOutOfRangeException(nameof(targetMode), targetMode, null);
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Downgrades the current mode into the next applicable mode.
        /// </summary>
        private void DowngradeMode()
        {
            switch (this.currentMode)
            {
                case ListMode.Single:
                    this.DowngradeMode(ListMode.Empty);
                    break;

                case ListMode.List:
                    this.DowngradeMode(ListMode.Single);
                    break;

                // Downgrading an empty list does nothing.
                case ListMode.Empty:
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Downgrades the current mode into the target mode.
        /// </summary>
        /// <param name="targetMode">The target mode.</param>
        private void DowngradeMode(ListMode targetMode)
        {
            switch (this.currentMode)
            {
                case ListMode.Empty:
                    if (targetMode != ListMode.Empty)
                    {
                        throw new ArgumentOutOfRangeException(nameof(targetMode));
                    }
                    break;

                case ListMode.Single:
                    if (targetMode == ListMode.List)
                    {
                        throw new ArgumentOutOfRangeException(nameof(targetMode));
                    }
                    // Both Empty and Single targets end as Empty here, and the item field is reset
                    // so the removed value is not kept alive.
                    this.currentMode = ListMode.Empty;
                    this.item = default;
                    break;

                case ListMode.List:
                    switch (targetMode)
                    {
                        case ListMode.List:
                            // Already correct mode
                            break;

                        case ListMode.Empty:
                            // Clearing releases the inner list entirely instead of keeping its
                            // capacity.
                            this.list = null;
                            this.item = default;
                            this.currentMode = targetMode;
                            break;

                        case ListMode.Single:
                            // The remaining element must be read before the list reference is
                            // dropped, or it would be lost.
                            this.item = this.list![0];
                            this.list = null;
                            this.currentMode = targetMode;
                            break;

                        default:
                            throw new ArgumentOutOfRangeException(nameof(targetMode), targetMode, null);
                    }
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Represents the current mode of this list.
        /// </summary>
        private enum ListMode
        {
            /// <summary>
            /// Current list contains 0 items.
            /// </summary>
            Empty,

            /// <summary>
            /// Current list contains 1 item.
            /// </summary>
            Single,

            /// <summary>
            /// Items are held in an inner list.
            /// </summary>
            List,
        }
        #endregion

        #region explicit implementations
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic path returns the same enumerator as the generic one.
            return this.GetEnumerator();
        }

        /// <summary>
        /// The non-generic Current shares the generic rules: it works only in Single mode.
        /// </summary>
        object IEnumerator.Current => this.Current!;

        /// <summary>
        /// Disposes this <see cref="IEnumerator"/>.
        /// </summary>
        public void Dispose()
        {
            // Do nothing
        }

        #endregion
    }
}
