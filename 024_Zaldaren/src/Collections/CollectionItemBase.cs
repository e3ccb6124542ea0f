using System;
using System.Runtime.Serialization;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Resources;
using Zaldaren.Runtime;

namespace Zaldaren.Collections
{
    /// <summary>
    /// Handler for GuidChanged notifications.
    /// </summary>
    public delegate void GuidChangedEventHandler(object sender, GuidChangedEventArgs e);

    /// <summary>
    /// An item that is contained in a <see cref="Zaldaren.Collections.Generic.IThreadSafeList"/>.
    /// </summary>
    public interface ICollectionItem : ISerializable, ICloneable, IXSerializable, IXElementCreator, IDeserializationCallback, IDisposable
    {
        /// <summary>
        /// Undo manager that records changes to this item.
        /// </summary>
        IUndoManager UndoManager
        {
            get;
        }

        /// <summary>
        /// Unique guide for this item.
        /// </summary>
        Guid Guid { get; set; }

        /// <summary>
        /// The index of this item within the containing list.
        /// </summary>
        int Index { get; set; }

        /// <summary>
        /// Gets the owning collection.
        /// </summary>
        IThreadSafeList Owner { get; set; }

        /// <summary>
        /// Unique key for this item.  The key may the same this items <see cref="Guid"/>.
        /// </summary>
        string UniqueKey { get; }

        /// <summary>
        /// Indicates the current version of this item, returns the <see cref="Guid"/>
        /// of the current version.
        /// </summary>
        Guid VersionGuid { get; }

        /// <summary>
        /// Indicates the version of this item expressed as an integer.  Useful when querying
        /// the undo manager.
        /// </summary>
        int Version { get; }

        /// <summary>
        /// Set while disposal is in progress, before IsDisposed becomes true.
        /// </summary>
        bool IsDisposing { get; }

        bool IsDisposed { get; }

        /// <summary>
        /// Lock object to hold while reading or changing this item from several threads.
        /// </summary>
        object SyncRoot { get; }

        /// <summary>
        /// Sets the current version identifier returned by VersionGuid.
        /// </summary>
        void SetVersion(Guid id);

        /// <summary>
        /// Sets the objects data using the serialization info.
        /// </summary>
        void SetObjectData(SerializationInfo info, StreamingContext context);

        /// <summary>
        /// Owner change notifications go out in pairs, Changing before the owner is replaced and
        /// Changed after; Deserialized marks changes made while loading.
        /// </summary>
        void NotifyOwnerChanging(OwnerChangeReason reason = OwnerChangeReason.Unknown);

        void NotifyOwnerChanged(OwnerChangeReason reason = OwnerChangeReason.Unknown);

        /// <summary>
        /// Called by the owning list after the item has been inserted.
        /// </summary>
        void NotifyAdded();

        /// <summary>
        /// Called by the owning list after the item has been taken out.
        /// </summary>
        void NotifyRemoved();

        /// <summary>
        /// Gets the absolute key selector for this item.
        /// </summary>
        string GetAbsoluteKey(object context);

        /// <summary>
        /// Gets the relative key selector for this item.
        /// </summary>
        string GetRelativeKey(ICollectionItem oTarget, object context);

        /// <summary>
        /// Assigns the owner directly, for use by the owning list while it updates its own
        /// contents.
        /// </summary>
        void SetOwnerInternal(IThreadSafeList newOwner);

        event EventHandler Removed;

        event EventHandler Disposing;

        /// <summary>
        /// Raised when the item's Guid is replaced.
        /// </summary>
        event GuidChangedEventHandler GuidChanged;

        event OwnerChangeEventHandler OwnerChanging;
        /// <summary>
        /// Raised after the owner has been replaced.
        /// </summary>
        event OwnerChangeEventHandler OwnerChanged;
    }
}
