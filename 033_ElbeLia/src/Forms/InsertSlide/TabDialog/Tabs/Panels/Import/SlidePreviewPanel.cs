/*
 * Paints one image scaled into the panel over a flat grey background, adding a drop shadow and a
 * one-pixel border. When Image is null, OnPaint draws nothing.
 */
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;
using DColor = System.Drawing.Color;
using Rectangle = System.Drawing.Rectangle;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Import
{
    public sealed class SlidePreviewPanel : BufferedPanel
    {
        public SlidePreviewPanel()
        {
            DoubleBuffered = true;
            ResizeRedraw = true;
        }

        public System.Drawing.Image Image { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            System.Drawing.Image img = Image;
            if (img != null && Visible)
            {
                // The background is cleared only when there is an image to draw.
                e.Graphics.Clear(DColor.FromArgb(194, 194, 194));

                Rectangle clientRect = new Rectangle(0, 0, Bounds.Width, Bounds.Height);

                Rectangle imageBounds = new Rectangle(Bounds.Left, Bounds.Top, img.Width, img.Height).ScaleToFit(clientRect);

                // After fitting, the rectangle shrinks by 15 and shifts by 5, leaving room for the
                // shadow. Example: a fitted 400×300 rectangle at 0,0 becomes 385×285 at 5,5 and
                // ends at 390,290.
                imageBounds.Width -= 15;
                imageBounds.Height -= 15;
                imageBounds.Offset(5, 5);

                // The shadow is drawn first so the image covers all of it except its offset edge.
                ImagingHelper.DrawDropShadow(e.Graphics, imageBounds);
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                e.Graphics.DrawImage(img, imageBounds);

                using (System.Drawing.Pen pen = new System.Drawing.Pen(DColor.FromArgb(146, 146, 146)))
                {
                    // DrawRectangle includes the right and bottom edges, so trimming one pixel
                    // keeps the border inside the client area.
                    clientRect.Width -= 1;
                    clientRect.Height -= 1;
                    e.Graphics.DrawRectangle(pen, clientRect);
                }
            }
        }
    }
}
