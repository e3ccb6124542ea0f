using ElbeLia.Slides;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Timeline.Model
{
    /// <summary>
    /// Represents a time component that defines a zoom pan duration.
    /// </summary>
    public interface IZoomPanTime : IFixedTime
    {
        /// <summary>
        /// Returns the storyline zoom pan time layer context at the specified time.
        /// </summary>
        /// <param name="time">The time in frames.</param>
        /// <returns>The storyline zoom pan time layer context active at this time in the Zoom pan</returns>
        IZoomPanTimeLayerContext GetZoomPanAtTime(int time);

        /// <summary>
        /// The context passed in should be one returned by this time component, such as from
        /// GetZoomPanAtTime or SelectedTimeLayerContexts.
        /// </summary>
        void DeleteZoomPan(IZoomPanTimeLayerContext context);

        // override because it returns IZoomPanTimeLayerContext[] not ITimeLayerContext[] for convenience of calling methods/props on layer contexts
        new IZoomPanTimeLayerContext[] SelectedTimeLayerContexts { get; }
    }
}
