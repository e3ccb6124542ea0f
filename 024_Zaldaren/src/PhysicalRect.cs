using System.Drawing;

namespace Zaldaren;

/// <summary>
/// A rectangle in physical (device) pixels; <see cref="ScreenDpi"/> converts it to logical pixels.
/// </summary>
public readonly record struct PhysicalRect
{
    private readonly Rectangle rect;

    public PhysicalRect(Rectangle rect) => this.rect = rect;

    public Rectangle UnwrapPhysical() => rect;

    public Rectangle UnwrapLogical() => ScreenDpi.TransformPhysicalToLogical(rect).UnwrapLogical();

    public static explicit operator LogicalRect(PhysicalRect physical) => ScreenDpi.TransformPhysicalToLogical(physical.rect);
}
