/*
 * Paints a button shape's pictogram as a layer on top of the base drawing shape layer. The
 * appearance pass runs the base appearance and then, when the paint state includes content, the
 * content pass. The content pass paints the base content first. It then places a square pictogram
 * according to the shape's pictogram alignment, text direction and vertical alignment, and draws
 * an optional shadow before the pictogram in its themed color.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Simple.Buttons;

public class ButtonShapeLayer : DrawingShapeLayer
{
    public ButtonShapeLayer(Layers layers, IShape shape) : base(layers, shape)
    {
    }

    /// <summary>
    /// Overrides the overlay pass with an empty body and no base call, so this layer paints no
    /// overlay.
    /// </summary>
    protected override void OnPaintOverlay(PaintLayerEventArgs e)
    {
    }

    protected override void OnPaintAppearance(PaintLayerEventArgs e)
    {
        base.OnPaintAppearance(e);

        // Content is painted here only when the paint state carries the Content flag.
        if (e.Contains(PaintState.Content))
        {
            OnPaintContent(e);
        }
    }

    protected override bool SupportsAutofit => true;

    protected override void OnPaintContent(PaintLayerEventArgs e)
    {
        base.OnPaintContent(e);

        if (Shape is IButtonShape s && s.Pictogram != Pictogram.None && !s.HideText)
        {
            // The pictogram and its image are read and drawn while holding the shape's
            // PictogramLock, so other code taking the same lock cannot change them partway
            // through.
            lock (s.PictogramLock)
            {
                var p = s.Pictogram;
                var i = s.PictogramImage;

                // Without an image nothing is drawn, even though a pictogram is set.
                if (i != null)
                {
                    var rect = e.Bounds.NormalizeRectangle();
                    var indent = s.GetTextMargins();
                    // Text passed in the event arguments takes precedence; the shape's own text is
                    // used only when that text is null or empty.
                    var text = string.IsNullOrEmpty(e.Text) ? s.Text : e.Text;
                    var metrics = s.GetPictogramMetrics(text);
                    var size = metrics.PictogramSize;
                    // The default position is a square of side size, 12 units in from the left
                    // edge and centred vertically: height 40 and size 16 put it at Top + 12.
                    var pictogramRectangle = new RectangleF(rect.Left + 12, rect.Top + (rect.Height - size) / 2f, size, size);

                    if (s.PictogramAlign.HasFlag(PictogramAlign.Text) && string.IsNullOrEmpty(s.PlainText) && !s.HideText)
                    {
                        // With no plain text the pictogram is centred horizontally: width 100 and
                        // size 16 give Left + 42.
                        pictogramRectangle.X = rect.Left + (rect.Width - size) / 2f;
                    }
                    else if (s.PictogramAlign == PictogramAlign.Right)
                    {
                        pictogramRectangle.X = rect.Right - (size + 12);
                    }
                    else if (s.PictogramAlign == PictogramAlign.LeftText)
                    {
                        // The pictogram, a 12-unit gap and the text are laid out as a group,
                        // centred or pushed right, but never closer than 12 to the left edge. For
                        // example, width 200, text 100 and size 16 give Left + 36 when centred,
                        // and text 190 clamps the position to Left + 12.
                        var endPosition = s.GetNaturalWidth(text);

                        // Combinations that are not matched below, such as Horizontal with Top,
                        // keep the default left position.
                        if (s.TextDirection == TextDirection.Rotated90)
                        {
                            pictogramRectangle.X = Math.Max(rect.Left + (rect.Width - (endPosition + 12 + size)) / 2f, rect.Left + 12);
                        }
                        else if (s.TextDirection == TextDirection.Horizontal)
                        {
                            if (s.VerticalAlign == VerticalAlign.Bottom)
                            {
                                pictogramRectangle.X = Math.Max(rect.Left + (rect.Width - (endPosition + 12 + size)), rect.Left + 12);
                            }
                            else if (s.VerticalAlign == VerticalAlign.Middle)
                            {
                                pictogramRectangle.X = Math.Max(rect.Left + (rect.Width - (endPosition + 12 + size)) / 2f, rect.Left + 12);
                            }
                        }
                        else if (s.TextDirection == TextDirection.Rotated270)
                        {
                            if (s.VerticalAlign == VerticalAlign.Top)
                            {
                                pictogramRectangle.X = Math.Max(rect.Left + (rect.Width - (endPosition + 12 + size)), rect.Left + 12);
                            }
                            else if (s.VerticalAlign == VerticalAlign.Middle)
                            {
                                pictogramRectangle.X = Math.Max(rect.Left + (rect.Width - (endPosition + 12 + size)) / 2f, rect.Left + 12);
                            }
                        }

                        // With right-aligned content the rectangle is shrunk by the text margins,
                        // and the pictogram ends 12 units before the start of text that runs to
                        // the right edge.
                        if (metrics.ContentAlignment == System.Windows.Forms.HorizontalAlignment.Right)
                        {
                            rect = indent.Deflate(rect);
                            pictogramRectangle.X = rect.Right - endPosition - 12 - size;
                        }
                    }
                    else if (s.PictogramAlign == PictogramAlign.RightText)
                    {
                        // This mirrors LeftText: the pictogram follows the text after a 12-unit
                        // gap and is clamped to stay at least 12 units from the right edge. With
                        // width 200, text 100 and size 16, centring gives Right - 52, that is Left
                        // + 148, which is 12 units past the end of the text at Left + 136.
                        var beforeEnd = s.GetNaturalWidth(text);

                        if (s.TextDirection == TextDirection.Rotated90)
                        {
                            pictogramRectangle.X = Math.Min(rect.Right - (rect.Width - (beforeEnd + 12 + size)) / 2f - size, rect.Right - (size + 12));
                        }
                        else if (s.TextDirection == TextDirection.Horizontal)
                        {
                            if (s.VerticalAlign == VerticalAlign.Bottom)
                            {
                                pictogramRectangle.X = rect.Right - (size + 12);
                            }
                            else if (s.VerticalAlign == VerticalAlign.Top)
                            {
                                pictogramRectangle.X = Math.Min(rect.Right - (rect.Width - (beforeEnd + 12 + size)) - size, rect.Right - (size + 12));
                            }
                            else
                            {
                                pictogramRectangle.X = Math.Min(rect.Right - (rect.Width - (beforeEnd + 12 + size)) / 2f - size, rect.Right - (size + 12));
                            }
                        }
                        else if (s.TextDirection == TextDirection.Rotated270)
                        {
                            if (s.VerticalAlign == VerticalAlign.Top)
                            {
                                pictogramRectangle.X = rect.Right - (size + 12);
                            }
                            else if (s.VerticalAlign == VerticalAlign.Bottom)
                            {
                                pictogramRectangle.X = Math.Min(rect.Right - (rect.Width - (beforeEnd + 12 + size)) - size, rect.Right - (size + 12));
                            }
                            else
                            {
                                pictogramRectangle.X = Math.Min(rect.Right - (rect.Width - (beforeEnd + 12 + size)) / 2f - size, rect.Right - (size + 12));
                            }
                        }

                        // With left-aligned content the pictogram sits just after the text,
                        // measured from the margin-deflated left edge.
                        if (metrics.ContentAlignment == System.Windows.Forms.HorizontalAlignment.Left)
                        {
                            rect = indent.Deflate(rect);
                            pictogramRectangle.X = rect.Left + beforeEnd + 12;
                        }
                    }

                    // These theme arguments resolve the pictogram colour below.
                    var theme = s.CreateTextThemeDrawingEventArgs(e.DrawingTheme);

                    // The shadow is drawn first, offset by 2 units in semi-transparent black, so
                    // that the pictogram drawn afterwards covers it.
                    if (s.TextShadow)
                    {
                        var r = pictogramRectangle;
                        r.Offset(2, 2);
                        UI.Pictograms.DrawPictogram(e.Graphics, r, p, Color.FromArgb(50, 0, 0, 0), i);
                    }

                    UI.Pictograms.DrawPictogram(e.Graphics, pictogramRectangle, p, s.PictogramColor.ToColor(theme), i);
                }
            }
        }
    }
}
