using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Drawing.Imaging;

public class LayerMoveEventArgs : EventArgs
{
    public static new readonly LayerEventArgs Empty = new(null);

    /// <summary>
    /// No argument is checked, so Layer may be null. Point uses integer coordinates.
    /// </summary>
    public LayerMoveEventArgs(
        Layer layer
        , Point point
        , MoveReason reason)
    {
        Layer = layer;
        Point = point;
        Reason = reason;
    }

    public Layer Layer { get; }

    public Point Point { get; }

    public MoveReason Reason { get; }
}

/// <summary>
/// Unknown is 0, the value of an unset field.
/// </summary>
public enum MoveReason
{
    Unknown,
    Mouse,
    Keyboard,
    Reset,

    /// <summary>The layer moved because its size changed.</summary>
    Resize,

    /// <summary>The layer moved because its position or size was typed in (ribbon, size and position).</summary>
    PropertyEdit,

    // Other names the callers give the reasons.
    Resized = Resize,
    ShapeLocationChanged = PropertyEdit,
    MouseMove = Mouse,
    Drag = Mouse,
    DraggingItem = Mouse,
    ShapeDragged = Mouse,
    ResetSize = Reset,
    ResetLocation = Reset,
    Restore = Reset,
    Undetermined = Unknown,
    Undefined = Unknown,
    Other = Unknown,
    Programmatic = Unknown,
    Replace = Unknown,
    Moved = Unknown
}
