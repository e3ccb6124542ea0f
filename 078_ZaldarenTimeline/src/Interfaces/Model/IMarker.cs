using System;

namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// Marker is the only value that the persisted Marker class reports.
    /// </summary>
    public enum MarkerType
    {
        Marker,
        LeftEdge,
        RightEdge
    }
    public interface IMarker
    {
        int Id { get; }
        string Name { get; }
        /// <summary>
        /// Committed position; PaintTime holds the edited position until CommitChanges copies it
        /// here.
        /// </summary>
        int Time { get; set; }
        int PaintTime { get; set; }
        MarkerType MarkerType { get; set; }
        /// <summary>
        /// Marker always returns Guid.Empty here.
        /// </summary>
        Guid MarkerOwner { get; }

        /// <summary>
        /// Is the marker aligned to the grid lines in the timeline?
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        bool IsAligned(int interval);

        /// <summary>
        /// Preview what the changes is going to be without committing them.
        /// </summary>
        /// <returns></returns>
        bool PreviewCommitChanges();

        /// <summary>
        /// Commit the changes to the model.
        /// </summary>
        /// <returns></returns>
        bool CommitChanges();
    }
}
