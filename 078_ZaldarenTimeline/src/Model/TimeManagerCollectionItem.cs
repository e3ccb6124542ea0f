/*
 * Abstract timeline item that owns a timing-properties object (current time, total duration, cue
 * points, visibility) and uses it to walk a tree of child ITime rows for listing, hit-testing and
 * row-height caching. Edits are bracketed in timing updates: BeginTimingUpdate or BeginDragUpdate
 * stores one TimingUpdateState, opens an undo group and snapshots each row's index and layer
 * times, and the matching End call compares the rows against that snapshot to decide whether to
 * mark the item dirty and keep or roll back the undo group. Most begin, end and dirty calls are
 * forwarded to the service's focused time manager when that is a different object, and they do
 * nothing off the main thread. The timing properties come from a virtual factory, from XML or
 * binary serialization, or are rebuilt from loose fields after deserialization.
 */
using Zaldaren.Collections;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Runtime;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Translation;
using Zaldaren.Undo;

namespace Zaldaren.Timeline.Model
{
    [Serializable()]
    public abstract class TimeManagerCollectionItem : HistoryCollectionItem, ITimeManagerCollectionItem, ITimeManagerInternal
    {
        #region Nested Types

        /// <summary>
        /// Token returned by the begin calls while an update is open; it logs a begin line when
        /// built and the matching end line when disposed, and gives each update a fresh Guid.
        /// </summary>
        sealed class TimingUpdateState
            : DisposableBase
        {
            #region Properties

            public string Context { get; private set; }

            public Guid Guid { get; private set; }

            #endregion

            #region Constructors

            internal TimingUpdateState(string context)
            {
                Context = context;
                Guid = Guid.NewGuid();
                Loggers.Timeline.LogInformation("==> Timeline Beginning Timing Update for '{TimingUpdateContext}'", Context);
            }

            #endregion

            #region DisposableBase Members

            /// <summary>
            /// Disposal is what writes the closing log line, so the End methods must dispose the
            /// state for every begin line to get its end line.
            /// </summary>
            protected override void DisposeManagedResources()
            {
                Loggers.Timeline.LogInformation("<== Timeline Ending Timing Update for '{TimingUpdateContext}'", Context);
            }

            protected override void DisposeUnmanagedResources()
            {
            }

            #endregion
        }

        #endregion

        #region Fields

        /// <summary>
        /// Backing store for current time, total duration, cue points, visibility and the hide
        /// flag. It can be null after the XML or binary constructors until the TimingProperties
        /// getter or CreateMissingTimingProperties fills it.
        /// </summary>
        TimeManagerTimingProperties timingProperties;
        /// <summary>
        /// These loose fields are only written by SetObjectData and only read by
        /// CreateMissingTimingProperties, which copies them into a new timingProperties when none
        /// was deserialized; a fresh item therefore gets current time 0 and total duration 5000
        /// that way.
        /// </summary>
        ITimelineCuePoints timelineCuePoints = null;
        bool hideAllDuringExtendedTime = false;
        int currenttime = 0;
        /// <summary>
        /// -1 means no selection edge; HasSelection needs both edges set, and CancelSelection
        /// restores both to -1.
        /// </summary>
        int selectionstart = -1;
        int selectionend = -1;
        /// <summary>
        /// Starts true, so a new item reports its children as collapsed until the setter clears it.
        /// </summary>
        bool collapsed = true;
        int totalduration = 5000;

        /// <summary>
        /// Non-null while a timing or drag update is open. A second begin call while it is set
        /// returns null, so a nested begin/end pair does no work and only the outermost pair
        /// snapshots, compares and closes history.
        /// </summary>
        TimingUpdateState currentTimingUpdateState = null;

        bool timeManagerVisible = true;

        /// <summary>
        /// Undo group that collects history data during the open update; BeginTimingUpdateInternal
        /// only opens a new one when this is null, so a group opened by BeginDragUpdate is reused.
        /// </summary>
        IUndoGroup _history = null;

        #endregion

        #region Abstract Members

        public abstract string Name { get; set; }

        public abstract ITimeManagerController TimeManagerController { get; }

        public abstract ITimelineService Service { get; }

        public abstract IList<ITime> GetChildrenAsITime();

        public abstract bool HasChildren { get; }

        #endregion

        #region Constructors

        /// <summary>
        /// Builds properties through the virtual factory, lets InitializeTimingProperties preset
        /// them, then subscribes to Deserialized. Both virtual calls run derived overrides before
        /// any derived constructor body has run.
        /// </summary>
        protected TimeManagerCollectionItem()
        {
            timingProperties = CreateTimingProperties();

            InitializeTimingProperties(timingProperties);

            timingProperties.Deserialized += timingProperties_Deserialized;
        }

        /// <summary>
        /// Copies the timing properties and lock flag through ObjectCloner. If the clone yields
        /// null, CreateMissingTimingProperties builds new properties from this object's loose
        /// fields (their defaults, since they are not copied), and listeners are then told the
        /// total duration may have changed.
        /// </summary>
        protected TimeManagerCollectionItem(TimeManagerCollectionItem other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            timingProperties = ObjectCloner.CloneMember<TimeManagerTimingProperties>(other.timingProperties, copyOptions, null);

            timeManagerVisibilityLocked = ObjectCloner.CloneMember<bool>(other.timeManagerVisibilityLocked, copyOptions, false);

            CreateMissingTimingProperties();

            if (timingProperties != null)
            {
                timingProperties.Deserialized += timingProperties_Deserialized;
            }

            NotifyTotalDurationChanged();
        }

