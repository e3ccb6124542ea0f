using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Collections
{
    /// <summary>
    /// A thread-safe list that saves and loads its items (binary and XML), counts its changes in
    /// Version and owns the collection items it holds: an item added here gets this list as its
    /// Owner and leaves its former list.
    /// </summary>
    [Serializable]
    public class SerializedCollectionBase<T> : ThreadSafeList<T>, ISerializedCollectionBase<T>, ISerializable, IDeserializationCallback, IXSerializable
    {
        protected int version;

        [NonSerialized]
        private List<T> serializedList;

        public SerializedCollectionBase()
        {
        }

        public SerializedCollectionBase(IEnumerable<T> collection)
        {
            AddRange(collection);
        }

        /// <summary>
        /// Copy constructor: each item is copied through ObjectCloner with the same options, or kept
        /// as it is with PreserveCollectionValueReferences.
        /// </summary>
        public SerializedCollectionBase(SerializedCollectionBase<T> other, CopyOptions copyOptions)
        {
            AddCopiedItems(other.Select(item => copyOptions.HasFlag(CopyOptions.PreserveCollectionValueReferences)
                ? item
                : ObjectCloner.CloneMember(item, copyOptions)));
        }

        public SerializedCollectionBase(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        protected SerializedCollectionBase(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        public event EventHandler Deserialized;

        public int Version => version;

        public virtual void MakeDirty()
        {
            Interlocked.Increment(ref version);
        }

        /// <summary>
        /// Adding an item that is already here does nothing.
        /// </summary>
        protected override bool AllowDups => false;

        /// <summary>
        /// Whether item may join the list; one that may not is not added.
        /// </summary>
        protected virtual bool CanAdd(T item) => true;

        /// <summary>
        /// Whether item may leave the list; one that may not stays.
        /// </summary>
        protected virtual bool CanRemove(T item) => true;

        public override bool Remove(T item) => CanRemove(item) && base.Remove(item);

        protected override void AddFromWriteLock(T item)
        {
            if (CanAdd(item))
            {
                base.AddFromWriteLock(item);
            }
        }

        protected override void OnChangeComplete(CollectionChangeReason reason, T value)
        {
            MakeDirty();
            base.OnChangeComplete(reason, value);
        }

        protected override void OnInsertComplete(int index, T value)
        {
            if (value is ICollectionItem item)
            {
                var oldOwner = item.Owner;
                if (oldOwner != null && !ReferenceEquals(oldOwner, this))
                {
                    oldOwner.Remove(item);
                }
                item.SetOwnerInternal(this);
                item.NotifyAdded();
            }
            base.OnInsertComplete(index, value);
        }

        protected override void OnRemoveComplete(int index, T value)
        {
            if (value is ICollectionItem item)
            {
                if (ReferenceEquals(item.Owner, this))
                {
                    item.SetOwnerInternal(null);
                }
                item.NotifyRemoved();
            }
            base.OnRemoveComplete(index, value);
        }

        protected override void OnMoveComplete(int index, T value)
        {
            base.OnMoveComplete(index, value);
            OnMoveComplete(value);
        }

        /// <summary>
        /// Called after an item has moved to another place in this list.
        /// </summary>
        protected virtual void OnMoveComplete(T value)
        {
        }

        /// <summary>
        /// The collection item with this Guid, or the default when there is none.
        /// </summary>
        public T GetItem(Guid guid)
        {
            foreach (var value in ToArray())
            {
                if (value is ICollectionItem item && item.Guid == guid)
                {
                    return value;
                }
            }

            return default;
        }

        /// <summary>
        /// The index of the collection item with this Guid, or -1.
        /// </summary>
        public virtual int IndexOf(Guid guid)
        {
            var items = ToArray();
            for (var i = 0; i < items.Length; i++)
            {
                if (items[i] is ICollectionItem item && item.Guid == guid)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// The indexes of the collection items by their Guid.
        /// </summary>
        protected ILookup<Guid, int> GuidLookup =>
            ToArray().Select((item, index) => (item: item as ICollectionItem, index))
                .Where(entry => entry.item != null)
                .ToLookup(entry => entry.item.Guid, entry => entry.index);

        protected virtual bool IsUsingGuidLookupFromLockedContext => true;

        #region XML

        /// <summary>
        /// Builds one item from its element; the context creates it unless a derived list knows
        /// its items' type.
        /// </summary>
        protected virtual T CreateChildItem(XElement xelement, IXContext context)
        {
            return (T)context.Create<object>(xelement);
        }

        public virtual void ReadXElement(XElement xelement, IXContext context)
        {
            var items = xelement.Elements()
                .Select(element => CreateChildItem(element, context))
                .Where(item => item != null)
                .ToList();

            using (WriteLock)
            {
                ClearFromWriteLock(true);
                AddLazyListFromWriteLock(items);
                TakeOwnership(items, OwnerChangeReason.Deserialized);
            }
        }

        /// <summary>
        /// The items that the writer saves; a derived list may leave some out.
        /// </summary>
        protected virtual List<T> GetListToPersist(IXWriter writer)
        {
            return ToArray().ToList();
        }

        public virtual XElement CreateXElement(IXWriter writer, XName name)
        {
            return new XElement(name, GetListToPersist(writer).Select(item =>
                item is IXElementCreator creator ? creator.CreateXElement(writer) : new XElement("item", item)));
        }

        #endregion

        #region Binary serialization

        static class SerializationConstants
        {
            public const string List = "list";
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            PersistList(info, context, new ArrayList(ToArray()));
        }

        /// <summary>
        /// Writes the items; a derived list may keep them elsewhere and write only where.
        /// </summary>
        protected virtual void PersistList(SerializationInfo info, StreamingContext context, ArrayList list)
        {
            info.AddValue(SerializationConstants.List, list.Cast<T>().ToList());
        }

        public virtual void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            var converter = Runtime.Serialization.Serialization.GetConverter(info);
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SetObjectData(enumerator.Current, converter, context);
            }

            // Items that a derived list kept elsewhere are read back through LoadPersistedList.
            if (serializedList == null)
            {
                serializedList = LoadPersistedList(info, context)?.Cast<T>().ToList();
            }
        }

        /// <summary>
        /// Reads the items that PersistList wrote; null when there are none.
        /// </summary>
        protected virtual ArrayList LoadPersistedList(SerializationInfo info, StreamingContext context)
        {
            return Runtime.Serialization.Serialization.TryGetValue(info, SerializationConstants.List, typeof(List<T>)) is List<T> items
                ? new ArrayList(items)
                : null;
        }

        protected virtual bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (entry.Name == SerializationConstants.List)
            {
                serializedList = (List<T>)entry.Value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Puts the deserialized items in the list once the whole graph is read.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            if (serializedList == null)
            {
                return;
            }

            using (WriteLock)
            {
                var items = serializedList;
                serializedList = null;
                ClearFromWriteLock(true);
                AddLazyListFromWriteLock(items);
                TakeOwnership(items, OwnerChangeReason.Deserialized);
            }

            NotifyChildItemsDeserialized(sender);
        }

        /// <summary>
        /// A copy's items, added without the change hooks (as the items read from XML are): a
        /// copy constructor runs before the derived list's fields are set. The list owns the
        /// items that have no owner (the copies, not the items kept by reference).
        /// </summary>
        protected void AddCopiedItems(IEnumerable<T> items)
        {
            var copies = items.ToList();
            using (WriteLock)
            {
                AddLazyListFromWriteLock(copies);
                TakeOwnership(copies.Where(item => item is ICollectionItem { Owner: null }), OwnerChangeReason.Copy);
            }
        }

        private void TakeOwnership(IEnumerable<T> items, OwnerChangeReason reason)
        {
            foreach (var item in items.OfType<ICollectionItem>())
            {
                if (!ReferenceEquals(item.Owner, this))
                {
                    item.SetOwnerInternal(this);
                    item.NotifyOwnerChanged(reason);
                }
            }
        }

        /// <summary>
        /// Passes the end of deserialization on to the items, then raises Deserialized.
        /// </summary>
        protected void NotifyChildItemsDeserialized(object sender)
        {
            foreach (var item in ToArray().OfType<IDeserializationCallback>())
            {
                item.OnDeserialization(sender);
            }
            OnDeserialized(EventArgs.Empty);
        }

        /// <summary>
        /// Called once the items are read and told so; raises Deserialized.
        /// </summary>
        protected virtual void OnDeserialized(EventArgs e)
        {
            Deserialized?.Invoke(this, e);
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DisposeManagedResources();
            }
            base.Dispose(disposing);
        }

        protected virtual void DisposeManagedResources()
        {
        }

        /// <summary>Disposes the items the list holds (those that are disposable).</summary>
        protected void DisposeChildResources()
        {
            foreach (var item in AsReadOnly().OfType<IDisposable>())
            {
                item.Dispose();
            }
        }
    }
}
