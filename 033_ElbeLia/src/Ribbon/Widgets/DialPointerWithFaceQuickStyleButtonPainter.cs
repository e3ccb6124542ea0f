/*
 * Pointer-with-face painter: shifts the preview right by 4 >> 1 = 2 pixels and narrows it by 4, so
 * a 60 by 40 button paints into (2, 0, 56, 40).
 */
using Zaldaren.Design;
using System.Drawing;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialPointerWithFaceQuickStyleButtonPainter : DialPointerQuickStyleButtonPainter
{
    private const int PointerImagePadding = 4;

    public DialPointerWithFaceQuickStyleButtonPainter(IQuickStyleLookup quickStyleLookup) : base(quickStyleLookup)
    {
    }

    protected override Rectangle GetPaintRectangle(Rectangle buttonBounds) =>
        new(PointerImagePadding >> 1, 0, buttonBounds.Width - PointerImagePadding, buttonBounds.Height);
}
