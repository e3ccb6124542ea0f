using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Player;

namespace Zaldaren.Design.Video.Analytics
{
    /// <summary>
    /// Records video use at publish time.
    /// </summary>
    public interface IVideoAnalyticsTracker
    {
        /// <summary>
        /// Track an object load event at publish time.
        /// Following the pattern used in PDF and Audio shapes: track at publish, not at runtime.
        /// </summary>
        void TrackPublishTimeVideoAnalytics(IVideoShape video, IPlayerService playerService);
    }
}
