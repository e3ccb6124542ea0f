using Zaldaren.Model;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Simple.Buttons;
using ElbeLia.Timeline.Model;
using System.Drawing;

namespace ElbeLia.Slides
{
    /// <summary>
    /// Represents a Storyline slide with zoom and pan functionality.
    /// </summary>
    public interface IStorylineZoomPanSlideBase : IStorylineSlideBase
    {
        /// <summary>
        /// Gets the current zoom pan time.
        /// </summary>
        IZoomPanTimeLayerContext? CurrentZoomPan { get; }

        /// <summary>
        /// Gets a value indicating whether the slide has zoom and pan functionality.
        /// </summary>
        bool HasZoomPan { get; }

        /// <summary>
        /// Gets the static bounds of the zoom and pan functionality.
        /// </summary>
        RectangleF StaticZoomPanBounds { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the next slide's zoom and pan transition.
        /// </summary>
        bool UseNextSlideZoomPanTransition { get; set; }

        /// <summary>
        /// Gets the IZoomPanTime instance for this slide.
        /// </summary>
        IZoomPanTime ZoomPan { get; }

        /// <summary>
        /// Gets a value indicating whether the slide should zoom to the next slide.
        /// </summary>
        bool ShouldZoomToNextSlide { get; }

        /// <summary>
        /// Inserts a zoom and pan functionality into the slide.
        /// </summary>
        /// <param name="r">The rectangle bounds for the zoom and pan functionality.</param>
        void InsertZoomPan(RectangleF r);

        /// <summary>
        /// Copies the zoom pan context to the slide.
        /// </summary>
        /// <param name="context">The zoom pan context to copy.</param>
        /// <param name="pasteFormatting">The paste formatting to apply.</param>
        void CopyZoomPan(IZoomPanTimeLayerContext context, PasteFormatting pasteFormatting = default);

        /// <summary>
        /// Called when the output size of the slide changes.
        /// </summary>
        void OnOutputSizeChanged();

        /// <summary>
        /// Called when the output project size changes.
        /// </summary>
        void OnProjectSizeChanged();
    }
}
