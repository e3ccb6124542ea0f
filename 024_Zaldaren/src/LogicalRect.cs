using System.Drawing;

namespace Zaldaren;

/// <summary>
/// A rectangle in logical (scaled) pixels; <see cref="ScreenDpi"/> converts it to physical pixels.
/// </summary>
public readonly record struct LogicalRect
{
    private readonly Rectangle rect;

    public LogicalRect(Rectangle rect) => this.rect = rect;

    public static LogicalRect Empty => default;

    public Rectangle UnwrapLogical() => rect;

    public Rectangle UnwrapPhysical() => ScreenDpi.TransformLogicalToPhysical(rect).UnwrapPhysical();

    /// <summary>
    /// Moves tofit back over the right and bottom edges, then over the left and top, so a rectangle
    /// larger than this one lines up with its top-left.
    /// </summary>
    public LogicalRect BringWithinBounds(LogicalRect tofit)
    {
        Rectangle moved = tofit.rect;
        if (rect.Contains(moved))
        {
            return tofit;
        }

        if (moved.Right > rect.Right)
        {
            moved.X -= moved.Right - rect.Right;
        }

        if (moved.Bottom > rect.Bottom)
        {
            moved.Y -= moved.Bottom - rect.Bottom;
        }

        if (moved.Left < rect.Left)
        {
            moved.X += rect.Left - moved.Left;
        }

        if (moved.Top < rect.Top)
        {
            moved.Y += rect.Top - moved.Top;
        }

        return new(moved);
    }

    /// <summary>The rectangle grown by amount on every side (shrunk when amount is negative).</summary>
    public LogicalRect Inflate(int amount)
    {
        Rectangle inflated = rect;
        inflated.Inflate(amount, amount);
        return new(inflated);
    }

    public LogicalRect BringWithinVirtualScreenBounds() => ScreenDpi.BringWithinVirtualScreenBounds(this);

    public static explicit operator PhysicalRect(LogicalRect logical) => ScreenDpi.TransformLogicalToPhysical(logical.rect);
}
