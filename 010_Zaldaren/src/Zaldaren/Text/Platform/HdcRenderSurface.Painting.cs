// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: painting on a device
// context through GDI+ (a Graphics made from the context, under the context's world transform kept by the
// stand-in): rectangles filled, text drawn glyph by glyph (one per character) at its advances with
// DrawString, a spelling line as a zigzag, the caret in black (GDI+ draws no XOR).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Text.Platform
{
    internal unsafe partial class HdcRenderSurface
    {
        public HdcRenderSurface(Graphics graphics)
            : this(graphics.GetHdc())
        {
            this.graphics = graphics;
        }

        public HdcRenderSurface(IntPtr hdc)
        {
            hdcIntPtr = hdc;
            this.hdc = (HDC__*)hdc;
            lastLogFont = new LogFontPointer(null);
        }

        /// <summary>A Graphics on the device context, under its world transform.</summary>
        private Graphics CreateGraphics()
        {
            var result = Graphics.FromHdc(hdcIntPtr);
            tagXFORM transform;
            Module1.GetWorldTransform(hdc, &transform);
            result.Transform = new Matrix(transform.eM11, transform.eM12, transform.eM21, transform.eM22, transform.eDx, transform.eDy);
            return result;
        }

        private void PaintRectangle(Color color, Rectangle rectangle)
        {
            using (var target = CreateGraphics())
            using (var brush = new System.Drawing.SolidBrush(color))
            {
                target.FillRectangle(brush, rectangle);
            }
        }

        public virtual void PaintText(Run run, Color color, Size offset, int contentOffset, string underlineId)
        {
            var chars = run.Chars;
            var advances = run.Glyphs.Advances;
            using (var target = CreateGraphics())
            using (var brush = new System.Drawing.SolidBrush(color))
            using (var format = (StringFormat)StringFormat.GenericTypographic.Clone())
            {
                format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
                float x = offset.Width;
                for (var i = 0; i < chars.Count && i < run.Glyphs.Count; i++)
                {
                    var c = chars.Chars[i];
                    if (!char.IsControl(c) && !char.IsWhiteSpace(c))
                    {
                        target.DrawString(c.ToString(), run.RenderFont.DrawingFont, brush, x, offset.Height, format);
                    }
                    x += advances[i];
                }
            }
        }

        public virtual void PaintWavyLine(Color color, int width, int height)
        {
            if (width <= 0 || height <= 0)
            {
                return;
            }
            const int step = 2;
            var points = new Point[width / step + 2];
            for (var i = 0; i < points.Length; i++)
            {
                points[i] = new Point(Math.Min(i * step, width), height - 1 - (i % 2 == 0 ? 0 : step));
            }
            using (var target = CreateGraphics())
            using (var pen = new Pen(color))
            {
                target.DrawLines(pen, points);
            }
        }

        /// <summary>GDI+ has no XOR drawing: the stand-in draws the caret black.</summary>
        public virtual void PaintInvertRectangle(Rectangle rectangle)
        {
            PaintRectangle(Color.Black, rectangle);
        }
    }
}
