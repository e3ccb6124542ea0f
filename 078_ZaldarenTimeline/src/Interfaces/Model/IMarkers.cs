using Zaldaren.Collections;
using Zaldaren.Collections.Generic;

namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// Markers are persisted.
    /// 
    /// </summary>
    public interface IMarkers : IThreadSafeList<IMarker>
    {
        /// <summary>
        /// Cache the current marker times.
        /// </summary>
        void CacheMarkerTimes();

        /// <summary>
        /// Preview the commit changes.
        /// </summary>
        /// <returns></returns>
        bool PreviewCommitChanges();

        /// <summary>
        /// Commit the changes to the markers.
        /// </summary>
        /// <returns></returns>
        bool CommitChanges();

        /// <summary>
        /// Have the markers changed since cache marker times were last called?
        /// </summary>
        /// <returns></returns>
        bool MarkersChangedRelativeToCache();

        /// <summary>
        /// Update the cached marker to reflect the latest known information.
        /// </summary>
        void UpdateCachedMaxMarker();

        /// <summary>
        /// Get the next available marker id.
        /// </summary>
        /// <returns>Next available id.</returns>
        int GetNextId();
    }
}
