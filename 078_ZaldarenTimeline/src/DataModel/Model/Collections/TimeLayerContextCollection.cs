using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Timeline;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Collections;
using Zaldaren.Timeline.Model;
using static Zaldaren.Timeline.Model.Instances;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Model;

namespace Zaldaren.Timeline.DataModel.Model.Collections
{
    /// <summary>
    /// A time layer context collection
    /// </summary>
    [Serializable]
    public sealed class TimeLayerContextCollection :
        ModelCollectionBase<TimeLayerContextListModel, TimeLayerContextModel, ITimeLayerContext>,
        ITimeLayerContextCollection
    {
        /// <summary>
        /// Notification raised when the selection changes
        /// </summary>
        public event TimeLayerContextSelectionChangeEventHandler SelectionChanged;

        /// <summary>
        /// On by default; DisableAutoCommitOnChange turns it off and nothing shown turns it back
        /// on.
        /// </summary>
        private bool autoCommitOnChange = true;

        /// <summary>
        /// Defines serialization constants to prevent misspelling of names
        /// </summary>
        private static class SerializationConstants
        {
            /// <summary>
            /// Constant for serializing the version
            /// </summary>
            public const string Version = "version";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLayerContextCollection"/> class.
        /// </summary>
        /// <param name="time">
        /// The parent <see cref="ITime"/>.
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        public TimeLayerContextCollection(ITime time, TimeLayerContextListModel model) : base(model)
        {
            // Time must be set before Controller, UniqueKey or insert and remove notifications are
            // used, because those read it without a null check.
            Time = time;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeLayerContextCollection"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <remarks>
        /// <para>
        /// This constructor is for models that have a parent. The Parent will then resolved later.
        /// </para>
        /// </remarks>
        public TimeLayerContextCollection(TimeLayerContextListModel model) : base(model)
        {
        }

        /// <summary>
        /// Initializes a new instance of <see cref="TimeLayerContextCollection"/>.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> to populate with data.
        /// </param>
        /// <param name="context">
        /// The destination for this serialization.
        /// </param>
        private TimeLayerContextCollection(SerializationInfo info, StreamingContext context) : base (info, context)
        {
        }
        
        /// <summary>
        /// Gets the layers.
        /// </summary>
        /// <value>
        /// The layers.
        /// </value>
        public IEnumerable<Layer> Layers
        {
            get
            {
                var layers = new List<Layer>();
                // Builds a new list on every read, so changing the collection later does not
                // affect a list already returned.
                ForEach(item => layers.Add(item.Layer));
                return layers;
            }
        }

        /// <summary>
        /// Gets the <see cref="ITimeManagerController"/>.
        /// </summary>
        /// <value>
        /// The <see cref="ITimeManagerController"/>.
        /// </value>
        public ITimeManagerController Controller => Time.TimeManagerController;

        /// <summary>
        /// Gets a value indicating whether auto <see cref="Commit{TModel,TItem}.CommitOnChange"/> should occur.
        /// </summary>
        /// <value>
        /// <c>true</c> if auto commit enabled, otherwise <c>false</c>.
        /// </value>
        /// <remarks>
        /// <para>
        /// This feature allows a commitable item to automatically commit on change. <seealso cref="Commit{TModel,TItem}.CommitOnChange"/> method is used for this feature.
        /// </para>
        /// </remarks>
        protected override bool AutoCommitOnChange => autoCommitOnChange;

        /// <summary>
        /// Gets or sets the <see cref="ITime"/>.
        /// </summary>
        /// <value>
        /// The <see cref="ITime"/>.
        /// </value>
        public ITime Time { get; set; }

        /// <summary>
        /// Gets the default comparer
        /// </summary>
        /// <value>
        /// The default comparer.
        /// </value>
        /// <remarks>
        /// <para>
        /// This property provides a way to define the default comparer for a list without
        /// specifying one when constructing. This will be used for methods that perform comparisions when a comparer isn't specifically
        /// defined.
        /// </para>
        /// </remarks>
        protected override IComparer<ITimeLayerContext> DefaultComparer => new TimeLayerContextComparer();

        /// <summary>
        /// Gets the unique key guid
        /// </summary>
        /// <value>
        /// The unique key guid.
        /// </value>
        /// <remarks>
        /// <para>
        /// This is a private guid that uniquely defines this type. The <see cref="UniqueKey"/> property refers to this
        /// value to create a unique string from this guid and the instances own guid.
        /// </para>
        /// </remarks>
        private Guid UniqueKeyGuid => Time.Guid;

        /// <summary>
        /// Gets the unique key for this instance.
        /// </summary>
        /// <value>
        /// The unique key for this instance.
        /// </value>
        /// <remarks>
        /// <para>
        /// This returns the same value as the instances own GUID unless the <see cref="UniqueKeyGuid"/> has been changed
        /// to another unique value. This will typically use the <see cref="CommonUtils.GetUniqueKey"/> helper method
        /// to generate a unique string from a key guid provided.
        ///
        /// This string is useful for combining with the <see cref="ISerializedObjectItem.VersionHash"/> property to create a unique hash
        /// that will ALWAYS change between program restarts.
        /// </para>
        /// </remarks>
        public string UniqueKey => CommonUtils.GetUniqueKey(UniqueKeyGuid);

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        /// <remarks>
        /// <para>
        /// This number must be >= 0
        /// </para>
        /// </remarks>
        public override int Version
        {
            get => Model.Version;
            protected set => Model.Version = value;
        }

        /// <summary>
        /// Marks the object as dirty or modified
        /// </summary>
        /// <remarks>
        /// <para>
        /// This can be used to force an object to be dirty. This can be important if the version is controlled for each revision, and the
        /// object is in a state where it needs to be committed even if no other changes have occurred.
        /// </para>
        /// </remarks>
        public override void MakeDirty()
        {
            Version++;
        }

        /// <summary>
        /// Gets the HashCode which changes everytime an item changes
        /// </summary>
        /// <value>
        /// The HashCode.
        /// </value>
        /// <remarks>
        /// <para>
        /// Each time an item changes the hash code will be incremented by 1.
        /// </para>
        /// </remarks>
        public string VersionHash
        {
            get
            {
                var stringBuilder = new StringBuilder();
                stringBuilder.Append(UniqueKey);
                // Despite its name, this flag becomes true after the first item, so "_" is put
                // only between item hashes. For example, UniqueKey followed by items a and b gives
                // keya_b.
                var first = false;
                foreach (var ctx in this)
                {
                    if (first)
                    {
                        stringBuilder.Append("_");
                    }
                    else
                    {
                        first = true;
                    }
                    stringBuilder.Append(ctx.VersionHash);
                }
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Gets a value indicating if the collection is in sequential order
        /// </summary>
        /// <value>
        /// true if the collection is in order, otherwise false.
        /// </value>
        public bool InOrder
        {
            get
            {
                ITimeLayerContext previous = null;
                foreach (var item in this)
                {
                    // Equal start times still count as in order; only a decrease fails.
                    if (previous != null && previous.StartTime > item.StartTime)
                    {
                        return false;
                    }
                    previous = item;
                }
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating if this collection contains multiple TimeLayerContexts that are selected
        /// </summary>
        /// <value>
        /// <c>true</c> if has multiple selected layers; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// <para>
        /// This method essentially counts all contexts . If this count is greater than one, then this method returns true.
        /// </para>
        /// </remarks>
        public bool HasMultipleSelectedLayers
        {
            get
            {
                var m = FindAll(item => item.Selected);
                // More than one selected context is required; with exactly one selected context
                // this is false.
                return m != null && m.Count > 1;
            }
        }

        /// <summary>
        /// Gets a value indicating if any TimeLayerContext is currently selected
        /// </summary>
        /// <value>
        /// <c>true</c> if has selected layers; otherwise, <c>false</c>.
        /// </value>
        /// <remarks>
        /// <para>
        /// This property checks all contexts and returns true if any of them are selected.
        /// </para>
        /// </remarks>
        public bool HasSelectedLayers => Find(item => item.Selected) != null;

        /// <summary>
        /// Deserializes an object containing state information
        /// </summary>
        /// <param name="entry">
        /// The <see cref="SerializationEntry"/>.
        /// </param>
        /// <param name="c">
        /// The <see cref="IFormatterConverter"/> to use to deserialize objects.
        /// </param>
        /// <param name="context">
        /// The <see cref="StreamingContext"/> for this serialization.
        /// </param>
        /// <returns>
        /// true if the serialization code handled the deserialization otherwise false
        /// </returns>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, SerializationConstants.Version, Model.Version))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Turns off automatic commit on change
        /// </summary>
        public void DisableAutoCommitOnChange()
        {
            autoCommitOnChange = false;
        }

        /// <summary>
        /// Sorts the collection. This implementation leaves the order unchanged.
        /// </summary>
        public void Sort()
        {
        }

        /// <summary>
        /// Returns the contexts as a read only list
        /// </summary>
        /// <returns>
        /// The <see cref="ITimeLayerContext"/> items as an <see cref="IReadOnlyList{T}"/>
        /// </returns>
        public IReadOnlyList<ITimeLayerContext> AsReadOnlySorted()
        {
            return this.AsReadOnly();
        }

        /// <summary>
        /// Clones the object
        /// </summary>
        /// <returns>
        /// A clone of this object
        /// </returns>
        /// <remarks>
        /// <para>
        /// This returns a new instance which has identical state.
        /// </para>
        /// </remarks>
        public object Clone()
        {
            return ObjectCloner.Clone(this);
        }
        
        /// <summary>
        /// Finds the specified time.
        /// </summary>
        /// <param name="time">
        /// The time.
        /// </param>
        /// <param name="offset">
        /// The offset.
        /// </param>
        /// <returns>
        /// The time layer context or null
        /// </returns>
        public ITimeLayerContext Find(int time, out int offset)
        {
            ITimeLayerContext context = null;
            offset = 0;
            // Only the first matching context counts. Both ends are inclusive, so a time equal to
            // one context's end and the next context's start resolves to the earlier context.
            var l = AsReadOnly();
            foreach (var tlc in l)
            {
                if (time >= tlc.StartTime && time <= tlc.EndTime)
                {
                    context = tlc;
                    // The offset is measured from the matched context's start. For example, time
                    // 130 in a context starting at 100 gives 30.
                    offset = time - tlc.StartTime;
                    break;
                }
            }
            return context;
        }

        /// <summary>
        /// Finds the previous context relative to the given time provided
        /// </summary>
        /// <param name="time">
        /// The time to find previous context info for
        /// </param>
        /// <returns>
        /// The <see cref="ITimeLayerContext"/> relative to the given time
        /// </returns>
        public ITimeLayerContext FindPrevious(int time)
        {
            ITimeLayerContext context = null;
            var l = AsReadOnly();
            // This relies on the list being sorted by StartTime: the loop stops at the first later
            // start. It returns null if the time is before every context.
            foreach (var tlc in l)
            {
                if (tlc.StartTime > time)
                {
                    break;
                }

                context = tlc;
            }
            return context;
        }

        /// <summary>
        /// Finds a <see cref="ITimeLayerContext"/> with a specific guid.
        /// </summary>
        /// <param name="g">
        /// The guid id.
        /// </param>
        /// <returns>
        /// The <see cref="ITimeLayerContext"/> that matches the guid given or null.
        /// </returns>
        public ITimeLayerContext Find(Guid g)
        {
            return GetItem(g);
        }
      
        /// <summary>
        /// Caches the time before and after
        /// </summary>
        public void CacheTimeBeforeAndAfter()
        {
            CacheTimeBeforeAndAfter(this.AsReadOnlySorted());
        }

        /// <summary>
        /// Caches the time before and after
        /// </summary>
        /// <param name="contexts">
        /// The given contexts sorted appropriately
        /// </param>
        public void CacheTimeBeforeAndAfter(IReadOnlyList<ITimeLayerContext> contexts)
        {
            // Each context gets the sum of the durations strictly after it (the first pass) and
            // strictly before it (the second pass), not counting its own. ShowUntilEnd counts as
            // one Interval and AlwaysShow counts as zero. For example, durations 10, 20, 30 give
            // after values of 50, 30, 0 and before values of 0, 10, 30.
            var timeAfter = 0;
          
            for (var index = contexts.Count - 1; index >= 0; index--)
            {
                var context = contexts[index];
                context.TotalTimeLayerContextTimeAfter = timeAfter;
                if (context.ShowUntilEnd)
                {
                    timeAfter += TimelineContext.TimelineService.Interval;
                }
                else if (!context.AlwaysShow)
                {
                    timeAfter += context.Duration;  
                }
            }
            var timeBefore = 0;
            foreach (var context in contexts)
            {
                context.TotalTimeLayerContextTimeBefore = timeBefore;
                if (context.ShowUntilEnd)
                {
                    timeBefore += TimelineContext.TimelineService.Interval;
                }
                else if (!context.AlwaysShow)
                {
                    timeBefore += context.Duration;
                }
            }
        }

        /// <summary>
        /// Sorts the time layer contexts
        /// </summary>
        public void SortTimeLayerContexts()
        {
            if (Count > 1)
            {
                // Sorting would otherwise bump the version; restoring it means reordering alone
                // does not mark the collection as changed.
                var previousVersion = Version;
                Sort((item1, item2) => item1.StartTime.CompareTo(item2.StartTime));
                version = previousVersion;
            }
        }

        /// <summary>
        /// Called when an item has been inserted.
        /// </summary>
        /// <param name="index">
        /// The index the item has been inserted at.
        /// </param>
        /// <param name="timeLayerContext">
        /// The <see cref="ITimeLayerContext"/> item which has been inserted.
        /// </param>
        /// <remarks>
        /// <para>
        /// This method is called while the collection is being written to. No changes may occur which may impact
        /// the destination of <see cref="TimeLayerContext"/> during this call. Consider using <see cref="SafeDelayEvents.Wait"/> to
        /// allow any current changes to complete prior to applying changes.
        /// </para>
        /// <para>
        /// The instance is already added to the model at this stage, so any implementation of this method should take that
        /// into account. This method is a notification mechanism allowing implementors to respond accordingly.
        /// </para>
        /// </remarks>
        protected override void OnInsertComplete(int index, ITimeLayerContext timeLayerContext)
        {
            // The sort runs first so the collection is ordered by start time before the layer is
            // added and the base notification fires.
            SortTimeLayerContexts();
            var layers = GetLayersProvider();
            if (timeLayerContext.Layer is TimeLayer layer)
            {
                // The layer is added, and its events registered, only if it is not already there,
                // so it is never added or registered twice.
                if (layers != null && !layers.Contains(layer))
                {
                    layers.Add(layer);
                    Time.RegisterTimeLayerContextEvents(timeLayerContext);
                }
            }
            base.OnInsertComplete(index, timeLayerContext);
        }

        /// <summary>
        /// Called when an item has been removed.
        /// </summary>
        /// <param name="index">
        /// The index the item has been removed from.
        /// </param>
        /// <param name="timeLayerContext">
        /// The <see cref="ITimeLayerContext"/> which has been removed.
        /// </param>
        /// <remarks>
        /// <para>
        /// This method is called while the collection is being written to. No changes may occur which may impact
        /// the destination of <see cref="Layers"/> during this call. Consider using <see cref="SafeDelayEvents.Wait"/> to
        /// allow any current changes to complete prior to applying changes.
        /// </para>
        /// <para>
        /// The instance is already removed from the model at this stage, so any implementation of this method should take that
        /// into account. This method is a notification mechanism allowing implementors to respond accordingly.
        /// </para>
        /// </remarks>
        protected override void OnRemoveComplete(int index, ITimeLayerContext timeLayerContext)
        {
            base.OnRemoveComplete(index, timeLayerContext);
            // With no controller, removal skips both the layer cleanup and unregistering the
            // events.
            if (Controller != null)
            {
                var layers = GetLayersProvider();
                if (timeLayerContext.Layer is TimeLayer layer)
                {
                    if (layers != null && layers.Contains(layer))
                    {
                        layers.Remove(layer);
                    }
                    Time.UnRegisterTimeLayerContextEvents(timeLayerContext);
                }
            }
        }

        /// <summary>
        /// Creates the child item.
        /// </summary>
        /// <param name="childModel">
        /// The child model.
        /// </param>
        /// <returns>
        /// The <typeparamref name="TItem"/>.
        /// </returns>
        /// <remarks>
        /// <para>
        /// This method creates an instance of the child item. It allows the implementation to create the child in the manner it sees fit. This may be constructors with
        /// extended parameters etc.
        /// </para>
        /// </remarks>
        protected override ITimeLayerContext CreateChildItem(TimeLayerContextModel childModel)
        {
            return ClassFactory.CreateTimeLayerContext(this, childModel);
        }

        /// <summary>
        /// Notifies the <see cref="ITimeLayerContext"/> selection state has changed
        /// </summary>
        /// <param name="context">
        /// The <see cref="ITimeLayerContext"/> whose state changed
        /// </param>
        /// <param name="reason">
        /// The reason for the change
        /// </param>
        internal void NotifySelectionChanged(ITimeLayerContext context, ulong reason)
        {
            OnSelectionChanged(new TimeLayerContextSelectionChangeEventArgs(context, reason));
        }

        /// <summary>
        /// Returns as a list
        /// </summary>
        /// <returns>
        /// The <see cref="ITimeLayerContext"/> as a <see cref="List{T}"/>
        /// </returns>
        internal List<ITimeLayerContext> ToList()
        {
            return new List<ITimeLayerContext>(this);
        }

        /// <summary>
        /// Gets the Layer Provider that should be used
        /// </summary>
        /// <returns>
        /// The <see cref="Layers"/> to use
        /// </returns>
        /// <remarks>
        /// <para>
        /// This method will return the right provider based on whether the TimeLayerContextCollection is for a Controller
        /// or for another ITime impl.
        /// </para>
        /// <para>
        /// If it is for a Controller, no provider is returned.
        /// </para>
        /// <para>
        /// If it is for something that is not an ITimeManagerController, then the layers of the parent are used.
        /// </para>
        /// </remarks>
        private Layers GetLayersProvider()
        {
            Layers layers = null;
            // A controller-owned collection gets no provider. Otherwise the parent's TimeLayers
            // are used when the parent provides them, and null is returned if not.
            if (!(Time is ITimeManagerController))
            {
                if (Time?.TimeParent != null)
                {
                    if (Time.TimeParent is ITimeLayersProvider c)
                    {
                        layers = c.TimeLayers;
                    }
                }
            }

            return layers;
        }

        /// <summary>
        /// Raises the <see cref="SelectionChanged"/>
        /// </summary>
        /// <param name="e">
        /// The <see cref="TimeLayerContextSelectionChangeEventArgs"/>.
        /// </param>
        private void OnSelectionChanged(TimeLayerContextSelectionChangeEventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }
    }
}
