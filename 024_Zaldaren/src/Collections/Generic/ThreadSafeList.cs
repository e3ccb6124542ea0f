using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace Zaldaren.Collections.Generic
{
    /// <summary>
    /// An ordered list whose reads and writes hold one lock. Every change goes through a virtual
    /// On* method that makes it and raises the events, so derived lists can add to each change.
    /// A lazy list fills itself from LoadList on first use.
    /// </summary>
    public class ThreadSafeList<T> : IThreadSafeList<T>
    {
        [NonSerialized]
        private LightweightList<T> list;

        [NonSerialized]
        private object syncRoot;

        [NonSerialized]
        private int updateCount;

        public ThreadSafeList()
        {
        }

        public ThreadSafeList(int capacity)
        {
            list = new LightweightList<T>(capacity);
        }

        public ThreadSafeList(IEnumerable<T> collection)
        {
            list = new LightweightList<T>(collection);
        }

        #region Storage and locking

        public object SyncRoot
        {
            get
            {
                if (syncRoot == null)
                {
                    Interlocked.CompareExchange(ref syncRoot, new object(), null);
                }
                return syncRoot;
            }
        }

        /// <summary>
        /// Holds the list's lock until disposed.
        /// </summary>
        protected IDisposable WriteLock
        {
            get
            {
                Monitor.Enter(SyncRoot);
                return new LockRelease(SyncRoot);
            }
        }

        private sealed class LockRelease : IDisposable
        {
            private object lockObject;

            public LockRelease(object lockObject)
            {
                this.lockObject = lockObject;
            }

            public void Dispose()
            {
                var o = Interlocked.Exchange(ref lockObject, null);
                if (o != null)
                {
                    Monitor.Exit(o);
                }
            }
        }

        /// <summary>
        /// The items; a lazy list loads them on first read.
        /// </summary>
        protected virtual LightweightList<T> List
        {
            get
            {
                if (list == null)
                {
                    using (WriteLock)
                    {
                        if (list == null)
                        {
                            list = new LightweightList<T>();
                            if (IsLazyList)
                            {
                                LazyLoadList();
                            }
                        }
                    }
                }
                return list;
            }
        }

        protected virtual bool IsLazyList => false;

        protected bool HasList => list != null;

        public bool IsLoaded => list != null;

        /// <summary>
        /// Drops the items without notification; a lazy list loads again on next read.
        /// </summary>
        protected void ResetList()
        {
            using (WriteLock)
            {
                list = new LightweightList<T>();
            }
        }

        /// <summary>
        /// The items a lazy list starts with; children are the items it held before a reset.
        /// </summary>
        protected virtual IEnumerable<T> LoadList(IEnumerable<T> children = null)
        {
            return Enumerable.Empty<T>();
        }

        /// <summary>
        /// Fills the list from LoadList; true when anything was loaded.
        /// </summary>
        protected virtual bool LazyLoadList(IEnumerable<T> children = null)
        {
            var items = LoadList(children)?.ToArray();
            if (items == null || items.Length == 0)
            {
                return false;
            }
            using (WriteLock)
            {
                AddLazyListFromWriteLock(items);
            }
            return true;
        }

        /// <summary>
        /// Appends loaded items without notification.
        /// </summary>
        protected void AddLazyListFromWriteLock(IEnumerable<T> items)
        {
            (list ??= new LightweightList<T>()).AddRange(items);
        }

        #endregion

        #region Change hooks

        protected bool IsUpdating => updateCount > 0;

        public void BeginUpdate()
        {
            Interlocked.Increment(ref updateCount);
        }

        public void EndUpdate()
        {
            var count = Interlocked.Decrement(ref updateCount);
            if (count < 0)
            {
                Interlocked.Exchange(ref updateCount, 0);
                throw new InvalidOperationException("Unpaired BeginUpdate - EndUpdate");
            }
            if (count == 0)
            {
                OnChangeComplete(CollectionChangeReason.Batch, default);
            }
        }

        protected virtual bool AllowDups => true;

        protected virtual void OnChange(CollectionChangeReason reason, T value)
        {
            if (!IsUpdating)
            {
                Changing?.Invoke(this, new CollectionChangeEventArgs<T>(reason, value));
            }
        }

        protected virtual void OnChangeComplete(CollectionChangeReason reason, T value)
        {
            if (!IsUpdating)
            {
                Changed?.Invoke(this, new CollectionChangeEventArgs<T>(reason, value));
            }
        }

        protected virtual void OnInsertComplete(int index, T value)
        {
            Inserted?.Invoke(this, new ItemEventArgs<T>(value));
            OnInsertComplete(value);
        }

        protected virtual void OnRemoveComplete(int index, T value)
        {
            Removed?.Invoke(this, new ItemEventArgs<T>(value));
            OnRemoveComplete(value);
        }

        /// <summary>
        /// Called under the lock before an item is inserted.
        /// </summary>
        protected virtual void OnInsert(T value)
        {
        }

        /// <summary>
        /// Called after an item is inserted.
        /// </summary>
        protected virtual void OnInsertComplete(T value)
        {
        }

        /// <summary>
        /// Called under the lock before an item is removed.
        /// </summary>
        protected virtual void OnRemove(T value)
        {
        }

        /// <summary>
        /// Called after an item is removed.
        /// </summary>
        protected virtual void OnRemoveComplete(T value)
        {
        }

        /// <summary>
        /// Called under the lock before an item is moved.
        /// </summary>
        protected virtual void OnMove(T value)
        {
        }

        /// <summary>
        /// Called once the list and its items are deserialized.
        /// </summary>
        public virtual void OnDeserialization(object sender)
        {
        }

        protected virtual void OnMoveComplete(int index, T value)
        {
            Moved?.Invoke(this, new ItemEventArgs<T>(value));
        }

        /// <summary>
        /// Inserts the item; called under the lock.
        /// </summary>
        protected virtual void OnInsert(int index, T value)
        {
            OnInsert(value);
            OnChange(CollectionChangeReason.Add, value);
            List.Insert(index, value);
            OnInsertComplete(index, value);
            OnChangeComplete(CollectionChangeReason.Add, value);
        }

        /// <summary>
        /// Removes the item at index; called under the lock.
        /// </summary>
        protected virtual void OnRemove(int index, T value)
        {
            OnRemove(value);
            OnChange(CollectionChangeReason.Remove, value);
            List.RemoveAt(index);
            OnRemoveComplete(index, value);
            OnChangeComplete(CollectionChangeReason.Remove, value);
        }

        /// <summary>
        /// Moves the item from oldIndex to newIndex; called under the lock.
        /// </summary>
        protected virtual void OnMove(int oldIndex, int newIndex, T value)
        {
            if (oldIndex == newIndex)
            {
                return;
            }
            OnMove(value);
            OnChange(CollectionChangeReason.Move, value);
            List.RemoveAt(oldIndex);
            List.Insert(newIndex, value);
            OnMoveComplete(newIndex, value);
            OnChangeComplete(CollectionChangeReason.Move, value);
        }

        /// <summary>
        /// Inserts the items at index; called under the lock.
        /// </summary>
        protected virtual void OnInsertRange(int index, IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                OnChange(CollectionChangeReason.Add, item);
                List.Insert(index, item);
                OnInsertComplete(index, item);
                OnChangeComplete(CollectionChangeReason.Add, item);
                index++;
            }
        }

        /// <summary>
        /// Removes count items from index; called under the lock.
        /// </summary>
        protected virtual void OnRemoveRange(int index, int count)
        {
            for (var i = 0; i < count; i++)
            {
                var item = List[index];
                OnChange(CollectionChangeReason.Remove, item);
                List.RemoveAt(index);
                OnRemoveComplete(index, item);
                OnChangeComplete(CollectionChangeReason.Remove, item);
            }
        }

        /// <summary>
        /// Removes every item; called under the lock.
        /// </summary>
        protected virtual void OnClear()
        {
            OnChange(CollectionChangeReason.Clear, default);
            var items = List.ToArray();
            List.Clear();
            for (var i = 0; i < items.Length; i++)
            {
                OnRemoveComplete(i, items[i]);
            }
            OnChangeComplete(CollectionChangeReason.Clear, default);
            OnClearComplete();
        }

        /// <summary>
        /// Called under the lock once every item has been removed.
        /// </summary>
        protected virtual void OnClearComplete()
        {
        }

        /// <summary>
        /// Appends the item; called under the lock.
        /// </summary>
        protected virtual void AddFromWriteLock(T item)
        {
            if (!AllowDups && List.Contains(item))
            {
                return;
            }
            OnInsert(item);
            OnChange(CollectionChangeReason.Add, item);
            List.Add(item);
            OnInsertComplete(List.Count - 1, item);
            OnChangeComplete(CollectionChangeReason.Add, item);
        }

        /// <summary>
        /// Appends the items; called under the lock.
        /// </summary>
        protected virtual void AddRangeFromWriteLock(IEnumerable<T> collection)
        {
            foreach (var item in collection)
            {
                AddFromWriteLock(item);
            }
        }

        /// <summary>
        /// Empties the list; a quiet clear only drops the items, without the OnClear hooks.
        /// </summary>
        protected void ClearFromWriteLock(bool quiet = false)
        {
            if (quiet)
            {
                List.Clear();
            }
            else
            {
                OnClear();
            }
        }

        #endregion

        #region IThreadSafeList<T>

        public event EventHandler<ItemEventArgs<T>> Inserted;
        public event EventHandler<ItemEventArgs<T>> Removed;
        public event EventHandler<ItemEventArgs<T>> Moved;
        public event EventHandler<CollectionChangeEventArgs<T>> Changing;
        public event EventHandler<CollectionChangeEventArgs<T>> Changed;

        public virtual T this[int index]
        {
            get
            {
                lock (SyncRoot)
                {
                    return List[index];
                }
            }
            set
            {
                using (WriteLock)
                {
                    var old = List[index];
                    OnChange(CollectionChangeReason.Set, value);
                    List[index] = value;
                    OnRemoveComplete(index, old);
                    OnInsertComplete(index, value);
                    OnChangeComplete(CollectionChangeReason.Set, value);
                }
            }
        }

        public virtual int Count
        {
            get
            {
                lock (SyncRoot)
                {
                    return List.Count;
                }
            }
        }

        public virtual void Add(T item)
        {
            using (WriteLock)
            {
                AddFromWriteLock(item);
            }
        }

        public bool AddIfAbsent(T item)
        {
            using (WriteLock)
            {
                if (List.Contains(item))
                {
                    return false;
                }
                AddFromWriteLock(item);
                return true;
            }
        }

        public void Insert(int index, T item)
        {
            using (WriteLock)
            {
                if (!AllowDups && List.Contains(item))
                {
                    return;
                }
                OnInsert(index, item);
            }
        }

        public void InsertFirst(T item) => Insert(0, item);

        public void InsertAfter(T anchor, T item)
        {
            if (!TryInsertAfter(anchor, item))
            {
                throw new ArgumentException("The anchor is not in the list.", nameof(anchor));
            }
        }

        public bool TryInsertAfter(T anchor, T item)
        {
            using (WriteLock)
            {
                var index = List.IndexOf(anchor);
                if (index < 0)
                {
                    return false;
                }
                OnInsert(index + 1, item);
                return true;
            }
        }

        public void InsertBefore(T anchor, T item)
        {
            if (!TryInsertBefore(anchor, item))
            {
                throw new ArgumentException("The anchor is not in the list.", nameof(anchor));
            }
        }

        public bool TryInsertBefore(T anchor, T item)
        {
            using (WriteLock)
            {
                var index = List.IndexOf(anchor);
                if (index < 0)
                {
                    return false;
                }
                OnInsert(index, item);
                return true;
            }
        }

        public void InsertRange(int index, IEnumerable<T> collection)
        {
            using (WriteLock)
            {
                OnInsertRange(index, collection);
            }
        }

        public virtual bool Remove(T item)
        {
            using (WriteLock)
            {
                var index = List.IndexOf(item);
                if (index < 0)
                {
                    return false;
                }
                OnRemove(index, item);
                return true;
            }
        }

        /// <summary>
        /// Takes the item out of the list; the item is not disposed.
        /// </summary>
        public bool Detach(T item) => Remove(item);

        public void RemoveAt(int index)
        {
            using (WriteLock)
            {
                OnRemove(index, List[index]);
            }
        }

        public void RemoveRange(int index, int count)
        {
            using (WriteLock)
            {
                OnRemoveRange(index, count);
            }
        }

        public int RemoveAll(Predicate<T> match)
        {
            using (WriteLock)
            {
                var removed = 0;
                for (var i = List.Count - 1; i >= 0; i--)
                {
                    var item = List[i];
                    if (match(item))
                    {
                        OnRemove(i, item);
                        removed++;
                    }
                }
                return removed;
            }
        }

        public virtual bool Contains(T item)
        {
            lock (SyncRoot)
            {
                return List.Contains(item);
            }
        }

        public void Clear()
        {
            using (WriteLock)
            {
                OnClear();
            }
        }

        public virtual int IndexOf(T item)
        {
            lock (SyncRoot)
            {
                return List.IndexOf(item);
            }
        }

        public T Find(Predicate<T> match)
        {
            lock (SyncRoot)
            {
                return List.Find(match);
            }
        }

        public List<T> FindAll(Predicate<T> match)
        {
            lock (SyncRoot)
            {
                return List.FindAll(match);
            }
        }

        public List<T> GetRange(int index, int count)
        {
            lock (SyncRoot)
            {
                return List.Skip(index).Take(count).ToList();
            }
        }

        public void AddRange(IEnumerable<T> collection)
        {
            using (WriteLock)
            {
                AddRangeFromWriteLock(collection);
            }
        }

        public void ReplaceRange(T anchor, IReadOnlyList<T> itemsToReplace, IEnumerable<T> replacement, bool isAfterAnchor = false)
        {
            using (WriteLock)
            {
                foreach (var item in itemsToReplace)
                {
                    var i = List.IndexOf(item);
                    if (i >= 0)
                    {
                        OnRemove(i, item);
                    }
                }
                var index = List.IndexOf(anchor);
                index = index < 0 ? List.Count : isAfterAnchor ? index + 1 : index;
                OnInsertRange(index, replacement.ToArray());
            }
        }

        public List<TOutput> ConvertAll<TOutput>(Converter<T, TOutput> converter)
        {
            lock (SyncRoot)
            {
                return List.ConvertAll(converter);
            }
        }

        public virtual IReadOnlyList<T> AsReadOnly()
        {
            return new ReadOnlyCollection<T>(ToArray());
        }

        public T[] ToArray()
        {
            lock (SyncRoot)
            {
                var items = new T[List.Count];
                List.CopyTo(items, 0);
                return items;
            }
        }

        public void Sort(Comparison<T> comparison)
        {
            using (WriteLock)
            {
                OnChange(CollectionChangeReason.Sort, default);
                List.Sort(comparison);
                OnChangeComplete(CollectionChangeReason.Sort, default);
            }
        }

        public void MoveTo(T item, int index)
        {
            using (WriteLock)
            {
                var oldIndex = List.IndexOf(item);
                if (oldIndex >= 0)
                {
                    OnMove(oldIndex, index, item);
                }
            }
        }

        public void Move(int newIndex, object value) => MoveTo((T)value, newIndex);

        public void ForEach(Action<T> action)
        {
            foreach (var item in ToArray())
            {
                action(item);
            }
        }

        /// <summary>
        /// Tells the list that an item's Guid changed; a list that looks items up by Guid moves
        /// the entry.
        /// </summary>
        public virtual void UpdateGuid(Guid oldGuid, Guid newGuid, object item)
        {
        }

        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        #endregion

        #region IList

        object IList.this[int index]
        {
            get => this[index];
            set => this[index] = (T)value;
        }

        bool IList.IsReadOnly => false;

        bool IList.IsFixedSize => false;

        bool ICollection.IsSynchronized => true;

        int IList.Add(object value)
        {
            using (WriteLock)
            {
                AddFromWriteLock((T)value);
                return List.IndexOf((T)value);
            }
        }

        bool IList.Contains(object value) => value is T item && Contains(item);

        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : -1;

        void IList.Insert(int index, object value) => Insert(index, (T)value);

        void IList.Remove(object value)
        {
            if (value is T item)
            {
                Remove(item);
            }
        }

        void ICollection.CopyTo(Array array, int index) => ToArray().CopyTo(array, index);

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion
    }
}
