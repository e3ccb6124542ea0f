/*
 * Event data for one step of resizing a layer: the dragged quadrant, the old, original and current
 * size deltas, a lock flag, and the bounds before and after.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Imaging;

public class ResizingEventArgs : EventArgs
{
    public static new readonly EditEventArgs Empty = new();

    /// <summary>
    /// The constructor leaves OldLocation and NewLocation at RectangleF.Empty unless the caller
    /// sets them in an object initializer.
    /// </summary>
    public ResizingEventArgs(
        Layer layer
        , Quadrant quadrant
        , Size oldDelta
        , SizeF origDelta
        , bool locked
        , Size delta
    )
    {
        Layer = layer;
        Quadrant = quadrant;
        OldDelta = oldDelta;
        OrigDelta = origDelta;
        Locked = locked;
        Delta = delta;
    }

    public Layer Layer { get; }

    public Quadrant Quadrant { get; }

    public Size OldDelta { get; }

    public SizeF OrigDelta { get; }

    /// <summary>
    /// Locked and Delta have setters, so a handler may replace them after construction.
    /// </summary>
    public bool Locked { get; set; }

    public Size Delta { get; set; }

    /// <summary>The layer's bounds before this step of the resize.</summary>
    public RectangleF OldLocation { get; init; }

    /// <summary>The layer's bounds after this step of the resize.</summary>
    public RectangleF NewLocation { get; init; }
}
