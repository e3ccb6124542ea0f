using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Shapes.Controls;

/// <summary>
/// Defines methods a slider shape must implement
/// </summary>
public interface ISliderShapeRenderer
{
    /// <summary>
    /// Gets or sets a value between 0.0 and 1.0 representing the thumb's position on the track
    /// </summary>
    /// <value>The position of the thumb</value>
    float Position { get; set; }

    /// <summary>
    /// Thumb and track heights are kept apart from Position, so resizing does not move the thumb
    /// along the track.
    /// </summary>
    float ThumbHeight { get; set; }

    float TrackHeightValue { get; set; }

    bool IsDraggingThumb { get; }

    /// <summary>
    /// Each of these rectangles is derived from the shape bounds that are passed in, so callers
    /// must pass current bounds.
    /// </summary>
    RectangleF GetTrackRectangle(RectangleF bounds);

    RectangleF GetThumbBounds(RectangleF bounds);

    /// <summary>
    /// The area where a press starts a thumb drag, which may be larger than the visible track.
    /// </summary>
    RectangleF GetTrackDragBounds(RectangleF bounds);
}
