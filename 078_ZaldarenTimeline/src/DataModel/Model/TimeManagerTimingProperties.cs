using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.History;
using Zaldaren.DataModel.Timeline;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Model;
using Zaldaren.Undo;
using Microsoft.Extensions.Logging;
using Zaldaren.Diagnostics;

// ReSharper disable once CheckNamespace

namespace Zaldaren.Timeline.DataModel.Model
{
    /// <summary>
    /// A time managers timing properties
    /// </summary>
    [Serializable]
    public sealed class TimeManagerTimingProperties : HistoryCollectionItem<TimeManagerTimingPropertiesModel>, ITimeManagerTimingProperties
    {
        /// <summary>
        /// Notification raised when the duration of the timeline changes
        /// </summary>
        public event EventHandler DurationChanged;

        /// <summary>
        /// Cached wrapper over Model.Markers; created lazily by the Markers getter and replaced by
        /// the setter or by deserialization.
        /// </summary>
        private Markers markers;

        /// <summary>
        /// Notification raised after the state has been deserialized.
        /// </summary>
        public event EventHandler Deserialized;

        /// <summary>
        /// Defines serialization constants to prevent misspelling of names
        /// </summary>
        private static class SerializationConstants
        {
            /// <summary>
            /// Constant for serializing the current time info
            /// </summary>
            public const string CurrentTime = "currenttime";

            /// <summary>
            /// Constant for serializing the total duration
            /// </summary>
            public const string MinSeconds = "minseconds";

            /// <summary>
            /// Constant for serializing the markers info
            /// </summary>
            public const string Markers = "markers";

            /// <summary>
            /// Constant for serializing whether the time manager is visible or not
            /// </summary>
            public const string TimeManagerVisible = "timeManagerVisible";

            /// <summary>
            /// Constant for serializing whether to hide everything (lecturer and viewports) in toolbox while in extended time
            /// </summary>
            public const string HideAllDuringExtendedTime = "hideAllDuringExtendedTime";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeManagerTimingProperties"/> class.
        /// </summary>
        public TimeManagerTimingProperties()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeManagerTimingProperties"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public TimeManagerTimingProperties(TimeManagerTimingPropertiesModel model) : base(model)
        {
        }

        /// <summary>
        /// Called when the model changes
        /// </summary>
        /// <remarks>
        /// <para>
        /// Provides an opportunity for the implementation to perform any operation when the model object changes.
        /// A typical example is when an object is added to an <see cref="IModelList{TModel,TItem}"/> such
        /// as a <see cref="IModelCollection{TModel,TItem}"/> the model is changed.
        /// </para>
        /// </remarks>
        public override void OnModelChanged()
        {
            // The base runs first so the model is current before the cached markers wrapper is
            // told about it; a null wrapper is skipped.
            base.OnModelChanged();
            ((ModelList<MarkersModel, MarkerModel, IMarker>)markers)?.OnModelChanged();
        }

        /// <summary>
        /// Gets or sets the current time.
        /// </summary>
        /// <value>
        /// The current time.
        /// </value>
        public int CurrentTime
        {
            get => Model.CurrentTime;
            set => Model.CurrentTime = value;
        }

        /// <summary>
        /// Gets or sets the total duration of the presentation
        /// </summary>
        /// <value>
        /// The total duration.
        /// </value>
        /// <remarks>
        /// <para>
        /// This property determines the total time of the presentation. Changing this time will update the presentation time.
        /// </para>
        /// </remarks>
        public int TotalDuration
        {
            get => Model.TotalDuration;
            set
            {
                // Setting the same value again records no undo step and writes no log entry.
                if (Model.TotalDuration != value)
                {
                    var oldDuration = Model.TotalDuration;
                    // Undo is registered before the model is written so that the undo step still
                    // sees the old duration.
                    this.RegisterUndo();
                    Model.TotalDuration = value;
                    Loggers.Timeline.LogInformation("TimeManagerTimingProperties: TotalDuration changed from {0} to {1}", oldDuration, value);
                }
            }
        }

        /// <summary>
        /// Gets the markers.
        /// </summary>
        /// <value>
        /// The markers.
        /// </value>
        public IMarkers Markers
        {
            // The wrapper is built on first read only, so later reads return the same instance for
            // as long as no setter or deserialization replaces it.
            get => markers ?? (markers = new Markers(Model.Markers));
            internal set 
            {
                // A value that is not a Markers instance becomes null here, and then the model's
                // markers are cleared to null as well.
                markers = value as Markers;
                Model.Markers = ((ModelList<MarkersModel, MarkerModel, IMarker>)markers)?.Model;
            }
        }

        /// <summary>
        /// Gets or sets whether the time manager is visible
        /// </summary>
        /// <value>
        ///   <c>true</c> if [time manager visible]; otherwise, <c>false</c>.
        /// </value>
        public bool TimeManagerVisible
        {
            get => Model.TimeManagerVisible;
            set => Model.TimeManagerVisible = value;
        }

        /// <summary>
        /// Gets or sets whether to hide everything (lecturer and viewports) in toolbox when in extended time.
        /// </summary>
        /// <value>
        ///   <c>true</c> if [Hide all during extended time]; otherwise, <c>false</c>.
        /// </value>
        public bool HideAllDuringExtendedTime
        {
            get => Model.HideAllDuringExtendedTime;
            // The undo helper both records the previous value and applies the new one, unlike
            // TotalDuration which writes the model directly.
            set => this.RegisterUndo(() => Model.HideAllDuringExtendedTime, value, nameof(HideAllDuringExtendedTime));
        }

