using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Package;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Windows.Forms.Forms;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Zaldaren.Timeline.Model;

/// <summary>
/// Represents a time layer context.
/// </summary>
[Serializable]
public class TimeLayerContext : 
    HistoryCollectionItem, 
    ITimeLayerContext, 
    IDeserializationCallback,
    IComparable<ITimeLayerContext>
{
    private static readonly object SyncRoot = new();
    
    protected TimeLayerContext()
    {
    }

    protected TimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
    {
        
    }

    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
        info.AddValue("assetstarttime", assetstarttime);
        info.AddValue("starttime", startTime);
        info.AddValue("duration", duration);
        info.AddValue("minDuration", minDuration);
        info.AddValue("maxDuration", maxDuration);
        info.AddValue("hasMaxDuration", hasMaxDuration);
        info.AddValue("alwaysShow", alwaysShow);
        info.AddValue("showUntilEnd", showUntilEnd);
        info.AddValue("name", name);
    }

    public override void OnDeserialization(object sender)
    {
        base.OnDeserialization(sender);
        if (HasLayer)
        {
            // The layers of sibling contexts under the parent Time are refreshed as well, since
            // their positions may depend on this one.
            UpdateLayerLocationsFromTimeLayerContexts();
        }
    }

    private   void UpdateLayerLocationsFromTimeLayerContexts()
    {
        Layer.UpdateFromTimeLayerContext();
        if (Time != null)
        {
            if (Time.TimeParent is ITimeCollectionItem item)
            {
                foreach (TimeLayer layer in item.TimeLayerContexts.Layers)
                {
                    layer.UpdateFromTimeLayerContext();
                }
            }
        }
    }

    /// <summary>
    /// Marks this instance and its owning collection as dirty.
    /// </summary>
    public override void MakeDirty()
    {
        base.MakeDirty();
        // The owning collection is marked dirty as well, so a change to one context marks the
        // collection for saving.
        if (((CollectionItem)this).Owner is ITimeLayerContextCollection owner)
        {
            ((ISerializedCollectionBase<ITimeLayerContext>)owner).MakeDirty();
        }
    }

    /// <summary>
    /// Adjusts this context after time has been removed from the timeline.
    /// </summary>
    /// <param name="operation">The remove operation.</param>
    /// <param name="selectionstart">The start of the removed selection.</param>
    /// <param name="selectionduration">The duration of the removed selection.</param>
    public void RemoveTime(TimeRemoveOperation operation, int selectionstart, int selectionduration)
    {
        // This is the end of the removed range, for example a start of 1000 and a duration of 500
        // give 1500.
        int selectionend = selectionstart + selectionduration;
        switch (operation)
        {
            case TimeRemoveOperation.None:
            case TimeRemoveOperation.Removed:
                break;
            case TimeRemoveOperation.TrimLeft:
                // The start moves to the end of the removed range and the duration is unchanged.
                SetStartTime(selectionend, true);
                break;
            case TimeRemoveOperation.TrimRight:
                // The context is cut at the selection start. For example, a start of 1000 and a
                // selection at 1800 give a duration of 800.
                SetDuration(selectionstart - StartTime, true);
                break;
            case TimeRemoveOperation.TrimMiddle:
                // The removed span is taken out of the duration and the start stays.
                SetDuration(Duration - selectionduration, true);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(operation));
        }
        if (HasLayer)
        {
            Layer.Invalidate();
        }
    }

    /// <summary>
    /// Occurs when the timing of this context changes.
    /// </summary>
    public event EventHandler TimeChanged;

    /// <summary>
    /// Raises the <see cref="TimeChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected virtual void OnTimeChanged(EventArgs e)
    {
        if (TimeChanged != null)
        {
            TimeChanged(this, e);
        }
    }

    private void NotifyTimeChanged()
    {
        OnTimeChanged(new EventArgs());
    }

    private int assetstarttime;
    /// <summary>
    /// Gets or sets the asset start time.
    /// </summary>
    /// <value>
    /// The asset start time.
    /// </value>
    public int AssetStartTime
    {
        get => assetstarttime;
        set
        {
            if (assetstarttime != value)
            {
                assetstarttime = value;
                MakeDirty();
            }
        }
    }

    TimeLayerRenderer renderer;
    /// <summary>
    /// Gets the renderer.
    /// </summary>
    /// <value>
    /// The renderer.
    /// </value>
    public virtual TimeLayerRenderer Renderer
    {
        get
        {
            // The renderer is created on first use and reused afterwards.
            return renderer ??= new TimeLayerRenderer(this);
        }
    }
