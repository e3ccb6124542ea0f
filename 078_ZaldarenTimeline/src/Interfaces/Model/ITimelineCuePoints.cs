using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;

namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// LeftEdge and RightEdge cue points bound a range; CuePoint is a single marker.
    /// </summary>
    public enum TimelineCuePointType
    {
        CuePoint,
        LeftEdge,
        RightEdge
    }

    public interface ITimelineCuePoints : IThreadSafeList<ITimelineCuePoint>, IXSerializable
    {
        /// <summary>
        /// Stores the current state so ChangedRelativeToCache can compare against it later.
        /// </summary>
        void CacheTimelineCuePoints();

        /// <summary>
        /// Copies the changed properties to the original time manager and applies then clears the virtual changedData.
        /// </summary>
        /// <returns></returns>
        bool PreviewCommitChanges();

        /// <summary>
        /// Copies the changed properties to the original time manager and applies then clears the virtual changedData.
        /// </summary>
        /// <returns></returns>
        bool CommitChanges();

        /// <summary>
        /// Determines if the cue points have changed relative to the cache (at any time) for the current language.
        /// </summary>
        /// <returns></returns>
        bool ChangedRelativeToCache();

        /// <summary>
        /// Use this for the id passed to CreateTimelineCuePoint so ids do not clash.
        /// </summary>
        int GetNextId();

        /// <summary>
        /// Creates the cue point; whether it is added to this list is not defined here.
        /// </summary>
        ITimelineCuePoint CreateTimelineCuePoint(int time, int id, string name);

        /// <summary>
        /// Resets the cue points for the currently selected language to match the main language.
        /// </summary>
        /// <param name="language"></param>
        void ResetCuePointsForLanguage(ILanguage language);
    }
}
