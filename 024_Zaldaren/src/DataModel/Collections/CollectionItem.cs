/*
 * Base class for items that live in an IThreadSafeList and keep their state in a TModel model,
 * which holds the item's Guid and VersionGuid. Assigning Owner takes the item out of the old list
 * and puts it into the new one. Changing Guid lets the owner re-key the item, rebuilds the cached
 * unique key, stamps a fresh version guid and raises GuidChanged. Text keys are built lazily from
 * the guids through CommonUtils.GetUniqueKey. Relative keys compare two dot-separated absolute
 * keys.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Design;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.DataModel.Collections
{
    [Serializable]
    public abstract class CollectionItem<TModel> : ModelDisposableItem<TModel>, ICollectionItem, IXSerializable, IModelCompositeElementProvider where TModel : CollectionItemModel, new()
    {
        /// <summary>
        /// The list currently holding this item, or null. The Owner setter keeps it in step with
        /// list membership, while SetOwnerInternal only stores it.
        /// </summary>
        protected internal IThreadSafeList owner;

        [XmlIgnore]
        public IThreadSafeList Owner
        {
            get { return owner; }
            set
            {
                if (owner != value)
                {
                    // The field already holds the new value when the old list's Remove and the new
                    // list's Add run.
                    var oldOwner = owner;
                    owner = value;
                    oldOwner?.Remove(this);
                    owner?.Add(this);
                }
            }
        }

        /// <summary>
        /// Stores the owner without calling Remove or Add on either list and without raising any
        /// event.
        /// </summary>
        public void SetOwnerInternal(IThreadSafeList newOwner)
        {
            owner = newOwner;
        }

        [XmlAttribute("g")]
        public virtual Guid Guid
        {
            get { return Model.Guid; }
            set
            {
                // Order matters: the model takes the new value first, then the owner gets both old
                // and new guids to re-key the item. Then the cached unique key is rebuilt and a
                // new version guid is set before GuidChanged fires.
                if (Model.Guid.Value != value)
                {
                    var oldGuid = Model.Guid.Value;
                    Model.Guid.Value = value;
                    Owner?.UpdateGuid(oldGuid, Model.Guid, this);
                    UpdateUniqueKey();
                    NotifyGuidChanged(oldGuid, Model.Guid);
                }
            }
        }

        /// <summary>
        /// Subclasses may derive the unique key from a different guid. The cache is refreshed only
        /// by the Guid setter or when it is empty.
        /// </summary>
        protected virtual Guid UniqueKeyGuid => Guid;

        private string uniquekey;

        [XmlIgnore]
        public virtual string UniqueKey
        {
            get
            {
                // Built lazily on first read and kept until the Guid setter rebuilds it.
                if (string.IsNullOrEmpty(uniquekey))
                {
                    UpdateUniqueKey();
                }
                return uniquekey;
            }
        }

        private void UpdateUniqueKey()
        {
            uniquekey = CommonUtils.GetUniqueKey(UniqueKeyGuid);
        }

        public virtual string GetAbsoluteKey(object context)
        {
            return UniqueKey;
        }

        /// <summary>
        /// Walks up with one "_parent." per unmatched part of this key, then down the target's
        /// remaining parts. Example: this "a.b.c", target "a.b.d" gives offset 2, one "_parent.",
        /// then the target's UniqueKey. A target "a.b" gives "_parent" with the trailing dot
        /// removed. If the first parts differ, the target's UniqueKey is returned alone.
        /// </summary>
        public virtual string GetRelativeKey(ICollectionItem oTarget, object context)
        {
            if (oTarget == null) throw new ArgumentNullException(nameof(oTarget));
            if (oTarget == this) return "_this";

            var x = GetAbsoluteKey(context).Split('.');
            var y = oTarget.GetAbsoluteKey(context).Split('.');
            if (y[0] == x[0])
            {
                //We have the same first key part
                //strip off the equaled parts
                var sb = new System.Text.StringBuilder();
                var offset = 0;
                while ((offset < y.Length && offset < x.Length) && y[offset] == x[offset])
                {
                    offset += 1;
                }

                for (var i = offset; i < x.Length; i++)
                {
                    sb.Append("_parent.");
                }
                if (offset != y.Length)
                {
                    for (var i = offset; i < y.Length - 1; i++)
                    {
                        sb.Append(y[i]);
                        sb.Append(".");
                    }
                    sb.Append(oTarget.UniqueKey);
                }
                else
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                return sb.ToString();
            }
            return oTarget.UniqueKey;
        }

        public Guid VersionGuid => Model.VersionGuid;

        private string versionkey;

        [XmlIgnore]
        public string VersionKey
        {
            get
            {
                if (string.IsNullOrEmpty(versionkey))
                {
                    versionkey = CommonUtils.GetUniqueKey(VersionGuid);
                }

                return versionkey;
            }
        }

        /// <summary>
        /// Counter raised by InternalMakeDirty. It is separate from VersionGuid.
        /// </summary>
        [SerializationTestIgnore]
        private int version;

        /// <summary>
        /// Clears the cached VersionKey so the next read rebuilds it from the new guid.
        /// </summary>
        public void SetVersion(Guid id)
        {
            versionkey = null;
            Model.VersionGuid = id;
        }

        [XmlIgnore]
        public virtual int Index
        {
            get { return GetIndex(); }
            set
            {
                // Without an owner, setting Index does nothing.
                if (Owner != null)
                {
                    var oldIndex = GetIndex();
                    // The value is passed by reference to MathEx.Constrain with bounds 0 and Count
                    // - 1 before the comparison. Move is called only when the result differs from
                    // the current position.
                    MathEx.Constrain(ref value, 0, Owner.Count - 1);
                    if (oldIndex != value)
                    {
                        Owner.Move(value, this);
                    }
                }
            }
        }

        private int GetIndex()
        {
            if (Owner == null)
            {
                // Detached items report -1.
                return -1;
            }
            return Owner.IndexOf(this);
        }

        [XmlIgnore]
        protected virtual bool PreserveGuid => false;

        [XmlIgnore]
        public virtual int Version
        {
            get { return version; }
            protected set { version = value; }
        }

        public virtual void MakeDirty()
        {
            InternalMakeDirty();
        }

        protected virtual void InternalMakeDirty()
        {
            // Interlocked keeps concurrent increments from being lost. The new version guid also
            // resets VersionKey.
            Interlocked.Increment(ref version);
            SetVersion(Guid.NewGuid());
        }

        public event EventHandler Added
        {
            add { Events.AddHandler(EventAdded, value); }
            remove { Events.RemoveHandler(EventAdded, value); }
        }

        public void NotifyAdded()
        {
            // Adding raises OwnerChanged with reason Unknown before Added.
            NotifyOwnerChanged();
            OnAdded(EventArgs.Empty);
        }

        protected virtual void OnAdded(EventArgs e)
        {
            ((EventHandler)Events[EventAdded])?.Invoke(this, e);
        }

        public event EventHandler Removed
        {
            add { Events.AddHandler(EventRemoved, value); }
            remove { Events.RemoveHandler(EventRemoved, value); }
        }

        public void NotifyRemoved()
        {
            // Removal raises OwnerChanged with reason Unknown before Removed.
            NotifyOwnerChanged();
            OnRemoved(EventArgs.Empty);
        }

        protected virtual void OnRemoved(EventArgs e)
        {
            ((EventHandler)Events[EventRemoved])?.Invoke(this, e);
        }

        public event OwnerChangeEventHandler OwnerChanging
        {
            add { Events.AddHandler(EventOwnerChanging, value); }
            remove { Events.RemoveHandler(EventOwnerChanging, value); }
        }

        public void NotifyOwnerChanging(OwnerChangeReason reason = OwnerChangeReason.Unknown)
        {
            OnOwnerChanging(new OwnerChangeEventArgs(reason));
        }

        protected virtual void OnOwnerChanging(OwnerChangeEventArgs e)
        {
            // Handlers are looked up only when HasEvents is true.
            if (HasEvents)
            {
                var handler = Events[EventOwnerChanging] as OwnerChangeEventHandler;
                handler?.Invoke(this, e);
            }
        }

        public event OwnerChangeEventHandler OwnerChanged
        {
            add { Events.AddHandler(EventOwnerChanged, value); }
            remove { Events.RemoveHandler(EventOwnerChanged, value); }
        }

        public void NotifyOwnerChanged(OwnerChangeReason reason = OwnerChangeReason.Unknown)
        {
            OnOwnerChanged(new OwnerChangeEventArgs(reason));
        }

        protected virtual void OnOwnerChanged(OwnerChangeEventArgs e)
        {
            if (HasEvents)
            {
                var handler = Events[EventOwnerChanged] as OwnerChangeEventHandler;
                handler?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Static key objects that identify each event in the Events handler list. GuidChanged uses
        /// a plain field event instead.
        /// </summary>
        private static readonly object EventOwnerChanging = new object();
        private static readonly object EventOwnerChanged = new object();
        private static readonly object EventGuidChanged = new object();
        private static readonly object EventAdded = new object();
        private static readonly object EventRemoved = new object();

        public event GuidChangedEventHandler GuidChanged;

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnGuidChanged(GuidChangedEventArgs e)
        {
            GuidChanged?.Invoke(this, e);
        }

        private void NotifyGuidChanged(Guid oldGuid, Guid newGuid)
        {
            // The version guid changes before handlers run, so they already see the new
            // VersionKey.
            SetVersion(Guid.NewGuid());
            OnGuidChanged(new GuidChangedEventArgs(oldGuid, newGuid));
        }

        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }

        /// <summary>
        /// ModelForContext writes this value into the model used for serialization.
        /// </summary>
        protected virtual Guid GuidToSerialize => Guid;

        #region Serialization

        protected CollectionItem(XElement element, IXContext context) : base(element, context)
        {
        }

        protected CollectionItem(TModel model) : base(model)
        {
        }

        protected CollectionItem()
        {
        }

        protected CollectionItem(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        ModelCompositeElement IModelCompositeElementProvider.Model => Model;

        public virtual void ReadXElement(XElement element, IXContext context)
        {
            // Replaces the whole model with one built from the element. It passes default rather
            // than the given context.
            SetModel(ModelFromXElement(element, default));
        }

        protected override TModel ModelForContext(StreamingContext context)
        {
            var model = base.ModelForContext(context);
            model.Guid = GuidToSerialize;
            return model;
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Old serialized data is read entry by entry: "verguid" fills the version guid and
            // "guid" fills the item guid. False means the entry matched neither name.
            if (entry.GetGuid(c, SerializationConstants.VersionGuid, Model.VersionGuid))
            {
                return true;
            }
            if (entry.GetGuid(c, SerializationConstants.Guid, Model.Guid))
            {
                return true;
            }
            return false;
        }

        #endregion

        public virtual object Clone()
        {
            // The copy's guid is set through the model directly, which bypasses the Guid setter.
            // No owner re-keying or GuidChanged event happens for the clone.
            var clone = ObjectCloner.Clone(this);
            if (!PreserveGuid)
            {
                clone.Model.Guid.Value = Guid.NewGuid();
            }
            return clone;
        }

        private static class SerializationConstants
        {
            public const string VersionGuid = "verguid";
            public const string Guid = "guid";
        }
    }
}
