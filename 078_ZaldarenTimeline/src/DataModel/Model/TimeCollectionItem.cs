/*
 * Abstract base for timeline items whose timing lives in time layer contexts, held in a lazily
 * created collection that wraps the model's TimeLayerContextList. StartTime, Duration, AlwaysShow
 * and ShowUntilEnd read and write the first context and create it on demand; the time and name
 * setters register undo before changing anything. RemoveTime walks the contexts and, inside an
 * undo group, deletes, shifts or trims each one, then raises TimeRemoved. The z-order methods
 * reposition the item when its parent allows z-order changes, and otherwise forward the call to
 * the parent item. Conditional end time settings are kept per time manager, keyed by that
 * manager's Guid; the hidden flags wrap the model's ExtendedTimeList.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing.Imaging;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.DataModel.Model.Collections;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Undo;
using Microsoft.Extensions.Logging;
using ZaldarenModel = Zaldaren.DataModel.Timeline;

namespace Zaldaren.Timeline.DataModel.Model
{
    [Serializable]
    public abstract class TimeCollectionItem<TModel> : TimeManagerCollectionItem<TModel>, ITimeCollectionItem where TModel : ZaldarenModel.TimeCollectionItemModel, new()
    {
        /// <summary>
        /// Returned as the conditional end time duration when no value is stored for a time
        /// manager, or when there is no current time manager.
        /// </summary>
        private const int DefaultConditionalEndTimeDuration = 3000;
        /// <summary>
        /// Starting value of the explicit ITime.Height.
        /// </summary>
        private const int DefaultHeight = 29;

        /// <summary>
        /// Caches the shared stock image after TimeLayerImage loads it for the first time.
        /// </summary>
        private Image icon;
        private int top;
        private int height = DefaultHeight;
        /// <summary>
        /// Created on first access by TimeLayerContexts, or assigned during legacy deserialization;
        /// it is disposed together with the item.
        /// </summary>
        private TimeLayerContextCollection timelayercontextcollection;
        /// <summary>
        /// Conditional end time durations keyed by time manager Guid; a missing key means
        /// DefaultConditionalEndTimeDuration.
        /// </summary>
        private readonly Dictionary<Guid, int> extendedTimeDuration = [];
        /// <summary>
        /// Keyed by time manager Guid; a missing key reads as true.
        /// </summary>
        private readonly Dictionary<Guid, bool> showUntilEndDuringExtendedTime = [];
        /// <summary>
        /// Built lazily by HiddenDuringExtendedTime and reset to null in OnModelChanged, so the
        /// next access wraps the current model's ExtendedTimeList.
        /// </summary>
        Zaldaren.DataModel.Collections.ModelDictionary<ZaldarenModel.ExtendedTimeListModel, ZaldarenModel.ExtendedTimeModel, Guid, bool> hiddenDuringExtendedTime;

        /// <summary>
        /// Only this constructor calls Initialize; the serialization and model constructors skip
        /// it.
        /// </summary>
        protected TimeCollectionItem() => Initialize();

        protected virtual void Initialize() { }

        /// <summary>
        /// When true, CreateTimeLayerContextCollection adds an empty 0/0 context if the model list
        /// has none.
        /// </summary>
        protected virtual bool CreateInitialTimeLayerContext => true;

        void ITime.RepaintViews() { }

        protected virtual ZaldarenModel.TimeLayerContextModel CreateTimeLayerContextModel() =>
            new();

        ITimeLayerContext ITime.CreateTimeLayerContext() => CreateTimeLayerContext(0, 0);

        /// <summary>
        /// Gets a model from the overridable factory, sets its start and duration, and lets
        /// ClassFactory build the context for TimeLayerContexts. If the collection doesn't exist
        /// yet, reading TimeLayerContexts creates it first, which may add the initial 0/0 context
        /// before this one.
        /// </summary>
        public ITimeLayerContext CreateTimeLayerContext(int start = 0, int duration = 0)
        {
            ZaldarenModel.TimeLayerContextModel model = CreateTimeLayerContextModel();
            model.StartTime = start;
            model.Duration = duration;
            return Zaldaren.Timeline.Model.Instances.ClassFactory.CreateTimeLayerContext(TimeLayerContexts, model);
        }

        /// <summary>
        /// Every member that goes through this property works on the context at index 0 only; an
        /// empty collection gets a new 0/0 context first.
        /// </summary>
        public virtual ITimeLayerContext TimeLayerContext
        {
            get
            {
                if (TimeLayerContexts.Count == 0)
                {
                    _ = CreateTimeLayerContext(0, 0);
                }

                return TimeLayerContexts[0];
            }
        }

        /// <summary>
        /// Adds the layers of all contexts to parent and skips any already there, so repeated calls
        /// add no duplicates; nothing is added without a TimeParent.
        /// </summary>
        public virtual void BindTimeLayers(ThreadSafeList<Layer> parent)
        {
            IEnumerable<Layer> layers = TimeLayerContexts.Layers;

            if (layers != null && TimeParent != null)
            {
                foreach (Layer layer in layers)
                {
                    if (!parent.Contains(layer))
                    {
                        parent.Add(layer);
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed by RegisterTimeLayerContextEvents, so a time change in any bound context is
        /// reported as a time change of the item.
        /// </summary>
        void timeLayerContext_TimeChanged(object sender, EventArgs e)
        {
            NotifyTimeChanged();
        }

        /// <summary>
        /// Returns null while TimeLayerIconType is None; otherwise it loads the shared image once
        /// and reuses the cached one.
        /// </summary>
        public virtual Image TimeLayerImage
        {
            get
            {
                if (TimeLayerIconType != StockImages.None && icon == null)
                {
                    icon = StockResources.GetSharedImage(TimeLayerIconType);
                }

                return icon;
            }
        }

        public virtual void Delete() { }

        public virtual bool DrawBackroundPauseIndicator => false;

        protected virtual StockImages TimeLayerIconType => StockImages.None;

        public virtual bool AlwaysShow
        {
            get
            {
                return TimeLayerContext.AlwaysShow;
            }
            set
            {
                TimeLayerContext.AlwaysShow = value;
            }
        }

        public virtual bool ShowUntilEnd
        {
            get
            {
                return TimeLayerContext.ShowUntilEnd;
            }
            set
            {
                TimeLayerContext.ShowUntilEnd = value;
            }
        }

        /// <summary>
        /// Setting the current value does nothing, so no empty undo entry is recorded; undo is
        /// registered before the context changes.
        /// </summary>
        public virtual int StartTime
        {
            get => TimeLayerContext.StartTime;
            set
            {
                if (TimeLayerContext.StartTime != value)
                {
                    _ = this.RegisterUndo(Properties.Resources.StartTimeChange, nameof(StartTime));
                    TimeLayerContext.StartTime = value;
                }
            }
        }

        /// <summary>
        /// Same pattern as StartTime: undo is registered only for a real change, before the context
        /// is updated.
        /// </summary>
        public virtual int Duration
        {
            get => TimeLayerContext.Duration;
            set
            {
                if (TimeLayerContext.Duration != value)
                {
                    _ = this.RegisterUndo(Properties.Resources.DurationChange, nameof(Duration));
                    TimeLayerContext.Duration = value;
                }
            }
        }

        /// <summary>
        /// Setting keeps StartTime and changes Duration through its setter, with undo; for example,
        /// StartTime 1000 and EndTime set to 4000 give Duration 3000.
        /// </summary>
        public virtual int EndTime
        {
            get => StartTime + Duration;
            set => Duration = value - StartTime;
        }

        public event TimeRemovedHandler TimeRemoved;

        void NotifyTimeRemoved(ITimeLayerContext context, TimeRemoveOperation operation, int start, int duration)
        {
            OnTimeRemoved(context, operation, start, duration);
        }

        /// <summary>
        /// Subclasses may override this to react before or instead of raising TimeRemoved; the
        /// handler receives the operation before the context.
        /// </summary>
        protected virtual void OnTimeRemoved(ITimeLayerContext context, TimeRemoveOperation operation, int start, int duration)
        {
            TimeRemoved?.Invoke(this, operation, context, start, duration);
        }

        public ITimeManager AsITimeManager => this;

        protected virtual void AddTimeLayerImage(Image image)
        {
            // Works on a copy of the images, or an empty list when there are none, and writes a
            // new array back only when the image is missing, so adding a duplicate changes
            // nothing.
            List<Image> images = [.. TimeLayerContext.Images ?? []];

            if (!images.Contains(image))
            {
                images.Add(image);
                TimeLayerContext.Images = images.ToArray();
            }
        }

        protected virtual void RemoveTimeLayerImage(Image image)
        {
            // With no images there is nothing to remove, and Images stays null.
            Image[] images = TimeLayerContext.Images;

            if (images == null)
            {
                return;
            }

            List<Image> list = new(images);

            if (list.Contains(image))
            {
                _ = list.Remove(image);
                TimeLayerContext.Images = list.ToArray();
            }
        }

        protected TimeCollectionItem(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected TimeCollectionItem(TModel model) : base(model) { }

        /// <summary>
        /// Points the context collection back at this item after deserialization, except when the
        /// sender is a history state, and then runs the base handling.
        /// </summary>
        public override void OnDeserialization(object sender)
        {
            if (timelayercontextcollection != null)
            {
                if (sender is not History.HistoryState)
                {
                    TimeLayerContextDeserialization(timelayercontextcollection);
                }
            }

            base.OnDeserialization(sender);
        }

        protected virtual void TimeLayerContextDeserialization(ITimeLayerContextCollection t) => t.Time = this;

        /// <summary>
        /// Drops the cached hidden dictionary so it is rebuilt from the new model, and passes the
        /// change on to the context collection.
        /// </summary>
        public override void OnModelChanged()
        {
            base.OnModelChanged();
            hiddenDuringExtendedTime = null;

            timelayercontextcollection?.OnModelChanged();
        }

        private static class SerializationConstants
        {
            public const string TypeName = "typeName";
            public const string TimeLayerContextCollection = "timelayercontextcollection";
            public const string HiddenDuringExtendedTime = "hiddenDuringExtendedTime";
        }

        /// <summary>
        /// Consumes legacy serialized entries in order: base entries, the type name, the context
        /// collection, and then the hidden-during-extended-time dictionary. It returns true as soon
        /// as one branch handles the entry, and false when none matched.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }
            if (entry.GetString(c, SerializationConstants.TypeName, Model.TypeName))
            {
                return true;
            }
            object value = entry.GetValue(SerializationConstants.TimeLayerContextCollection);
            if (value != null)
            {
                // A stored value of another type is ignored, and the entry is then checked against
                // the hidden key.
                if (value is TimeLayerContextCollection c2)
                {
                    timelayercontextcollection = c2;
                    timelayercontextcollection.Time = this;
                    // The model must reference the deserialized collection's model, or the model
                    // and the collection would hold different context lists.
                    Model.TimeLayerContextList = c2.Model;
                    return true;
                }
            }
            value = entry.GetValue(SerializationConstants.HiddenDuringExtendedTime);
            if (value != null)
            {
                // The legacy plain dictionary is wrapped and becomes the model's ExtendedTimeList.
                hiddenDuringExtendedTime = new Zaldaren.DataModel.Collections.ModelDictionary<ZaldarenModel.ExtendedTimeListModel, ZaldarenModel.ExtendedTimeModel, Guid, bool>((Dictionary<Guid, bool>)value);
                Model.ExtendedTimeList = hiddenDuringExtendedTime.Model;
                return true;
            }
            return false;
        }

        public virtual bool HasLinkedAudio => false;

        /// <summary>
        /// These defaults report 0, and the setters throw for every item of this base type.
        /// </summary>
        public virtual int EntranceAnimationDurationMs
        {
            get => 0;
            set => throw new NotImplementedException("Setting animation duration is only for shapes!");
        }

        public virtual int ExitAnimationDurationMs
        {
            get => 0;
            set => throw new NotImplementedException("Setting animation duration is only for shapes!");
        }

        public virtual int DefaultMotionPathDurationMs
        {
            get => 0;
            set => throw new NotImplementedException("Setting motion path duration is only for shapes!");
        }

        public bool HasEmphasisAnimation => false;

        /// <summary>
        /// Always reports collapsed; the setter ignores the value.
        /// </summary>
        public virtual bool LinkedItemsCollapsed
        {
            get => true;
            set { }
        }

        /// <summary>
        /// Must be paired with UnRegisterTimeLayerContextEvents on the same context to detach
        /// timeLayerContext_TimeChanged again.
        /// </summary>
        public void RegisterTimeLayerContextEvents(ITimeLayerContext context) => context.TimeChanged += timeLayerContext_TimeChanged;

        public void UnRegisterTimeLayerContextEvents(ITimeLayerContext context) => context.TimeChanged -= timeLayerContext_TimeChanged;

        int ITime.Height
        {
            get => height;
            set => height = value;
        }

        int ITime.Top
        {
            get => top;
            set => top = value;
        }

        protected virtual string DefaultTypeName => string.Empty;

        /// <summary>
        /// A change registers undo, updates the model and marks the item dirty; setting the same
        /// name does nothing.
        /// </summary>
        public virtual string TypeName
        {
            get => Model.TypeName;
            set
            {
                if (Model.TypeName != value)
                {
                    _ = this.RegisterUndo(Properties.Resources.ObjectName, nameof(TypeName));
                    Model.TypeName = value;
                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// True when any item returned by GetChildrenAsITime(true) is selected.
        /// </summary>
        public bool HasSelectedChildren => ((List<ITime>)this.GetChildrenAsITime(true)).Find(item => item.Selected) != null;

        public virtual ITimeLayerContextCollection TimeLayerContexts
        {
            get
            {
                if (timelayercontextcollection == null)
                {
                    CreateTimeLayerContextCollection();
                }

                return timelayercontextcollection;
            }
        }

        /// <summary>
        /// The field is assigned before CreateTimeLayerContext runs, because that method reads
        /// TimeLayerContexts, which would otherwise call back here again. An initial context is
        /// added only when allowed and when the model list holds no TimeLayerContextModel, so
        /// loading an existing model adds none.
        /// </summary>
        protected virtual void CreateTimeLayerContextCollection()
        {
            timelayercontextcollection = new TimeLayerContextCollection(this, Model.TimeLayerContextList);


            if (CreateInitialTimeLayerContext && !Model.TimeLayerContextList.HasElementOfType<ZaldarenModel.TimeLayerContextModel>())
            {
                _ = CreateTimeLayerContext(0, 0);
            }
        }

        public virtual string Tooltip => Name;

        public virtual bool CanShow => true;

        public virtual bool KeepOnTop => false;

        public virtual bool KeepOnBottom => false;

        public virtual bool CanHide => true;

        public virtual bool CanLock => true;

        public virtual bool CanMoveToDifferentRow => true;

        public virtual bool AcceptsChildren => false;

        /// <summary>
        /// Returns at once when the parent is selected. If the parent allows z-order changes, the
        /// item moves one step down inside an undo group: Index 3 with topIndex -1 becomes 2, and
        /// topIndex 5 gives 4. Otherwise the call goes to an ITime parent. Unlike the other z-order
        /// methods, exceptions are logged and not rethrown.
        /// </summary>
        public virtual void SendBackward(int topIndex = -1)
        {
            if (((ITime)this).ParentSelected)
            {
                return;
            }
            try
            {
                if (TimeParent != null && TimeParent.AllowsZOrderChanges)
                {
                    // Only the item's own Index is checked here, even when topIndex is given.
                    if (Index > 0)
                    {
                        using IUndoGroup group = UndoManager.BeginUndoGrouping(Properties.Resources.SendBackward, null);
                        Index = (topIndex == -1 ? Index : topIndex) - 1;
                    }
                }
                else if (TimeParent is ITime parent)
                {
                    parent.SendBackward(topIndex);
                }
            }
            catch (Exception ex)
            {
                Loggers.Timeline.LogError(ex.Message);
            }
        }

        /// <summary>
        /// Moves the item to index 0 when the parent allows z-order changes and it isn't already
        /// there; otherwise an ITime parent handles it.
        /// </summary>
        public virtual void SendToBack()
        {
            if (((ITime)this).ParentSelected)
            {
                return;
            }
            if (TimeParent != null && TimeParent.AllowsZOrderChanges)
            {
                if (Index > 0)
                {
                    using IUndoGroup group = UndoManager.BeginUndoGrouping(Properties.Resources.SendToBack, null);
                    Index = 0;
                }
            }
            else if (TimeParent is ITime parent)
            {
                parent.SendToBack();
            }
        }

        /// <summary>
        /// Moves the item one step up unless it is already last among
        /// GetChildrenAsITimeNoFixedRows; topIndex replaces the current index as the base, as in
        /// SendBackward.
        /// </summary>
        public virtual void BringForward(int topIndex = -1)
        {
            if (((ITime)this).ParentSelected)
            {
                return;
            }

            if (TimeParent != null && TimeParent.AllowsZOrderChanges)
            {
                IList<ITime> children = TimeParent.GetChildrenAsITimeNoFixedRows();

                if (children != null && Index < children.Count - 1)
                {
                    using IUndoGroup group = UndoManager.BeginUndoGrouping(Properties.Resources.BringForward, null);
                    Index = (topIndex == -1 ? Index : topIndex) + 1;
                }
            }
            else if (TimeParent is ITime parent)
            {
                parent.BringForward(topIndex);
            }
        }

        /// <summary>
        /// Moves the item to the last index of GetChildrenAsITimeNoFixedRows; otherwise an ITime
        /// parent handles it.
        /// </summary>
        public virtual void BringToFront()
        {
            if (((ITime)this).ParentSelected)
            {
                return;
            }
            if (TimeParent != null && TimeParent.AllowsZOrderChanges)
            {
                IList<ITime> children = TimeParent.GetChildrenAsITimeNoFixedRows();

                if (children != null && Index < children.Count - 1)
                {
                    using IUndoGroup group = UndoManager.BeginUndoGrouping(Properties.Resources.BringToFront, null);
                    Index = children.Count - 1;
                }
            }
            else if (TimeParent is ITime parent)
            {
                parent.BringToFront();
            }
        }

        /// <summary>
        /// Does not check AllowsZOrderChanges; Owner is added to the undo group before Index
        /// changes, so its state can be restored.
        /// </summary>
        public virtual void MoveToPosition(int index)
        {
            if (((ITime)this).ParentSelected)
            {
                return;
            }

            if (Index != index)
            {
                using IUndoGroup ug = UndoManager.BeginUndoGrouping(Properties.Resources.ChangeZOrder, null);
                _ = ug.Add(Owner);
                Index = index;
            }
        }

        public int CachedIndex { get; set; }

        /// <summary>
        /// False when the root time parent is a sub slide or a shape state model.
        /// </summary>
        public virtual bool HasConditionalEndTime => RootTimeParent is not ISubSlideModel and not IShapeStateModel;

        /// <summary>
        /// True only when all four checks pass: the root allows a conditional end time, the current
        /// controller is this item's controller, the current time manager is a sub slide or shape
        /// state, and that manager's controller matches the root parent's.
        /// </summary>
        public virtual bool EditingConditionalEndTime
        {
            get
            {
                bool conditionalEndTimeAllowed = RootTimeParent is not ISubSlideModel and not IShapeStateModel;
                bool timeManagerSame = Service.TimeManagerController != null && Service.TimeManagerController == TimeManagerController;
                bool conditionalEndTimeManager = Service.TimeManager != null && (Service.TimeManager is ISubSlideModel || Service.TimeManager is IShapeStateModel);
                bool rootParentMatch = conditionalEndTimeManager && RootTimeParent != null && Service.TimeManager.TimeManagerController == RootTimeParent.TimeManagerController;

                return conditionalEndTimeAllowed && timeManagerSame && conditionalEndTimeManager && rootParentMatch;
            }
        }

        public virtual bool CanShowDuringConditionalEndTime => true;

        /// <summary>
        /// Walks backwards because RemoveTimeFromContext can remove contexts from the collection.
        /// Locked items and items with children are left alone, as are AlwaysShow contexts.
        /// </summary>
        public virtual void RemoveTime(int start, int end)
        {
            for (int i = TimeLayerContexts.Count - 1; i >= 0; i--)
            {
                ITimeLayerContext context = TimeLayerContexts[i];

                if (!(Locked || AsITimeManager.HasChildren || context.AlwaysShow))
                {
                    RemoveTimeFromContext(context, start, end);
                }
            }
        }

        /// <summary>
        /// Classifies the context against the selection [selectionstart, selectionend]: fully
        /// covered, after it, before it or AlwaysShow, or trimmed on the left, on the right or in
        /// the middle. TimeRemoved is raised in every case.
        /// </summary>
        protected virtual void RemoveTimeFromContext(ITimeLayerContext context, int selectionstart, int selectionend)
        {
            int contextStart = context.StartTime;
            int contextEnd = context.EndTime;


            TimeRemoveOperation operation = TimeRemoveOperation.None;
            int removeStart = 0; // start parameter to pass to layer context
            int removeEnd = 0; // end parameter

            // first notify undo that entire context was removed
            using (IUndoGroup ug = UndoManager.BeginUndoGrouping(Properties.Resources.RemoveTime, () =>
            {
                // The lambda captures operation, so it sees the value set later in the body;
                // OnRemoveTimeUndo runs only for the three trim operations.
                if ((operation & (TimeRemoveOperation.TrimMiddle | TimeRemoveOperation.TrimLeft | TimeRemoveOperation.TrimRight)) > 0)
                {
                    OnRemoveTimeUndo(context);
                }
            }))
            {
                // The context joins the undo group before any change, so its prior state is
                // included.
                _ = ug.Add(context);

                try
                {
                    // The selection covers the whole context.
                    if (selectionstart <= contextStart && selectionend >= contextEnd)
                    {
                        // if this is the only context, remove the item as well
                        if (context.Time.TimeLayerContexts.Count == 1)
                        {
                            context.Time.Delete();
                        }
                        else
                        {
                            context.Time.TimeLayerContexts.Remove(context);
                        }

                        operation = TimeRemoveOperation.Removed;
                        removeStart = removeEnd = 0;
                        return;
                    }

                    // The context lies after the selection and moves earlier by its length:
                    // selection 1000–3000 moves a start of 5000 to 3000. The operation stays None.
                    if (contextStart >= selectionend)
                    {
                        // selection precedes layer
                        int duration = selectionend - selectionstart;

                        context.SetStartTime(context.StartTime - duration, true);
                        return;
                    }

                    if (contextEnd < selectionstart || context.AlwaysShow)
                    {
                        // selection is after layer or layer always shows so do nothing
                        return;
                    }


                    // Trim left: for context 2000–6000 and selection 1000–3000, the start becomes
                    // 1000, duration = 3000 − 2000 = 1000, and RemoveTime(TrimLeft, 0, 1000) is
                    // called.
                    if (selectionstart <= contextStart && selectionend < contextEnd)
                    {
                        // trim left
                        context.SetStartTime(selectionstart, true);
                        // selectionend is already below contextEnd in this branch, so Min leaves
                        // it unchanged.
                        selectionend = Math.Min(contextEnd, selectionend);

                        int duration = selectionend - contextStart;

                        operation = TimeRemoveOperation.TrimLeft;
                        removeStart = 0;
                        removeEnd = duration;

                        context.RemoveTime(operation, removeStart, removeEnd);
                        return;
                    }

                    // Trim right: for context 2000–6000 and selection 4000–7000, the range is
                    // clamped to 4000–6000 and RemoveTime(TrimRight, 0, 2000) is called.
                    if (selectionstart > contextStart && selectionend >= contextEnd)
                    {
                        // trim right
                        selectionstart = Math.Max(contextStart, selectionstart);
                        selectionend = Math.Min(contextEnd, selectionend);

                        int duration = selectionend - selectionstart;

                        operation = TimeRemoveOperation.TrimRight;
                        removeStart = 0; // start trim
                        removeEnd = duration;  // end trim

                        context.RemoveTime(operation, removeStart, removeEnd);
                        return;
                    }

                    // Trim middle: for context 2000–6000 and selection 3000–4000, removeStart =
                    // 3000 − 2000 = 1000 (relative to the context) and removeEnd = 1000.
                    if (selectionstart > contextStart && selectionend < contextEnd)
                    {
                        // trim middle
                        selectionstart = Math.Max(contextStart, selectionstart);
                        selectionend = Math.Min(contextEnd, selectionend);

                        int duration = selectionend - selectionstart;

                        operation = TimeRemoveOperation.TrimMiddle;
                        removeStart = selectionstart - contextStart;
                        removeEnd = duration;

                        context.RemoveTime(operation, removeStart, removeEnd);
                    }

                    return;
                }
                finally
                {
                    // Runs on every return and on exceptions, raising TimeRemoved with the final
                    // operation, which is None when the context was shifted or left alone.
                    NotifyTimeRemoved(context, operation, removeStart, removeEnd);
                }
            }

        }

        /// <summary>
        /// Called from the callback given to the RemoveTime undo group after trim operations; empty
        /// by default.
        /// </summary>
        protected virtual void OnRemoveTimeUndo(ITimeLayerContext context)
        {

        }

        protected virtual void OnRemoveTimeRedo(ITimeLayerContext context)
        {

        }

        /// <summary>
        /// When a time manager's Guid changes, its hidden flag moves from the old key to the new
        /// one.
        /// </summary>
        public virtual void UpdateGuids(GuidChangedEventArgs e)
        {
            if (HiddenDuringExtendedTime.Count > 0)
            {
                if (HiddenDuringExtendedTime.ContainsKey(e.OldGuid))
                {
                    HiddenDuringExtendedTime[e.NewGuid] = HiddenDuringExtendedTime[e.OldGuid];
                    _ = HiddenDuringExtendedTime.Remove(e.OldGuid);
                }
            }


        }

        /// <summary>
        /// Created on first use over the model's ExtendedTimeList and cached until OnModelChanged
        /// clears it.
        /// </summary>
        Zaldaren.DataModel.Collections.ModelDictionary<ZaldarenModel.ExtendedTimeListModel, ZaldarenModel.ExtendedTimeModel, Guid, bool> HiddenDuringExtendedTime => hiddenDuringExtendedTime ??= new Zaldaren.DataModel.Collections.ModelDictionary<ZaldarenModel.ExtendedTimeListModel, ZaldarenModel.ExtendedTimeModel, Guid, bool>(Model.ExtendedTimeList);

        /// <summary>
        /// Hidden when the manager hides everything and isn't this item's root parent. Otherwise
        /// the stored flag for its Guid is used, and it reads false when the key is missing or the
        /// root parent is a sub slide.
        /// </summary>
        public bool GetHiddenDuringConditionalEndTime(ITimeManager tm)
        {
            if (tm.HideAllDuringExtendedTime && tm != RootTimeParent)
            {
                return true;
            }

            return RootTimeParent is not ISubSlideModel && HiddenDuringExtendedTime.ContainsKey(tm.Guid)
                ? HiddenDuringExtendedTime[tm.Guid]
                : false;
        }

        public void SetHiddenDuringConditionalEndTime(Guid timeManagerGuid, bool hidden)
        {
            HiddenDuringExtendedTime[timeManagerGuid] = hidden;
        }

        public bool HiddenDuringConditionalEndTime
        {
            // Items that can't show during the conditional end time always report hidden; with no
            // current time manager they report not hidden.
            get
            {
                if (!CanShowDuringConditionalEndTime)
                {
                    return true;
                }

                ITimeManager tm = Service.TimeManager;

                if (tm == null)
                {
                    return false;
                }

                return GetHiddenDuringConditionalEndTime(tm);
            }
            // Stores the flag for the current manager and sets it on every child. Clearing it also
            // turns off the manager's HideAllDuringExtendedTime, which would otherwise keep the
            // item hidden through GetHiddenDuringConditionalEndTime.
            set
            {
                ITimeManager tm = Service.TimeManager;

                if (tm != null)
                {
                    HiddenDuringExtendedTime[tm.Guid] = value;

                    foreach (ITime child in this.GetChildrenAsITime(true))
                    {
                        child.HiddenDuringConditionalEndTime = value;
                    }

                    if (!value)
                    {
                        tm.HideAllDuringExtendedTime = false;
                    }
                }
            }
        }

        public int GetConditionalEndTimeDuration(ITimeManager tm)
        {
            if (extendedTimeDuration.TryGetValue(tm.Guid, out int value))
            {
                return value;
            }

            return DefaultConditionalEndTimeDuration;
        }


        /// <summary>
        /// With no current time manager, the getter returns the default and the setter ignores the
        /// value.
        /// </summary>
        public int ConditionalEndTimeDuration
        {
            get
            {
                ITimeManager tm = Service.TimeManager;

                if (tm == null)
                {
                    return DefaultConditionalEndTimeDuration;
                }

                return GetConditionalEndTimeDuration(tm);
            }
            set
            {
                ITimeManager tm = Service.TimeManager;

                if (tm != null)
                {
                    extendedTimeDuration[tm.Guid] = value;
                }
            }
        }

        public bool GetShowUntilEndDuringConditionalEndTime(ITimeManager tm)
        {
            // A missing entry counts as true, so items show until the end unless this was turned
            // off for that manager.
            return !showUntilEndDuringExtendedTime.TryGetValue(tm.Guid, out bool value) || value;
        }

        public bool ShowUntilEndDuringConditionalEndTime
        {
            get
            {
                ITimeManager tm = Service.TimeManager;

                if (tm == null)
                {
                    return true;
                }

                return GetShowUntilEndDuringConditionalEndTime(tm);
            }
            // Turning this off for the current manager also sets its conditional end time duration
            // to that manager's TotalDuration.
            set
            {
                ITimeManager tm = Service.TimeManager;

                if (tm != null)
                {
                    showUntilEndDuringExtendedTime[tm.Guid] = value;

                    if (!value)
                    {
                        ConditionalEndTimeDuration = Service.TimeManager.TotalDuration;
                    }
                }

            }
        }

        public override bool HasProperties => false;

        /// <summary>
        /// True only when TimeParent is itself an ITime and is selected; the z-order methods then
        /// return without moving.
        /// </summary>
        bool ITime.ParentSelected
        {
            get
            {
                return TimeParent != null && TimeParent is ITime time && time.Selected;
            }
        }

        public abstract ITimeManager RootTimeParent { get; }

        public abstract ITimeManager TimeParent { get; }

        public abstract bool Selected { get; }

        public abstract void Select(ulong reason);

        public abstract void Deselect(ulong reason);

        public abstract bool Hidden { get; set; }

        public abstract bool Locked { get; set; }

        /// <summary>
        /// The context collection is disposed after the base resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();

            timelayercontextcollection?.Dispose();
        }
    }
}