/// <value>
/// The time layer contexts.
/// </value>
    public ITimeLayerContextCollection TimeLayerContexts
    {
        get { return (ITimeLayerContextCollection)Owner; }
        internal set { Owner = value; }
    }

    /// <value>
    /// The controller.
    /// </value>
    public ITimeManagerController Controller
    {
        get { return TimeLayerContexts.Time.TimeManagerController; }
    }

    /// <value>
    /// The time.
    /// </value>
    public ITime Time
    {
        get
        {
            if (((CollectionItem)this).Owner is ITimeLayerContextCollection owner)
            {
                return owner.Time;
            }
            else
            {
                return null;
            }
        }
    }

    
    /// <summary>
    /// Gets a value indicating whether snap until end should be performed.
    /// </summary>
    /// <value>
    /// <c>true</c> if snap until end should be done; otherwise, <c>false</c>.
    /// </value>
    public bool SnapUntilEnd
    {
        get { return AlwaysShow || ShowUntilEnd; }
    }

    private bool showUntilEnd;
    /// <summary>
    /// Gets or sets a value indicating whether show until end is enabled.
    /// </summary>
    /// <value>
    /// <c>true</c> if show until end is enabled; otherwise, <c>false</c>.
    /// </value>
    public virtual bool ShowUntilEnd
    {
        get
        {
            if (HasChildren)
            {
                
                // A group reports true only when every child has the flag. With no children, the
                // state is False, so the result is false.
                return GroupShowUntilEnd == BoolState.True;
                
            }
            else
            {
                return showUntilEnd;
            }
        }
        set
        {
            if (HasChildren)
            {
                // Groups ignore direct sets. SetGroupShowUntilEnd is the way to change their
                // children.
                return;
            }
            if (ShowUntilEnd != value)
            {
                SetShowUntilEndValue(value);
                if (ShowUntilEnd)
                {
                    // The context is stretched to the end of the root timeline. For example, a
                    // total of 10000 with a start of 2500 gives a duration of 7500.
                    Duration = RootTimeParent.TotalDuration - StartTime;
                }
                NotifyTimeChanged();
                NotifyInvalidated();
                MakeDirty();
            }
        }      
    }

    /// <summary>
    /// Gets the show until end value for specified language.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <returns>
    ///   <c>true</c> if show until end is enabled; otherwise, <c>false</c>.
    /// </returns>
    public virtual bool GetShowUntilEndForLanguage(ILanguage language)
    {
        return ShowUntilEnd;
    }

    /// <summary>
    /// When overridden in a derived class, sets the show until END.
    /// </summary>
    /// <param name="value">The value.</param>
    protected virtual void SetShowUntilEndValue(bool value)
    {
        showUntilEnd = value;
    }

    private bool alwaysShow;
    /// <summary>
    /// Gets or sets a value indicating whether always show is used.
    /// </summary>
    /// <value>
    /// <c>true</c> if always show is used; otherwise, <c>false</c>.
    /// </value>
    public virtual bool AlwaysShow
    {
        get
        {
            if (HasChildren)
            {
                // This is All only when every child is always shown, as with GroupShowUntilEnd.
                return GroupAlwaysShow == BoolState.True;
            }
            else
            {
                return alwaysShow;
            }
        }
        set
        {
            if (HasChildren)
            {
                
                // Groups ignore direct sets of this flag.
                return;
            }
            if (AlwaysShow != value)
            {
                SetAlwaysShowValue(value);
                if (AlwaysShow)
                {
                    // AlwaysShow spans the whole timeline. The start becomes 0 and the duration
                    // becomes the root total.
                    StartTime = 0;
                    Duration = RootTimeParent.TotalDuration;
                }
                NotifyTimeChanged();
                NotifyInvalidated();
                MakeDirty();
            }
        }
    }

    /// <summary>
    /// Gets always show value for specified language.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <returns>
    ///   <c>true</c> if always show is used; otherwise, <c>false</c>.
    /// </returns>
    public virtual bool GetAlwaysShowForLanguage(ILanguage language)
    {
        return AlwaysShow;
    }

    /// <summary>
    /// When overridden in a derived class, sets the always show value..
    /// </summary>
    /// <param name="value">The always.</param>
    protected virtual void SetAlwaysShowValue(bool value)
    {
        alwaysShow = value;
    }

    /// <summary>
    /// Gets a value indicating whether this instance is selected.
    /// </summary>
    /// <value>
    /// <c>true</c> if selected; otherwise, <c>false</c>.
    /// </value>
    public bool Selected
    {
        get
        {
            return HasLayer && Layer.Selected;
        }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can snap to.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can snap to; otherwise, <c>false</c>.
    /// </value>
    public virtual bool CanSnapTo
    {
        get
        {
            // Snapping is only offered while the start is unchanged since BuildDragCache. That
            // means one of two cases: this context is unselected in a selected Time with several
            // contexts, or it is unselected with an edge off the interval grid.
            return ((Time.Selected && !Selected && Time.TimeLayerContexts.Count > 1) ||
                   (!Selected && (!IsStartIntervalAligned || !IsEndIntervalAligned))) &&
                   CachedDragStartTime == StartTime;
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance can resize.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can resize; otherwise, <c>false</c>.
    /// </value>
    public virtual bool CanResize
    {
        get { return true; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance can delete from timeline.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can delete from timeline; otherwise, <c>false</c>.
    /// </value>
    public virtual bool CanDeleteFromTimeline
    {
        get { return false; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can show until end.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can show until end; otherwise, <c>false</c>.
    /// </value>
    public virtual bool CanShowUntilEnd
    {
        get { return IsOnlyContext || IsLastContext; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance can show always.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can show always; otherwise, <c>false</c>.
    /// </value>
    public virtual bool CanShowAlways
    {
        get { return IsOnlyContext; }
    }

    /// <summary>
    /// Determines whether this instance can align to playhead.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance can align to playhead; otherwise, <c>false</c>.
    /// </value>
    public virtual bool CanAlignToPlayhead
    {
        get { return true; }
    }

    private Zaldaren.Drawing.Imaging.DragEdge dragedge;
    /// <summary>
    /// Gets or sets the drag edge.
    /// </summary>
    /// <value>
    /// The drag edge.
    /// </value>
    public Zaldaren.Drawing.Imaging.DragEdge DragEdge
	{
	  get { return dragedge; }
	  set { dragedge = value; }
	}   

    /// <summary>
    /// Overlapses the specified Timeline context0.
    /// </summary>
    /// <param name="t1">The time context0.</param>
    /// <param name="d1">The d1.</param>
    /// <param name="t2">The time context1.</param>
    /// <param name="d2">The d2.</param>
    /// <returns></returns>
    public static bool Overlaps(int t1, int d1, int t2, int d2)
	{
        int time1Start = t1;
        int time1End = t1 + d1;
        int time2Start = t2;
        int time2End = t2 + d2;
		// The ranges are half-open, so touching ranges do not overlap. For example, 0+100 and
		// 100+50 give false.
		return time1End > time2Start && time1Start < time2End;
	}

    private int GroupEndTime
    {
        get
        {
            var val = 0;
            var children = Children;
            if (children != null && children.Count > 0)
            {
                // With no children this stays 0, which EndTime treats as "no group end".
                val = children.Max(item => item.EndTime);
            }
            return val;
        }
    }
    private int GetGroupEndTimeForLanguage(ILanguage language)
    {
        var val = 0;
        var children = Children;
        if (children != null && children.Count > 0)
        {
            val = children.Max(item => item.GetEndTimeForLanguage(language));
        }
        return val;
    }
    protected int GroupStartTime
    {
        get
        {

            var val = 0;
            var children = Children;
            if (children != null && children.Count > 0)
            {
                val = children.Min(item => item.StartTime);
            }
            return val;
        }
    }

    protected int GetGroupStartTimeForLanguage(ILanguage language)
    {
        var val = 0;
        var children = Children;
        if (children != null && children.Count > 0)
        {
            val = children.Min(item => item.GetStartTimeForLanguage(language));
        }
        return val;
    }

    protected internal int GroupDuration
    {
        get
        {
            var val = 0;
            int minstart = int.MaxValue;
            int maxend = int.MinValue;
            if (Children is { } children && children.Count > 0)
            {
                children.ForEach(item =>
                {
                    minstart = Math.Min(item.StartTime, minstart);
                    maxend = Math.Max(item.EndTime, maxend);
                });
                // The group duration is the span from the earliest child start to the latest child
                // end. For example, children 1000–3000 and 2000–5000 give 4000. Gaps inside the
                // span are counted.
                val = maxend - minstart;
            }

            return val;
        }
    }

    protected int GetGroupDurationForLanguage(ILanguage language)
    {
        var val = 0;
        int minstart = int.MaxValue;
        int maxend = int.MinValue;
        if (Children is { } children && children.Count > 0)
        {
            children.ForEach(item =>
            {
                minstart = Math.Min(item.GetStartTimeForLanguage(language), minstart);
                maxend = Math.Max(item.GetEndTimeForLanguage(language), maxend);
            });
            val = maxend - minstart;
        }

        return val;
    }

    protected BoolState GroupAlwaysShow
    {
        get
        {
            var val = BoolState.False;
            if (Children is { } children)
            {
                var containsAlways = children.Find(item => item.AlwaysShow) != null;
                var containsNotAlways = children.Find(item => item.AlwaysShow == false) != null;
                if (containsAlways && containsNotAlways)
                {
                    val = BoolState.Indeterminate;
                }
                else if (containsAlways)
                {
                    val = BoolState.True;
                }
                else if (containsNotAlways)
                {
                    val = BoolState.False;
                }
            }
            return val;
        }
    }

    protected BoolState GetGroupAlwaysShowForLanguage(ILanguage language)
    {
        var val = BoolState.False;
        if (Children is { } children)
        {
            var containsAlways = children.Find(item => item.GetAlwaysShowForLanguage(language)) != null;
            var containsNotAlways = children.Find(item => item.GetAlwaysShowForLanguage(language) == false) != null;
            if (containsAlways && containsNotAlways)
            {
                val = BoolState.Indeterminate;
            }
            else if (containsAlways)
            {
                val = BoolState.True;
            }
            else if (containsNotAlways)
            {
                val = BoolState.False;
            }
        }
        return val;
    }

    public BoolState GroupShowUntilEnd
    {
        get
        {
            var val = BoolState.False;
            if (Children is { } children)
            {
                var containsAlways = children.Find(item => item.ShowUntilEnd) != null;
                var containsNotAlways = children.Find(item => item.ShowUntilEnd == false) != null;
                if (containsAlways && containsNotAlways)
                {
                    val = BoolState.Indeterminate;
                }
                else if (containsAlways)
                {
                    val = BoolState.True;
                }
                else if (containsNotAlways)
                {
                    val = BoolState.False;
                }
            }

            return val;
        }
    }

    public BoolState GetGroupShowUntilEndForLanguage(ILanguage language)
    {
        var val = BoolState.False;
        if (Children is { } children)
        {
            var containsAlways = children.Find(item => item.GetShowUntilEndForLanguage(language)) != null;
            var containsNotAlways = children.Find(item => item.GetShowUntilEndForLanguage(language) == false) != null;
            if (containsAlways && containsNotAlways)
            {
                val = BoolState.Indeterminate;
            }
            else if (containsAlways)
            {
                val = BoolState.True;
            }
            else if (containsNotAlways)
            {
                val = BoolState.False;
            }
        }
        return val;
    }

    /// <summary>
    /// Gets the root time parent.
    /// </summary>
    /// <value>
    /// The root time parent.
    /// </value>
    public ITimeManager RootTimeParent
    {
        get { return Time.RootTimeParent; }
    }

    /// <summary>
    /// The current version hash for this time layer context.
    /// </summary>
    /// <value>
    /// The version hash, e.g. "{StartTime}-{Duration}-{t or f}-{t or f}".
    /// </value>
    public string VersionHash 
    {
        get
        {
            // The result has the form "start-duration-untilEnd-always", for example
            // "1000-2000-f-t".
            var timepart = $"{StartTime}-{Duration}";
            var epart = ShowUntilEnd ? "t" : "f";
            var apart = AlwaysShow ? "t" : "f";
            return $"{timepart}-{epart}-{apart}";
        }
    }

    private int startTime;

    /// <summary>
    /// By default this will shift the entire context by the amount specified. Derived classes can alter this if required.
    /// </summary> 
    public virtual int StartTime
    {
        get
        {
            if (HasChildren)
            {
                return GroupStartTime;
            }
            else
            {
                return startTime;
            }
        }
        set
        {
            // The property takes SyncRoot and then SetStartTime takes it again on the same thread.
            // Monitor locks are reentrant, so this does not block.
            lock (SyncRoot)
            {
                ITimeManager manager = RootTimeParent;
                object actionState = null;
                try
                {
                    if (manager is not null)
                    {
                        actionState = manager.BeginTimingUpdate("Set Start Time (Directly From Property)", true);
                    }

                    if (HasChildren)
                    {
                        // A group has no start of its own, so setting it moves each single-context
                        // child to the given time.
                        SetGroupStartTime(value);
                    }
                    else
                    {
                        SetStartTime(value, true);
                    }
                }
                finally
                {
                    if (actionState is not null)
                    {
                        manager.EndTimingUpdate(actionState, true, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// By default this will shift the entire context by the amount specified. Derived classes can alter this if required.
    /// </summary>
    public virtual void SetStartTime(int value, bool notify = true)
    {
        if (HasChildren)
        {
            return;
        }

        lock (SyncRoot)
        {
            var oldstart = StartTime;
            ITimeManager manager = RootTimeParent;
            object actionState = null;
            try
            {
                if (manager is not null)
                {
                    actionState = manager.BeginTimingUpdate("Set Start Time", true);
                }

                // Equal values are not written and not logged, but listeners are still notified
                // when notify is true.
                if (value != StartTime)
                {
                    SetStartTimeValue(value);
                    Loggers.Timeline.LogInformation(
                        "TimeLayerContext: Start Time Changed from {OldStartTime} to {StartTime}", oldstart, startTime);
                }
            }
            finally
            {
                if (actionState is not null)
                {
                    manager.EndTimingUpdate(actionState, true, true);
                }
            }

            if (notify)
            {
                // The old start is captured before the timing update, so listeners receive the
                // previous and current values even if the update adjusted them.
                NotifyStartTimeChanged(oldstart, StartTime);
            }
        }
    }

    /// <summary>
    /// By default this will shift the entire context by the amount specified. Derived classes can alter this if required.
    /// </summary>
    public virtual int GetStartTimeForLanguage(ILanguage language)
    {
        return StartTime;
    }

    protected virtual void SetStartTimeValue(int value)
    {
        startTime = value;
    }


    /// <summary>
    /// Occurs when the start time changes.
    /// </summary>
    public event TimeChangedHandler StartTimeChanged;

    /// <summary>
    /// Raises the <see cref="StartTimeChanged"/> event.
    /// </summary>
    /// <param name="oldtime">The oldtime.</param>
    /// <param name="newtime">The newtime.</param>
    private void NotifyStartTimeChanged(int oldtime, int newtime)
    {
        if (StartTimeChanged != null)
        {
            StartTimeChanged(this, oldtime, newtime);
        }
    }

    /// <summary>
    /// Resets the timing for the specified language to the source values.
    /// </summary>
    /// <param name="language">The language.</param>
    public virtual void ResetToSourceForLanguage(ILanguage language)
    {
    }

    private bool IsFirstContext
    {
        // An Index of -1, meaning the context is not in a collection, also counts as first.
        get { return Index == 0 || Index == -1; }
    }

    /// <summary>
    /// Determines whether the start time is interval aligned.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if the start time is interval aligned; otherwise, <c>false</c>.
    /// </returns>
    public bool IsStartIntervalAligned
    {
        get
        {
            if (AlwaysShow)
            {
                return true;
            }
            // AlwaysShow always counts as aligned. Otherwise, with an interval of 250, a start of
            // 750 is aligned and 800 is not.
            return StartTime % TimelineContext.TimelineService.Interval == 0;
        }
    }

    /// <summary>
    /// Determines whether the end time is interval aligned.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if the end time is interval aligned; otherwise, <c>false</c>.
    /// </returns>
    public bool IsEndIntervalAligned
    {
        get
        {
            if (AlwaysShow || ShowUntilEnd)
            {
                return true;
            }
            // Open-ended contexts count as aligned. Otherwise the end is tested, for example 750 +
            // 500 = 1250, which is a multiple of 250.
            return (StartTime + Duration) % TimelineContext.TimelineService.Interval == 0;
        }
    }

    /// <summary>
    /// Determines whether this object relates to the last instance in the TimelineObject list.
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this object is the last instance; otherwise, <c>false</c>.
    /// </returns>
    private bool IsLastContext
    {
        get
        {
            ITimeLayerContextCollection owner = TimeLayerContexts;
            if (owner == null)
            {
                // With no owner the context counts as last. Together with an Index of -1, an
                // unowned context is therefore the only context.
                return true;
            }
            return Index == owner.Count - 1;
        }
    }

    /// <summary>
    /// Determines whether this instance is the only instance in the TimelineObject list..
    /// </summary>
    /// <returns>
    /// 	<c>true</c> if this instance is the only instance; otherwise, <c>false</c>.
    /// </returns>
    public bool IsOnlyContext
    {
        get
        {
            return IsFirstContext && IsLastContext;
        }
    }

    /// <summary>
    /// Gets the next context.
    /// </summary>
    public ITimeLayerContext NextContext
    {
        get
        {
            ITimeLayerContextCollection contexts = TimeLayerContexts;
            if (contexts == null)
            {
                return null;
            }
            else
            {
                var reader = contexts.AsReadOnly();
                var index = reader.IndexOf(this);
                // If this context is not found, or is the last one, there is no next context.
                if (index >= 0 && index != reader.Count - 1)
                {
                    return reader[index + 1];
                }
                else
                {
                    return null;
                }
            }
        }
    }

    public ITimeLayerContext LastContext
    {
        get
        {
            IThreadSafeList<ITimeLayerContext> contexts = TimeLayerContexts;
            if (contexts == null)
            {
                return null;
            }
            else
            {
                return contexts.AsReadOnly().LastOrDefault();
            }
        }
    }

    /// <summary>
    /// Gets the previous context.
    /// </summary>
    public ITimeLayerContext PreviousContext
    {
        get
        {
            ITimeLayerContextCollection contexts = TimeLayerContexts;
            // Index is checked first to avoid a copy and a search for the first context.
            if (contexts == null || Index <= 0)
            {
                return null;
            }
            else
            {
                var reader = contexts.AsReadOnly();
                var index = reader.IndexOf(this);
                if (index > 0)
                {
                    return reader[index - 1];
                }
                else
                {
                    return null;
                }
            }
        }
    }

    public int CachedDragStartTime { get; private set; }
    public int CachedDragDuration { get; private set; }

    public void BuildDragCache()
    {
        CachedDragStartTime = StartTime;
        CachedDragDuration = Duration;
        // Only an existing layer caches its location. No layer is created here.
        layer?.CacheLayerLocation();
    }

    protected int duration;

    /// <summary>
    /// By default this will shift the entire context by the amount specified. Derived classes can alter this if required.
    /// </summary>
    public virtual int Duration
    {
        get
        {
            if (HasChildren)
            {
                return GroupDuration;
            }
            else
            {
                return duration;
            }
        }
        set
        {
            SetDuration(value, true);
        }
    }

    /// <summary>
    /// By default this will shift the entire context by the amount specified. Derived classes can alter this if required.
    /// </summary>
    public virtual int GetDurationForLanguage(ILanguage language)
    {
        return Duration;
    }

    public void SetDurationForLanguage(ILanguage language, int value)
    {
        // This writes directly, with no lock, no timing update and no equality check, and always
        // raises DurationChanged.
        int old = GetDurationForLanguage(language);
        SetDurationForLanguageValue(language, value);
        NotifyDurationChanged(old, value);
    }

    private static int DefaultMinDuration()
    {
        if (TimelineContext.TimelineServiceProvider != null && TimelineContext.TimelineService != null)
        {
            return TimelineContext.TimelineService.Interval;
        }
        // This is the fallback when no timeline service is available, so MinDuration is never left
        // at 0.
        return 250;
    }

    public TimeLayerContext(TimeLayerContext other, CopyOptions copyOptions) : base(other, copyOptions)
    {
        assetstarttime = other.assetstarttime;
        startTime = other.startTime;
        duration = other.duration;
        minDuration = other.minDuration;
        maxDuration = other.maxDuration;
        hasMaxDuration = other.hasMaxDuration;
        alwaysShow = other.alwaysShow;
        showUntilEnd = other.showUntilEnd;
        name = other.name;
    }

    public TimeLayerContext(ITimeLayerContextCollection contexts)
    {
        // The field initializer has already set this. Setting it again here keeps the same value.
        this.minDuration = DefaultMinDuration();
        this.name = string.Empty; // default to empty (no string)
        if (TimeLayerContexts == null)
        {
            // Attaching to the owner collection is kept out of undo history, so creating a context
            // does not leave an undo step.
            using (this.UndoManager?.DisableUndoRegistration())
            {
                TimeLayerContexts = contexts;
            }
        }
    }

    public TimeLayerContext(ITimeLayerContextCollection contexts, int startTime, int duration) : this(contexts)
    {
        this.startTime = startTime;
        this.duration = duration;
    }


    /// <summary>
    /// Field initializers still run here, and the fields are then filled from the element by
    /// ReadXElement.
    /// </summary>
    public TimeLayerContext(XElement xelement, IXContext context) : base(xelement, context) { }

    private TimeLayer CreateTimeLayerInstance()
    {
        return (TimeLayer)Activator.CreateInstance(LayerType, new object[]
        {
            this
        });
    }

    /// <value>
    /// <c>true</c> if [has layer]; otherwise, <c>false</c>.
    /// </value>
    public bool HasLayer
    {
        get { return layer != null; }
    }

    protected TimeLayer layer;
    /// <summary>
    /// Gets the layer.
    /// </summary>
    /// <value>
    /// The layer.
    /// </value>
    public TimeLayer Layer
    {
        get
        {
            if (layer is null)
            {
                // The layer is created by reflection from LayerType, which needs a constructor
                // taking this context. It is synced once on creation.
                layer = CreateTimeLayerInstance();
                layer.UpdateFromTimeLayerContext();
            }
            return layer;
        }
    }
    /// <value>
    /// The minimum duration.
    /// </value>
    private int minDuration = DefaultMinDuration();
    public virtual int MinDuration
    {
        get { return minDuration; }
        set { minDuration = value; }
    }

    private int maxDuration;
    /// <value>
    /// The maximum duration.
    /// </value>
    public virtual int MaxDuration
    {
        get { return maxDuration; }
        set
        {
            // Any assignment, including 0, switches the maximum on. To clear it, set
            // HasMaxDuration to false afterwards.
            HasMaxDuration = true;
            maxDuration = value;
        }
    }

    private bool hasMaxDuration;
    /// <value>
    /// <c>true</c> if [has maximum duration]; otherwise, <c>false</c>.
    /// </value>
    public virtual bool HasMaxDuration
    {
        get { return hasMaxDuration; }
        set { hasMaxDuration = value; }
    }


    /// <summary>
    /// Sets the Timeline object's duration.
    /// </summary>
    /// <param name="newDuration">The duration.</param>
    /// <param name="notify">if set to <c>true</c> any event handers will be notified.</param>
    protected virtual void SetDuration(int newDuration, Func<int> getDuration, Action<int> setDuration,
        bool notify = true)
    {
        // A group's duration is derived from its children, so direct sets on a group are ignored.
        if (HasChildren)
        {
            return;
        }

        // SyncRoot is static, so this lock serialises duration changes across every context in the
        // process, not just this one.
        lock (SyncRoot)
        {
            // Determine duration
            int oldduration = getDuration();

            // If we haven't got a parent control, we can't determine
            // the correct duration, so just return
            if ((TimelineContext.TimelineServiceProvider == null) ||
                (TimelineContext.TimelineService == null) ||
                (Time == null))
            {
                // Without a timeline service or an owning Time the change is dropped silently. No
                // timing update is opened and no event is raised.
                return;
            }
            else if (oldduration == newDuration)
            {
                // Nothing's changed so just return
                return;
            }

            ITimeManager manager = RootTimeParent;
            // Every change goes between BeginTimingUpdate and EndTimingUpdate on the root manager.
            // The finally block closes the update even when the setter delegate throws.
            object actionState = manager is not null ? manager.BeginTimingUpdate("Set Duration", true) : null;
            try
            {
                setDuration(newDuration);

                // The value is read back after setting because an overriding setter may store
                // something other than what was asked for. The log and the event report the stored
                // value.
                newDuration = getDuration();
                if (oldduration != newDuration)
                {
                    Loggers.Timeline.LogInformation(
                        "TimeLayerContext: Duration Changed from {OldDuration} to {Duration}", oldduration, newDuration);
                }
            }
            finally
            {
                if (actionState is not null)
                {
                    manager.EndTimingUpdate(actionState, true, true);
                }
            }

            // Notify any event observers 
            if (notify)
            {
                // Listeners are notified after the timing update has ended, still inside the lock.
                NotifyDurationChanged(oldduration, newDuration);
            }
        }
    }

    public void SetDuration(int value, bool notify = true)
    {
        SetDuration(value, GetDurationValue, SetDurationValue, notify);
    }

    protected virtual int GetDurationValue()
    {
        return duration;
    }

    protected virtual void SetDurationValue(int value)
    {
        duration = value;
    }

    protected virtual void SetDurationForLanguageValue(ILanguage language, int value)
    {
        duration = value;
    }


    public event TimeChangedHandler DurationChanged;

    private void NotifyDurationChanged(int oldtime, int newtime)
    {
        if (DurationChanged != null)
        {
            DurationChanged(this, oldtime, newtime);
        }
    }

    /// <summary>
    /// Gets the selected context count for this instance.
    /// </summary>
    /// <returns></returns>
    public int GetSelectedContextCount()
    {
        var count = 0;
        {
            if (TimeLayerContexts != null)
            {
                foreach (ITimeLayerContext layercontext in TimeLayerContexts)
                {
                    if (layercontext.Selected)
                    {
                        count += 1;
                    }
                }
            }
        }

        return count;
    }

    /// <summary>
    /// The total time of other gaps layercontexts after this instance.
    /// </summary>
    /// <value>
    /// The time used by other gaps layercontexts before after.
    /// </value>
    public int TotalTimeLayerContextTimeAfter { get; set; }

    /// <summary>
    /// The total time of other gaps layercontexts before this instance.
    /// </summary>
    /// <value>
    /// The time used by other gaps layercontexts before.
    /// </value>
    public int TotalTimeLayerContextTimeBefore { get; set; }


    /// <summary>
    /// Gets the end time.
    /// </summary>
    public int EndTime
    {
        get
        {
            var time = Time;
            if (time != null && time.HasChildren)
            {
                var val = GroupEndTime;
                // A group end of 0 is taken as having no children, so the context's own start plus
                // duration is used instead.
                if (val == 0)
                {
                    return StartTime + Duration;
                }
                else
                {
                    return val;
                }
            }
            else
            {
                return StartTime + Duration;
            }
        }
    }

    public int GetEndTimeForLanguage(ILanguage language)
    {
        var time = Time;
        if (time != null && time.HasChildren)
        {
            var val = GetGroupEndTimeForLanguage(language);
            if (val == 0)
            {
                return GetStartTimeForLanguage(language) + GetDurationForLanguage(language);
            }
            else
            {
                return val;
            }
        }
        else
        {
            return GetStartTimeForLanguage(language) + GetDurationForLanguage(language);
        }
    }

    public int GetMinEndTime()
    {
        if (!HasChildren)
        {
            if (AlwaysShow || ShowUntilEnd)
            {
                // An open-ended context can shrink to its minimum, so its earliest end is start
                // plus MinDuration.
                return StartTime + MinDuration;
            }
            else
            {
                return EndTime;
            }
        }

        // Prepend(0) keeps Max from throwing on an empty child list and gives 0 in that case.
        return Children
            .Select(childContext => childContext.GetMinEndTime())
            .Prepend(0)
            .Max();
    }

    public bool GetHasFixedEndTime()
    {
        if (AlwaysShow || ShowUntilEnd)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Gets or sets the images.
    /// </summary>
    /// <value>
    /// The images.
    /// </value>
    public Image[] Images
    {
        get
        {
            return images;
        }
        set
        {
            images = value;
        }
    }

    private Image[] images;

    /// <summary>
    /// Gets the layer type.
    /// </summary>
    /// <value>
    /// The type of the layer.
    /// </value>
    public virtual Type LayerType
    {
        get
        {
            return typeof(TimeLayer);
        }
    }

    public int CompareTo(object? obj)
    {
        // Any object that is not an ITimeLayerContext makes the cast throw.
        return this.StartTime.CompareTo(((ITimeLayerContext)obj).StartTime);
    }

    public override void Restore(IHistoryState state)
    {
        base.Restore(state);
        if (HasLayer)
        {
            var layer = Layer;
            if (MainFormBase.Current is { } form &&
                form.Enabled)
            {
                // The layer refresh is posted to the UI thread to run after the restore completes.
                // With no current form, or a disabled one, the layer is not refreshed here.
                form.BeginInvoke(new Action(() =>
                {
                    Layer.UpdateFromTimeLayerContext();
                    Invalidate();
                }));
            }
        }
    }

    protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
    {
        if (base.SetObjectData(entry, c, context))
        {
            return true;
        }
        // Each serialized entry is matched by key. The first match consumes it and returns true,
        // so the base class's keys take precedence.
        if (Runtime.Serialization.Serialization.GetInt32(entry, c, "assetstarttime", ref assetstarttime))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetInt32(entry, c, "starttime", ref startTime))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetInt32(entry, c, "duration", ref duration))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetInt32(entry, c, "minDuration", ref minDuration))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetInt32(entry, c, "maxDuration", ref maxDuration))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetBoolean(entry, c, "hasMaxDuration", ref hasMaxDuration))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetBoolean(entry, c, "alwaysShow", ref alwaysShow))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetBoolean(entry, c, "showUntilEnd", ref showUntilEnd))
        {
            return true;
        }
        if (Runtime.Serialization.Serialization.GetString(entry, c, "name", ref name))
        {
            return true;
        }
        return false;
    }

    protected override XName XName
    {
        get { return "tmCtx"; }
    }

    /// <summary>
    /// Creates the XML element for the objevt
    /// </summary>
    /// <returns></returns>
    public override XElement CreateXElement( IXWriter writer)
    {
        var xelement = base.CreateXElement(writer);
        xelement.Add(new XAttribute("start", startTime),
                   new XAttribute("dur", duration),
                   new XAttribute("min", minDuration),
                   new XAttribute("max", maxDuration),
                   new XAttribute("hasMax", hasMaxDuration),
                   new XAttribute("alwysShw", alwaysShow),
                   new XAttribute("untilEnd", showUntilEnd),
                   new XAttribute("assetStart", assetstarttime),
                   new XAttribute("name", name)
                   );
        return xelement;
    }

    /// <summary>
    /// Reads the XML element for the object.
    /// </summary>
    /// <param name="xelement">The xelement.</param>
    /// <param name="context">The context.</param>
    public override void ReadXElement(XElement xelement, IXContext context)
    {


        base.ReadXElement(xelement, context);
        // An explicit cast of a missing attribute to int or bool throws. A missing name becomes
        // null.
        startTime = (int)xelement.Attribute("start");
        duration = (int)xelement.Attribute("dur");
        minDuration = (int)xelement.Attribute("min");
        maxDuration = (int)xelement.Attribute("max");
        hasMaxDuration = (bool)xelement.Attribute("hasMax");
        alwaysShow = (bool)xelement.Attribute("alwysShw");
        showUntilEnd = (bool)xelement.Attribute("untilEnd");
        assetstarttime = (int)xelement.Attribute("assetStart");
        name = (string)xelement.Attribute("name");

        // A references-only restore skips the layer. Reading Layer would create it, so it is not
        // touched in that case.
        if ((context == null) ||
            !((IModelWriterContext)context).State.HasFlag(ModelWriterContextState.ReferencesOnly))
        {
            Layer.UpdateFromTimeLayerContext();
            Invalidate();
        }
    }

    public void Invalidate()
    {
        // Invalidate creates the layer if none exists yet, because it goes through the Layer
        // getter.
        Layer.Invalidate();
        NotifyInvalidated();
    }

    private string name = string.Empty;
    /// <summary>
    /// Gets or sets the name of the layer.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public virtual string Name
    {
        get { return name; }
        set
        {
            if (name != value)
            {
                // History is recorded before the field changes, so undo returns to the previous
                // name.
                AddHistory(Properties.Resources.Name);
                
                name = value;
                Invalidate();
                MakeDirty();
            }
        }
    }

    /// <inheritdoc />
    public ITimeLayerContext Parent
    {
        get
        {
            ITimeLayerContext parent = null;
            if (Time.TimeParent != null)
            {
                if (Time.TimeParent is ITimeCollectionItem parenttime)
                {
                    var reader = parenttime.TimeLayerContexts.AsReadOnly();
                    // A parent context exists only when the parent Time holds exactly one context.
                    if (reader.Count == 1)
                    {
                        parent = reader[0];
                    }
                }
            }

            return parent;
        }
    }

    /// <inheritdoc />
    public bool HasChildren
    {
        
        get
        {
            if (Time == null)
            {
                return false;
            }
            return Time.HasChildren;
        }
    }

    /// <inheritdoc />
    public List<ITimeLayerContext> Children
    {
        get
        {
            List<ITimeLayerContext> children = new List<ITimeLayerContext>();
            if (Time.HasChildren)
            {
                // All contexts of every child Time are flattened into one new list on each call.
                foreach (ITime childtime in Time.GetChildrenAsITime(true))
                {
                    foreach (ITimeLayerContext child in childtime.TimeLayerContexts)
                    {
                        children.Add(child);
                    }
                }
            }
            return children;

        }
    }

    /// <summary>
    /// Gets the invalidated.
    /// </summary>
    /// <value>
    /// The invalidated.
    /// </value>
    public event EventHandler Invalidated;
    /// <summary>
    /// Notifies the invalidated.
    /// </summary>
    internal void NotifyInvalidated()
    {
        OnInvalidated(new EventArgs());
    }

    /// <summary>
    /// Notifies when the layer was invalidated.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnInvalidated(EventArgs e)
    {
        if (Invalidated != null)
        {
            Invalidated(this, e);
        }
    }

    /// <summary>
    /// to support sorting
    /// </summary>
    /// <param name="other"></param>
    /// <returns>A signed number indicating the relative values of this instance and the value parameter.</returns>
    public int CompareTo(ITimeLayerContext other)
    {
        // Contexts whose ShowUntilEnd is set are ordered after those without it. Otherwise contexts
        // are ordered by start time.
        if (ShowUntilEnd != other.ShowUntilEnd)
        {
            return ShowUntilEnd ? 1 : -1;
        }
        return StartTime.CompareTo(other.StartTime);
    }

    /// <summary>
    /// Release resources used by this class.
    /// </summary>
    protected override void DisposeManagedResources()
    {
        base.DisposeManagedResources();
        if (HasLayer)
        {
            Layer.Dispose();
            // The field is cleared so HasLayer becomes false and a later Layer read would create a
            // new layer.
            layer = null;
        }
    }

    public void Paste()
    {

    }
    /// <summary>
    /// Sets the start time of all children.
    /// </summary>
    /// <param name="time">The time.</param>
    public void SetGroupStartTime(int time)
    {
        ITimeManager manager = RootTimeParent;
        object actionState = null;
        try
        {
            if (manager is not null)
            {
                actionState = manager.BeginTimingUpdate("Set Group Chilren Start Time", true);
            }
            foreach (ITime childtime in Time.GetChildrenAsITime(true)) 
            {
                // Only children holding exactly one context are moved. Children with several
                // contexts are left unchanged.
                if (childtime.TimeLayerContexts.AsReadOnly() is { } readonly1 && readonly1.Count == 1)
                {
                    readonly1[0].StartTime = time;
                }
            }
        }
        finally
        {
            if (actionState is not null)
            {
                manager.EndTimingUpdate(actionState, true, true);
            }
        }
    }
    /// <summary>
    /// Sets the duration of all children.
    /// </summary>
    /// <param name="time">The time.</param>
    public void SetGroupDuration(int time)
    {
        ITimeManager manager = RootTimeParent;
        object actionState = null;
        try
        {
            if (manager is not null)
            {
                actionState = manager.BeginTimingUpdate("Set Group Chilren Start Time", true);
            }
            foreach (ITime childtime in Time.GetChildrenAsITime(true))
            {
                // Only children with exactly one context are resized.
                if (childtime.TimeLayerContexts.AsReadOnly() is { } readonly1 && readonly1.Count == 1)
                {
                    readonly1[0].Duration = time;
                }
            }
        }
        finally
        {
            if (actionState is not null)
            {
                manager.EndTimingUpdate(actionState, true, true);
            }
        }
    }

    public void SetGroupShowUntilEnd(bool show)
    {
        ITimeManager manager = RootTimeParent;
        object actionState = null;
        try
        {
            if (manager is not null)
            {
                actionState = manager.BeginTimingUpdate("Set Group Chilren Start Time", true);
            }
            foreach (ITime childtime in Time.GetChildrenAsITime(true))
            {
                // Only children with exactly one context take the flag. Each child's own setter
                // then adjusts its duration.
                if (childtime.TimeLayerContexts.AsReadOnly() is { } readonly1 && readonly1.Count == 1)
                {
                    readonly1[0].ShowUntilEnd = show;
                }
            }
        }
        finally
        {
            if (actionState is not null)
            {
                manager.EndTimingUpdate(actionState, true, true);
            }
        }
    }

}
