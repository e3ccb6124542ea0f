using System.Collections.Generic;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// Pending timing changes are held apart and applied to the manager only by CommitChanges.
    /// </summary>
    public interface ITimeManagerTimingProperties : IXElementCreator
    {
        int CurrentTime { get; set; }
        int TotalDuration { get; set; }

        ITimelineCuePoints TimelineCuePoints { get; }

        bool TimeManagerVisible { get; set; }

        bool HideAllDuringExtendedTime { get; set; }

        /// <summary>
        /// Returns the history entries a commit would make, without applying them.
        /// </summary>
        IList<IHistoryData> PreviewCommitChanges();

        /// <summary>
        /// Copies the changed properties to the original time manager and applies then clears the virtual changedData.
        /// </summary>
        /// <returns></returns>
        bool CommitChanges();
    }
}
