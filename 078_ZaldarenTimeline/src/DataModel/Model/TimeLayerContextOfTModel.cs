/*
 * Keeps a TModel record that places one item on the timeline by start time and duration in step
 * with a TimeLayer view and a renderer, both built only when first asked for. The owning
 * ITimeLayerContextCollection is stored as Owner and supplies the Time item, the root time manager
 * and the neighbouring contexts. Timing and display-flag setters register undo entries, run inside
 * BeginTimingUpdate/EndTimingUpdate on the root time manager, and raise StartTimeChanged,
 * DurationChanged, TimeChanged or Invalidated. When the owning Time has children, the context acts
 * as a group: start, duration, end and the two show flags come from the children's contexts, and
 * their ordinary setters do nothing, so group edits go through the SetGroup methods. Entries from
 * legacy serialized data are read back into the model by key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.History;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Runtime.Serialization.Legacy;
using Zaldaren.Theming.SchemaProperties;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.Properties;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Undo;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Timeline.DataModel.Model
{
    [Serializable]
    public abstract class TimeLayerContext<TModel> : HistoryCollectionItem<TModel>, ITimeLayerContext where TModel:TimeLayerContextModel,new()
    {
        /// <summary>
        /// Static, so one lock object is shared by every instance of the same closed generic type
        /// (one per TModel), not one per context; the start-time and duration writes all serialize
        /// on it.
        /// </summary>
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// Created on first read of Renderer; null until then.
        /// </summary>
        private TimeLayerRenderer renderer;
        /// <summary>
        /// Created on first read of Layer and cleared on dispose; HasLayer tests it without
        /// creating a layer.
        /// </summary>
        protected TimeLayer layer;

        protected TimeLayerContext(TModel model) : base(model)
        {
        }

        /// <summary>
        /// Attaches the context to its collection only when the base constructor has not already
        /// given it an owner.
        /// </summary>
        protected TimeLayerContext(TModel model, ITimeLayerContextCollection contexts) : this(model)
        {            
            //use undo manager to avoid changing this when load  
            if (this.TimeLayerContexts == null)
            {
                // If UndoManager is null the using statement gets null and disposes nothing, so
                // the owner is still assigned, just without turning undo registration off.
                using (UndoManager?.DisableUndoRegistration())
                {                
                    this.TimeLayerContexts = contexts;
                }
            }
        }

        protected TimeLayerContext(TModel model, ITimeLayerContextCollection contexts, int startTime, int duration) : this(model, contexts)
        {
            // Writes the model directly, so the initial placement creates no undo entry, timing
            // update or change event.
            Model.StartTime = startTime;
            Model.Duration = duration;            
        }



        /// <summary>
        /// Deserialization constructor; any layer is built later on demand, not here.
        /// </summary>
        protected TimeLayerContext(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// LayerType must name a TimeLayer type with a public constructor that takes this context,
        /// or CreateInstance or the cast throws. The new layer is filled from the context before
        /// the caller sees it.
        /// </summary>
        protected TimeLayer CreateTimeLayerInstance()
        {
            var layer = (TimeLayer)Activator.CreateInstance(this.LayerType, this);
            layer.UpdateFromTimeLayerContext();
            return layer;
        }

        /// <summary>
        /// Refreshes the view only if a layer already exists, so a model change never forces a
        /// layer to be built.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            if (layer != null)
            {
                layer.UpdateFromTimeLayerContext();
                this.Invalidate();        
            }
        }

        public override void MakeDirty()
        {
            base.MakeDirty();
            // Dirtiness moves up to the owning collection, so saving the collection notices a
            // change to any single context.
            if (Owner is ITimeLayerContextCollection contexts)
            {
                contexts.MakeDirty();
            }
        }
        
        public virtual TimeLayerRenderer Renderer
        {
            // Lazy and not locked; two threads reading it at once could each build a renderer.
            get { return renderer ?? (renderer = new TimeLayerRenderer(this)); }
        }

        public bool HasLayer => this.layer != null;

        public TimeLayer Layer
        {
            // Reading Layer builds the view; code that only needs to check for one should use
            // HasLayer.
            get { return layer ?? (layer = CreateTimeLayerInstance()); }
        }

        /// <summary>
        /// Removes the selected span [selectionstart, selectionstart + selectionduration) from this
        /// context. Example: selection 1000 for 500 gives selstop 1500, so TrimLeft moves the start
        /// to 1500; with StartTime 400, TrimRight makes the duration 1000 - 400 = 600; TrimMiddle
        /// shortens the duration by 500.
        /// </summary>
        public void RemoveTime(TimeRemoveOperation operation, int selectionstart, int selectionduration)
        {
            int selstop = selectionstart + selectionduration;
            
            switch (operation){
                case TimeRemoveOperation.TrimLeft:
                    this.SetStartTime(selstop);                    
                    // Each trim jumps to the shared branch so the layer is redrawn after the
                    // change; any value outside the listed operations throws.
                    goto case TimeRemoveOperation.None;

                case TimeRemoveOperation.TrimRight:
                    this.SetDuration(selectionstart  - this.StartTime);
                    goto case TimeRemoveOperation.None;

                case  TimeRemoveOperation.TrimMiddle:                    
                    this.SetDuration(this.Duration - selectionduration);
                    goto case TimeRemoveOperation.None;

                case TimeRemoveOperation.None:        
                case TimeRemoveOperation.Removed:
                    // Redraws only an existing layer; removing time never builds a view.
                    if (this.HasLayer) { this.Layer.Invalidate(); }
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException("operation");                
            }
        }


        /// <summary>
        /// Raised through NotifyTimeChanged after ShowUntilEnd, AlwaysShow or an undo/redo restore
        /// changes the timing.
        /// </summary>
        public event EventHandler TimeChanged;        

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected virtual void OnTimeChanged(EventArgs e)
        {            
            this.TimeChanged?.Invoke(this, e);
        }

        private void NotifyTimeChanged()
        {
            OnTimeChanged(new EventArgs());
        }

        /// <summary>
        /// After the object graph is rebuilt, repositions layers only if this context already has
        /// one.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            base.OnDeserialization(sender);
            if (HasLayer) { UpdateLayerLocationsFromTimeLayerContexts(); }
        }

        /// <summary>
        /// Refreshes this layer first, then every layer of the contexts held by the parent Time, so
        /// the siblings under a group line up with the restored timing.
        /// </summary>
        private void UpdateLayerLocationsFromTimeLayerContexts()
        {
            Layer.UpdateFromTimeLayerContext();
            if (Time?.TimeParent is ITimeCollectionItem parent)
            {                
                parent.TimeLayerContexts.Layers.ForEach((item) =>
                {                    
                    (item as TimeLayer).UpdateFromTimeLayerContext();
                });
            }
        }

        /// <summary>
        /// Runs after undo or redo restores properties. It raises TimeChanged and Invalidated and
        /// marks the item dirty, because a restore bypasses the setters that normally do these
        /// things.
        /// </summary>
        protected override void PropertyRestored(params NotifyPropertyRestoredArgs[] properties)
        {
            base.PropertyRestored(properties);
            this.NotifyTimeChanged();
            this.NotifyInvalidated();
            this.MakeDirty();
        }



        #region Model Properties


        /// <summary>
        /// Gets and Sets the Asset StartTime
        /// </summary>
        public int AssetStartTime
        {
            get => this.Model.AssetStartTime;
            set
            {
                // The undo entry is taken before the value is written, and there is no equality
                // check, so every assignment adds an entry even when the value is the same.
                this.RegisterUndo();
                this.Model.AssetStartTime = (Int32Value)value;                
                this.MakeDirty();
            }
        }


        /// <summary>
        /// Owner and the collection are the same object; the getter's explicit cast throws if Owner
        /// holds some other type.
        /// </summary>
        public ITimeLayerContextCollection TimeLayerContexts
        {
            get => (ITimeLayerContextCollection)this.Owner;
            internal set => this.Owner = value;
            
        }

        /// <summary>
        /// Needs an owner collection whose Time is set; there is no null handling on this path.
        /// </summary>
        public ITimeManagerController Controller
        {
            get
            {
                return this.TimeLayerContexts.Time.TimeManagerController;
            }
        }

        /// <summary>
        /// Unlike TimeLayerContexts, this returns null rather than throwing when Owner is missing
        /// or of another type, and many checks below depend on that null.
        /// </summary>
        public ITime Time
        {
            get
            {
                if (this.Owner is ITimeLayerContextCollection contexts)
                {
                    return contexts.Time;
                }
                return null;
            }
        }

        /// <summary>
        /// True when the item either covers the whole timeline or runs to its end.
        /// </summary>
        public bool SnapUntilEnd
        {
            get { return this.AlwaysShow || this.ShowUntilEnd; }
        }

        /// <summary>
        /// For a group, only BoolState.True counts, so a mix of child values (Intermediate) reads
        /// as false.
        /// </summary>
        public virtual bool ShowUntilEnd
        {
            get
            {
                if (HasChildren)
                {
                    return GroupShowUntilEnd == BoolState.True;
                }
                return Model.ShowUntilEnd;
            }
            set
            {                
                if (HasChildren)
                {
                    // Groups ignore the setter; SetGroupShowUntilEnd changes the children instead.
                    return;
                }

                if (Model.ShowUntilEnd != value)
                {
                    {
                        // The model field is not assigned directly in this setter; the new value
                        // is handed to RegisterUndo together with a getter for the current one.
                        this.RegisterUndo(() =>
                       {                          
                           return this.Model.ShowUntilEnd;
                       }, 
                       value,
                        "ShowUntilEnd");
                    }

                   
                    if (value)
                    {
                        // Turning the flag on stretches the item to the root's end. Example: total
                        // 10000 and start 3000 give a duration of 7000. Turning it off leaves the
                        // duration unchanged.
                        this.Duration = this.RootTimeParent.TotalDuration - this.StartTime;
                    }

                    this.NotifyTimeChanged();
                    this.NotifyInvalidated();
                    this.MakeDirty();

                }
            }
        }

        /// <summary>
        /// Same group rule as ShowUntilEnd: a mix of child values reads as false.
        /// </summary>
        public virtual bool AlwaysShow
        {
            get
            {
                if (HasChildren)
                {
                    return GroupAlwaysShow == BoolState.True;
                }
                return Model.AlwaysShow;
            }
            set
            {                
                if (HasChildren)
                {
                    return;
                }

                if (Model.AlwaysShow != value)
                {
                    {
                        // As with ShowUntilEnd, the change goes through RegisterUndo rather than a
                        // direct write to the model.
                        this.RegisterUndo(() =>
                       {                                                   
                           return this.Model.AlwaysShow;
                       }, 
                       value,
                        "AlwaysShow");
                    }

                    if (value)
                    {
                        // Covering the whole timeline means starting at 0 and lasting the root's
                        // total duration. Both writes go through the public setters, so each one
                        // opens its own timing update and undo entry.
                        this.StartTime = 0;
                        this.Duration = this.RootTimeParent.TotalDuration;   
                    }

                    this.NotifyTimeChanged();
                    this.NotifyInvalidated();
                    this.MakeDirty();

                 

               }
            }
        }


        #endregion

        #region Computed Properties

        public bool Selected
        {
            get
            {
                // Reports unselected rather than building a layer just to ask it.
                if (!this.HasLayer) { return false; }
                return this.Layer.Selected;
            }
        }

        public virtual bool CanSnapTo
        {
            get
            {
                // && binds tighter than ||, so this reads: (owner Time selected, this context not
                // selected, and more than one context) or (this context not selected and its start
                // or end is off the interval grid). In either case the start must still equal the
                // value cached by BuildDragCache, so a context already moved in the current drag
                // is not snapped to.
                return ((this.Time.Selected && !this.Selected && this.Time.TimeLayerContexts.Count > 1) || !this.Selected && (!this.IsStartIntervalAligned || !IsEndIntervalAligned)) && this.CachedDragStartTime == this.StartTime;
            }
        }

        public virtual bool CanResize
        {
            get { return true; }
        }

        public virtual bool CanDeleteFromTimeline
        {
            get
            {                
                return false;
            }
        }

        /// <summary>
        /// 设置此内容是否能够ShowUntiilEnd
        /// </summary>
        public virtual bool CanShowUntilEnd
        {
            get
            {
                // Only the single context or the last context in its collection may run to the
                // end.
                return IsOnlyContext || IsLastContext;
            }
        }

        /// <summary>
        /// 设置此内容是否能够ShowAlways
        /// </summary>
        public virtual bool CanShowAlways
        {
            get
            {
                return IsOnlyContext;
            }
        }

        /// <summary>
        /// 设置此内容是否能够对齐到Playhead时间
        /// </summary>
        public virtual bool CanAlignToPlayhead
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Treats each span as half-open [t, t + d). Example: (0,100) and (100,50) only touch,
        /// since 100 &gt; 100 is false, so the result is false; (0,100) and (50,10) overlap. A
        /// zero-length span strictly inside another still counts as overlapping.
        /// </summary>
        public static bool Overlaps(int t1, int d1, int t2, int d2)
        {
            int e1, e2;
            e1 = t1 + d1;
            e2 = t2 + d2;
            return e1 > t2 && t1 < e2;               
        }



        /// <summary>
        /// Plain storage for the edge being dragged; nothing in this class reads it.
        /// </summary>
        private DragEdge dragedge;
        public DragEdge DragEdge
        {
            get { return this.dragedge; }
            set { this.dragedge = value; }
        }

        #endregion



        #region Time and Layer Related Properties        

        /// <summary>
        /// Latest EndTime among the children's contexts, or 0 when there are none. EndTime treats a
        /// result of 0 as "no group end".
        /// </summary>
        int GroupEndTime
        {
            get
            {
                int result = 0;
                int maxend = Int32.MinValue;
                var children = this.Children;
                if (children != null && children.Count > 0)
                {

                    children.ForEach((item) =>
                    {
                        maxend = Math.Max(item.EndTime, maxend);
                    });

                    result = maxend;
                }
                return result;
            }
        }

        /// <summary>
        /// Earliest StartTime among the children's contexts, or 0 when there are none.
        /// </summary>
        protected int GroupStartTime
        {
            get
            {
                int result = 0;
                int minstart = Int32.MaxValue;
                var children = this.Children;
                if (children != null && children.Count > 0)
                {
                    children.ForEach((item) =>
                    {
                        minstart = Math.Min(item.StartTime, minstart);
                    });

                    result = minstart;
                }
                return result;
            }
        }

        /// <summary>
        /// Span from the earliest child start to the latest child end, gaps included. Example:
        /// children at (100,200) and (500,100) give 600 - 100 = 500.
        /// </summary>
        protected internal int GroupDuration
        {
            get
            {
                int result = 0;
                int minstart = Int32.MaxValue;
                int maxend = Int32.MinValue;
                var children = this.Children;
                if (children != null && children.Count > 0)
                {

                    children.ForEach((item) =>
                    {
                        minstart = Math.Min(item.StartTime, minstart);
                        maxend = Math.Max(item.EndTime, maxend);
                    });

                    result = maxend - minstart;
                }
                return result;

            }
        }

        /// <summary>
        /// Three-valued summary of the children: True if all are set, False if none are set or
        /// there are no children, Intermediate if they differ.
        /// </summary>
        protected BoolState GroupAlwaysShow
        {
            get
            {
                var children = this.Children;
                BoolState result = BoolState.False;

                if (children != null)
                {
                    var t = children.Find(item => { return item.AlwaysShow == true; });
                    var f = children.Find(item => { return item.AlwaysShow == false; });

                    if (t != null && f != null)
                    {
                        result = BoolState.Intermediate;
                    }
                    else
                    {
                        if (t != null)
                        {
                            result = BoolState.True;
                        }
                        else if (f != null)
                        {
                            result = BoolState.False;
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Same three-valued summary as GroupAlwaysShow, computed over ShowUntilEnd.
        /// </summary>
        public BoolState GroupShowUntilEnd
        {
            get
            {
                var children = this.Children;
                BoolState result = BoolState.False;


                if (children != null)
                {
                    var t = children.Find(item => { return item.ShowUntilEnd == true; });
                    var f = children.Find(item => { return item.ShowUntilEnd == false; });

                    if (t != null && f != null)
                    {
                        result = BoolState.Intermediate;
                    }
                    else
                    {
                        if (t != null)
                        {
                            result = BoolState.True;
                        }
                        else if (f != null)
                        {
                            result = BoolState.False;
                        }
                    }
                }


                return result;
            }
        }

        /// <summary>
        /// Needs Time to be set; it throws when the context has no owner collection.
        /// </summary>
        public ITimeManager RootTimeParent
        {
            get
            {
                return this.Time.RootTimeParent;
            }
        }



        public string VersionHash
        {
            // Compact key for the current placement. Example: start 1000, duration 500,
            // ShowUntilEnd off and AlwaysShow on give "1000-500-f-t".
            get { return string.Format("{0}-{1}-{2}-{3}", StartTime, Duration, ShowUntilEnd ? "t" : "f",AlwaysShow ? "t": "f" ); }
        }

        /// <summary>
        /// For a group this is the earliest child start, computed on each read.
        /// </summary>
        public virtual int StartTime
        {
            get
            {
                if (HasChildren)
                {
                    return GroupStartTime;                    
                }
                return this.Model.StartTime;
            }
            set 
            {
                // Takes SyncRoot and opens a timing update, then calls SetStartTime, which takes
                // the same lock and opens another update. Monitor locks are re-entrant for the
                // same thread, so the nesting does not deadlock.
                lock (SyncRoot)
                {
                    ITimeManager tm = this.RootTimeParent;
                    object marker = null;
                    try
                    {
                        if (tm != null)
                        {
                            marker = tm.BeginTimingUpdate($"Set Start Time (Directly From Property)", true);
                        }                      
                        this.SetStartTime(value);
                    }                    
                    finally
                    {
                        if (marker != null)
                        {
                            tm.EndTimingUpdate(marker, true, true);
                        }
                    }

                }
            }
        }

        public virtual void SetStartTime(int value, bool notify = true)
        {
            // Returns before the group check, so an unchanged value never opens a timing update or
            // raises StartTimeChanged.
            if (value == Model.StartTime)
            {
                return;
            }

            if (HasChildren)
            {
                // Groups cannot be moved here; SetGroupStartTime moves the children instead.
                return;
            }

            lock (SyncRoot)
            {
                // Captured before the write so the event and the log can report the previous
                // value.
                Int32Value oldtime = Model.StartTime;


                ITimeManager tm = this.RootTimeParent;
                object marker = null;
                try
                {
                    if (tm != null)
                    {
                        marker = tm.BeginTimingUpdate("Set Start Time", true);
                    }

                    if (value != Model.StartTime)
                    {
                        // The undo action calls this method again with the old value, so an undo
                        // goes through the same locking, timing-update and event path as the
                        // original change.
                        RegisterUndo<int>(
                       (oldValue) =>
                       {
                           this.SetStartTime(oldValue, true);
                       },
                        Model.StartTime,
                        "SetStartTime");





                        Model.StartTime = value;
                        
                        Zaldaren.Diagnostics.Loggers.Timeline.LogInformation("TimeLayerContext: Start Time Changed from {0} to {1}", oldtime, value);
                    }


                }
                finally
                {
                    if (marker != null)
                    {
                        tm.EndTimingUpdate(marker, true, true);
                    }                    
                }

              

                
                // Raised after the timing update is closed, with the start as read back through
                // the property.
                if (notify)
                {
                    this.NotifyStartTimeChanged(oldtime, this.StartTime);
                }
               
            }

        }        

        /// <summary>
        /// Handlers receive the sender, the old value and the new value.
        /// </summary>
        public event TimeChangedHandler StartTimeChanged;

        private void NotifyStartTimeChanged(int oldtime, int newtime)
        {

            if (StartTimeChanged != null) { StartTimeChanged(this, oldtime, newtime); }

        }

        private bool IsFirstContext
        {
            get
            {
                // An Index of -1 is also counted as first.
                return this.Index == 0 || this.Index == -1;
            }
        }

        public bool IsStartIntervalAligned
        {
            get
            {
                if (AlwaysShow) { return true; }                
                // Example: with an interval of 250, a start of 750 is aligned and 800 is not
                // (remainder 50). An interval of 0 would throw DivideByZeroException.
                return this.StartTime % TimelineContext.TimelineService.Interval == 0;
            }
        }

        public bool IsEndIntervalAligned
        {
            get
            {
                // Items running to the end or covering everything count as aligned at the end
                // whatever their numbers are.
                if (AlwaysShow || ShowUntilEnd) { return true; }
                return (this.StartTime + this.Duration) % TimelineContext.TimelineService.Interval == 0;
            }
        }

        private bool IsLastContext
        {
            get
            {
                // A context with no owner collection counts as last.
                if (!(this.TimeLayerContexts is ITimeLayerContextCollection contexts)) { return true; }
                return this.Index == contexts.Count - 1;
            }
        }

        public bool IsOnlyContext
        {
            get
            {
                // With no owner and an Index of 0 or -1, a context is both first and last, so it
                // counts as the only one.
                return this.IsFirstContext && this.IsLastContext;
            }
        }

        public ITimeLayerContext NextContext
        {
            get
            {
                ITimeLayerContextCollection contexts = this.TimeLayerContexts;
                // Null at the end of the collection or when there is no owner.
                if (contexts == null || this.Index == contexts.Count - 1) { return null; }
                return contexts[this.Index + 1];
            }
        }

        public ITimeLayerContext LastContext
        {
            get
            {
                // The last context in the owner collection, which may be this context itself; null
                // when there is no owner or the collection is empty.
                if (!(this.TimeLayerContexts is ITimeLayerContextCollection contexts)) { return null; }
                if (contexts.Count == 0) { return null; }
                return contexts[contexts.Count - 1];
            }
        }

        public ITimeLayerContext PreviousContext
        {
            get
            {
                ITimeLayerContextCollection contexts = this.TimeLayerContexts;
                // Null for the first context, for Index -1, or when there is no owner.
                if (contexts == null || this.Index <= 0 /* 第一个Context */) { return null; }
                return contexts[this.Index - 1];
            }
        }

        public int CachedDragStartTime { get; private set; } = 0;
        public int CachedDragDuration { get; private set; } = 0;
        /// <summary>
        /// Call this when a drag begins: it snapshots the start and duration that CanSnapTo
        /// compares against, and caches the layer's location only if a layer exists.
        /// </summary>
        public void BuildDragCache()
        {
            this.CachedDragStartTime = this.StartTime;
            this.CachedDragDuration = this.Duration;
            layer?.CacheLayerLocation();
        }


        /// <summary>
        /// For a group this is GroupDuration, the span from the first child start to the last child
        /// end.
        /// </summary>
        public virtual int Duration
        {
            get
            {
                if (HasChildren)
                {
                    return GroupDuration;
                }
                return Model.Duration;
            }
            set
            {               
                this.SetDuration(value);
            }          
        }

        private static int DefaultMinDuration()
        {
            // The timeline service's interval when the service is available, otherwise 250.
            if (TimelineContext.TimelineServiceProvider != null && TimelineContext.TimelineService != null) { return TimelineContext.TimelineService.Interval; }
            return 250;
        }

        public virtual int MinDuration
        {
            get { return this.Model.MinDuration; }
            // Registers undo on every assignment; this setter raises no event and does not mark
            // the item dirty.
            set 
             {
                this.RegisterUndo(() =>
                {
                    return this.Model.MinDuration;
                },
                 value,
                 "MinDuration");
            }
        }

        public virtual int MaxDuration
        {
            get { return this.Model.MaxDuration; }
            set 
            {
                //when the Max Duration is set, we need to enable the duration clipping
                this.HasMaxDuration = true;

                this.RegisterUndo(() =>
                {
                    return this.Model.MaxDuration;
                }, 
                 value,
                 "MaxDuration");
            }
        }

        public virtual bool HasMaxDuration
        {
            get { return this.Model.HasMaxDuration; }
            set
            {
                this.RegisterUndo(() =>
                {
                    return this.Model.HasMaxDuration;
                }, 
                 value,
                 "HasMaxDuration");

            }
        }


        /// <summary>
        /// Groups are skipped, and the method returns without change or event while the timeline
        /// service or the owning Time is missing, before RootTimeParent would be touched.
        /// </summary>
        public virtual void SetDuration(int value, bool notify = true)
        {
            if (HasChildren)
            {
                return;
            }


            lock (SyncRoot)
            {

                #region Get Original Time

                Zaldaren.DataModel.SimpleTypes.Int32Value oldtime = Model.Duration;

                #endregion

                if (TimelineContext.TimelineServiceProvider == null || TimelineContext.TimelineService == null || this.Time == null)
                {
                    return;
                }


                ITimeManager tm = this.RootTimeParent;
                object marker = null;
                try
                {
                    if (tm != null)
                    {
                        marker = tm.BeginTimingUpdate("Set Duration", true);
                    }

                    // Without a change no undo entry is recorded, but unlike SetStartTime,
                    // DurationChanged is still raised below with equal old and new values when
                    // notify is true.
                    if (Model.Duration != value)
                    {
                        // The undo action calls this method with the old value, so an undo uses
                        // the same lock, timing update and event path.
                        this.RegisterUndo(
                        (Zaldaren.DataModel.SimpleTypes.Int32Value oldValue) =>
                        {                                                       
                            this.SetDuration(oldValue, true);
                        },
                        Model.Duration,
                        "SetDuration");


                        Model.Duration = value;

                        if (oldtime != Model.Duration)
                        {
                            Zaldaren.Diagnostics.Loggers.Timeline.LogInformation("TimeLayerContext: Duration Changed from {0} to {1}", oldtime, value);
                        }
                    }



                }
                finally
                {
                    if (marker != null)
                    {
                        tm.EndTimingUpdate(marker, true, true);
                    }
                }               



                #region Notify Changed

                // Raised after the timing update is closed, with the duration as read back through
                // the property.
                if (notify)
                {
                    this.NotifyDurationChanged((int)oldtime, this.Duration);
                }

                #endregion
            }
            
        }

        public event TimeChangedHandler DurationChanged;

        private void NotifyDurationChanged(int oldtime, int newtime)
        {

            if (this.DurationChanged != null)
            {
                this.DurationChanged(this, oldtime, newtime);
            }

        }
        #endregion

        #region 多选优化代码

        /// <summary>
        /// 获取当前选择的内容的个数
        /// </summary>
        /// <returns></returns>
        public int GetSelectedContextCount()
        {
            // Counts across the whole owner collection, this context included; it returns 0 when
            // there is no owner. Selected never builds a layer, so counting creates no views.
            int selectionCount = 0; 
            if (this.TimeLayerContexts != null)
            {
                foreach (ITimeLayerContext context in this.TimeLayerContexts)
                {                    
                    if (context.Selected == true)
                    {
                        selectionCount++;
                    }
                }
            }
            return selectionCount;
        }

        /// <summary>
        /// Gets or sets the TotalTimeLayerContextTimeAfter
        /// </summary>
        public int TotalTimeLayerContextTimeAfter { get; set; }

        /// <summary>
        /// Gets or sets the TotalTimeLayerContextTimeBefore
        /// </summary>
        public int TotalTimeLayerContextTimeBefore { get; set; }

        /// <summary>
        /// Gets the end time of the context
        /// </summary>
        public int EndTime
        {
            // For a group this is the latest child end. A result of 0 is taken to mean "no
            // children" and falls back to start plus duration, which for a group is GroupStartTime
            // plus GroupDuration.
            get
            {
                if (Time != null && Time.HasChildren)
                {
                    var etime = GroupEndTime;
                    if (etime != 0)
                    {
                        return etime;
                    }
                    else
                    {
                        return this.StartTime + this.Duration;
                    }
                }
                return this.StartTime + this.Duration;
            }
        }

        #endregion

        public Image[] Images { get; set; }

        #region Overrides and Interfaces

        /// <summary>
        /// Subclasses override this to supply their own layer type; CreateTimeLayerInstance
        /// requires a constructor that takes the context.
        /// </summary>
        public virtual Type LayerType => typeof(TimeLayer);


        public int CompareTo(object obj)
        {
            // obj must be a TimeLayerContext of the same TModel; any other type makes the cast
            // throw.
            return this.StartTime.CompareTo(((TimeLayerContext<TModel>)obj).StartTime);
        }

        #endregion

        #region Deserialization and Serialization

        /// <summary>
        /// Keys matched against entries in legacy data; renaming one stops older data from being
        /// read into that field.
        /// </summary>
        static class SerializationConstants
        {
            public const string AssetStartTime = "assetstarttime";
            public const string StartTime = "starttime";
            public const string Duration = "duration";
            public const string MinDuration = "minDuration";
            public const string MaxDuration = "maxDuration";
            public const string HasMaxDuration = "hasMaxDuration";
            public const string AlwaysShow = "alwaysShow";
            public const string ShowUntilEnd = "showUntilEnd";
            public const string Name = "name";
        }

        protected override void LegacySetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.LegacySetObjectData(info, context);
            // Outside file loading, reading Layer builds the view if needed and refreshes it, then
            // raises Invalidated.
            if (context.State != StreamingContextStates.File)
            {
                this.Layer.UpdateFromTimeLayerContext();
                this.Invalidate();
            }
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Base keys are tried first. After that, each helper gets a key and the matching model
            // field, and the first one that returns true ends the chain.
            if (base.LegacySetObjectData(entry, c, context)) { return true; }

            if (entry.GetInt32(c, SerializationConstants.AssetStartTime, this.Model.AssetStartTime)) { return true; }
            if (entry.GetInt32(c, SerializationConstants.StartTime, this.Model.StartTime)) { return true; }
            if (entry.GetInt32(c, SerializationConstants.Duration, this.Model.Duration)) { return true; }
            if (entry.GetInt32(c, SerializationConstants.MinDuration, this.Model.MinDuration)) { return true; }
            if (entry.GetInt32(c, SerializationConstants.MaxDuration, this.Model.MaxDuration)) { return true; }
            if (entry.GetBoolean(c, SerializationConstants.HasMaxDuration, this.Model.HasMaxDuration)) { return true; }
            if (entry.GetBoolean(c, SerializationConstants.AlwaysShow, this.Model.AlwaysShow)) { return true; }
            if (entry.GetBoolean(c, SerializationConstants.ShowUntilEnd, this.Model.ShowUntilEnd)) { return true; }
            if (entry.GetString(c, SerializationConstants.Name, this.Model.Name)) { return true; }


            // False tells the caller that no key here matched the entry.
            return false;
        }

        #endregion

        #region Other Methods

        /// <summary>
        /// Invalidates (refreshes) the layer and timeline view
        /// </summary>
        public void Invalidate()
        {
            // Reads Layer, so invalidating builds a view if none exists yet.
            this.Layer.Invalidate();
            this.NotifyInvalidated();
        }

        #endregion

        #region Model

        #region Misc Model

        public virtual string Name
        {
            get { return this.Model.Name; }
            set
            {
                if (this.Model.Name != value)
                {
                    // The undo entry is labelled with the localized Name resource. The new value
                    // goes through RegisterUndo rather than a direct write to the model.
                    this.RegisterUndo(
                       () =>
                       {
                           return this.Model.Name;
                       },
                       value,
                       Zaldaren.Timeline.Properties.Resources.Name);

                    // Invalidate builds the layer if needed, so renaming a context without a view
                    // creates one.
                    this.Invalidate();
                    this.MakeDirty();
                }

            }
        }

        #endregion

        #endregion

        #region Children & Parent properties

        public ITimeLayerContext Parent
        {

            get
            {
                ITimeLayerContext parentcontext = null;
                // A parent context exists only when the parent Time is a collection item that
                // holds exactly one context; otherwise this is null.
                if (Time?.TimeParent is ITimeCollectionItem item)
                {
                    if (item.TimeLayerContexts.Count == 1)
                    {
                        parentcontext = item.TimeLayerContexts[0];
                    }
                }

                return parentcontext;

            }
        }

        /// <summary>
        /// False rather than throwing when there is no owner Time.
        /// </summary>
        public bool HasChildren => Time != null && Time.HasChildren;

        public List<ITimeLayerContext> Children
        {
            // Builds a new flat list of every child Time's contexts on each read. The group
            // getters therefore walk the children again every time they are read, and this getter
            // needs Time to be set.
            get
            {
                List<ITimeLayerContext> tempchildren = new List<ITimeLayerContext>();
                if (this.Time.HasChildren)
                {
                    var children = this.Time.GetChildrenAsITime(true);
                    tempchildren.AddRange(children.SelectMany((child) => { return child.TimeLayerContexts; }));
                }

                return tempchildren;
            }
        }

        

        #endregion

        #region Events


        public event EventHandler Invalidated;        

        /// <summary>
        /// Internal so other types in the assembly can raise Invalidated without redrawing the
        /// layer.
        /// </summary>
        internal void NotifyInvalidated()
        {
            this.OnInvalidated(new EventArgs());
        }

        protected virtual void OnInvalidated(EventArgs e)
        {            
            this.Invalidated?.Invoke(this, e);
        }

        #endregion

        #region Exposed interface methods

        public int CompareTo(ITimeLayerContext other)
        {

            // An item showing until the end sorts after one that does not, whatever their start
            // times. Two items with the same setting are ordered by start time.
            if (this.ShowUntilEnd != other.ShowUntilEnd) { return this.ShowUntilEnd ? 1 : -1; }
            // Equal start times with the same ShowUntilEnd setting compare as 0.
            return this.StartTime.CompareTo(other.StartTime);
        }

        #endregion

        #region IDisposable

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // Disposes the layer only if one was built, and clears the field so HasLayer reads
            // false afterwards.
            if (HasLayer)
            {
                Layer.Dispose();
                layer = null;
            }

        }

        #endregion

        public void Paste()
        {
        }


        #region 组操作相关方法

        /// <summary>
        /// Gives every child Time that holds exactly one context the same start, inside one outer
        /// timing update. Children with no context or several contexts are skipped, and each
        /// child's setter opens its own nested update.
        /// </summary>
        public void SetGroupStartTime(int time)
        {
            var tm = RootTimeParent;
            object marker = null;
            try
            {
                if (tm != null)
                {
                    marker = tm.BeginTimingUpdate("Set Group Chilren Start Time", true);
                }

                foreach (var contextTime in this.Time.GetChildrenAsITime(true))
                {
                    if (contextTime.TimeLayerContexts.Count == 1)
                    {
                        contextTime.TimeLayerContexts[0].StartTime = time;
                    }
                }
            }
            finally
            {
                if (marker != null)
                {
                    tm.EndTimingUpdate(marker, true, true);
                }
            }
        }



        /// <summary>
        /// 设置一个组中所有Children的Duration的值
        /// </summary>
        /// <param name="time"></param>
        public void SetGroupDuration(int time)
        {
            var tm = RootTimeParent;
            object marker = null;
            try
            {
                if (tm != null)
                {
                    marker = tm.BeginTimingUpdate("Set Group Children Start Time", true);
                }

                foreach (var itime in this.Time.GetChildrenAsITime(true))
                {
                    if (itime.TimeLayerContexts.Count == 1)
                    {
                        itime.TimeLayerContexts[0].Duration = time;
                    }
                }
            }
            finally
            {
                if (marker != null)
                {
                    tm.EndTimingUpdate(marker, true, true);
                }
            }
        }
            /// <summary>
        /// 设置一个组中所有Children的ShowUntilEnd的值
        /// </summary>
        /// <param name="show"></param>
        public void SetGroupShowUntilEnd(bool show)
        {
            var tm = RootTimeParent;
            object marker = null;
            try
            {
                if (tm != null)
                {
                    marker = tm.BeginTimingUpdate("Set Group Children Start Time", true);
                }

                foreach (var contextTime in this.Time.GetChildrenAsITime(true))
                {
                    if (contextTime.TimeLayerContexts.Count == 1)
                    {
                        contextTime.TimeLayerContexts[0].ShowUntilEnd = show;
                    }
                }
            }
            finally
            {
                if (marker != null)
                {
                    tm.EndTimingUpdate(marker, true, true);
                }
            }
        }
        #endregion
    }
}
