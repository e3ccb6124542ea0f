using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Design.Shapes.MotionPaths.Layers;

/// <summary>
/// A graphics' device context for GDI drawing, with the given matrix as its world transform, so
/// GDI calls take the same coordinates as the graphics. Disposing restores the transform and the
/// graphics mode and hands the context back to the graphics.
/// </summary>
internal sealed class HdcParams : IDisposable
{
    private readonly Graphics graphics;
    private readonly int oldGraphicsMode;
    private readonly XFORM oldTransform;

    public HdcParams(Graphics graphics, Matrix matrix)
    {
        this.graphics = graphics;
        Hdc = graphics.GetHdc();
        oldGraphicsMode = gdi32.SetGraphicsMode(Hdc, gdi32.GM_ADVANCED);
        gdi32.GetWorldTransform(Hdc, out oldTransform);
        var elements = matrix.Elements;
        var transform = new XFORM
        {
            eM11 = elements[0],
            eM12 = elements[1],
            eM21 = elements[2],
            eM22 = elements[3],
            eDx = elements[4],
            eDy = elements[5]
        };
        gdi32.SetWorldTransform(Hdc, ref transform);
    }

    public IntPtr Hdc { get; }

    public void Dispose()
    {
        var transform = oldTransform;
        gdi32.SetWorldTransform(Hdc, ref transform);
        gdi32.SetGraphicsMode(Hdc, oldGraphicsMode);
        graphics.ReleaseHdc(Hdc);
    }
}
