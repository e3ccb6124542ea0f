/*
 * Carries a pixel rectangle from tool arguments and turns it into a System.Drawing.RectangleF; the
 * static overload turns omitted or degenerate bounds into null so a caller can fall back to a
 * default position.
 */
using System.ComponentModel;
using System.Drawing;

namespace ElbeLia.AI.Chat.Tools.Args;

internal sealed class BoundsArgs
{
    [Description("X position (pixels) for the new text box. Provide with Y, Width, and Height when creating a new shape at a specific position.")]
    public float X { get; set; }

    [Description("Y position (pixels) for the new text box. Provide with X, Width, and Height when creating a new shape at a specific position.")]
    public float Y { get; set; }

    [Description("Width (pixels) for the new text box. Provide with X, Y, and Height when creating a new shape at a specific position.")]
    public float Width { get; set; }

    [Description("Height (pixels) for the new text box. Provide with X, Y, and Width when creating a new shape at a specific position.")]
    public float Height { get; set; }

    public RectangleF ToRectangleF() =>
        new(X, Y, Width, Height);

    /// <summary>
    /// Returns null when the bounds are omitted or have no width or height.
    /// </summary>
    public static RectangleF? ToRectangleF(BoundsArgs bounds) =>
        bounds is { Width: > 0, Height: > 0 }
            ? bounds.ToRectangleF()
            : null;
}
