/*
 * Draws the preview tile for one line quick style in a gallery. OnDrawQuickStyle builds a
 * horizontal line path across the tile and, when the style's shadow is visible, paints a blurred,
 * offset, scaled copy of that line under it. The style then paints itself over the same path.
 * Shadow geometry comes from the style's Shadow angle and size, and its colour comes from the
 * current drawing theme.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Imaging.Filters;
using Zaldaren.Drawing.IntelPrimitives;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    public sealed class LineStyleGalleryButton : QuickStyleGalleryButton
    {
        public LineStyleGalleryButton(IQuickStylesGallery popup, IQuickStyle quickStyle) : base(popup, quickStyle)
        {

           
        }

        protected override void OnDrawQuickStyle(Graphics g, Rectangle bounds)
        {
            g.FillRectangle(Brushes.White, bounds);
            g.SmoothingMode = SmoothingMode.HighQuality;
            // Centres a 38x26 area in the tile, which the shadow bitmap and QuickStyle.Paint both
            // use; a 60x40 tile at (0,0) gives (11,7,38,26).
            var sr = new Rectangle(bounds.Left + (bounds.Width - 38) / 2, bounds.Top + (bounds.Height - 26) / 2, 38, 26);
            using (var path = new GraphicsPath())
            {
                // The line starts 12 pixels inside each side at mid-height, and both the shadow
                // and the final paint trace it.
                path.AddLine(bounds.Left + 12, bounds.Top + bounds.Height / 2, bounds.Right - 12, bounds.Top + bounds.Height / 2);


                if (QuickStyle.Shadow.Visible)
                {

                    int blur = 4;
                    var cc = QuickStyle.Shadow.Color.ToColor(ProjectProvider.DrawingTheme);
                    int alpha = cc.A;
                    // Draws the shadow opaque; the original alpha goes back in later through the
                    // colour matrix so the blur works on full colour.
                    cc = Color.FromArgb(255, cc);
                    var size = new Size(sr.Width + blur * 2, sr.Height + blur * 2);

                    using (var blackBmp = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb))
                    {
                        using (Graphics blackG = Graphics.FromImage(blackBmp))
                        {
                            blackG.Clear(Color.White);

                            using (var pen = new Pen(cc))
                            {
                                // Shifts drawing so that sr's corner lands at (blur,blur), leaving
                                // a blur-wide margin on each side of the bitmap for the blur to
                                // spread into.
                                blackG.TranslateTransform(-sr.Left + blur, -sr.Top + blur);
                                blackG.DrawPath(pen, path);
                            }
                        }


                        var gb = new GaussianBlur(blur)
                        {
                            BlurType = BlurType.Both
                        };
                        using (Bitmap output = gb.ProcessImage(blackBmp))
                        {
                            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            using (var outputAttributes = new ImageAttributes())
                            {
                                // Places the blurred image back at sr, less the margin added
                                // earlier, so the shadow lines up with the line.
                                var rectTgt = new RectangleF(sr.Left - blur, sr.Top - blur, output.Width, output.Height);

                                float angle = QuickStyle.Shadow.Angle;
                                float dist = 3f;

                                Point c = new Point(0, 0);
                                // A 3-pixel vector rotated by the shadow angle gives the shadow's
                                // offset in that direction.
                                Point p = new Point((int)dist, 0);
                                Point p2 = ImagingHelper.RotatePoint(p, c, angle);

                                float x = QuickStyle.Shadow.Size;
                                // Size is a percentage: 120 gives w = 0.2, so a 46-pixel-wide
                                // output grows by 9.2 pixels; 0 is read as 100, which leaves the
                                // size unchanged.
                                float w = (x == 0 ? 100f : x) - 100f;
                                w /= 100f;

                                var rw = rectTgt.Width * w;
                                var h = rectTgt.Height * w;
                                rectTgt.Width = rectTgt.Width + rw;
                                rectTgt.Height = rectTgt.Height + h;
                                rectTgt.Offset(p2.X, p2.Y);
                                // GDI+ maps the image onto the upper-left, upper-right and
                                // lower-left points, here a plain axis-aligned rectangle.
                                PointF[] destinationPoints =
                                {
                                    new PointF(rectTgt.Left, rectTgt.Top), new PointF(rectTgt.Left + rectTgt.Width,rectTgt.Top), new PointF(rectTgt.Left, rectTgt.Bottom),
                                };

                                // Keeps RGB and multiplies every pixel's alpha by the shadow
                                // colour's original alpha; 128 draws the shadow at about half
                                // opacity.
                                var cm = new ColorMatrix(new[]
                                {
                                    new float[]{1, 0, 0, 0, 0}, new float[]{0, 1, 0, 0, 0},
                                    new float[]{0, 0, 1, 0, 0}, new float[]{0, 0, 0, alpha/255f, 0},
                                    new float[]{0, 0, 0, 0, 1}
                                });

                                outputAttributes.SetColorMatrix(cm);

                                g.DrawImage(output, destinationPoints,
                                    new RectangleF(0, 0, output.Width, output.Height), GraphicsUnit.Pixel, outputAttributes);




                            }
                        }
                    }


                }


                // Drawn last so that the styled line sits on top of the shadow.
                QuickStyle.Paint(new PaintLayerEventArgs(ProjectProvider.DrawingTheme), g, sr, path, 0f, AppearanceDrawState.Line);
            }




        }


    }
}
