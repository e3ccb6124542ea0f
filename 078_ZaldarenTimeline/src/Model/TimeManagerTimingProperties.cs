/*
 * Holds the timing state of one time manager, tracked as a history item: current time, total
 * duration, visibility flags and lazily created timeline cue points. RecalculateTimingForLanguage
 * can only grow the duration to cover the children's contexts, while PreviewCommitChanges and
 * CommitChanges compare it with the timeline service's PaintedEndTime and with the cue points' own
 * pending changes. The language-aware methods ignore the language here and act on TotalDuration,
 * leaving per-language behaviour to overrides. State is written to XML with short attribute names
 * and to binary data with longer keys, and changing any name stops existing data from loading.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Diagnostics;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Translation;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Timeline.Model;

[Serializable]
public class TimeManagerTimingProperties : HistoryCollectionItem, ITimeManagerTimingProperties, IXElementCreator
{
    /// <summary>
    /// Starting value of the duration field, so a newly constructed instance reports 5000 until the
    /// duration is set or read from data.
    /// </summary>
    public const int DefaultTotalDuration = 5000;
    private int totalDuration = DefaultTotalDuration;
    private ITimelineCuePoints? timelineCuePoints;

    public event EventHandler? DurationChanged;

    protected override XName XName => "tmMgrProps";

    public bool TimeManagerVisible { get; set; } = true;

    public TimeManagerTimingProperties()
    { }

    /// <summary>
    /// Copies each piece of state; the duration goes through the virtual TotalDuration setter, and
    /// cue points are cloned with the same copy options.
    /// </summary>
    public TimeManagerTimingProperties(TimeManagerTimingProperties other, CopyOptions copyOptions)
        : base(other, copyOptions)
    {
        CurrentTime = other.CurrentTime;
        TotalDuration = other.TotalDuration;
        timelineCuePoints = ObjectCloner.CloneMember(other.timelineCuePoints, copyOptions);
        TimeManagerVisible = other.TimeManagerVisible;
        HideAllDuringExtendedTime = other.HideAllDuringExtendedTime;
    }

    public TimeManagerTimingProperties(XElement xelement, IXContext context)
        : base(xelement, context)
    { }

    public int CurrentTime { get; set; }

    public virtual int TotalDuration
    {
        get => totalDuration;
        set => totalDuration = value;
    }

    public virtual int GetTotalDurationForLanguage(ILanguage language) => TotalDuration;

    public virtual void SetTotalDurationForLanguage(ILanguage language, int value) => TotalDuration = value;

    /// <summary>
    /// Uses the field, not the property, so when no cue points were ever created nothing happens
    /// and none are created.
    /// </summary>
    public virtual void ResetTimingToSourceForLanguage(ILanguage language)
    {
        timelineCuePoints?.ResetCuePointsForLanguage(language);
    }

    /// <summary>
    /// For an ITimeManager, takes the largest of the current duration and, over children with
    /// contexts, each non-AlwaysShow context's StartTime when ShowUntilEnd or else its EndTime;
    /// Prepend keeps Max from ever seeing an empty sequence. With duration 5000, contexts ending at
    /// 4000 and 7000 and a ShowUntilEnd context starting at 6000, the result is 7000. The duration
    /// never shrinks, and any other item leaves it unchanged.
    /// </summary>
    public virtual void RecalculateTimingForLanguage(ILanguage language, ITimeManagerCollectionItem item)
    {
        int duration = TotalDuration;
        if (item is ITimeManager timeManager)
        {
            duration = timeManager
                .GetChildrenAsITime(false)
                .Where(child => child.HasTimeLayerContext)
                .Aggregate(duration, (current, child) => child.TimeLayerContexts
                    .Where(context => !context.AlwaysShow)
                    .Select(context => context.ShowUntilEnd
                        ? context.StartTime
                        : context.EndTime)
                    .Prepend(current)
                    .Max());
        }

        TotalDuration = duration;
    }

    /// <summary>
    /// The first read creates default cue points through the overridable factory, so merely reading
    /// this property allocates them.
    /// </summary>
    public ITimelineCuePoints TimelineCuePoints
    {
        get => timelineCuePoints ??= CreateTimelineCuePoints();
        internal set => timelineCuePoints = value;
    }

    protected virtual ITimelineCuePoints CreateTimelineCuePoints() => new TimelineCuePoints();

    protected virtual ITimelineCuePoints CreateTimelineCuePoints(XElement element, IXContext context)
        => new TimelineCuePoints(element, context);

    public bool HideAllDuringExtendedTime { get; set; } = false;

    /// <summary>
    /// Returns a list holding this instance once when the duration differs from PaintedEndTime or,
    /// only when it does not, when the cue points report pending changes; otherwise the list is
    /// empty. The logged name comes from the service's current time manager, with unknown for an
    /// empty name.
    /// </summary>
    public IList<IHistoryData?> PreviewCommitChanges()
    {
        List<IHistoryData?> commitChanges = [];
        string name = String.IsNullOrEmpty(TimelineContext.TimelineService.TimeManager.Name) ? "unknown" : TimelineContext.TimelineService.TimeManager.Name;
        bool changed = false;

        if (PreviewCommitTotalDuration())
        {
            changed = true;
            Loggers.Timeline.LogInformation("CommitPreview: TotalDuration for '{TimeManagerName}'", name);
        }
        else if (TimelineCuePoints.PreviewCommitChanges())
        {
            changed = true;
            Loggers.Timeline.LogInformation("CommitPreview: Adding Cue Points for '{TimeManagerName}'", name);
        }

        if (changed)
            commitChanges.Add(this);

        return commitChanges;
    }

    private bool PreviewCommitTotalDuration() => TotalDuration != TimelineContext.TimelineService.PaintedEndTime;

    /// <summary>
    /// Unlike the preview, both parts always run: a differing duration is set to PaintedEndTime and
    /// DurationChanged is raised, and the cue points commit even when the duration changed, because
    /// the compound or-assignment evaluates its right side every time.
    /// </summary>
    public bool CommitChanges()
    {
        bool changed = false;
        if (TotalDuration != TimelineContext.TimelineService.PaintedEndTime)
        {
            changed = true;
            TotalDuration = TimelineContext.TimelineService.PaintedEndTime;
            OnDurationChanged();
        }

        changed |= TimelineCuePoints.CommitChanges();

        return changed;
    }

    /// <summary>
    /// The item is not used here and the base writes the element; overrides can make use of it.
    /// </summary>
    public virtual XElement CreateXElement(ITimeManagerCollectionItem item, IXWriter writer, XName name)
    {
        return base.CreateXElement(writer, name);
    }

    /// <summary>
    /// Writes the raw field when the writer has no language and the language-specific duration
    /// otherwise; cue points are written only if already created, so saving never allocates them.
    /// </summary>
    public override XElement? CreateXElement(IXWriter writer)
    {
        var xel = base.CreateXElement(writer);

        xel.Add(new XAttribute(SerializationConstants.CurrentTime, CurrentTime),
            new XAttribute(SerializationConstants.TotalDuration, writer.Language == null
                ? totalDuration
                : GetTotalDurationForLanguage(writer.Language)),
            new XAttribute(SerializationConstants.TimeManagerVisible, TimeManagerVisible),
            new XAttribute(SerializationConstants.HideAllDuringExtendedTime, HideAllDuringExtendedTime)
        );

        var cuePoints = timelineCuePoints;
        if (cuePoints != null)
        {
            xel.Add(cuePoints.CreateXElement(writer, SerializationConstants.TimelineCuePoints));
        }

        return xel;
    }

    /// <summary>
    /// Every attribute is required and its cast throws when missing; without a cue points element
    /// the field becomes null and the getter later builds defaults.
    /// </summary>
    public override void ReadXElement(XElement xelement, IXContext context)
    {
        base.ReadXElement(xelement, context);
        CurrentTime = (int)xelement.Attribute(SerializationConstants.CurrentTime)!;
        totalDuration = (int)xelement.Attribute(SerializationConstants.TotalDuration)!;
        TimeManagerVisible = (bool)xelement.Attribute(SerializationConstants.TimeManagerVisible)!;
        HideAllDuringExtendedTime = (bool)xelement.Attribute(SerializationConstants.HideAllDuringExtendedTime)!;

        timelineCuePoints = xelement.HasElement(SerializationConstants.TimelineCuePoints) ? CreateTimelineCuePoints(xelement.Element(SerializationConstants.TimelineCuePoints)!, context) : null;
    }


    public TimeManagerTimingProperties(SerializationInfo info, StreamingContext context) : base(info, context) { }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue(BinarySerializationConstants.CurrentTime, CurrentTime);
        info.AddValue(BinarySerializationConstants.TotalDuration, TotalDuration);
        info.AddValue(BinarySerializationConstants.TimelineCuePoints, timelineCuePoints);
        info.AddValue(BinarySerializationConstants.TimeManagerVisible, TimeManagerVisible);
        info.AddValue(BinarySerializationConstants.HideAllDuringExtendedTime, HideAllDuringExtendedTime);
    }

    /// <summary>
    /// Each entry is consumed by the first matching branch, which returns true; the cue points
    /// entry is accepted when null or of the right type, and any unmatched entry returns false.
    /// </summary>
    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context)) return true;
        if (entry.TryGetInt32(c, BinarySerializationConstants.CurrentTime, out int currentTime))
        {
            CurrentTime = currentTime;
            return true;
        }
        if (entry.TryGetInt32(c, BinarySerializationConstants.TotalDuration, out int minSeconds))
        {
            TotalDuration = minSeconds;
            return true;
        }
        if (entry.Name == BinarySerializationConstants.TimelineCuePoints && entry.Value is null or ITimelineCuePoints)
        {
            timelineCuePoints = entry.Value as ITimelineCuePoints;
            return true;
        }
        if (entry.TryGetBoolean(c, BinarySerializationConstants.TimeManagerVisible, out bool timeManagerVisible))
        {
            TimeManagerVisible = timeManagerVisible;
            return true;
        }
        if (entry.TryGetBoolean(c, BinarySerializationConstants.HideAllDuringExtendedTime, out bool hideAllDuringExtendedTime))
        {
            HideAllDuringExtendedTime = hideAllDuringExtendedTime;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Raises Deserialized only after the base has finished restoring state.
    /// </summary>
    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        NotifyDeserialized();
    }

    public event EventHandler? Deserialized;
    private void NotifyDeserialized() => OnDeserialized();
    private void OnDeserialized()
    {
        Deserialized?.Invoke(this, EventArgs.Empty);
    }

    private void OnDurationChanged()
    {
        DurationChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Keys for binary data; TotalDuration is stored under minseconds, and renaming any key stops
    /// existing data from being read.
    /// </summary>
    private static class BinarySerializationConstants
    {
        public const string CurrentTime = "currenttime";
        public const string TotalDuration = "minseconds";
        public const string TimelineCuePoints = "markers";
        public const string TimeManagerVisible = "timeManagerVisible";
        public const string HideAllDuringExtendedTime = "hideAllDuringExtendedTime";
    }

    /// <summary>
    /// XML attribute and element names read back by ReadXElement; cue points use markers in both
    /// formats.
    /// </summary>
    private static class SerializationConstants
    {
        public const string CurrentTime = "cur";
        public const string TotalDuration = "min";
        public const string TimelineCuePoints = "markers";
        public const string TimeManagerVisible = "visible";
        public const string HideAllDuringExtendedTime = "hideAll";
    }
}
