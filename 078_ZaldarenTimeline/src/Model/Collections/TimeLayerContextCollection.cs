/*
 * Keeps a history-tracked list of time layer contexts belonging to one ITime, ordered by start
 * time, and mirrors each context's layer into the layers of the time's parent. Inserts re-sort the
 * list and then add the layer and register the context's events, while removals drop the layer and
 * unregister events only while a controller is reachable. Lookups by time rely on the start-time
 * order that inserts maintain, and CacheTimeBeforeAndAfter writes running duration totals back
 * onto every context. The version number is carried through copies, XML and binary data, and
 * sorting leaves it unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View.Layers;
using Layers = Zaldaren.Drawing.Imaging.Layers;
using Layer = Zaldaren.Drawing.Imaging.Layer;

namespace Zaldaren.Timeline.Model.Collections;

[Serializable]
public sealed class TimeLayerContextCollection : HistoryCollectionBase<ITimeLayerContext>, ITimeLayerContextCollection
{
#pragma warning disable CS0067
    public event TimeLayerContextSelectionChangeEventHandler SelectionChanged;
#pragma warning restore CS0067

    /// <summary>
    /// Builds a new list on every read, casting each context's layer to the imaging Layer type, so
    /// a non-null layer of another type makes the cast throw.
    /// </summary>
    public IEnumerable<Layer> Layers
    {
        get
        {
            var layers = new List<Layer>();
            ForEach(item =>
            {
                layers.Add((Layer)item.Layer);
            });

            return layers;
        }
    }

    public ITimeManagerController? Controller => Time.TimeManagerController;

    /// <summary>
    /// Starts true; DisableAutoCommitOnChange is the only code here that changes it, and nothing
    /// here turns it back on.
    /// </summary>
    protected override bool AutoCommitOnChange => autoCommitOnChange;
    private bool autoCommitOnChange = true;

    private ITime time;

    public ITime Time
    {
        get => time;
        set => time = value;
    }

    private Guid UniqueKeyGuid => Time.Guid;

    /// <summary>
    /// Derived from the owning time's Guid, so the key follows the time and not the list contents.
    /// </summary>
    public string UniqueKey => CommonUtils.GetUniqueKey(UniqueKeyGuid);

    /// <summary>
    /// The unique key followed by each context's hash in list order, joined with underscores; for
    /// key K and hashes a and b the result is Ka_b, with no separator after the key, and editing or
    /// reordering any context changes it.
    /// </summary>
    public string VersionHash => UniqueKey + string.Join("_", AsReadOnly().Select(context => context.VersionHash));

    /// <summary>
    /// True when no context starts before its predecessor; equal start times still count as in
    /// order, and an empty or single-item list is always in order.
    /// </summary>
    public bool InOrder
    {
        get
        {
            ITimeLayerContext timeLayerContext = null;
            foreach (var context in this)
            {
                if (timeLayerContext is not null && timeLayerContext.StartTime > context.StartTime)
                    return false;

                timeLayerContext = context;
            }

            return true;
        }
    }

    public bool HasMultipleSelectedLayes
    {
        get
        {
            var list = FindAll(item => item.Selected);
            return list is { Count: > 1 };
        }
    }

    public bool HasSelectedLayers => Find(item => item.Selected) != null;

    public TimeLayerContextCollection()
    {
    }

    public TimeLayerContextCollection(ITime time)
    {
        this.time = time;
    }

    /// <summary>
    /// Copies the items through the base and then the version, so the copy reports the same version
    /// as its source.
    /// </summary>
    public TimeLayerContextCollection(TimeLayerContextCollection other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        version = other.version;
    }

    public TimeLayerContextCollection(XElement xelement, IXContext context)
        : base(xelement, context)
    { }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    private TimeLayerContextCollection(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Each context is first removed, which runs OnRemoveComplete to detach its layer and events,
    /// and then disposed, before the base releases its own resources.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        foreach (var item in AsReadOnly())
        {
            Remove(item);
            item.Dispose();
        }

        base.DisposeManagedResources();
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("version", version);
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context)) return true;

        if (Serialization.GetInt32(entry, c, "version", ref version)) return true;

        return false;
    }

    /// <summary>
    /// The version travels as an attribute; ReadXElement reads it back with an int cast that throws
    /// if the attribute is missing.
    /// </summary>
    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        XElement xelComponent = base.CreateXElement(writer, name);
        xelComponent.Add(new XAttribute("version", version));
        return xelComponent;
    }

    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        version = (int)xelement.Attribute("version");
    }

    public void DisableAutoCommitOnChange()
    {
        autoCommitOnChange = false;
    }

    public void Sort()
    { }

    /// <summary>
    /// Returns the list as stored; its start-time order comes from the sort run on each insert.
    /// </summary>
    public IReadOnlyList<ITimeLayerContext> AsReadOnlySorted()
    {
        return AsReadOnly();
    }

    public object Clone()
    {
        return ObjectCloner.Clone(this, CopyOptions.DeepCopy);
    }

    /// <summary>
    /// Returns the first context whose StartTime to EndTime range, both ends inclusive, holds time,
    /// and sets offset to the distance from its start; for a context spanning 1000 to 3000 and time
    /// 1500 the offset is 500. With no match it returns null with offset 0, and a time equal to one
    /// context's end and the next one's start matches the earlier context.
    /// </summary>
    public ITimeLayerContext Find(int time, out int offset)
    {
        ITimeLayerContext item = null;
        offset = 0;
        foreach (ITimeLayerContext timeLayerContext in AsReadOnly())
        {
            if (time >= timeLayerContext.StartTime && time <= timeLayerContext.EndTime)
            {
                item = timeLayerContext;
                offset = time - timeLayerContext.StartTime;
                break;
            }
        }

        return item;
    }

    /// <summary>
    /// Returns the last context starting at or before time, stopping at the first later start,
    /// which relies on start-time order; given starts 0, 2000 and 5000 and time 3000 it returns the
    /// one at 2000, and a time before every start returns null.
    /// </summary>
    public ITimeLayerContext FindPrevious(int time)
    {
        ITimeLayerContext item = null;
        foreach (ITimeLayerContext timeLayerContext in AsReadOnly())
        {
            if (timeLayerContext.StartTime > time)
                break;
            item = timeLayerContext;
        }

        return item;
    }

    public ITimeLayerContext Find(Guid g)
    {
        return GetItem(g);
    }

    public void CacheTimeBeforeAndAfter()
    {
        CacheTimeBeforeAndAfter(AsReadOnlySorted());
    }

    /// <summary>
    /// Each context adds Interval when ShowUntilEnd, otherwise its Duration unless AlwaysShow,
    /// which adds nothing; ShowUntilEnd is tested first. The backward pass stores the sum of later
    /// contributions, the forward pass the sum of earlier ones: for plain durations 100, 200 and
    /// 300 the after totals are 500, 300, 0 and the before totals 0, 100, 300.
    /// </summary>
    public void CacheTimeBeforeAndAfter(IReadOnlyList<ITimeLayerContext> contexts)
    {
        int totalTimeBefore = 0;

        for (int i = contexts.Count - 1; i >= 0; i--)
        {
            var context = contexts[i];
            context.TotalTimeLayerContextTimeAfter = totalTimeBefore;
            if (context.ShowUntilEnd) totalTimeBefore += TimelineContext.TimelineService.Interval;
            else if (!context.AlwaysShow) totalTimeBefore += context.Duration;
        }

        totalTimeBefore = 0;
        foreach (var context in contexts)
        {
            context.TotalTimeLayerContextTimeBefore = totalTimeBefore;
            if (context.ShowUntilEnd) totalTimeBefore += TimelineContext.TimelineService.Interval;
            else if (!context.AlwaysShow) totalTimeBefore += context.Duration;
        }
    }

    /// <summary>
    /// Sorting by StartTime would otherwise change the version, so it is saved and written back;
    /// lists of zero or one item are left untouched.
    /// </summary>
    public void SortTimeLayerContexts()
    {
        if (Count > 1)
        {
            int oldVersion = Version;
            Sort((item1, item2) => item1.StartTime.CompareTo(item2.StartTime));
            version = oldVersion;
        }
    }

    /// <summary>
    /// Sorts first so the new context sits in start-time order before anything else runs. The layer
    /// is added and the context's events registered only when a provider exists and lacks that
    /// layer, so an already present layer gets no new registration.
    /// </summary>
    protected override void OnInsertComplete(ITimeLayerContext timeLayerContext)
    {
        SortTimeLayerContexts();

        var provider = GetLayersProvider();
        var component = timeLayerContext.Layer;
        if (component != null && provider != null && !provider.Contains(component))
        {
            provider.Add(component);
            Time.RegisterTimeLayerContextEvents(timeLayerContext);
        }

        base.OnInsertComplete(timeLayerContext);
    }

    protected override void OnRemoveComplete(ITimeLayerContext timeLayerContext)
    {
        // Runs the base first; the layer removal and event unregistering below happen only while
        // Controller is non-null.
        base.OnRemoveComplete(timeLayerContext);
        {
            if (Controller != null)
            {
                var provider = GetLayersProvider();
                if (timeLayerContext.HasLayer)
                {
                    TimeLayer timeLayer = timeLayerContext.Layer;
                    if (provider is not null && provider.Contains(timeLayer)) provider.Remove(timeLayer);
                }

                Time.UnRegisterTimeLayerContextEvents(timeLayerContext);
            }
        }
    }

    /// <summary>
    /// Items read from XML are built by the class factory from their element and cast to the
    /// context interface.
    /// </summary>
    protected override ITimeLayerContext CreateChildItem(XElement xelement, IXContext context)
    {
        return (ITimeLayerContext)Instances.ClassFactory.CreateInstance(xelement, context);
    }

    /// <summary>
    /// Wraps the context and the ulong reason flags into event data and raises SelectionChanged.
    /// </summary>
    internal void NotifySelectionChanged(ITimeLayerContext context, ulong reason)
    {
        OnSelectionChanged(new TimeLayerContextSelectionChangeEventArgs(context, reason));
    }

    /// <summary>
    /// A new list in current order, so callers can change it without touching the collection.
    /// </summary>
    internal List<ITimeLayerContext> ToList()
    {
        return [..this];
    }

    /// <summary>
    /// Yields null when Time is null or is itself a controller, has no parent, or its parent is
    /// disposing or disposed, is not a layers provider, or reports no time layers.
    /// </summary>
    private Layers GetLayersProvider()
    {
        Layers provider = null;
        if (Time is not ITimeManagerController && Time != null && Time.TimeParent != null)
        {
            var layersProvider = Time.TimeParent as ITimeLayersProvider;

            if (layersProvider is DisposableBase { IsDisposing: true } or DisposableBase { IsDisposed: true })
                return null;

            if (layersProvider != null && layersProvider.HasTimeLayers)
                provider = layersProvider.TimeLayers;
        }

        return provider;
    }

    private void OnSelectionChanged(TimeLayerContextSelectionChangeEventArgs e)
    {
        if (SelectionChanged != null)
            SelectionChanged(this, e);
    }
}

/// <summary>
/// Orders contexts by their own CompareTo, so a null first argument throws.
/// </summary>
public sealed class TimeLayerContextComparer : Comparer<ITimeLayerContext>
{
    public override int Compare(ITimeLayerContext x, ITimeLayerContext y)
    {
        return x.CompareTo(y);
    }
}
