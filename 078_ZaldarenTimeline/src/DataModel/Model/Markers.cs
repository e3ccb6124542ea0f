/*
 * Holds the serializable collection of markers, building a Marker for each MarkerModel child and
 * handing out ids from a counter kept in the model. After each insert, removal and clear it
 * recomputes MaxMarker, the largest PaintTime or 0. The id counter is reset when the collection
 * becomes empty. Inserts and other changes also dispatch messages. A snapshot of PaintTimes can be
 * taken with CacheMarkerTimes and later compared with the current markers. CommitChanges pushes
 * every marker's PaintTime into its committed Time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Timeline;
using Zaldaren.Diagnostics;
using Zaldaren.Runtime;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model.Markers.Messages;

namespace Zaldaren.Timeline.DataModel.Model
{
    [Serializable]
    public sealed class Markers : ModelCollectionBase<MarkersModel, MarkerModel, IMarker>, IMarkers
    {
        static class SerializationConstants
        {
            public const string NextId = "nextid";
        }

        /// <summary>
        /// PaintTimes in collection order as taken by CacheMarkerTimes; null until the first call.
        /// </summary>
        List<int> cachedMarkerTimes;

        public Markers()
            : base()
        {
        }

        #region method IGetNextId Members

        /// <summary>
        /// Increments before returning, so after a reset the ids run 1, 2, 3 and so on.
        /// </summary>
        public int GetNextId()
        {
            Model.NextId = Model.NextId + 1;
            return Model.NextId;
        }

        public void ResetNextId()
        {
            Model.NextId = 0;
        }

        #endregion

        public int MaxMarker { get; private set; }

        protected override void OnInsertComplete(int index, IMarker value)
        {
            base.OnInsertComplete(index, value);
            UpdateCachedMaxMarker();

            Messages.Dispatch(new Inserted(value));
        }

        protected override void OnRemoveComplete(int index, IMarker value)
        {
            base.OnRemoveComplete(index, value);
            // Once the last marker is removed, the counter returns to 0 and the next id handed out
            // is 1 again.
            if (Count == 0) ResetNextId();
            UpdateCachedMaxMarker();
        }

        public void UpdateCachedMaxMarker()
        {
            // Seeding with 0 keeps Max from throwing on an empty collection and makes the result
            // at least 0. PaintTimes 300 and 1200 give 1200, while only negative times give 0.
            // Only inserts, removals and clears call this here, so after PaintTimes move it must
            // be called again to stay current.
            MaxMarker = new[] { 0 }.Concat(this.Select(marker => marker.PaintTime)).Max();
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            ResetNextId();
            UpdateCachedMaxMarker();
        }

        public void CacheMarkerTimes()
        {
            cachedMarkerTimes = GetMarkerTimes();
        }

        public bool MarkersChangedRelativeToCache()
        {
            return MarkerTimesChanged(cachedMarkerTimes);
        }

        private List<int> GetMarkerTimes()
        {
            return this.Select(marker => marker.PaintTime).ToList();
        }

        private bool MarkerTimesChanged(List<int> markerTimes)
        {
            // With no snapshot, any marker counts as a change. Otherwise a different count, or a
            // different PaintTime at the same index, does. Markers that swap places with different
            // times therefore count as changed.
            if (markerTimes == null) return (Count != 0);

            if (Count != markerTimes.Count) return true;

            for (int n = 0; n < Count; n++)
            {
                if (this[n].PaintTime != markerTimes[n]) return true;
            }
            return false;
        }

        Markers(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context)) return true;

            if (entry.GetInt32(c, SerializationConstants.NextId, Model.NextId)) return true;

            return false;
        }

        public Markers(MarkersModel model) : base(model)
        {
        }

        protected override IMarker CreateChildItem(MarkerModel childModel)
        {
            return new Marker(childModel);
        }

        protected override void OnChangeComplete(CollectionChangeReason reason, IMarker value)
        {
            base.OnChangeComplete(reason, value);

            Messages.Dispatch(new Changed(value, reason));
        }

        public bool PreviewCommitChanges()
        {
            // Any stops at the first marker with a pending change.
            return this.Any(marker => marker.PreviewCommitChanges());
        }

        public bool CommitChanges()
        {
            bool commit = false;
            // CommitChanges runs for every marker whatever earlier markers returned, and the flag
            // ends true if any marker changed.
            ForEach(item => commit = item.CommitChanges() | commit);
            return commit;
        }
    }
}
