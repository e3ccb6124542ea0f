/*
 * Renders waveform paths into a WriteableBitmap sized to the target Image, implementing IDrawPath
 * so the audio library can draw through it. Path points are rescaled vertically so the largest
 * deviation from the middle row spans half the height, and are then joined as a polyline. Clear
 * swaps in a fresh bitmap.
 */
using Zaldaren.Audio.Design;
using Zaldaren.Wpf;
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zaldaren.ClosedCaptionsEditor.Waveform
{
    public class WaveformDrawer : IDrawPath
    {
        private readonly Image image;

        private WriteableBitmap bitmap;

        public ImageSource ImageSource => bitmap;

        public WaveformDrawer(Image image)
        {
            this.image = image;
            Clear();
        }

        /// <summary>
        /// Creates a new bitmap instead of erasing the old one, so ImageSource must be read again
        /// after Clear. The Image's Width and Height are rounded to whole pixels.
        /// </summary>
        public void Clear() => 
            bitmap = BitmapFactory.New(
                (int)Math.Round(image.Width), 
                (int)Math.Round(image.Height));

        public void DrawPath(System.Drawing.Pen pen, GraphicsPath savedpath)
        {
            if (savedpath.PointCount == 0)
            {
                return;
            }

            using (bitmap.GetBitmapContext())
            {
                // amplitude is half the bitmap height, the middle row. maxYValue is the largest
                // distance of any path point from that row.
                var amplitude = (int)(bitmap.Height / 2);
                var maxYValue = savedpath.PathPoints.Max(i => Math.Abs(i.Y - amplitude));

                var points = new List<int>();

                foreach (var pathPoint in savedpath.PathPoints)
                {
                    var point = new Point(
                        pathPoint.X, 
                        CalculateWaveFormYPos(
                            pathPoint.Y,
                            amplitude,
                            maxYValue));

                    points.Add((int) Math.Round(point.X));
                    points.Add((int) Math.Round(point.Y));
                }

                bitmap.DrawPolyline(
                    points.ToArray(),
                    pen.Color.ToWpfColor());
            }
        }

        public void DrawLine(System.Drawing.Pen pen, int x1, int y1, int x2, int y2)
        {
            using (bitmap.GetBitmapContext())
            {
                bitmap.DrawLineAa(x1, y1, x2, y2, pen.Color.ToWpfColor(), (int) pen.Width);
            }
        }

        /// <summary>
        /// Scales a point's distance from the middle by amplitude / maxYValue. For example, height
        /// 100 gives amplitude 50; with maxYValue 10, y = 45 maps to 50 + (-5 * 50 / 10) = 25. If
        /// maxYValue truncates to 0, the point is returned unchanged.
        /// </summary>
        private static double CalculateWaveFormYPos(
            float originalYValue, 
            int amplitude,
            float maxYValue) =>
            (int)maxYValue == 0
                ? originalYValue
                : amplitude + ((originalYValue - amplitude) * amplitude / maxYValue);
    }
}
