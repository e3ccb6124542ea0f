/*
 * A fixed capture size offered in the recording combo box, drawn as a caption and applied to a
 * region picker form. Bounds start at 0,0 with the given width and height. Performing the action
 * clears the form's selected window and application name, so a plain size is not tied to any
 * window.
 */
using System;
using System.Drawing;
using Zaldaren.Capture.Controls.RecordingCombo;
using Zaldaren.Capture.Properties;
using Zaldaren.Drawing;

namespace Zaldaren.Capture.Forms.ScreenRegion;

public class RecordingDimension(RecordingRegionPicker form, string text, int width, int height) : IRecordingComboBoxItem
{
    public RecordingDimension(RecordingRegionPicker form, int width, int height)
        : this(form, $"{width} x {height}", width, height)
    {
    }

    public RecordingRegionPicker Form { get; protected set; } = form;

    public string Text { get; protected set; } = text;

    public LogicalRect Bounds { get; protected set; } = new(new Rectangle(0, 0, width, height));

    /// <summary>
    /// The full-screen item shows its label, and every other item shows its current bounds, such as
    /// 1280 x 720, even after ResizeBounds has changed them.
    /// </summary>
    public override string ToString() => Text == Properties.Resources.FullScreen ? Properties.Resources.FullScreen : $"{Bounds.UnwrapLogical().Width} x {Bounds.UnwrapLogical().Height}";

    public void PaintSelectedItem(Graphics graphics, Rectangle contentRect)
    {
        contentRect = contentRect.TrimLeft(10);
        contentRect = contentRect.TrimTop(5);
        contentRect = contentRect.TrimBottom(5);

        using var font = new DeviceIndependentFont(Windows.Forms.Metro.MetroTheme.Fontname, 12, FontStyle.Bold, GraphicsUnit.Pixel);
        using var stringFormat = new StringFormat
        {
            FormatFlags = StringFormatFlags.LineLimit,
            Trimming = StringTrimming.EllipsisWord,
            LineAlignment = StringAlignment.Center,
            Alignment = StringAlignment.Near
        };

        graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;

        graphics.DrawString(ToString(), font, Brushes.White, contentRect, stringFormat);
    }

    public virtual void PerformAction()
    {
        Form.SelectedWindow = IntPtr.Zero;
        Form.ApplicationName = string.Empty;
    }

    public void ResizeBounds(LogicalRect newSize)
    {
        // Keeps the width and height of newSize but restores X and Y from the old bounds. For
        // example, old (40,30,800,600) and new (0,0,1024,768) give (40,30,1024,768).
        var currentPos = newSize.UnwrapLogical();
        currentPos.X = Bounds.UnwrapLogical().Left;
        currentPos.Y = Bounds.UnwrapLogical().Top;
        Bounds = new LogicalRect(currentPos);
    }
}