        /// <summary>
        /// Leaves timingProperties unset; the TimingProperties getter creates a default one on
        /// first access if nothing else assigns it.
        /// </summary>
        protected TimeManagerCollectionItem(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        /// <summary>
        /// Hook for subclasses to preset newly created properties; only the parameterless
        /// constructor calls it.
        /// </summary>
        protected virtual void InitializeTimingProperties(ITimeManagerTimingProperties properties)
        {
        }

        #endregion

        #region IXSerializable Members

        /// <summary>
        /// Writes the properties as a "tmProps" child and the lock flag as an attribute;
        /// ReadXElement reads back the same two names.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            var result = base.CreateXElement(writer);

            result.Add(timingProperties.CreateXElement(this, writer, "tmProps"));

            result.Add(new XAttribute("timeManagerVisibilityLocked", timeManagerVisibilityLocked));

            return result;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            timingProperties = CreateTimingProperties(xelement.Element("tmProps"), context);

            // An absent attribute casts to null and falls back to the virtual default, which is
            // false here.
            timeManagerVisibilityLocked = (bool?)xelement.Attribute("timeManagerVisibilityLocked") ?? TimeManagerVisibilityLockedDefaultValue;
        }

        #endregion

        #region Serialization Overrides

        /// <summary>
        /// Stores nothing itself; individual entries arrive through SetObjectData, and
        /// OnDeserialization fills in whatever is still missing.
        /// </summary>
        protected TimeManagerCollectionItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Only two entries are written; SetObjectData also accepts the loose-field keys listed in
        /// SerializationConstants.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("timingProperties", timingProperties);

            info.AddValue("timeManagerVisibilityLocked", timeManagerVisibilityLocked);
        }

        #region Nested Types

        /// <summary>
        /// Entry and element names shared by the serialization code; changing a value changes which
        /// stored entries are recognised.
        /// </summary>
        static class SerializationConstants
        {
            internal const string
                CurrentTime = "currenttime",
                HideAllDuringExtendedTime = "hideAllDuringExtendedTime",
                Markers = "markers",
                MinSeconds = "minseconds",
                TimeManagerVisible = "timeManagerVisible",
                TimeManagerVisibilityLocked = "timeManagerVisibilityLocked",
                TimingProperties = "timingProperties",
                TmProps = "tmProps";
        }

        #endregion

        #endregion

        #region Protected

        /// <summary>
        /// Virtual so subclasses can supply a derived properties type; used by the constructor, the
        /// lazy getter and CreateMissingTimingProperties.
        /// </summary>
        protected virtual TimeManagerTimingProperties CreateTimingProperties()
        {
            return new TimeManagerTimingProperties();
        }

        protected virtual TimeManagerTimingProperties CreateTimingProperties(XElement xelement, IXContext context)
        {
            return new TimeManagerTimingProperties(xelement, context);
        }

        #endregion

        #region ITimeManagerInternal

        /// <summary>
        /// Creates default properties on first access when the field is still null, so this getter
        /// never returns null.
        /// </summary>
        public ITimeManagerTimingProperties TimingProperties
        {
            get
            {
                return timingProperties ?? (timingProperties = CreateTimingProperties());
            }
        }

        public virtual bool Focused { get; set; }
        #endregion

        #region ITimeManager Members

        /// <summary>
        /// No thumbnail is produced at this level.
        /// </summary>
        IThumbnailFactory ITimeManager.GetThumbnail()
        {
            return null;
        }

        /// <summary>
        /// Reads the field directly rather than through TimingProperties, so it does not create
        /// properties when they are missing.
        /// </summary>
        public ITimelineCuePoints TimelineCuePoints
        {
            get { return timingProperties.TimelineCuePoints; }
        }

        /// <summary>
        /// The item acts as its own internal time manager.
        /// </summary>
        public ITimeManagerInternal TimeManager
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Returns the first cue point whose Id matches, or null when there is no cue-point
        /// collection or no match.
        /// </summary>
        public ITimelineCuePoint GetMarker(int markerId)
        {
            var markers = TimelineCuePoints;

            if (markers == null)
            {
                return null;
            }

            return markers.FirstOrDefault(marker => { return marker.Id == markerId; });
        }

