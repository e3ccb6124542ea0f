/*
 * Keeps the ordered collection of timeline markers with undo history, hands out increasing marker
 * ids, and sends a message through the application dispatcher whenever a marker is inserted or
 * changed. The id counter goes back to zero when the collection is cleared or its last marker is
 * removed, and it is kept in copies and in both saved forms. CacheTimelineCuePoints takes a
 * snapshot of paint times so callers can later ask whether any markers moved. PreviewCommitChanges
 * and CommitChanges pass through to each marker to turn pending paint times into committed times.
 */
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;
using System;
using System.Collections.Generic;

namespace Zaldaren.Timeline.Model;

/// <summary>
/// Timeline marker array
/// </summary>
[Serializable]
public class TimelineCuePoints : HistoryCollectionBase<ITimelineCuePoint>, ITimelineCuePoints
{
    #region BinarySerializationConstants

    private static class BinarySerializationConstants
    {
        /// <summary>Next id.</summary>
        public const string NextId = "nextid";
    }

    #endregion

    #region SerializationConstants

    private static class SerializationConstants
    {
        /// <summary>NextId.</summary>
        public const string NextId = "nextId";
    }

    #endregion

    #region Messaging

    /// <summary>
    /// Message types sent through ApplicationDispatcher.Messages: Inserted after a marker is added,
    /// and Changed, with the reason, after the base collection reports a change.
    /// </summary>
    public static class Messages
    {
        public sealed class Inserted
        {
            public ITimelineCuePoint TimelineCuePoint { get; }

            public Inserted(ITimelineCuePoint value)
            {
                TimelineCuePoint = value;
            }
        }

        public sealed class Changed
        {
            public ITimelineCuePoint TimelineCuePoint { get; }
            public CollectionChangeReason Reason { get; }

            public Changed(ITimelineCuePoint value, CollectionChangeReason reason)
            {
                TimelineCuePoint = value;
                Reason = reason;
            }
        }
    }

    #endregion

    private int nextid;

    private List<int>? cachedTimelineCuePoints;

    #region Properties API

    /// <summary>Gets and sets the next unique ID.</summary>
    /// <returns>Next unique ID.</returns>
    public int GetNextId()
    {
        // The counter is incremented before it is returned, so after a reset the first id handed
        // out is 1, then 2, and so on.
        nextid++;
        return nextid;
    }

    public void ResetNextId()
    {
        nextid = 0;
    }

    #endregion

    #region Methods API

    /// <inheritdoc />
    protected override void OnInsertComplete(ITimelineCuePoint value)
    {
        base.OnInsertComplete(value);
        ApplicationDispatcher.Messages.Dispatch(new Messages.Inserted(value));
    }

    protected override void OnRemoveComplete(ITimelineCuePoint value)
    {
        base.OnRemoveComplete(value);

        // The counter restarts only when the last marker is removed; removing one of several
        // markers leaves it counting on.
        if (Count == 0)
        {
            ResetNextId();
        }
    }

    protected override void OnClearComplete()
    {
        base.OnClearComplete();
        ResetNextId();
    }

    /// <summary>
    /// Takes a snapshot of the current paint times, in collection order, for later comparison by
    /// ChangedRelativeToCache.
    /// </summary>
    public void CacheTimelineCuePoints()
    {
        cachedTimelineCuePoints = GetTimelineCuePoints();
    }

    public bool ChangedRelativeToCache()
    {
        return TimelineCuePointsChanged(cachedTimelineCuePoints);
    }

    private List<int> GetTimelineCuePoints()
    {
        var timelineMarkers = this.Select(cuePoint => cuePoint.PaintTime);
        return timelineMarkers.ToList();
    }

    /// <summary>
    /// With no snapshot, any marker counts as a change. Otherwise a different count, or any paint
    /// time that differs at the same index, is a change; for example, a snapshot of [1000, 2000]
    /// against markers at [1000, 2500] returns true.
    /// </summary>
    private bool TimelineCuePointsChanged(List<int>? timelineCuePoints)
    {
        var markers = this.AsReadOnly();

        if (timelineCuePoints is null)
        {
            return markers.Count != 0;
        }

        if (markers.Count != timelineCuePoints.Count)
        {
            return true;
        }

        for (var i = 0; i < markers.Count; i++)
        {
            var cuePoint = markers[i];
            var changed = timelineCuePoints[i];
            if (cuePoint.PaintTime != changed)
            {
                return true;
            }
        }

        return false;
    }

    #endregion

    public TimelineCuePoints()
    {
    }

    /// <summary>
    /// Copying nextid means ids issued by the copy carry on after those of the source.
    /// </summary>
    public TimelineCuePoints(TimelineCuePoints other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        nextid = other.nextid;
    }

    #region Serialization API

    /// <inheritdoc />
    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    protected TimelineCuePoints(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    /// <inheritdoc />
    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(BinarySerializationConstants.NextId, nextid);
    }

    [Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }

        if (Serialization.GetInt32(entry, c, BinarySerializationConstants.NextId, ref nextid))
        {
            return true;
        }

        return false;
    }

    public TimelineCuePoints(XElement xelement, IXContext context) : base(xelement, context)
    {
    }

    /// <inheritdoc />
    protected override ITimelineCuePoint CreateChildItem(XElement xelement, IXContext context)
    {
        return new TimelineCuePoint(xelement, context);
    }

    /// <summary>
    /// Only creates a marker; it is not added to this collection.
    /// </summary>
    public virtual ITimelineCuePoint CreateTimelineCuePoint(int time, int id, string name)
    {
        return new TimelineCuePoint(time, id, name);
    }

    public void ResetCuePointsForLanguage(ILanguage language)
    {
        this.ForEach(cuePoint => { cuePoint.ResetTimeForLanguage(language); });
    }

    /// <inheritdoc />
    public override XElement CreateXElement(IXWriter writer, XName name)
    {
        var element = base.CreateXElement(writer, name);
        element.Add(new XAttribute(SerializationConstants.NextId, nextid));
        return element;
    }

    /// <inheritdoc />
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        // Restores the counter after the base class has loaded the child markers; if the attribute
        // is missing, the cast throws.
        nextid = (int)xelement.Attribute(SerializationConstants.NextId)!;
    }

    #endregion

    protected override void OnChangeComplete(CollectionChangeReason reason, ITimelineCuePoint value)
    {
        base.OnChangeComplete(reason, value);
        ApplicationDispatcher.Messages.Dispatch(new Messages.Changed(value, reason));
    }

    public bool PreviewCommitChanges()
    {
        // Any stops at the first marker that has a pending change.
        return this.Any(timelineCuePoint => timelineCuePoint.PreviewCommitChanges());
    }

    public bool CommitChanges()
    {
        var commit = false;
        // CommitChanges is called before the OR, so every marker commits even after an earlier one
        // has returned true; putting commit first would short-circuit and skip the remaining
        // markers.
        this.ForEach(item => { commit = item.CommitChanges() || commit; });
        return commit;
    }
}
