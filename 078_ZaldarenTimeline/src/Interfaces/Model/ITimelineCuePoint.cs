using Zaldaren.Translation;

namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// A named time marker; its time can differ for each language.
    /// </summary>
    public interface ITimelineCuePoint
    {
        int Id { get; }

        string Name { get; }

        int Time { get; set; }

        /// <summary>
        /// The time used for drawing, which may differ from Time while a drag is in progress.
        /// </summary>
        int PaintTime { get; set; }

        /// <summary>
        /// Edge types mark the left or right bound of a range rather than a single cue.
        /// </summary>
        TimelineCuePointType TimelineCuePointType { get; set; }

        /// <summary>
        /// The guid of the manager that owns the marker.
        /// </summary>
        System.Guid TimelineCuePointOwner { get; }

        /// <summary>
        /// Gets the time for the TimelineCuePoint in the passed language.
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        int GetTimeForLanguage(ILanguage language);

        /// <summary>
        /// Removes the language's own time so the main language's time applies again.
        /// </summary>
        void ResetTimeForLanguage(ILanguage language);

        /// <summary>
        /// Gets whether the Cue Point lies on the multiple of the provided interval or not.
        /// </summary>
        /// <param name="interval"></param>
        /// <returns></returns>
        bool IsAligned(int interval);

        /// <summary>
        /// Copies the changed properties to the original time manager and applies then clears the virtual changedData but NOT the history.
        /// </summary>
        /// <returns></returns>
        bool PreviewCommitChanges();

        /// <summary>
        /// Copies the changed properties to the original time manager and applies then clears the virtual changedData.
        /// </summary>
        /// <returns></returns>
        bool CommitChanges();
    }
}