        public List<ITimelineCuePoint> GetAllTimelineCuePoints()
        {
            var result = new List<ITimelineCuePoint>();

            // When cue points exist, the current playhead time is the first entry, ahead of the
            // stored cue points.
            var cuePoints = TimelineCuePoints;

            if (cuePoints != null)
            {
                result.Add(cuePoints.CreateTimelineCuePoint(TimelineContext.TimelineService.CurrentTime, 0, null));

                result.AddRange(cuePoints.ToArray());
            }

            // Deep walk that skips hidden rows and includes fixed rows; every layer context of
            // each row can add edge points.
            var times = GetChildrenAsITime(true);

            if (times != null)
            {
                foreach (var time in times)
                {
                    foreach (var layerContext in time.TimeLayerContexts)
                    {
                        GetTimelineCuePoints(result, time, layerContext);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds a left-edge point at each snappable layer's start, and a right-edge point at start
        /// plus duration unless the layer shows until the end. Example: start 1000 and duration 500
        /// add points at 1000 and 1500. The row is cast to ITimeManager to tag each point with its
        /// Guid.
        /// </summary>
        static void GetTimelineCuePoints(List<ITimelineCuePoint> result, ITime time, ITimeLayerContext context)
        {
            if (context.CanSnapTo)
            {
                result.Add(new NonPersistedTimelineCuePoint(context.StartTime, TimelineCuePointType.LeftEdge, ((ITimeManager)time).Guid));

                if (!context.ShowUntilEnd)
                {
                    result.Add(new NonPersistedTimelineCuePoint(context.StartTime + context.Duration, TimelineCuePointType.RightEdge, ((ITimeManager)time).Guid));
                }
            }
        }

        /// <summary>
        /// Base items refuse deletion and report false.
        /// </summary>
        public virtual bool DeleteTimeManager()
        {
            return false;
        }

        /// <summary>
        /// Duplication does nothing at this level.
        /// </summary>
        void ITimeManager.Duplicate()
        {

        }

        /// <summary>
        /// Null means no fixed rows; AddFixedRows skips a null list.
        /// </summary>
        public virtual IList<ITime> GetTopFixedRows()
        {
            return null;
        }

        public virtual IList<ITime> GetBottomFixedRows()
        {
            return null;
        }

        /// <summary>
        /// Returns the service's current time manager, or this item when the service has none. The
        /// forwarding checks in the begin, end and dirty methods compare against this value.
        /// </summary>
        public ITimeManager FocusedTimeManager
        {
            get
            {
                var focusedTimeManager = Service.TimeManager;

                return focusedTimeManager ?? this;
            }
        }

        public virtual bool HasProperties { get { return false; } }

        public virtual bool HideFromPanel
        {
            get { return false; }
        }

        public virtual bool AllowsZOrderChanges
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// True only when both edges differ from -1.
        /// </summary>
        public bool HasSelection
        {
            get
            {
                return selectionstart != -1 && (selectionend != -1);
            }
        }

        /// <summary>
        /// Does nothing without a selection; otherwise removes the selected time range from every
        /// row.
        /// </summary>
        public void RemoveSelection()
        {
            if (!HasSelection)
            {
                return;
            }

            RemoveSelection(SelectionStart, SelectionEnd);
        }

        /// <summary>
        /// Wrapped in a timing update so the removal is recorded in history and compared against
        /// the snapshot. A null state (nested update or off the main thread) skips the end call and
        /// leaves the work to the outer update.
        /// </summary>
        public void RemoveSelection(int start, int end)
        {
            var state = BeginTimingUpdate("Remove Selection");

            try
            {
                var times = GetChildrenAsITime(true);

                if (times != null)
                {
                    foreach (var time in times)
                    {
                        time.RemoveTime(start, end);
                    }
                }
            }
            finally
            {
                if (state != null)
                {
                    EndTimingUpdate(state);
                }
            }
        }

        /// <summary>
        /// Clears both edges without raising any event.
        /// </summary>
        public void CancelSelection()
        {
            selectionstart = -1;
            selectionend = -1;
        }

        /// <summary>
        /// Returns -1 when no start is set.
        /// </summary>
        public int SelectionStart
        {
            get { return selectionstart; }
            set
            {
                if (selectionstart != value)
                {
                    MathEx.Constrain(value, 0, SelectionEnd);

                    selectionstart = value;
                }
            }
        }

        /// <summary>
        /// The stored end is clamped to SelectionStart..TotalDuration.
        /// </summary>
        public int SelectionEnd
        {
            get { return selectionend; }
            set
            {
                if (selectionend != value)
                {
                    // Example: with start 200 and total duration 5000, setting 6000 stores 5000
                    // and setting 100 stores 200. With no start set, the lower bound is -1.
                    value = MathEx.Constrain(value, SelectionStart, TotalDuration);

                    selectionend = value;
                }
            }
        }

        /// <summary>
        /// Top fixed rows are appended in reverse order. Bottom fixed rows are read from last to
        /// first and each is inserted at index 0, so they keep their original order at the front.
        /// Example: top [C, D] and bottom [A, B] around children X give [A, B, X, D, C].
        /// MakeTimeManagerDirty positions rows from the end of the list, so the last entry gets Top
        /// 0.
        /// </summary>
        static void AddFixedRows(List<ITime> result, ITimeManager timeManager, bool addFixedRows)
        {
            if (!addFixedRows)
            {
                return;
            }

            // get extra fixed times for this timeManager
            var topFixedRows = timeManager.GetTopFixedRows();

            if (topFixedRows != null)
            {
                for (var index = topFixedRows.Count - 1; index >= 0; index--)
                {
                    var time = topFixedRows[index];

                    result.Add(time);
                }
            }

            var bottomFixedRows = timeManager.GetBottomFixedRows();

            if (bottomFixedRows != null)
            {
                for (var index = bottomFixedRows.Count - 1; index >= 0; index--)
                {
                    var time = bottomFixedRows[index];

                    result.Insert(0, time);
                }
            }
        }

        public virtual bool HideAllDuringExtendedTime
        {
            get { return timingProperties.HideAllDuringExtendedTime; }
            set { timingProperties.HideAllDuringExtendedTime = value; }
        }

        /// <summary>
        /// Written by ReadXElement, SetObjectData and the copy constructor, and saved by both
        /// serializers.
        /// </summary>
        bool timeManagerVisibilityLocked = false;

        public bool TimeManagerVisibilityLocked
        {
            get { return timeManagerVisibilityLocked; }
            set
            {
                timeManagerVisibilityLocked = value;
            }
        }

        /// <summary>
        /// Same walk with fixed rows included.
        /// </summary>
        public IList<ITime> GetChildrenAsITime(bool deep, bool skipCanShow)
        {
            return GetChildrenAsITime(deep, skipCanShow, true);
        }

        /// <summary>
        /// For a timeline tab, the main time manager's children come first, then the main time
        /// manager itself, then this item's own rows. Duplicates are avoided because the walk only
        /// adds rows not already in the result.
        /// </summary>
        public List<ITime> GetChildrenAsITime(bool deep, bool skipCanShow, bool addFixedRows)
        {
            var result = new List<ITime>();

            // see if this is a timeline group

            var timelineGroup = this as ITimelineTab;

            if (timelineGroup != null)
            {
                if (timelineGroup.MainTimeManager != null)
                {
                    GetChildrenAsITime(timelineGroup.MainTimeManager, null, true, deep, skipCanShow, false, result, false, addFixedRows, out var _);

                    result.Add(timelineGroup.MainTimeManager as ITime);
                }
            }

            GetChildrenAsITime(this, null, true, deep, skipCanShow, false, result, false, addFixedRows, out var _);

            return result;
        }

        /// <summary>
        /// Deep or shallow walk that skips hidden rows and includes background rows and fixed rows.
        /// </summary>
        public IList<ITime> GetChildrenAsITime(bool deep)
        {
            var result = new List<ITime>();

            GetChildrenAsITime(this, null, true, deep, true, false, result, false, true, out var _);

            return result;
        }

        /// <summary>
        /// Includes hidden rows and leaves out fixed rows; background rows are included only on
        /// request.
        /// </summary>
        public IList<ITime> GetChildrenAsITimeNoFixedRows(bool deep, bool includeBackgroundShapes)
        {
            var result = new List<ITime>();
            GetChildrenAsITime(this, null, includeBackgroundShapes, deep, false, false, result, false, false, out var _);
            return result;
        }

        /// <summary>
        /// Keeps only rows with at least one selected layer context; the walk adds no row heights
        /// in this mode.
        /// </summary>
        public IList<ITime> GetSelectedChildrenAsITime(bool deep)
        {
            var result = new List<ITime>();

            GetChildrenAsITime(this, null, true, deep, true, true, result, false, true, out var _);

            return result;
        }

        /// <summary>
        /// Descendants of collapsed groups are left out, which gives the rows actually drawn.
        /// </summary>
        public IList<ITime> GetChildrenAsITimeSkippingCollapsedChildren()
        {
            var result = new List<ITime>();

            GetChildrenAsITime(this, null, true, true, true, false, result, true, true, out var _);

            return result;
        }

        public IList<ITime> GetSelectedChildrenAsITimeSkippingCollapsedChildren()
        {
            var result = new List<ITime>();

            GetChildrenAsITime(this, null, true, true, true, true, result, true, true, out var _);

            return result;
        }

        /// <summary>
        /// Also reports the summed height of the rows returned, which MakeRowHeightDirty and
        /// MakeTimeManagerDirty cache.
        /// </summary>
        public IList<ITime> GetChildrenAsITimeSkippingCollapsedChildren(out int totalRowHeight)
        {
            var result = new List<ITime>();

            GetChildrenAsITime(this, null, true, true, true, false, result, true, true, out totalRowHeight);

            return result;
        }

        /// <summary>
        /// Recursive walk shared by every public listing. visited is seeded with the root and
        /// records each group before recursing into it, so a manager is never descended twice. A
        /// row's descendants are added before the row itself. Example: expanded group G (height 20)
        /// holding a (10) and b (15) yields [a, b, G] with total height 45. Heights are summed only
        /// when checkSelected is false.
        /// </summary>
        static void GetChildrenAsITime(ITimeManager timeManager, Dictionary<ITimeManager, bool> visited, bool includeBackgroundShapes, bool deep, bool skipHidden, bool checkSelected, List<ITime> result, bool skipCollapsedGroups, bool addFixedRows, out int totalRowHeight)
        {
            if (visited == null)
            {
                visited = new Dictionary<ITimeManager, bool>
                {
                    { timeManager, true }
                };
            }

            totalRowHeight = 0;

            var children = GetChildrenForITimeManager(timeManager, addFixedRows, includeBackgroundShapes);

            if (children == null)
            {
                return;
            }

            foreach (var child in children)
            {
                if (child == null)
                {
                    // A null child breaks into an attached debugger; the check below then skips
                    // that child.
                    System.Diagnostics.Debugger.Break();
                }

                if (child != null && !visited.ContainsKey(child))
                {
                    // When hidden rows are skipped, a row must report CanShow; while a conditional
                    // end time is being edited it must also allow being shown during that edit.
                    if (!skipHidden || (skipHidden && child.CanShow))
                    {
                        if (!child.EditingConditionalEndTime || (child.EditingConditionalEndTime && child.CanShowDuringConditionalEndTime))
                        {
                            if (deep)
                            {
                                if (child.HasChildren)
                                {
                                    // Collapsed groups are descended into unless
                                    // skipCollapsedGroups is set.
                                    if (!child.ChildrenCollapsed || (child.ChildrenCollapsed && !skipCollapsedGroups))
                                    {
                                        visited.Add(child, true);

                                        GetChildrenAsITime(child, visited, includeBackgroundShapes, true, skipHidden, checkSelected, result, skipCollapsedGroups, addFixedRows, out var childRowHeight);

                                        totalRowHeight += childRowHeight;
                                    }
                                }
                            }

                            if (!result.Contains(child))
                            {
                                if (checkSelected)
                                {
                                    foreach (var layerContext in child.TimeLayerContexts)
                                    {
                                        if (layerContext.Selected)
                                        {
                                            result.Add(child);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    result.Add(child);

                                    totalRowHeight += child.Height;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns an empty list for managers that are not ITimeManagerCollectionItem. In deep mode
        /// the local function appends each child's full subtree after the direct children,
        /// iterating over a copy because the list grows while it is walked. Fixed rows are added
        /// next, and the tab's main time manager is inserted at index 0 when background shapes are
        /// wanted.
        /// </summary>
        public static IList<ITime> GetChildrenForITimeManager(ITimeManager timeManager, bool addFixedRows, bool includeBackgroundShapes, bool deep = false)
        {
            IList<ITime> GetAllChildren(ITimeManagerCollectionItem parent)
            {
                var l = parent.GetChildrenAsITime()?.ToList();

                if (l != null)
                {
                    foreach (var p in l.ToList())
                    {
                        l.AddRange(GetChildrenForITimeManager(p, false, false, true));
                    }
                }

                return l ?? new List<ITime>();
            }

            var timeManagerCollectionItem = timeManager as ITimeManagerCollectionItem;

            var result = new List<ITime>();

            if (timeManagerCollectionItem != null)
            {
                if (deep)
                {
                    result.AddRange(GetAllChildren(timeManagerCollectionItem));
                }
                else
                {
                    var childrenAsITime = timeManagerCollectionItem.GetChildrenAsITime();

                    if (childrenAsITime != null)
                    {
                        result.AddRange(childrenAsITime);
                    }
                }

                AddFixedRows(result, timeManager, addFixedRows);

                if (timeManagerCollectionItem is ITimelineTab timelineGroup)
                {
                    if (timelineGroup.MainTimeManager != null && includeBackgroundShapes)
                    {
                        result.Insert(0, (ITime)timelineGroup.MainTimeManager);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Hit test where y is measured from the top of the rows; the result holds at most one row
        /// and is empty when y lies below every row.
        /// </summary>
        public IList<ITime> GetChildrenAtPosition(int y)
        {
            var result = new List<ITime>();

            var finished = false;

            GetChildrenAtPosition(ref y, this, result, true, ref finished);

            return result;
        }

        /// <summary>
        /// Walks children from last to first, matching the order in which MakeTimeManagerDirty
        /// assigns Top. Each visible row either contains y or has its height subtracted before an
        /// expanded group's children are tried. Example: rows of height 20 then 30 (in walk order)
        /// with y = 25 give 5 after the first row, which then falls in the second. finished stops
        /// all outer loops once a row is hit.
        /// </summary>
        static void GetChildrenAtPosition(ref int y, ITimeManager timeManager, List<ITime> result, bool addFixedRows, ref bool finished)
        {
            if (finished)
            {
                return;
            }

            var children = GetChildrenForITimeManager(timeManager, addFixedRows, true);

            for (var index = children.Count - 1; index >= 0 && finished == false; index--)
            {
                var child = children[index] as ITime;

                if (child.CanShow)
                {
                    if (child.EditingConditionalEndTime == false || (child.EditingConditionalEndTime && child.CanShowDuringConditionalEndTime))
                    {
                        if (y < child.Height)
                        {
                            if (result.Contains(child) == false)
                            {
                                result.Add(child);
                            }
                            finished = true;
                            return;
                        }
                        else
                        {
                            y -= child.Height;
                        }

                        if (child.HasChildren && child.ChildrenCollapsed == false)
                        {
                            GetChildrenAtPosition(ref y, child, result, addFixedRows, ref finished);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reports collapsed when this item's own flag is set or when any ancestor below the
        /// service's time manager is collapsed, checked recursively through TimeParent. The setter
        /// only changes this item's own flag.
        /// </summary>
        public virtual bool ChildrenCollapsed
        {
            get
            {
                var result = false;

                var timelineCuePoint = this as ITime;

                if (timelineCuePoint != null)
                {
                    var parent = timelineCuePoint.TimeParent;

                    if (parent != null && parent != Service.TimeManager)
                    {
                        result = parent.ChildrenCollapsed;
                    }
                }

                return result || collapsed;
            }
            set
            {
                collapsed = value;
            }
        }

        public int CurrentTime
        {
            get
            {
                return timingProperties.CurrentTime;
            }
            set
            {
                timingProperties.CurrentTime = value;
            }
        }

        /// <summary>
        /// Values below the service interval are raised to it. Example: with interval 100, setting
        /// 40 stores 100. The change runs inside a timing update, marks the item dirty and raises
        /// TotalDurationChanged.
        /// </summary>
        public int TotalDuration
        {
            get
            {
                return timingProperties.TotalDuration;
            }
            set
            {
                if (TotalDuration == value)
                {
                    return;
                }

                var interval = Service.Interval;

                if (value < interval)
                {
                    value = interval;
                }

                object state = null;

                try
                {
                    state = BeginTimingUpdate("Set Total Duration");

                    timingProperties.TotalDuration = value;

                    MakeDirty();

                    NotifyTotalDurationChanged();
                }
                finally
                {
                    if (state != null)
                    {
                        EndTimingUpdate(state);
                    }
                }
            }
        }

        /// <summary>
        /// Per-language durations are held by the timing properties.
        /// </summary>
        public int GetTotalDurationForLanguage(ILanguage language)

        {
            return timingProperties.GetTotalDurationForLanguage(language);
        }

        /// <summary>
        /// Unlike reset and recalculate, this does not raise TotalDurationChanged.
        /// </summary>
        public void SetTotalDurationForLanguage(ILanguage language, int value)
        {
            timingProperties.SetTotalDurationForLanguage(language, value);
        }

        public void ResetTimingToSourceForLanguage(ILanguage language)
        {
            timingProperties.ResetTimingToSourceForLanguage(language);

            NotifyTotalDurationChanged();
        }

        public void RecalculateTimingForLanguage(ILanguage language)
        {
            timingProperties.RecalculateTimingForLanguage(language, this);

            NotifyTotalDurationChanged();
        }

        public event EventHandler TotalDurationChanged;

        /// <summary>
        /// Raises the event regardless of Service.CanRaiseEvents, unlike OnTimeChanged.
        /// </summary>
        public void NotifyTotalDurationChanged()
        {
            TotalDurationChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Always false at this level; assignments are ignored.
        /// </summary>
        public virtual bool OnlyShowObjectsAtPlayhead
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Snapshot taken at the start of an edit. Each deep row, hidden ones included, stores its
        /// index, caches its neighbouring times and builds its drag cache, and the cue points cache
        /// themselves; ProcessEndTimeEdit compares against this snapshot.
        /// </summary>
        void ProcessBeginTimeEdit()
        {
            var times = GetChildrenAsITime(true, false);

            if (times != null)
            {
                foreach (var time in times)
                {
                    time.CachedIndex = time.Index;

                    time.TimeLayerContexts.CacheTimeBeforeAndAfter();

                    time.TimeLayerContexts.ForEach(item => item.BuildDragCache());
                }
            }

            TimelineCuePoints?.CacheTimelineCuePoints();
        }

        /// <summary>
        /// Reports a change when the painted end time differs from the cached minimum time, the cue
        /// points differ from their cache, or any row's index or layer start or duration differs
        /// from the drag cache. Comparison stops after the first difference, but every row is still
        /// refreshed, its cached index reset to 0 and its neighbour times cached again.
        /// </summary>
        bool ProcessEndTimeEdit()
        {
            var result = false;

            if (TimelineContext.TimelineService.PaintedEndTime != TimelineContext.TimelineService.CachedMinTime)
            {
                result = true;
            }

            if (TimelineCuePoints != null)
            {
                if (TimelineCuePoints.ChangedRelativeToCache())
                {
                    result = true;
                }
            }

            var times = GetChildrenAsITime(true, false);

            if (times != null)
            {
                foreach (var time in times)
                {
                    if (result == false)
                    {
                        if (time.Index != time.CachedIndex)
                        {
                            result = true;
                        }
                        else
                        {
                            foreach (var layerContext in time.TimeLayerContexts)
                            {
                                if (layerContext.StartTime != layerContext.CachedDragStartTime || layerContext.Duration != layerContext.CachedDragDuration)
                                {
                                    result = true;

                                    break;
                                }
                            }
                        }
                    }

                    // Each layer must be a TimeLayer, or the cast throws InvalidCastException.
                    foreach (var layer in time.TimeLayerContexts.Layers)
                    {
                        ((TimeLayer)layer).UpdateFromTimeLayerContext();
                    }

                    time.CachedIndex = 0;

                    time.TimeLayerContexts.CacheTimeBeforeAndAfter();
                }
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Opens an update like BeginTimingUpdate, but fills the undo group with caller-supplied
        /// history data and takes no drag-cache snapshot. It returns null off the main thread or
        /// when an update is already open. Any exception while opening clears the state and returns
        /// null.
        /// </summary>
        public object BeginDragUpdate(string context, IList<IHistoryData> historyData)
        {
            if (ThreadHelper.IsMainThread == false)
            {
                return null;
            }

            if (this.FocusedTimeManager != null && FocusedTimeManager != this)
            {
                return ((ITimeManagerCollectionItem)FocusedTimeManager).BeginDragUpdate(context, historyData);
            }

            if (currentTimingUpdateState != null)
            {
                return null;
            }

            try
            {
                currentTimingUpdateState = new TimingUpdateState(context);
                // The group is given a callback that raises TimeChanged and TotalDurationChanged.
                _history = UndoManager.BeginUndoGrouping(context, () => { NotifyTimeChanged(); NotifyTotalDurationChanged(); });

                foreach (var item in historyData)
                {
                    _history.Add(item);
                }

                return currentTimingUpdateState;
            }
            catch (Exception)
            {
                currentTimingUpdateState = null;

                return currentTimingUpdateState;
            }
        }

        /// <summary>
        /// Closes whatever update is open, whichever state is passed. It always marks the item
        /// dirty and disposes the undo group rather than rolling it back; the finally block clears
        /// the state even if disposal throws.
        /// </summary>
        public void EndDragUpdate(object state)
        {
            if (ThreadHelper.IsMainThread == false)
            {
                return;
            }

            if (this.FocusedTimeManager != null && FocusedTimeManager != this)
            {
                ((ITimeManagerCollectionItem)FocusedTimeManager).EndDragUpdate(state);

                return;
            }

            try
            {
                // if time manager has currentTimeEdit it is Disposed
                if (currentTimingUpdateState != null)
                {

                    MakeDirty();

                    _history.Dispose();
                    _history = null;

                    currentTimingUpdateState.Dispose();
                }
            }
            finally
            {
                currentTimingUpdateState = null;
            }
        }

        /// <summary>
        /// Callers end the update only when this returns non-null, as RemoveSelection and
        /// TotalDuration do. A forwarded call returns the focused manager's state.
        /// </summary>
        public object BeginTimingUpdate(string context, bool useHistory = true)
        {
            if (ThreadHelper.IsMainThread == false)
            {
                return null;
            }

            if (FocusedTimeManager != null && FocusedTimeManager != this)
            {
                return FocusedTimeManager.BeginTimingUpdate(context, useHistory);
            }

            if (currentTimingUpdateState != null)
            {
                return null;
            }

            try
            {
                currentTimingUpdateState = new TimingUpdateState(context);

                BeginTimingUpdateInternal(useHistory);

                return currentTimingUpdateState;
            }
            catch (Exception)
            {
                currentTimingUpdateState = null;

                return currentTimingUpdateState;
            }
        }

        /// <summary>
        /// Ends the open update whichever state is passed. Snapshot comparison, dirty marking and
        /// history handling happen in EndTimingUpdateInternal, and the finally block always clears
        /// the state.
        /// </summary>
        public void EndTimingUpdate(object state, bool useHistory = true, bool makeDirty = true)
        {
            if (ThreadHelper.IsMainThread == false)
            {
                return;
            }

            if (FocusedTimeManager != null && FocusedTimeManager != this)
            {
                FocusedTimeManager.EndTimingUpdate(state, useHistory);

                return;
            }

            try
            {
                // if time manager has currentTimeEdit it is Disposed
                if (currentTimingUpdateState != null)
                {
                    EndTimingUpdateInternal(useHistory, makeDirty);

                    currentTimingUpdateState.Dispose();
                }
            }
            finally
            {
                currentTimingUpdateState = null;
            }
        }

        /// <summary>
        /// Opens a "Timing Change" undo group only when history is wanted, an undo manager exists
        /// and no group is already open. It records the pre-change state before
        /// ProcessBeginTimeEdit takes the snapshot the end call compares against.
        /// </summary>
        public void BeginTimingUpdateInternal(bool useHistory, bool buildDragCache = true)
        {
            if (ThreadHelper.IsMainThread == false)
            {
                return;
            }

            if (FocusedTimeManager != null && FocusedTimeManager != this)
            {
                ((ITimeManagerInternal)FocusedTimeManager).BeginTimingUpdateInternal(useHistory);

                return;
            }

            if (useHistory && UndoManager != null && _history == null)
            {
                var context = "Timing Change";

                _history = UndoManager.BeginUndoGrouping(context, () => { NotifyTimeChanged();  NotifyTotalDurationChanged(); });

                CreateHistoryForTimingUpdate(_history);
            }

            if (buildDragCache)
            {
                ProcessBeginTimeEdit();
            }
        }

        /// <summary>
        /// Records the timing properties, when they are history data, plus every layer context of
        /// each selected visible row and those contexts' direct children. Changes to unselected
        /// rows are not recorded here.
        /// </summary>
        protected virtual void CreateHistoryForTimingUpdate(IUndoGroup undoGroup)
        {
            if (undoGroup == null)
            {
                return;
            }

            if (TimingProperties is IHistoryData historyData)
            {
                undoGroup.Add(historyData);
            }

            var times = GetSelectedChildrenAsITime(true);

            if (times != null)
            {
                foreach (var time in times)
                {
                    foreach (var layerContext in time.TimeLayerContexts)
                    {
                        undoGroup.Add(layerContext);
                        
                        if (layerContext.HasChildren)
                        {
                            foreach (var childLayerContext in layerContext.Children)
                            {
                                undoGroup.Add(childLayerContext);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A detected change marks the item dirty (unless makeDirty is false) and disposes the undo
        /// group to keep it; no change rolls the group back. With useHistory false the group stays
        /// open and _history is kept.
        /// </summary>
        public void EndTimingUpdateInternal(bool useHistory, bool makeDirty = true)
        {
            if (ThreadHelper.IsMainThread == false)
            {
                return;
            }

            if (FocusedTimeManager != null && FocusedTimeManager != this)
            {
                ((ITimeManagerInternal)FocusedTimeManager).EndTimingUpdateInternal(useHistory);

                return;
            }

            var changed = ProcessEndTimeEdit();

            if (changed && makeDirty)
            {
                MakeDirty();
            }

            if (useHistory)
            {
                if (_history != null)
                {
                    if (changed)
                    {
                        _history.Dispose();
                    }
                    else
                    {
                        _history.Rollback();
                    }
                }

                _history = null;
            }
        }

        /// <summary>
        /// Hook for subclasses; false at this level.
        /// </summary>
        protected virtual bool HistoryChangedDuringTimingUpdate()
        {
            return false;
        }

        /// <summary>
        /// Null until MakeRowHeightDirty or MakeTimeManagerDirty first runs. Locking on this guards
        /// it together with the cached height and row count.
        /// </summary>
        IList<ITime> cachedVisibleChildren;

        public IList<ITime> GetCachedVisibleChildren()
        {
            lock (this)
            {
                return cachedVisibleChildren;
            }
        }

        int cachedTotalRowHeight;
        int cachedRowCount;

        /// <summary>
        /// Recomputes the visible rows and their total height, with no focus forwarding and no Top
        /// positioning.
        /// </summary>
        public void MakeRowHeightDirty()
        {
            lock (this)
            {
                cachedVisibleChildren = GetChildrenAsITimeSkippingCollapsedChildren(out cachedTotalRowHeight) ?? new List<ITime>();

                cachedRowCount = cachedVisibleChildren.Count;
            }
        }

        /// <summary>
        /// Forwards to the focused manager when that is another object. Otherwise it recomputes the
        /// visible rows and assigns Top from the last entry upward. Example: [a (10), b (20), c
        /// (15)] gives c.Top 0, b.Top 15 and a.Top 35.
        /// </summary>
        public void MakeTimeManagerDirty()
        {
            lock (this)
            {
                if (this != FocusedTimeManager)
                {
                    if (FocusedTimeManager != null && FocusedTimeManager is ITimeManagerCollectionItem)
                    {
                        ((ITimeManagerCollectionItem)FocusedTimeManager).MakeTimeManagerDirty();
                    }

                    return;
                }

                cachedVisibleChildren = GetChildrenAsITimeSkippingCollapsedChildren(out cachedTotalRowHeight) ?? new List<ITime>();

                cachedRowCount = cachedVisibleChildren.Count;

                if (this == FocusedTimeManager)
                {
                    var currentHeight = 0;

                    for (var index = cachedRowCount - 1; index >= 0; index--)
                    {
                        var time = cachedVisibleChildren[index];

                        if (time.CanShow)
                        {
                            time.Top = currentHeight;

                            currentHeight += time.Height;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zero until a dirty method has computed it.
        /// </summary>
        public int TotalRowHeight
        {
            get
            {
                lock (this)
                {
                    return cachedTotalRowHeight;
                }
            }
        }

        public int RowCount
        {
            get
            {
                lock (this)
                {
                    return cachedRowCount;
                }
            }
        }

        #region properties

        public bool TimeManagerVisible
        {
            get { return timingProperties.TimeManagerVisible; }
            set { timingProperties.TimeManagerVisible = value; }
        }

        #endregion

        #region TimeChanged

        public event EventHandler TimeChanged;

        /// <summary>
        /// Suppressed while the service cannot raise events.
        /// </summary>
        protected virtual void OnTimeChanged(EventArgs e)
        {
            if (Service.CanRaiseEvents)
            {
                TimeChanged?.Invoke(this, e);
            }
        }

        public void NotifyTimeChanged()
        {
            OnTimeChanged(new EventArgs());
        }
        #endregion

        #region SerializationMembers
        /// <summary>
        /// Called once per stored entry, with true meaning the entry was consumed. Base entries are
        /// tried first. A timingProperties entry is accepted only when its exact type is
        /// TimeManagerTimingProperties, so a derived properties type falls through. The remaining
        /// keys go into the loose fields.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            var o = entry.GetValue("timingProperties");

            if (o != null && o.GetType() == typeof(TimeManagerTimingProperties))
            {
                timingProperties = (TimeManagerTimingProperties)o;

                return true;
            }

            if (entry.GetInt32(c, SerializationConstants.CurrentTime, ref currenttime))
            {
                return true;
            }

            if (entry.GetInt32(c, SerializationConstants.MinSeconds, ref totalduration))
            {
                return true;
            }

            o = entry.GetValue(SerializationConstants.Markers);

            if (o != null && o is ITimelineCuePoints)
            {
                timelineCuePoints = (ITimelineCuePoints)o;

                return true;
            }

            if (entry.GetBoolean(c, SerializationConstants.TimeManagerVisible, ref timeManagerVisible))
            {
                return true;
            }

            if (entry.GetBoolean(c, SerializationConstants.TimeManagerVisibilityLocked, ref timeManagerVisibilityLocked))
            {
                return true;
            }

            if (entry.GetBoolean(c, SerializationConstants.HideAllDuringExtendedTime, ref hideAllDuringExtendedTime))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Raises TotalDurationChanged when the properties report that they were deserialized.
        /// </summary>
        void timingProperties_Deserialized(object sender, EventArgs e)
        {
            NotifyTotalDurationChanged();
        }

        /// <summary>
        /// Runs after all entries are read: builds properties from the loose fields if no
        /// properties entry was taken, then raises TotalDurationChanged.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);

            CreateMissingTimingProperties();

            NotifyTotalDurationChanged();
        }

        /// <summary>
        /// Does nothing when properties exist. Otherwise it copies the loose fields into new
        /// properties and subscribes to Deserialized; the lock flag is not copied because it stays
        /// a field of this class.
        /// </summary>
        void CreateMissingTimingProperties()
        {
            if (timingProperties == null)
            {
                timingProperties = CreateTimingProperties();

                timingProperties.CurrentTime = currenttime;
                timingProperties.TotalDuration = totalduration;
                timingProperties.TimelineCuePoints = timelineCuePoints;
                timingProperties.TimeManagerVisible = timeManagerVisible;
                timingProperties.HideAllDuringExtendedTime = hideAllDuringExtendedTime;

                timingProperties.Deserialized += timingProperties_Deserialized;
            }
        }

        #endregion

        /// <summary>
        /// Layer-context type that subclasses can override; the base value is TimeLayerContext.
        /// </summary>
        protected virtual System.Type TimeLayerContextType { get { return typeof(TimeLayerContext); } }

        /// <summary>
        /// Fallback used by ReadXElement when the lock attribute is absent.
        /// </summary>
        protected virtual bool TimeManagerVisibilityLockedDefaultValue { get { return false; } }
    }
}
