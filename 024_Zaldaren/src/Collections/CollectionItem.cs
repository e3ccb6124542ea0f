using System;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Collections
{
    /// <summary>
    /// An item of a thread-safe list that keeps its own Guid and version (the model-backed items
    /// keep them in their model): it knows its owning list and index, saves and loads itself in
    /// binary and XML form, and leaves its list when disposed.
    /// </summary>
    [Serializable]
    public abstract class CollectionItem : UndoableDisposableObject, ICollectionItem
    {
        [NonSerialized]
        protected IThreadSafeList owner;

        private Guid guid = Guid.NewGuid();

        private Guid versionGuid = Guid.NewGuid();

        [NonSerialized]
        private string uniqueKey;

        private int version;

        protected CollectionItem()
        {
        }

        protected CollectionItem(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        /// <summary>
        /// A copy takes the other item's Guid.
        /// </summary>
        protected CollectionItem(CollectionItem other, CopyOptions copyOptions)
        {
            Guid = other.Guid;
        }

        /// <summary>
        /// Read from its element.
        /// </summary>
        protected CollectionItem(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        #region Owner, Guid and version

        [XmlIgnore]
        public virtual IThreadSafeList Owner
        {
            get { return owner; }
            set
            {
                if (owner != value)
                {
                    // As in the model-backed items: the field changes first, so the lists see it
                    // and do not call back.
                    var oldOwner = owner;
                    owner = value;
                    oldOwner?.Remove(this);
                    owner?.Add(this);
                }
            }
        }

        public void SetOwnerInternal(IThreadSafeList newOwner)
        {
            owner = newOwner;
        }

        [XmlAttribute("g")]
        public virtual Guid Guid
        {
            get { return guid; }
            set
            {
                if (guid != value)
                {
                    var oldGuid = guid;
                    guid = value;
                    uniqueKey = null;
                    Owner?.UpdateGuid(oldGuid, value, this);
                    SetVersion(Guid.NewGuid());
                    OnGuidChanged(new GuidChangedEventArgs(oldGuid, value));
                }
            }
        }

        [XmlIgnore]
        public virtual string UniqueKey => uniqueKey ??= CommonUtils.GetUniqueKey(Guid);

        public virtual string GetAbsoluteKey(object context)
        {
            return UniqueKey;
        }

        /// <summary>
        /// The dotted path from this item to the target, as the model-backed items build it:
        /// "_this" for the item itself, one "_parent." for each part of this key past the shared
        /// start, then the target's remaining parts ending in its unique key.
        /// </summary>
        public virtual string GetRelativeKey(ICollectionItem oTarget, object context)
        {
            if (oTarget == null) throw new ArgumentNullException(nameof(oTarget));
            if (oTarget == this) return "_this";

            var x = GetAbsoluteKey(context).Split('.');
            var y = oTarget.GetAbsoluteKey(context).Split('.');
            if (y[0] != x[0]) return oTarget.UniqueKey;

            var offset = 0;
            while (offset < y.Length && offset < x.Length && y[offset] == x[offset]) offset++;

            var sb = new System.Text.StringBuilder();
            for (var i = offset; i < x.Length; i++) sb.Append("_parent.");
            if (offset == y.Length) return sb.ToString().TrimEnd('.');

            for (var i = offset; i < y.Length - 1; i++) sb.Append(y[i]).Append('.');
            return sb.Append(oTarget.UniqueKey).ToString();
        }

        public Guid VersionGuid => versionGuid;

        /// <summary>The version as a key, for the caches of published output.</summary>
        public string VersionKey => CommonUtils.GetUniqueKey(versionGuid);

        public void SetVersion(Guid id)
        {
            versionGuid = id;
        }

        [XmlIgnore]
        public virtual int Version => version;

        public virtual void MakeDirty()
        {
            Interlocked.Increment(ref version);
            SetVersion(Guid.NewGuid());
        }

        [XmlIgnore]
        public virtual int Index
        {
            get { return Owner?.IndexOf(this) ?? -1; }
            set
            {
                if (Owner != null && Owner.Count > 0)
                {
                    value = Math.Max(0, Math.Min(value, Owner.Count - 1));
                    if (Index != value)
                    {
                        Owner.Move(value, this);
                    }
                }
            }
        }

        [XmlIgnore]
        protected virtual bool PreserveGuid => false;

        #endregion

        #region Notifications

        public event EventHandler Added;

        public event EventHandler Removed;

        public event GuidChangedEventHandler GuidChanged;

        public event OwnerChangeEventHandler OwnerChanging;

        public event OwnerChangeEventHandler OwnerChanged;

        public void NotifyAdded()
        {
            NotifyOwnerChanged();
            OnAdded(EventArgs.Empty);
        }

        public void NotifyRemoved()
        {
            NotifyOwnerChanged();
            OnRemoved(EventArgs.Empty);
        }

        public void NotifyOwnerChanging(OwnerChangeReason reason = OwnerChangeReason.Unknown)
        {
            OnOwnerChanging(new OwnerChangeEventArgs(reason));
        }

        public void NotifyOwnerChanged(OwnerChangeReason reason = OwnerChangeReason.Unknown)
        {
            OnOwnerChanged(new OwnerChangeEventArgs(reason));
        }

        /// <summary>
        /// The notifications go through these hooks, so a derived item reacts before (or instead
        /// of) raising the event.
        /// </summary>
        protected virtual void OnAdded(EventArgs e) => Added?.Invoke(this, e);

        protected virtual void OnRemoved(EventArgs e) => Removed?.Invoke(this, e);

        protected virtual void OnGuidChanged(GuidChangedEventArgs e) => GuidChanged?.Invoke(this, e);

        protected virtual void OnOwnerChanging(OwnerChangeEventArgs e) => OwnerChanging?.Invoke(this, e);

        protected virtual void OnOwnerChanged(OwnerChangeEventArgs e) => OwnerChanged?.Invoke(this, e);

        #endregion

        #region XML

        /// <summary>
        /// The element name of this item.
        /// </summary>
        protected virtual XName XName => GetType().Name;

        public virtual XElement CreateXElement(IXWriter writer)
        {
            return new XElement(XName, new XAttribute("g", Guid));
        }

        public virtual XElement CreateXElement(IXWriter writer, XName name)
        {
            var element = CreateXElement(writer);
            if (element != null && name != null)
            {
                element.Name = name;
            }
            return element;
        }

        public virtual void ReadXElement(XElement xelement, IXContext context)
        {
            var g = (string)xelement.Attribute("g");
            if (g != null)
            {
                guid = new Guid(g);
                uniqueKey = null;
            }
        }

        /// <summary>
        /// A value stored as an element of its own, made by the context; null when there is none.
        /// </summary>
        protected object CreateValueObject(XElement element, IXContext context)
        {
            return element == null ? null : context.Create<object>(element);
        }

        #endregion

        #region Binary serialization

        static class SerializationConstants
        {
            public const string Guid = "guid";
            public const string VersionGuid = "verguid";
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(SerializationConstants.Guid, Guid);
            info.AddValue(SerializationConstants.VersionGuid, VersionGuid);
        }

        public virtual void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            var converter = Runtime.Serialization.Serialization.GetConverter(info);
            var enumerator = info.GetEnumerator();
            while (enumerator.MoveNext())
            {
                SetObjectData(enumerator.Current, converter, context);
            }
        }

        protected virtual bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            switch (entry.Name)
            {
                case SerializationConstants.Guid:
                    guid = (Guid)entry.Value;
                    uniqueKey = null;
                    return true;
                case SerializationConstants.VersionGuid:
                    versionGuid = (Guid)entry.Value;
                    return true;
                default:
                    return false;
            }
        }

        public virtual void OnDeserialization(object sender)
        {
        }

        #endregion

        /// <summary>
        /// A clone gets a fresh Guid unless PreserveGuid is true.
        /// </summary>
        public virtual object Clone()
        {
            var clone = ObjectCloner.Clone(this);
            if (!PreserveGuid)
            {
                clone.guid = Guid.NewGuid();
                clone.uniqueKey = null;
            }
            return clone;
        }

        /// <summary>
        /// A disposed item leaves its list.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            Owner = null;
        }
    }
}
