/*
 * Holds the recordings of a capture as an owned collection and remembers the selected one by its
 * Guid rather than by reference. Inserting an item makes this collection its owner and raises
 * RecordingAdded. Removing an item clears the owner only if it still points here, then raises
 * RecordingRemoved. XML persistence adds the selected id as a "selRecId" attribute next to the
 * base collection content, and child elements are built through the IXContext. The binary
 * serialization members are marked obsolete with errors, so callers cannot compile against them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Capture.Recording;

[Serializable]
public sealed class Recordings : SerializedCollectionBase<IRecordingBase>, IRecordings
{
    /// <summary>
    /// Guid.Empty means no selection; the getter resolves the id against the current items on each
    /// call.
    /// </summary>
    private Guid selectedRecordingId = Guid.Empty;

    /// <summary>
    /// Excluded from serialization, so subscribed handlers are never persisted with the collection.
    /// </summary>
    [field: NonSerialized]
    private EventHandlerList Events { get; } = new();

    public Recordings()
    {

    }

    /// <summary>
    /// Clones each item with the given options and copies the selected id unchanged, so the
    /// selection only resolves if the clones keep their Guids.
    /// </summary>
    public Recordings(Recordings other, CopyOptions copyOptions) : base(other.AsReadOnly().Select(item => ObjectCloner.CloneMember(item, copyOptions)))
    {
        selectedRecordingId = other.selectedRecordingId;
    }

    public Recordings(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    public IRecordingBase SelectedRecording
    {
        get
        {
            if (selectedRecordingId != Guid.Empty)
                return Find(recording => recording.Guid == selectedRecordingId);
            return null;
        }
        // Assigning null stores Guid.Empty, which makes the getter return null without searching.
        set => selectedRecordingId = value != null ? value.Guid : Guid.Empty;
    }

    protected override void DisposeManagedResources()
    {
        var all = AsReadOnly();
        // Walks from the last item to the first, and clears each item's owner before disposing it.
        for (var i = all.Count - 1; i >= 0; i--)
        {
            ((ICollectionItem)all[i]).SetOwnerInternal(null);
            all[i].Dispose();
        }
        base.DisposeManagedResources();
    }

    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = base.CreateXElement(writer, name);
        // Always written; Guid.Empty is stored when nothing is selected.
        element.Add(new XAttribute("selRecId", selectedRecordingId));
        return element;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // The explicit Guid conversion throws if the attribute is missing, so every element read
        // here must carry "selRecId".
        selectedRecordingId = (Guid)xelement.Attribute("selRecId");
    }
    protected override IRecordingBase CreateChildItem(XElement xelement, IXContext context)
    {
        return context.Create<IRecordingBase>(xelement);
    }

    #region Serialization

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    // ReSharper disable once UnusedMember.Local
    private Recordings(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(nameof(selectedRecordingId), selectedRecordingId);
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
            return true;
        if (Serialization.GetGuid(entry, c, nameof(selectedRecordingId), ref selectedRecordingId))
            return true;
        return false;
    }

    #endregion
    public IRecordingBase FindByGuid(Guid recordingGuid) => Find(item => item.Guid == recordingGuid);

    protected override void OnInsertComplete(int index, IRecordingBase value)
    {
        base.OnInsertComplete(index, value);
        // The owner is set after the base insert completes and before listeners are told.
        value.Owner = this;
        NotifyRecordingAdded(value);
    }
    protected override void OnRemoveComplete(int index, IRecordingBase value)
    {
        base.OnRemoveComplete(index, value);
        // Skips items whose owner has already been set to another collection.
        if (ReferenceEquals(value.Owner, this))
            value.Owner = null;
        NotifyRecordingRemoved(value);
    }


    #region Recording Added Event

    /// <summary>
    /// Static keys identify each event in the per-instance EventHandlerList.
    /// </summary>
    private static readonly object EventRecordingAdded = new();
    public event RecordingEventHandler RecordingAdded
    {
        add => Events.AddHandler(EventRecordingAdded, value);
        remove => Events.RemoveHandler(EventRecordingAdded, value);
    }

    private void NotifyRecordingAdded(IRecordingBase recording)
    {
        var e = new RecordingEventArgs(recording);
        OnRecordingAdded(e);
    }

    /// <summary>
    /// The list returns null when no handler is subscribed, so nothing is invoked.
    /// </summary>
    private void OnRecordingAdded(RecordingEventArgs e) => ((RecordingEventHandler)Events[EventRecordingAdded])?.Invoke(this, e);

    #endregion

    #region Recording Removed Event

    private static readonly object EventRecordingRemoved = new();
    public event RecordingEventHandler RecordingRemoved
    {
        add => Events.AddHandler(EventRecordingRemoved, value);
        remove => Events.RemoveHandler(EventRecordingRemoved, value);
    }

    private void NotifyRecordingRemoved(IRecordingBase recording)
    {
        var e = new RecordingEventArgs(recording);
        OnRecordingRemoved(e);
    }

    private void OnRecordingRemoved(RecordingEventArgs e) 
        => ((RecordingEventHandler)Events[EventRecordingRemoved])?.Invoke(this, e);

    #endregion
}
