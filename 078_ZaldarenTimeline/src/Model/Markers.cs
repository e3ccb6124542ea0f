/*
 * Holds a history-tracked, serializable list of markers. It hands out sequential ids, broadcasts
 * dispatcher messages when markers are inserted or changed, and supports batch preview and commit
 * of paint-time edits. The nextid counter goes up with each GetNextId call and resets to zero when
 * the list becomes empty through removal or clearing. It is stored as nextid in binary form and as
 * nextId in XML. CacheMarkerTimes takes a snapshot of paint times, and
 * MarkersChangedRelativeToCache later compares the current list against it position by position.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.History;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Model
{
    using System.Linq;

    [Serializable]
    public sealed class Markers : HistoryCollectionBase<IMarker>, IMarkers
    {
        /// <summary>
        /// Message payloads sent through ApplicationDispatcher after an insert or a change
        /// completes.
        /// </summary>
        public static class Messages
        {
            public sealed class Inserted
            {
                public IMarker Marker { get; }

                public Inserted(IMarker value)
                {
                    this.Marker = value;
                }
            }

            public sealed class Changed
            {
                public IMarker Marker { get; }
                public CollectionChangeReason Reason { get; }

                public Changed(IMarker value, CollectionChangeReason reason)
                {
                    this.Marker = value;
                    this.Reason = reason;
                }
            }
        }

        public Markers()
        {
        }

        /// <summary>
        /// Carries the id counter over, so ids issued by the copy continue from the source's
        /// sequence.
        /// </summary>
        public Markers(Markers other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.nextid = other.nextid;
        }

        /// <summary>
        /// Pre-increments the counter, so the first id after a reset or on a new collection is 1,
        /// then 2, and so on.
        /// </summary>
        public int GetNextId()
        {
            nextid++;
            return nextid;
        }

        public void ResetNextId()
        {
            nextid = 0;
        }

        protected override void OnInsertComplete(int index, IMarker value)
        {
            base.OnInsertComplete(index, value);

            // Runs after the base insert has finished, so the loop sees the new marker.
            this.UpdateCachedMaxMarker();

            ApplicationDispatcher.Messages.Dispatch<Messages.Inserted>(new Messages.Inserted(value));
        }

        protected override void OnRemoveComplete(int index, IMarker value)
        {
            base.OnRemoveComplete(index, value);

            // Emptying the list restarts ids. If markers with ids 1 to 3 are all removed, the next
            // GetNextId returns 1 again.
            if (this.Count == 0)
                ResetNextId();

            this.UpdateCachedMaxMarker();
        }

        public void UpdateCachedMaxMarker()
        {
            var latestMarker = 0;

            foreach (var marker in this)
            {
                if (marker.PaintTime > latestMarker)
                    latestMarker = marker.PaintTime;
            }
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            this.ResetNextId();
        }

        public void CacheMarkerTimes()
        {
            // Stores a new list, so later edits to the markers do not change the snapshot.
            cachedMarkerTimes = this.GetMarkerTimes();
        }

        public bool MarkersChangedRelativeToCache()
        {
            return MarkerTimesChanged(cachedMarkerTimes);
        }

        private List<int> GetMarkerTimes()
        {
            var times = new List<int>();

            foreach (var m in this)
            {
                times.Add(m.PaintTime);
            }

            return times;
        }

        /// <summary>
        /// A null list means no snapshot was ever taken, and then any non-empty collection counts
        /// as changed. The comparison is positional, so a cache of [100, 200] against current times
        /// [200, 100] reports a change even though the same times are present.
        /// </summary>
        private bool MarkerTimesChanged(List<int> markerTimes)
        {
            if (markerTimes == null)
                return Count != 0;

            if (this.Count != markerTimes.Count)
                return true;

            for (var ii = 0; ii < this.Count; ii++)
            {
                var currentMarker = this[ii];
                var markerTime = markerTimes[ii];

                if (currentMarker.PaintTime != markerTime)
                    return true;
            }

            return false;
        }

        /// <summary>
        ///     Deserialization Constructor.
        /// </summary>
        private Markers(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("nextid", nextid);
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetInt32(entry, c, "nextid", ref this.nextid))
                return true;

            return false;
        }

        /// <summary>
        /// XML loading goes through the base constructor. Child markers come from CreateChildItem,
        /// and the counter comes from ReadXElement.
        /// </summary>
        public Markers(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        protected override IMarker CreateChildItem(XElement xelement, IXContext context)
        {
            return new Marker(xelement, context);
        }

        public override XElement CreateXElement(IXWriter writer,  XName name)
        {
            var element = base.CreateXElement(writer,  name);

            element.Add(
                new XAttribute("nextId", nextid)
            );

            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The nextId attribute is required, and the explicit int conversion throws when it is
            // absent.
            nextid = (int)xelement.Attribute("nextId");
        }

        protected override void OnChangeComplete(CollectionChangeReason reason, IMarker value)
        {
            base.OnChangeComplete(reason, value);

            ApplicationDispatcher.Messages.Dispatch<Messages.Changed>(new Messages.Changed(value, reason));
        }

        #region Editing

        /// <summary>
        /// Stops at the first marker with a pending edit. No marker is changed.
        /// </summary>
        public bool PreviewCommitChanges()
        {
            bool commit = false;

            foreach (var item in this)
            {
                if (item.PreviewCommitChanges())
                {
                    commit = true;
                    break;
                }
            }

            return commit;
        }

        public bool CommitChanges()
        {
            bool commit = false;

            // Every marker's CommitChanges is called, and the result is true if any one of them
            // applied an edit. For example, with three markers where only the second was moved,
            // all three are visited and the method returns true.
            ForEach(item =>
            {
                commit = item.CommitChanges() | commit;
            });

            return commit;
        }
        #endregion

        #region Data

        private int nextid;
        private List<int> cachedMarkerTimes;

        #endregion
    }
}
