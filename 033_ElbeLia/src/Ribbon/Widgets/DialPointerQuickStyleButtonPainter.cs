/*
 * Draws the preview image for a dial pointer quick style. It fills the button white, builds paint
 * arguments around the rectangle the subclass chooses, and looks up a reference dial face by a
 * fixed GUID from DialFaceQuickStyleBuilder. The given dial painter then draws the pointer over
 * that face, rotated 45 degrees.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Ribbon.Widgets;

public abstract class DialPointerQuickStyleButtonPainter
{
    /// <summary>
    /// Resolves the reference dial face the pointer is drawn against.
    /// </summary>
    private readonly IQuickStyleLookup quickStyleLookup;

    protected abstract Rectangle GetPaintRectangle(Rectangle buttonBounds);

    protected DialPointerQuickStyleButtonPainter(IQuickStyleLookup quickStyleLookup)
    {
        this.quickStyleLookup = quickStyleLookup;
    }

    public void PaintPointerQuickStyleImage(IDialPainter dialPainter, Graphics g, Rectangle buttonBounds, IQuickStyle quickStyle, DrawingTheme drawingTheme)
    {
        g.FillRectangle(Brushes.White, buttonBounds);
        g.SmoothingMode = SmoothingMode.AntiAlias;

        var paintLayerEventArgs = BuildPaintArgs(g, buttonBounds);
        var referenceDialFace = quickStyleLookup.LookupByGuid(DialFaceQuickStyleBuilder.DialFaceStyleBackgroundLight1);

        using var matrix = new Matrix();
        // The pivot is half the button's width and height, measured from the origin rather than
        // from the button's position; 50 by 40 gives (25, 20).
        matrix.RotateAt(45, new PointF(buttonBounds.Width / 2, buttonBounds.Height / 2));

        // The pointer is painted into the subclass rectangle carried by the paint arguments,
        // rounded to whole pixels.
        dialPainter.PaintPointer(paintLayerEventArgs, quickStyle!, referenceDialFace!, Rectangle.Round(paintLayerEventArgs.Bounds), matrix);
    }

    private PaintLayerEventArgs BuildPaintArgs(Graphics g, Rectangle buttonBounds)
    {
        var paintBounds = GetPaintRectangle(buttonBounds);

        return new(
            null,
            g,
            paintBounds,
            paintBounds,
            0,
            (PaintState)983040L,
            DrawHandleState.Normal,
            string.Empty,
            null,
            null,
            ProjectProvider.DrawingTheme!);
    }
}
