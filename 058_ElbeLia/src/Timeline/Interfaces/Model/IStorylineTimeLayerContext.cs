using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Timeline.Interfaces.Model
{
    /// <summary>
    /// Represents an interface for a time layer context in the Storyline timeline.
    /// </summary>
    public interface IStorylineTimeLayerContext : ITimeLayerContext
    {
        /// <summary>
        /// Gets or sets the start frame of the time layer context.
        /// </summary>
        int StartFrame { get; set; }

        /// <summary>
        /// Gets the end frame of the time layer context.
        /// </summary>
        int EndFrame { get; }
    }
}
