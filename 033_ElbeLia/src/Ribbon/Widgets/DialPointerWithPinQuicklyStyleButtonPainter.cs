/*
 * Pointer-with-pin painter that paints into a centred strip whose width is 1.5 times the rounded
 * height divided by 5.5.
 */
using Zaldaren.Design;
using System;
using System.Drawing;

namespace ElbeLia.Ribbon.Widgets;

public sealed class DialPointerWithPinQuicklyStyleButtonPainter : DialPointerQuickStyleButtonPainter
{
    private const float HeightToWidthRatio = 5.5F;

    public DialPointerWithPinQuicklyStyleButtonPainter(IQuickStyleLookup quickStyleLookup) : base(quickStyleLookup)
    {
    }

    protected override Rectangle GetPaintRectangle(Rectangle buttonBounds)
    {
        // Example: a 60 by 44 button gives baseHeight 8 and width 12, so the rectangle is (24, 0,
        // 12, 44).
        var baseHeight = (int)(Math.Round(buttonBounds.Height / HeightToWidthRatio));
        var newWidth = (int)(baseHeight * 1.5);
        var buttonPaintWidth = (buttonBounds.Width - newWidth);

        return new(buttonPaintWidth / 2, 0, buttonBounds.Width - buttonPaintWidth, buttonBounds.Height);
    }
}
