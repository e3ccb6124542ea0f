/*
 * Provides the shared timing behaviour for timeline items that own child rows. It walks the child
 * tree into flat row lists, hit-tests rows by vertical position, caches row layout, and brackets
 * timing edits with undo groups. A timing edit starts with BeginTimingUpdate or BeginDragUpdate,
 * which create a TimingUpdateState and an undo group and snapshot each row's index, layer times
 * and marker times. The matching End call compares current values with that snapshot to decide
 * whether to mark the item dirty and whether to keep or roll back the undo group. The Begin/End
 * calls and the layout cache refresh forward to the service's focused time manager when it is a
 * different object, so that one instance holds the active update. Timing values live in a lazily
 * created TimingProperties wrapper over the model, and legacy serialized entries are mapped onto
 * that model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.History;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Reactive;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Undo;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Timeline.DataModel.Model
{
    /// <summary>
    /// Generic over the model type so the history base can hold a TimeManagerCollectionItemModel
    /// subclass. Derived types supply Name, the controller, the service and the list of direct
    /// children.
    /// </summary>
    [Serializable]
    public abstract class TimeManagerCollectionItem<TModel> : HistoryCollectionItem<TModel>,
        ITimeManagerCollectionItem, ITimeManagerInternal where TModel : TimeManagerCollectionItemModel, new()
    {
        /// <summary>
        /// Created on first access of TimingProperties from Model.TimingProperties, and set back to
        /// null when a legacy entry replaces the model's timing data, so that the next access
        /// rebuilds it.
        /// </summary>
        private TimeManagerTimingProperties timingProperties;
        /// <summary>
        /// Non-null only between a Begin call and its matching End call. A second Begin while it is
        /// set returns null, so nested updates do not open another undo group.
        /// </summary>
        private TimingUpdateState currentTimingUpdateState;
        /// <summary>
        /// Undo group opened by BeginDragUpdate or BeginTimingUpdateInternal. When the update ends
        /// it is disposed to commit or rolled back to discard, and then cleared.
        /// </summary>
        private IUndoGroup              _history;
        /// <summary>
        /// A value of -1 in either selection bound means there is no selection.
        /// </summary>
        private int                     selectionstart = -1;
        private int                     selectionend   = -1;
        /// <summary>
        /// Local collapse flag that starts out true. ChildrenCollapsed also reports true when the
        /// parent row is collapsed.
        /// </summary>
        private bool                    collapsed      = true;

        protected TimeManagerCollectionItem()
        {
            
        }

        protected TimeManagerCollectionItem(TModel model) : base(model)
        {
           
        }

        /// <summary>
        /// Hook called once, right after the timing properties wrapper is created and before its
        /// Deserialized handler is attached. The base implementation does nothing.
        /// </summary>
        protected virtual void InitializeTimingProperties(ITimeManagerTimingProperties properties)
        {
            
        }
        
        protected TimeManagerCollectionItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #region Selections
        public bool HasSelection
        {
            // Both bounds must be set. CancelSelection resets both of them to -1.
            get { return selectionstart != -1 && selectionend != -1; }
        }
        public void RemoveSelection()
        {
            if (!HasSelection)
                return;
            RemoveSelection(SelectionStart, SelectionEnd);
        }
        public void RemoveSelection(int start, int end)
        {
            // Wraps the removal in one timing update so that every child's RemoveTime lands in a
            // single undo group. A null state means no update was opened (another one is already
            // open, or this is off the main thread), and End is then skipped.
            var state = BeginTimingUpdate("Remove Selection");
            try
            {
                // Deep walk that skips rows whose CanShow is false and includes fixed rows.
                var children = GetChildrenAsITime(true);
                if (children != null)
                {
                    foreach (var child in children)
                    {
                        child.RemoveTime(start,end);
                    }
                }
            }
            finally
            {
                if (state != null) 
                    EndTimingUpdate(state);
            }
        }

        public void CancelSelection()
        {
            selectionstart = -1;
            selectionend = -1;
        }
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
        public int SelectionEnd
        {
            get { return selectionend; }
            set
            {
                if (selectionend != value)
                {
                    selectionend = MathEx.Constrain(value, SelectionStart, TotalDuration);
                }
            }
        }
        #endregion

        #region ITimeManager Members

        public abstract string Name { get; set; }
        public abstract ITimeManagerController TimeManagerController { get; }
        public abstract ITimelineService Service { get; }
        public virtual bool Focused { get; set; }


        IThumbnailFactory ITimeManager.GetThumbnail(){return null;}

        public virtual IMarkers Markers
        {
            get
            {
                // The wrapper is built on first use by the TimingProperties getter.
                return TimingProperties.Markers;
            }
        }

        public ITimeManagerInternal TimeManager
        {
            get { return this; }
        }

        public IMarker GetMarker(int markerId)
        {
            var markers = Markers;
            // Returns null when no marker has the id or when Markers is null.
            return markers?.FirstOrDefault(marker => marker.Id == markerId);
        }

        public virtual List<IMarker> GetAllMarkers()
        {
            List<IMarker> result = new List<IMarker>();
            // The first entry is a marker at the service's current time, so the playhead is a snap
            // target. The persisted markers follow, then the edge markers of each child row that
            // can show.
            result.Add(new Marker(TimelineContext.TimelineService.CurrentTime,0, null));   
            result.AddRange(Markers.ToArray());
            var times = GetChildrenAsITime(true);
            if (times != null)
            {
                foreach (ITime time in times)
                {
                    foreach (var timeContext in time.TimeLayerContexts)
                    {
                        GetMarkers(result, time, timeContext);
                    }
                }
            }
            return result;
        }
        
        /// <summary>
        /// Adds a left-edge marker at each snappable context's start. Unless the context runs until
        /// the end, it also adds a right-edge marker at start plus duration; for example, start 200
        /// and duration 300 give edges at 200 and 500. These markers carry the row's Guid and are
        /// not persisted.
        /// </summary>
        private static void GetMarkers(List<IMarker> result, ITime time, ITimeLayerContext context)
        {
            if (context.CanSnapTo)
            {
                result.Add(new NonPersistedMarker(context.StartTime, MarkerType.LeftEdge, time.Guid));
                if (!context.ShowUntilEnd)
                {
                    result.Add(new NonPersistedMarker(context.StartTime + context.Duration, MarkerType.RightEdge, time.Guid));
                }
            }
        }
        public virtual bool DeleteTimeManager()
        {
            return false;
        }

        void ITimeManager.Duplicate()
        {
        }

        /// <summary>
        /// Null means there are no fixed rows, and AddFixedRows checks for it.
        /// </summary>
        public virtual IList<ITime> GetTopFixedRows()
        {
            return null;
        }
        public virtual IList<ITime> GetBottomFixedRows()
        {
            return null;
        }

        public ITimeManager FocusedTimeManager
        {
            get
            {
                // Falls back to this item when the service has no time manager. The update and
                // cache methods compare this value with this to decide whether to forward.
                var timeManager = Service.TimeManager;
                return timeManager ?? this;
            }
        }

        public virtual bool HasProperties
        {
            get { return false; }
        }

        public virtual bool HideFromPanel
        {
            get { return false; }
        }

        public virtual bool AllowsZOrderChanges
        {
            get { return true; }
        }

        /// <summary>
        /// Top fixed rows are appended in reverse order and bottom fixed rows are inserted at the
        /// front. For example, list [X] with top rows [A,B] and bottom rows [C,D] becomes
        /// [C,D,X,B,A]. Layout runs from the last entry backwards, so A gets the smallest Top.
        /// </summary>
        private static void AddFixedRows(List<ITime> result, ITimeManager timeManager, bool addFixedRows)
        {
            if (!addFixedRows)
                return;
            
            var fixedRowsTop = timeManager.GetTopFixedRows();
            if (fixedRowsTop != null)
            { 
                for (int i = fixedRowsTop.Count - 1; i >= 0; i--)
                {
                    var time = fixedRowsTop[i];
                    result.Add(time);
                }
            }
            var fixedRowsBottom = timeManager.GetBottomFixedRows();
            if (fixedRowsBottom != null)
            {
                for (int i = fixedRowsBottom.Count - 1; i >= 0; i--)
                {
                    var time = fixedRowsBottom[i];

                    result.Insert(0, time);
                }
            }
        }

        public virtual bool HideAllDuringExtendedTime
        {
            get
            {
                return TimingProperties.HideAllDuringExtendedTime;
            }
            set
            {
                TimingProperties.HideAllDuringExtendedTime = value;
            }
        }

        public bool TimeManagerVisibilityLocked
        {
            get
            {
                return Model.TimeManagerVisibilityLocked;
            }
            set
            {
                // Goes through RegisterUndo with a selector for the model property rather than
                // assigning the flag directly.
                this.RegisterUndo(() => Model.TimeManagerVisibilityLocked, value);
            }
        }

        public ITimeManagerTimingProperties TimingProperties
        {
            get
            {
                // Lazily wraps the model's timing data. The subclass hook runs first, then the
                // Deserialized handler is attached, which raises TotalDurationChanged.
                if (timingProperties == null)
                {
                    timingProperties = new TimeManagerTimingProperties(Model.TimingProperties);
                    InitializeTimingProperties(timingProperties);
                    timingProperties.Deserialized += timingProperties_Deserialized;
                }
                return timingProperties;
            }
        }

        protected virtual bool TimeManagerVisibilityLockedDefaultValue
        {
            get { return false; }
        }

        public IList<ITime> GetChildrenAsITime(bool deep, bool skipCanShow)
        {
            // Fixed rows are included.
            return GetChildrenAsITime(deep, skipCanShow, true);
        }

        /// <summary>
        /// Subclasses return only their direct children. The recursive walk calls this once for
        /// each time manager it enters.
        /// </summary>
        public abstract IList<ITime> GetChildrenAsITime();

        public List<ITime> GetChildrenAsITime(bool deep, bool skipCanShow, bool addFixedRows)
        {
            var result = new List<ITime>();

            // A timeline tab's main time manager contributes its children and then itself before
            // this item's rows are walked. Rows already in the list are not added again, so the
            // main time manager appears once even though the second walk also meets it as a
            // background row.
            var thisTimelineTab = this as ITimelineTab;
            if (thisTimelineTab != null)
            {
                if (thisTimelineTab.MainTimeManager != null)
                {
                    int height;
                    GetChildrenAsITime(thisTimelineTab.MainTimeManager, null, true, deep, skipCanShow, false, result,false,addFixedRows,out height);
                    result.Add(thisTimelineTab.MainTimeManager as ITime);
                }
            }

            {
                int height;
                GetChildrenAsITime(this, null, true, deep, skipCanShow, false, result,false,addFixedRows,out height);
            }
            return result;
        }
        public IList<ITime> GetChildrenAsITime(bool deep)
        {
            var result = new List<ITime>();
            {
                int height;
                // Unlike the three-argument overload, this does not walk a timeline tab's main
                // time manager first. Hidden rows are skipped and fixed rows are included.
                GetChildrenAsITime(this, null, true, deep, true, false, result,false,true,out height);
            }
            return result;
        }

        public abstract bool HasChildren { get; }


        public IList<ITime> GetChildrenAsITimeNoFixedRows(bool deep, bool includeBackgroundShapes)
        {
            var result = new List<ITime>();
            int height;
            // Keeps rows whose CanShow is false and leaves out fixed rows.
            GetChildrenAsITime(this, null, includeBackgroundShapes, deep, false, false, result,false,false,out height);
            return result;
        }
        public IList<ITime> GetSelectedChildrenAsITime(bool deep)
        {
            var result = new List<ITime>();
            int height;
            // With checkSelected set, only rows with at least one selected layer context are
            // returned. Unselected groups are still descended into, so their selected children are
            // found.
            GetChildrenAsITime(this,null, true, deep, true, true, result,false,true,out height);
            return result;
        }
        public IList<ITime> GetChildrenAsITimeSkippingCollapsedChildren()
        {
            var result = new List<ITime>();
            int height;
            // Collapsed groups are not descended into, which gives the rows that are currently
            // laid out.
            GetChildrenAsITime(this,null, true, true, true, false, result, true, true, out height);
            return result;
        }
         public IList<ITime> GetSelectedChildrenAsITimeSkippingCollapsedChildren()
        {
            var result = new List<ITime>();
            int height;

            GetChildrenAsITime(this,null, true, true, true, true, result, true, true, out height);
            return result;
        }
        
        /// <summary>
        /// height receives the summed Height of the returned rows; rows inside collapsed groups add
        /// nothing.
        /// </summary>
        public IList<ITime> GetChildrenAsITimeSkippingCollapsedChildren(out int height)
        {
            var result = new List<ITime>();
            GetChildrenAsITime(this,null, true, true, true, false, result, true,true,out height);
            return result;
        }

        /// <summary>
        /// Depth-first walk that appends a row after its descendants, so a group's children come
        /// before the group in the list. visited holds the time managers already recursed into,
        /// seeded with the root. A row recursed into once is never entered again, which stops
        /// cycles. totalRowHeight sums the Height of rows added at this level plus the heights
        /// returned by recursive calls.
        /// </summary>
        static private void GetChildrenAsITime(ITimeManager timeManager, Dictionary<ITimeManager, bool> visited, bool includeBackgroundShapes, bool deep, bool skipHidden, bool checkSelected, List<ITime> result, bool skipCollapsedGroups, bool addFixedRows, out int totalRowHeight)
        {
            if (visited == null)
            {
                visited = new Dictionary<ITimeManager, bool>
                {
                    { timeManager, true }
                };
            }
            totalRowHeight = 0;
            var elementsITimeManager = GetChildrenForITimeManager(timeManager, addFixedRows, includeBackgroundShapes);
            if (elementsITimeManager == null)
                return;
            foreach (ITime time in elementsITimeManager)
            {
                if (time == null)
                {
                    // A null entry breaks into the debugger and is then skipped by the next check.
                    System.Diagnostics.Debugger.Break();
                }
                if (time!= null && !visited.ContainsKey(time))
                {
                    // When skipHidden is false, rows whose CanShow is false are kept.
                    if (!skipHidden || time.CanShow)
                    {
                        // While a row is editing its conditional end time, it is kept only if it
                        // can show during that edit.
                        if (!time.EditingConditionalEndTime || (time.EditingConditionalEndTime && time.CanShowDuringConditionalEndTime))
                        {
                            if (deep)
                            {
                                if (time.HasChildren)
                                {
                                    // A collapsed group is still descended into unless
                                    // skipCollapsedGroups is set.
                                    if (!time.ChildrenCollapsed || (time.ChildrenCollapsed && !skipCollapsedGroups))
                                    {
                                        // Marked before recursing, so a descendant that leads back
                                        // to this row stops the walk.
                                        visited.Add(time, true);
                                        int height;
                                        GetChildrenAsITime(time, visited, includeBackgroundShapes, true, skipHidden, checkSelected, result, skipCollapsedGroups, addFixedRows, out height);
                                        totalRowHeight += height;
                                    }
                                }
                            }

                            // A row reached through two parents is added only once.
                            if (!result.Contains(time))
                            {
                                // Selected rows are added without adding their Height, so with
                                // checkSelected set the total counts only heights from the
                                // unselected branch of deeper calls, which is zero.
                                if (checkSelected)
                                {
                                    foreach (var context in time.TimeLayerContexts)
                                    {
                                        if (context.Selected)
                                        {
                                            result.Add(time);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    result.Add(time);
                                    // Height is counted only for rows actually added.
                                    totalRowHeight += time.Height;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the direct children of one time manager, with fixed rows placed as AddFixedRows
        /// does. For a timeline tab with includeBackgroundShapes set, its main time manager goes at
        /// index 0. A time manager that is not an ITimeManagerCollectionItem yields an empty list,
        /// never null.
        /// </summary>
        private static IList<ITime> GetChildrenForITimeManager(ITimeManager timeManager, bool addFixedRows, bool includeBackgroundShapes)
        {
            var timeManagerCollectionItem = timeManager as ITimeManagerCollectionItem;
            var result = new List<ITime>();
            if (timeManagerCollectionItem != null)
            {
                IList<ITime> elements = timeManagerCollectionItem.GetChildrenAsITime();
                if (elements != null)
                {
                    result.AddRange(elements);
                }
            
                AddFixedRows(result, timeManager, addFixedRows);
                var thisTimelineTab = timeManagerCollectionItem as ITimelineTab;
                if (thisTimelineTab != null && thisTimelineTab.MainTimeManager != null && includeBackgroundShapes)
                {
                    result.Insert(0, (ITime)thisTimelineTab.MainTimeManager);
                }
            }
            return result;
        }

        /// <summary>
        /// Hit-tests y, measured in the same units as Height from the top of the row stack. Returns
        /// at most one row: the one containing y, or nothing when y lies past all rows.
        /// </summary>
        public IList<ITime> GetChildrenAtPosition(int y)
        {
            var result = new List<ITime>();
            bool finished = false;
            GetChildrenAtPosition(ref y, this, result, true, ref finished);
            return result;
        }

        /// <summary>
        /// Walks from the last list entry backwards, the same order MakeTimeManagerDirty uses for
        /// Top, and subtracts each shown row's Height from y until y falls inside a row. For
        /// example, with final rows of heights 20 and 30 and y of 35, y becomes 15 after the first
        /// row, and the second row is returned. finished stops every level once a row is found.
        /// </summary>
        static private void GetChildrenAtPosition(ref int y, ITimeManager timeManager, List<ITime> result, bool addFixedRows, ref bool finished)
        {
            if (finished)
                return;

            var elementsITimeManager = GetChildrenForITimeManager(timeManager, addFixedRows, true);
            for (var i = (elementsITimeManager.Count - 1); i >= 0 && !finished; i--)
            {
                ITime time = elementsITimeManager[i];
                
                if (time.CanShow)
                {
                    if (!time.EditingConditionalEndTime ||
                        (time.EditingConditionalEndTime && time.CanShowDuringConditionalEndTime))
                    {
                        {
                            // At this point y is relative to the top of this row.
                            if (y < time.Height)
                            {
                                result.Add(time);
                                finished = true;
                                return;
                            }

                            y -= time.Height;

                            // Expanded children are searched right after their parent, which
                            // matches their place below it in the layout.
                            if (time.HasChildren && !time.ChildrenCollapsed)
                            {
                                GetChildrenAtPosition(ref y, time, result, addFixedRows, ref finished);
                            }
                            
                        }
                    }
                }
            }
        }

        public virtual bool ChildrenCollapsed
        {
            get 
            {
                // Reports collapsed when the local flag is set or when the time parent reports
                // collapsed, unless that parent is the service's time manager. The setter changes
                // only the local flag.
                bool parentCollapsed = false;
                if (this is ITime thisTime)
                {
                    var timeParent = thisTime.TimeParent;
                    if (timeParent != null && timeParent != this.Service.TimeManager)
                    {
                        parentCollapsed = timeParent.ChildrenCollapsed;
                    }
                }
                return parentCollapsed || collapsed; 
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
                return TimingProperties.CurrentTime;
            }
            set
            {
                TimingProperties.CurrentTime = value;
            }
        }

        public virtual int TotalDuration
        {
            get
            {
                return TimingProperties.TotalDuration;
            }
            set
            {
                if (TotalDuration != value)
                {
                    // Values below the service's Interval are raised to it; for example, with an
                    // interval of 10, setting 4 stores 10.
                    var minSeconds = Service.Interval;
                    if (value < minSeconds)
                    {
                        value = minSeconds;
                    }
                    object getOut = null;
                    try
                    {
                        // Wraps the change in a timing update so it joins an undo group. When an
                        // update is already open the state is null, and the outer update's End
                        // closes it.
                        getOut = BeginTimingUpdate("Set Total Duration");
                    
                        TimingProperties.TotalDuration = value;
                        // Marked dirty and notified here directly, because EndTimingUpdate marks
                        // dirty only when rows, markers or the painted end time changed.
                        MakeDirty();
                        NotifyTotalDurationChanged();
                    
                    }
                    finally
                    {
                        if (getOut != null) 
                            EndTimingUpdate(getOut);
                    }
                }
            }
        }

        public event EventHandler TotalDurationChanged;

        private void NotifyTotalDurationChanged()
        {
            TotalDurationChanged?.Invoke(this, EventArgs.Empty);
        }
        
        public virtual bool OnlyShowObjectsAtPlayhead
        {
            get
            {
                // Always false here; the setter ignores the value.
                return false;
            }
            set
            {
            }
        }
        /// <summary>
        /// Snapshot taken when a timing edit begins: each shown row's index, its contexts' times
        /// before and after, each context's drag cache, and the marker times. ProcessEndTimeEdit
        /// compares against these values.
        /// </summary>
        private void ProcessBeginTimeEdit()
        {
            var children = GetChildrenAsITime(true);

            if (children != null)
            {
                foreach (var child in children)
                {
                    child.CachedIndex = child.Index;
                    child.TimeLayerContexts.CacheTimeBeforeAndAfter();
                    child.TimeLayerContexts.ForEach(item => item.BuildDragCache());
                }
            }
            if (Markers != null)
            {
                Markers.CacheMarkerTimes();
            }
        }

        /// <summary>
        /// Returns true when anything differs from the snapshot: the painted end time versus the
        /// service's cached minimum time, the marker times, a row's index, or any context's start
        /// or duration versus its drag cache. Even after a change is found, every row still has its
        /// layers refreshed from their contexts, its cached index reset to 0, and its before and
        /// after times cached again.
        /// </summary>
        private bool ProcessEndTimeEdit()
        {
            var result = false;
            if (TimelineContext.TimelineService.PaintedEndTime != TimelineContext.TimelineService.CachedMinTime)
            {
                result = true;
            }
            if (Markers != null && Markers.MarkersChangedRelativeToCache())
            {
                result = true;
            }
            // Unlike the begin snapshot, this walk includes rows whose CanShow is false and a
            // timeline tab's main time manager.
            var children = GetChildrenAsITime(true,false, true);

            if (children != null)
            {
                foreach (var child in children)
                {
                    {
                        var index = child.Index;
                        // Comparison stops once a change is known; later rows only get the refresh
                        // below.
                        if (!result)
                        { 
                            if (index != child.CachedIndex)
                            {
                                result = true;
                            }
                            else
                            {
                                foreach (var timeLayerContext in child.TimeLayerContexts)
                                {
                                    if (timeLayerContext.StartTime != timeLayerContext.CachedDragStartTime || timeLayerContext.Duration != timeLayerContext.CachedDragDuration)
                                    {
                                        result = true;
                                        break;
                                    }
                                }
                            }
                        }

                        // Each layer is cast to TimeLayer and copies its values from the context.
                        foreach (var layer in child.TimeLayerContexts.Layers)
                        {
                            ((TimeLayer)layer).UpdateFromTimeLayerContext();
                        }
                           child.CachedIndex = 0;
                        child.TimeLayerContexts.CacheTimeBeforeAndAfter();
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works like BeginTimingUpdate, but the undo group is named by context and filled with the
        /// caller's history data instead of the selected rows' contexts, and no drag cache is
        /// built. Returns null off the main thread, when an update is already open, or when setup
        /// throws. The callback given to the undo group raises TimeChanged and
        /// TotalDurationChanged.
        /// </summary>
        public object BeginDragUpdate(string context, IList<IHistoryData> historyData)
        {
            if (!CommonUtils.IsMainThread)
            {
                return null;
            }

            // Forwarding keeps a single active update on the focused time manager, which uses its
            // own state and undo group.
            if (FocusedTimeManager != null && FocusedTimeManager != this)
            {
                return ((ITimeManagerCollectionItem) FocusedTimeManager).BeginDragUpdate(context, historyData);
            }

            if (currentTimingUpdateState != null)
                return null;
            try
            {
                currentTimingUpdateState = new TimingUpdateState(context);
                _history = UndoManager.BeginUndoGrouping(context,
                    () =>
                    {
                        NotifyTimeChanged();
                        NotifyTotalDurationChanged();
                    });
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
        /// Whenever a drag is open, commits its undo group by disposal and marks the item dirty,
        /// without comparing against a snapshot. currentTimingUpdateState is cleared in finally
        /// even if disposal throws.
        /// </summary>
        public void EndDragUpdate(object state)
        {
            if (!CommonUtils.IsMainThread)
            {
                return;
            }

            if (FocusedTimeManager != null && FocusedTimeManager != this)
            {
                ((ITimeManagerCollectionItem) FocusedTimeManager).EndDragUpdate(state);
                return;
            }

            try
            {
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
        /// Opens a timing update and returns an opaque token to pass to EndTimingUpdate. A null
        /// return means nothing was opened: the call is off the main thread, an update is already
        /// open on the target manager, or setup threw. Callers skip End on null, so the outermost
        /// Begin owns the update.
        /// </summary>
        public object BeginTimingUpdate(string context, bool useHistory = true)
        {
            if (!CommonUtils.IsMainThread)
            {
                return null;
            }

            if (FocusedTimeManager != null && FocusedTimeManager != this)
            {
                return FocusedTimeManager.BeginTimingUpdate(context, useHistory);
            }

            if (currentTimingUpdateState != null)
                return null;
            try
            {
                currentTimingUpdateState = new TimingUpdateState(context);
                // Opens the undo group filled with the selected rows' contexts and snapshots times
                // for the later comparison.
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
        /// Closes the open update: compares against the snapshot, marks dirty, commits or rolls
        /// back history, and logs the end when the state is disposed.
        /// </summary>
        public void EndTimingUpdate(object state, bool useHistory = true, bool makeDirty = true)
        {
            if (!CommonUtils.IsMainThread)
            {
                return;
            }

            if (FocusedTimeManager != null && FocusedTimeManager != this)
            { 
                FocusedTimeManager.EndTimingUpdate(state,useHistory,true);
                return;
            }
            try
            {
                if (currentTimingUpdateState != null)
                {
                    EndTimingUpdateInternal(useHistory, makeDirty: makeDirty);
                    currentTimingUpdateState.Dispose();
                }
            }
            finally
            {
                currentTimingUpdateState = null;
            }
        }

        /// <summary>
        /// Does not touch currentTimingUpdateState. An undo group is opened only when history is
        /// requested, an UndoManager exists and no group is open, so an open drag group is reused.
        /// When the call is forwarded, buildDragCache is left at its default of true.
        /// </summary>
        public void BeginTimingUpdateInternal(bool useHistory, bool buildDragCache = true)
        {
            if (!CommonUtils.IsMainThread)
            {
                return;
            }

            if (FocusedTimeManager != null && FocusedTimeManager != this)
            {
                ((ITimeManagerInternal) FocusedTimeManager).BeginTimingUpdateInternal(useHistory);
                return;
            }
  
            if (useHistory && this.UndoManager != null && _history == null)
            {
                var context = "Timing Change";

                _history = UndoManager.BeginUndoGrouping(context, () =>
                {
                    NotifyTimeChanged();
                    NotifyTotalDurationChanged();
                });

                // Items are added to the group before the edit starts.
                CreateHistoryForTimingUpdate(_history);                
            }
            if (buildDragCache)
            {
                ProcessBeginTimeEdit();
            }
        }

        /// <summary>
        /// Adds the timing properties when they implement IHistoryData, then every layer context of
        /// each selected row and the direct children of each context. Only one level of context
        /// children is added.
        /// </summary>
        protected virtual void CreateHistoryForTimingUpdate(IUndoGroup undoGroup)
        {
            if (undoGroup == null)
                return;

            var timingHistoryData = TimingProperties as IHistoryData;
            if (timingHistoryData != null)
            {
                undoGroup.Add(timingHistoryData);
            }

            var children = GetSelectedChildrenAsITime(true);

            if (children != null)
            {
                foreach (var child in children)
                {
                    foreach (var context in child.TimeLayerContexts)
                    {
                        undoGroup.Add(context);
                        if (context.HasChildren)
                        {
                            foreach (var childContext in context.Children)
                            {
                                undoGroup.Add(childContext);
                            }

                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Compares against the snapshot. With no changes the undo group is rolled back, so an edit
        /// that changed nothing leaves no undo step; otherwise the group is committed by disposal.
        /// With makeDirty false, MakeDirty is skipped but history is still committed.
        /// </summary>
        public void EndTimingUpdateInternal(bool useHistory, bool makeDirty = true)
        {
            if (!CommonUtils.IsMainThread)
            {
                return;
            }

            if (FocusedTimeManager != null && FocusedTimeManager != this)
            {
                ((ITimeManagerInternal) FocusedTimeManager).EndTimingUpdateInternal(useHistory,true);
                return;
            }

            var hasChanges = false;


            hasChanges = ProcessEndTimeEdit();

            // The non-short-circuit & on two bools gives the same result as &&.
            if (hasChanges& makeDirty)
            {
                MakeDirty();
            }
            if (useHistory)
            {
                if (_history != null)
                {
                    if (hasChanges)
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

        protected virtual bool HistoryChangedDuringTimingUpdate()
        {
            return false;
        }

        

        /// <summary>
        /// Row layout cache, guarded by locking this instance. MakeRowHeightDirty and
        /// MakeTimeManagerDirty refill it, and the getters read it. Before the first refresh the
        /// list is null and both counts are 0.
        /// </summary>
        private int cachedTotalRowHeight = 0;
        private int cachedRowCount = 0;        
         private IList<ITime> cachedVisibleChildren = null;
        public IList<ITime> GetCachedVisibleChildren()
        {
            lock (this)
            {
                return cachedVisibleChildren;
            }
        }

        public void MakeRowHeightDirty()
        {
            lock (this)
            {
                // Rebuilds only the visible list, row count and total height. Unlike
                // MakeTimeManagerDirty, it does not reassign Top values.
                cachedVisibleChildren = GetChildrenAsITimeSkippingCollapsedChildren(out cachedTotalRowHeight) ??
                                        new List<ITime>();
                cachedRowCount = cachedVisibleChildren.Count;
            }
        }

        /// <summary>
        /// Refreshes the cache on the focused time manager; other instances forward the call while
        /// holding their own lock. The focused one rebuilds the visible rows and lays them out from
        /// the last list entry, giving each shown row a Top equal to the summed heights before it.
        /// For example, final rows of heights 20, 30 and 25 get Top 0, 20 and 50.
        /// </summary>
        public void MakeTimeManagerDirty()
        {
            lock (this)
            {
                if (this != FocusedTimeManager)
                {
                    if (FocusedTimeManager != null)
                    {
                        ((ITimeManagerCollectionItem) FocusedTimeManager).MakeTimeManagerDirty();
                    }
                }
                else
                {
                    cachedVisibleChildren = GetChildrenAsITimeSkippingCollapsedChildren(out cachedTotalRowHeight) ??
                                            new List<ITime>();
                    cachedRowCount = cachedVisibleChildren.Count;

                    if (this == FocusedTimeManager)
                    {
                        var top = 0;


                        for (var i = cachedRowCount - 1; i >= 0; i--)
                        {
                            var time = cachedVisibleChildren[i];
                            if (time.CanShow)
                            {
                                time.Top = top;
                                top += time.Height;
                            }
                        }
                    }
                }
            }
        }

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

        public bool TimeManagerVisible
        {
            get
            {
                return TimingProperties.TimeManagerVisible;
            }
            set
            {
                TimingProperties.TimeManagerVisible = value;
            }
        }

        #region Time
        public event EventHandler TimeChanged;

        protected virtual void OnTimeChanged(EventArgs e)
        {
            // Raised only when the service allows events.
            if (Service.CanRaiseEvents)
                TimeChanged?.Invoke(this, e);
        }
        public void NotifyTimeChanged()
        {
            OnTimeChanged(new EventArgs());
        }
        #endregion

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Keys matched against legacy serialized entries in LegacySetObjectData.
        /// </summary>
        private static class SerializationConstants
        {
            internal const string CurrentTime = "currenttime";
            internal const string HideAllDuringExtendedTime = "hideAllDuringExtendedTime";
            internal const string Markers = "markers";
            internal const string MinSeconds = "minseconds";
            internal const string TimeManagerVisibilityLocked = "timeManagerVisibilityLocked";
            internal const string TimeManagerVisible = "timeManagerVisible";
            internal const string TimingProperties = "timingProperties";
        }

        #endregion

        /// <summary>
        /// Handles one legacy entry per call and returns true once the entry is consumed; the base
        /// class gets the first chance. A whole timing-properties object is converted into the
        /// model by storing its XElement form and dropping the cached wrapper. Single values are
        /// written straight into Model.TimingProperties, except markers, which go through the
        /// wrapper and create it if needed.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            if (Serialization.GetValue(entry, SerializationConstants.TimingProperties) is ITimeManagerTimingProperties legacyTimingProperties)
            {
                Model.TimingProperties = new TimeManagerTimingPropertiesModel
                {
                    InnerElement = legacyTimingProperties.CreateXElement(null, null)
                };
                this.timingProperties = null;
                return true;
            }

            // The current model value is passed with the key, and on a match the entry's value is
            // converted through the formatter converter.
            if (Serialization.GetInt32(entry, c,SerializationConstants.CurrentTime, Model.TimingProperties.CurrentTime))
            {
                Model.TimingProperties.CurrentTime = c.ToInt32(entry.Value);
                return true;
            }
 
            // The legacy minseconds key maps to TotalDuration.
            if (Serialization.GetInt32(entry, c,SerializationConstants.MinSeconds, Model.TimingProperties.TotalDuration))
            {
                Model.TimingProperties.TotalDuration = c.ToInt32(entry.Value);
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.Markers) is Markers markers)
            {
                ((TimeManagerTimingProperties)TimingProperties).Markers = markers;
                return true;
            }

            if (Serialization.GetBoolean(entry, c,SerializationConstants.TimeManagerVisible, Model.TimingProperties.TimeManagerVisible))
            {
                Model.TimingProperties.TimeManagerVisible = c.ToBoolean(entry.Value);
                return true;
            }

            if (Serialization.GetBoolean(entry, c,SerializationConstants.TimeManagerVisibilityLocked, Model.TimeManagerVisibilityLocked))
            {
                Model.TimeManagerVisibilityLocked = c.ToBoolean(entry.Value);
                return true;
            }

            if (Serialization.GetBoolean(entry, c,SerializationConstants.HideAllDuringExtendedTime, Model.TimingProperties.HideAllDuringExtendedTime))
            {
                Model.TimingProperties.HideAllDuringExtendedTime = c.ToBoolean(entry.Value);
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// Attached when the wrapper is created, so listeners refresh after its data is
        /// deserialized.
        /// </summary>
        private void timingProperties_Deserialized(object sender, EventArgs e)
        {
            NotifyTotalDurationChanged();
        }

        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            // Listeners are told that the duration may have changed once this item finishes
            // deserializing.
            NotifyTotalDurationChanged();
        }

        #region TimingUpdateState Class

        /// <summary>
        /// Token returned by the Begin calls. It logs when created and when disposed, so each
        /// timing update appears as a begin/end pair in the timeline log.
        /// </summary>
        private sealed class TimingUpdateState : DisposableBase
        {
            private string Context { get; }
            public Guid Guid { get; }

            internal TimingUpdateState(string context)
            {
                Context = context;
                Guid = Guid.NewGuid();
                Loggers.Timeline.LogInformation("==> Timeline Beginning Timing Update for '{0}'", Context);
            }

            protected override void DisposeManagedResources()
            {
                Loggers.Timeline.LogInformation("<== Timeline Ending Timing Update for '{0}'", Context);
            }

            protected override void DisposeUnmanagedResources()
            {
            }
        }

        #endregion
    }
}
