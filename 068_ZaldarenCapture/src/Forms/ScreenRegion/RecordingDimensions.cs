/*
 * A small borderless top-most window showing the picker's current capture size as text such as
 * 1920 x 1080. It places itself 15 px in from the bottom-right corner of a given rectangle and
 * repaints after each move. The text is fitted to the window, and the font size that fits is kept
 * for the next paint.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Dialogs;
using System;

namespace Zaldaren.Capture.Forms.ScreenRegion;

/// <summary>
/// Displays the dimensions of the capture area that is visible during recording configuration mode
/// </summary>
[DialogAnalyticsIgnore]
public sealed class RecordingDimensions : Form
{
    private int cachedFontSize = 10;
    private readonly RecordingRegionPicker parent;

    public RecordingDimensions(RecordingRegionPicker parent)
    {
        SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.UserPaint, true);
        TopMost = true;
        this.parent = parent;
        FormBorderStyle = FormBorderStyle.None;
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
        // The size must be set before UpdateLocation, because the position is computed from Width
        // and Height.
        Size = new Size(75, 20);
        UpdateLocation(parent.Bounds);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        var g = e.Graphics;
        g.Clear(Color.FromArgb(39, 39, 39));
        g.DrawRectangle(Pens.Black, new Rectangle(0, 0, Bounds.Width - 1, Bounds.Height - 1));
        var sizeRect = new Rectangle(0, 0, Bounds.Width, Bounds.Height);
        sizeRect.Inflate(-2, -2); // we don't want to draw right to the edge of the window
        cachedFontSize = g.DrawTextToFit(cachedFontSize, sizeRect, Color.White, style: FontStyle.Bold, text: $"{parent.CaptureArea.UnwrapLogical().Width} x {parent.CaptureArea.UnwrapLogical().Height}");
    }

    public void UpdateLocation(Rectangle rectangle)
    {
        // For example, rectangle (100,100,800,600) with a 75x20 window gives (100+800-90,
        // 100+600-35) = (810,665).
        Location = new Point(rectangle.Left + rectangle.Width - (Width + 15), rectangle.Top + rectangle.Height - (Height + 15));
        Invalidate();
    }
}
