using Zaldaren.Design;
using ElbeLia.Slides;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using System.Drawing;
using System.Linq;

namespace ElbeLia.Timeline.Model
{
    /// <summary>
    /// Represents an instance of a zoom pan across this time component
    /// </summary>
    public interface IZoomPanTimeLayerContext : ITimeLayerContext
    {
        /// <summary>
        /// The <see cref="IZoomPanBounds" />
        /// </summary>
        IZoomPanBounds ZoomPanBounds { get; }

        /// <summary>
        /// The bounding rectangle for this instance of zoom pan
        /// </summary>
        RectangleF Bounds { get; set; }

        /// <summary>
        /// The zoom duration in frames subtracted from the start and end for each zoom
        /// </summary>
        /// <value>
        /// The zoom duration.
        /// </value>
        int ZoomDuration { get; }

        /// <summary>
        /// Gets or sets the zoom speed enum
        /// </summary>
        /// <value>
        /// The zoom speed.
        /// </value>
        Zaldaren.Enums.ZoomPanZoomSpeed ZoomSpeed { get; set; }

        /// <summary>
        /// The slide that this zoom pan is on. Primarily used for getting recording info for now.
        /// </summary>
        new IStorylineZoomPanSlideBase Slide { get; set; }

        /// <summary>
        /// The is used to resize the zoom pans for the zoom pan across the outputs when size changes.
        /// Takes the width / height ratio and reapplies the "Auto" sizing and position to the existing zoom pan
        /// This is required because all zoom pans are added in the project context in the end, not the context they were created in
        /// </summary>
        /// <param name="oldSize">The size of the output before the change</param>
        /// <param name="newSize">The size of the output after the change</param>
        void Resize(Size oldSize, Size newSize);
    }
}