        /// <summary>
        /// Previews the commit changes which may occur when <see cref="ICommitPreview.CommitChanges"/> is called
        /// </summary>
        /// <returns>
        /// An <see cref="IList{T}"/> of <see cref="IHistoryData"/> which reports on the changes made
        /// </returns>
        /// <remarks>
        /// <para>
        /// This interface is used to test if any changes will be made when the <see cref="ICommitPreview.CommitChanges"/> method is called.
        /// This method provides an opportunity to list all of the changes without committing any changes. This
        /// ensures the <see cref="ICommitPreview.CommitChanges"/> will complete without any failures.
        /// </para>
        /// </remarks>
        public IList<IHistoryData> PreviewCommitChanges()
        {
            var changes = new List<IHistoryData>();
            // A missing or empty time manager name is logged as "unknown".
            var timeManagerName = string.IsNullOrEmpty(TimelineContext.TimelineService.TimeManager.Name) ? "unknown" : TimelineContext.TimelineService.TimeManager.Name;
            
            // This is an else-if chain, so at most one entry is added: when the duration differs,
            // markers are not previewed at all.
            if (PreviewCommitTotalDuration())
            {
                changes.Add(this);
                Loggers.Timeline.LogInformation("CommitPreview: TotalDuration for '{0}'", timeManagerName);
            }
            else if (this.Markers.PreviewCommitChanges())
            {
                changes.Add(this);
                Loggers.Timeline.LogInformation("CommitPreview: Adding Cue Points for '{0}'", timeManagerName);
            }
            return changes;
        }

        private bool PreviewCommitTotalDuration()
        {
            // The saved duration is compared with the end time currently painted on the timeline;
            // any difference counts as a pending change.
            return TotalDuration != TimelineContext.TimelineService.PaintedEndTime; 
        }
     
        /// <summary>
        /// Commits the changes.
        /// </summary>
        /// <returns>
        /// true if any changes were committed
        /// </returns>
        /// <remarks>
        /// <para>
        /// This method will commit any changes. This operation is equivalent to saving an object.
        /// </para>
        /// </remarks>
        public bool CommitChanges()
        {
            bool commitChanges = false;
            // The same test as PreviewCommitTotalDuration, so preview and commit agree about
            // whether the duration changes.
            if (TotalDuration != TimelineContext.TimelineService.PaintedEndTime)
            {
                commitChanges = true;
                // Going through the property registers undo and logs the change before
                // DurationChanged is raised.
                TotalDuration = TimelineContext.TimelineService.PaintedEndTime;
                OnDurationChanged();
            }

            // Unlike the preview, markers are always committed, even when the duration already
            // changed; the results are combined with a logical OR.
            commitChanges |= this.Markers.CommitChanges();
         
            return commitChanges;
        }
        
        /// <summary>
        /// Initializes a new instance of <see cref="TimeManagerTimingProperties"/>.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo"/> to populate with data.
        /// </param>
        /// <param name="context">
        /// The destination for this serialization.
        /// </param>
        private TimeManagerTimingProperties(SerializationInfo info, StreamingContext context) : base (info, context)
        {
        }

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
        /// <remarks>
        /// <para>
        /// This allows the implementation of the serializoin to override the legacy deserializing operations
        /// </para>
        /// </remarks>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Each entry goes to the first handler that claims it, and the base class gets first
            // claim.
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            if (Serialization.GetInt32(entry, c, SerializationConstants.CurrentTime, Model.CurrentTime))
            {
                return true;
            }

            // The total duration is stored under the key "minseconds"; changing that key would
            // break files already saved.
            if (Serialization.GetInt32(entry, c, SerializationConstants.MinSeconds, Model.TotalDuration))
            {
                return true;
            }

            if (Serialization.GetValue(entry, SerializationConstants.Markers) is Markers m)
            {
                // Markers read from a stream replace the cached wrapper and the model's markers.
                markers = m;
                Model.Markers = ((ModelList<MarkersModel, MarkerModel, IMarker>)m).Model;
                return true;
            }

            if (Serialization.GetBoolean(entry, c, SerializationConstants.TimeManagerVisible, Model.TimeManagerVisible))
            {
                return true;
            }

            if (Serialization.GetBoolean(entry, c, SerializationConstants.HideAllDuringExtendedTime, Model.HideAllDuringExtendedTime))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when [deserialization].
        /// </summary>
        /// <param name="sender">The sender.</param>
        public override void OnDeserialization(object sender)
        {
            // Deserialized is raised only after the base has finished restoring the state.
            base.OnDeserialization(sender);
            NotifyDeserialized();
        }

        /// <summary>
        /// Notifies the <see cref="Deserialized"/> event has occurred
        /// </summary>
        private void NotifyDeserialized()
        {
            OnDeserialized();
        }

        /// <summary>
        /// Raises the <see cref="Deserialized"/>
        /// </summary>
        private void OnDeserialized()
        {
            Deserialized?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raises the <see cref="DurationChanged"/>
        /// </summary>
        private void OnDurationChanged()
        {
            DurationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
