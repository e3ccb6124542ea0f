using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Enums;

namespace Zaldaren.Text.Forms
{
    /// <summary>
    /// The text pane's I-beam, turned with the pane's text: by the rotation of the render transform
    /// and a quarter turn more for vertical text. Unturned it is the system I-beam; a turned one is
    /// drawn here and belongs to this object.
    /// </summary>
    internal sealed class IBeamCursor : IDisposable
    {
        private const int Size = 32;
        private readonly Cursor ownCursor;

        public IBeamCursor(Matrix renderTransform, TextDirection textDirection)
        {
            var elements = renderTransform.Elements;
            var angle = Math.Atan2(elements[1], elements[0]) * 180 / Math.PI;
            if (textDirection == TextDirection.Rotated90)
            {
                angle += 90;
            }
            else if (textDirection == TextDirection.Rotated270)
            {
                angle += 270;
            }
            angle = ((angle % 360) + 360) % 360;

            if (Math.Abs(angle) < 0.5 || Math.Abs(angle - 360) < 0.5)
            {
                Cursor = Cursors.IBeam;
                return;
            }

            using (var bitmap = new Bitmap(Size, Size))
            using (var graphics = Graphics.FromImage(bitmap))
            using (var pen = new Pen(Color.Black))
            {
                graphics.Clear(Color.Transparent);
                graphics.TranslateTransform(Size / 2f, Size / 2f);
                graphics.RotateTransform((float)angle);
                // The stem and the two serifs of the beam, centred on the hot spot.
                graphics.DrawLine(pen, 0, -8, 0, 8);
                graphics.DrawLine(pen, -3, -8, 3, -8);
                graphics.DrawLine(pen, -3, 8, 3, 8);
                ownCursor = new Cursor(bitmap.GetHicon());
            }
            Cursor = ownCursor;
        }

        public Cursor Cursor { get; }

        public void Dispose()
        {
            ownCursor?.Dispose();
        }
    }
}
