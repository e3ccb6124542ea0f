using System.Drawing;
using Zaldaren.Drawing;

namespace Zaldaren.Design.Accessibility.Checkers;

/// <summary>
/// Describes where to look for an element's visual background, in the element's local coordinates and in slide coordinates.
/// </summary>
internal sealed class BackgroundContext
{
    private BackgroundContext(
        ISlideBase slide,
        RectangleF localSearchBounds,
        PointF? localAnchor,
        RectangleF slideSearchBounds,
        PointF? slideAnchor)
    {
        this.Slide = slide;
        this.LocalSearchBounds = localSearchBounds;
        this.LocalAnchor = localAnchor;
        this.SlideSearchBounds = slideSearchBounds;
        this.SlideAnchor = slideAnchor;
    }

    /// <summary>
    /// Gets the <see cref="ISlideBase"/> that contains the element and its background.
    /// </summary>
    public ISlideBase Slide { get; }

    /// <summary>
    /// Gets the requester's bounds in the supplied item's local coordinate space.
    /// </summary>
    public RectangleF LocalSearchBounds { get; }

    /// <summary>
    /// Gets the requester's anchor in the supplied item's local coordinate space.
    /// </summary>
    public PointF? LocalAnchor { get; }

    /// <summary>
    /// Gets the requester's bounds in slide coordinates.
    /// </summary>
    public RectangleF SlideSearchBounds { get; }

    /// <summary>
    /// Gets the requester's anchor in slide coordinates.
    /// </summary>
    public PointF? SlideAnchor { get; }

    /// <summary>
    /// Gets the point to sample at, which is the anchor in slide coordinates.
    /// </summary>
    public PointF? SamplePointOverride => this.SlideAnchor;

    /// <summary>
    /// Builds the context from the shape's container: a sub-slide or ordinary slide uses the bounds
    /// unchanged, while a shape state maps them into slide coordinates.
    /// </summary>
    public static BackgroundContext For(
        IShape? shape,
        RectangleF searchBounds,
        PointF? foregroundAnchor)
    {
        // Sub-slide coordinates are treated as already in slide space, so local and slide values
        // are the same.
        if (shape?.Slide is ISubSlide subSlide)
        {
            return new BackgroundContext(subSlide, searchBounds, foregroundAnchor, searchBounds, foregroundAnchor);
        }

        // Not a state: prefers the root slide and falls back to the shape's own slide, which may
        // be null when the shape is null.
        if (shape?.Slide is not IShapeState shapeState)
        {
            var rootSlide = shape?.Slide?.RootSlide;
            return new BackgroundContext(rootSlide ?? shape?.Slide, searchBounds, foregroundAnchor, searchBounds, foregroundAnchor);
        }

        // Local values are kept as given; only the slide copies are shifted.
        var slideSearchBounds = MapStateLocalRectangleToSlide(shapeState, searchBounds);
        var slideAnchor = foregroundAnchor is { } localAnchor
            ? MapStateLocalPointToSlide(shapeState, localAnchor)
            : (PointF?)null;
        return new BackgroundContext(
            shapeState.Shape?.Slide ?? shapeState.Slide,
            searchBounds,
            foregroundAnchor,
            slideSearchBounds,
            slideAnchor);
    }

    /// <summary>
    /// The rectangle is a struct copy, so Offset changes only the local value that gets returned.
    /// </summary>
    private static RectangleF MapStateLocalRectangleToSlide(IShapeState shapeState, RectangleF rectangle)
    {
        // Shift by the difference between the shape's slide location on this state and its local location.
        if (shapeState is IShapeStateInfo shapeStateInfo && shapeState.ShapeOnState is not null)
        {
            // Offset equals slide location minus local location, e.g. local (10,10) at slide
            // (110,60) moves bounds by (100,50).
            var stateLocation = shapeStateInfo.GetSlideLocation(shapeStateInfo.Origin, shapeState.ShapeOnState.Location);
            var localLocation = shapeState.ShapeOnState.Location;
            rectangle.Offset(stateLocation.Left - localLocation.Left, stateLocation.Top - localLocation.Top);
            return rectangle;
        }

        // Fallback when state info is not available: shift by the owning shape's origin, or leave
        // the rectangle unchanged if there is no shape.
        if (shapeState.Shape is not null)
        {
            rectangle.Offset(shapeState.Shape.Origin);
        }

        return rectangle;
    }

    /// <summary>
    /// A point is mapped as a zero-size rectangle so it gets the same offset as the bounds.
    /// </summary>
    private static PointF MapStateLocalPointToSlide(IShapeState shapeState, PointF point) =>
        MapStateLocalRectangleToSlide(shapeState, new RectangleF(point, SizeF.Empty)).Location;
}
