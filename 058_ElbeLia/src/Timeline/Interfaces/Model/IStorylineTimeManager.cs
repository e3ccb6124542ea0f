using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Timeline.Interfaces.Model
{
    /// <summary>
    /// Represents a time manager for the Storyline timeline.
    /// </summary>
    public interface IStorylineTimeManager : ITimeManager
    {
        /// <summary>
        /// Splits the current time manager at the specified service.
        /// </summary>
        /// <param name="service">The timeline service to split at.</param>
        void SplitVideo(ITimelineService service);

        /// <summary>
        /// Inserts a pause in the timeline at the specified time and duration.
        /// </summary>
        /// <param name="seconds">The start time of the pause in seconds.</param>
        /// <param name="duration">The duration of the pause in seconds.</param>
        void InsertPause(float seconds, float duration);
        /// <summary>
        /// Removes a section of time from the timeline.
        /// </summary>
        /// <param name="startTime">The start time of the section to remove.</param>
        /// <param name="endTime">The end time of the section to remove.</param>
        void RemoveTime(float startTime, float endTime);
        /// <summary>
        /// Deletes a section of blank time from the timeline.
        /// </summary>
        /// <param name="startTime">The start time of the section to delete.</param>
        /// <param name="endTime">The end time of the section to delete.</param>
        void DeleteBlank(float startTime, float endTime);
        /// <summary>
        /// Returns an array, which may be empty when no video layer is selected; callers should not
        /// assume it has an element.
        /// </summary>
        ITimeLayerContext[] GetSelectedVideo();
    }
}
