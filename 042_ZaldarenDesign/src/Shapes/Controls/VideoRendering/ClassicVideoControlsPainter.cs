/*
 * Draws and hit-tests a transport bar below a video shape's drawn area, and describes that bar to
 * the browser as the external "classic" control set. Every geometry method derives the bar from
 * one rectangle: the normalized draw location, shifted 5 px below its bottom, full width and
 * PlayBarHeight - 5 (25 px) tall. This keeps the hit tests, painting and AdjustRenderRectangle in
 * agreement. Each paint reads the current time from the shared timeline service to size the played
 * fill and the time label.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Video.Design.UserControls;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

#nullable enable

namespace Zaldaren.Design.Shapes.Controls.VideoRendering
{
    /// <summary>
    /// Paints the classic (externalized) controls bar drawn below the video area.
    /// </summary>
    internal sealed class ClassicVideoControlsPainter : IVideoControlsPainter
    {
        private const string ClassicControlSetName = "classic";

        private readonly IVideoShape video;
        private readonly IProject project;

        /// <summary>
        /// This is the total height reserved below the video: the first 5 px are the gap above the
        /// bar and the rest is the bar itself.
        /// </summary>
        internal const int PlayBarHeight = 30;

        public ClassicVideoControlsPainter(IVideoShape video, IProject project)
        {
            this.video = video;
            this.project = project;
        }

        public int ExternalPlayBarHeight => PlayBarHeight;

        public int ExternalPlayBarWidth => 0;

        public VideoControlsData GetBrowserControlData(Stage stage)
        {
            // The browser gets the external mode, the set name, and the font and zoom it needs to
            // build the same bar on its side.
            return new VideoControlsData
            {
                ControlMode = VideoControls.External,
                ExternalControlSetName = ClassicControlSetName,
                ExternalControlSetInitializationData = GetChromiumControlData(stage),
            };
        }

        public bool IsOnPlayButton(int x, int y, RectangleF drawLocation)
        {
            return GetPlayButtonRectangle(drawLocation).Contains(x, y);
        }

        public bool IsOnPlayBar(int x, int y, RectangleF drawLocation)
        {
            return GetPlayBarRectangle(drawLocation).Contains(x, y);
        }

        public void PaintControls(PaintLayerEventArgs e)
        {
            var rBounds = GetPlayBarRectangle(e.Bounds);
            PaintControlsOnRectangle(rBounds, e);
        }

        /// <summary>
        /// The keys "font" and "zoom" are read by the browser-side control set, so renaming them
        /// changes what it receives.
        /// </summary>
        private IReadOnlyDictionary<string, object?> GetChromiumControlData(Stage stage)
        {
            return new Dictionary<string, object?>
            {
                { "font", project.PlayerData.FontName },
                { "zoom", stage.ZoomPercent },
            };
        }

        private void PaintControlsOnRectangle(RectangleF r, PaintLayerEventArgs e)
        {
            //background:
            using (var lb = new Zaldaren.Drawing.Drawing2D.LinearBrush(r, Color.FromArgb(195, 195, 195), Color.FromArgb(172, 172, 172), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(lb.Brush, r);
            }

            //now draw played stuff:
            int currentTime = Math.Min(video.MovieDuration, ProjectFile.TimelineService.CurrentTime - video.GetActualStartTime());
            // currentTime is the time elapsed since the shape's actual start, capped at the movie
            // duration. Before the start it is negative, so the played fill is skipped and the
            // label shows 00 and 00. With a zero duration it is at most 0, so the division below
            // is never reached.
            if (currentTime > 0)
            {
                // The fill starts right of the 26 px button strip and spans the remaining width in
                // proportion to elapsed time. For example, a width of 226 with 15000 of 60000 ms
                // gives (226 - 26) * 0.25 = 50 px.
                var playedRect = new RectangleF(
                    r.Left + 26,
                    r.Top,
                    ((r.Width - 26) * ((float)currentTime / (float)video.MovieDuration)),
                    r.Height
                );
                using (var lb = new LinearGradientBrush(r, Color.FromArgb(163, 163, 163), Color.FromArgb(133, 133, 133), LinearGradientMode.Vertical))
                using (var pn = new Pen(Color.FromArgb(133, 133, 133)))
                {
                    e.Graphics.FillRectangle(lb, playedRect);
                    e.Graphics.DrawLine(pn, new PointF(playedRect.X, playedRect.Top + 4), new PointF(playedRect.Right, playedRect.Top + 4));
                }
            }

            //drop the play button on there:
            using (var lb = new LinearGradientBrush(r, Color.FromArgb(134, 134, 134), Color.FromArgb(93, 93, 93), LinearGradientMode.Vertical))
            {
                e.Graphics.FillRectangle(lb, r.Left, r.Top, 26, r.Height);
            }
            using (var pn = new Pen(Color.FromArgb(69, 69, 69)))
            {
                e.Graphics.DrawLine(pn, r.Left + 26, r.Top, r.Left + 26, r.Bottom);
            }
            using (var pn = new Pen(Color.FromArgb(212, 212, 212)))
            {
                e.Graphics.DrawLine(pn, r.Left + 26 + 1, r.Top, r.Left + 26 + 1, r.Bottom);
            }
            var playButton = new RectangleF(r.Left + 11, r.Top + 9, 6, 8);
            using (var gp = new GraphicsPath())
            {
                gp.AddLines(new[]
                {
                    new PointF(playButton.Left, playButton.Top),
                    new PointF(playButton.Right, playButton.Top + playButton.Height/2),
                    new PointF(playButton.Left, playButton.Bottom)
                });

                // SmoothingMode is set on the shared Graphics and not restored, so the borders and
                // text drawn after this point are antialiased too.
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                e.Graphics.FillPath(Brushes.White, gp);
            }

            //finally, a border
            using (var pn = new Pen(Color.FromArgb(183, 183, 183)))
            {
                e.Graphics.DrawRectangle(pn, r.Left, r.Top, r.Width, r.Height);
            }
            // Shrinking by 1 px on each side places the white line just inside the gray border
            // drawn above.
            r.Inflate(-1, -1);
            e.Graphics.DrawRectangle(Pens.White, r.Left, r.Top, r.Width, r.Height);

            // Narrowing the rectangle moves the right edge inward, so the right-aligned time label
            // sits 6 px in from the border.
            r.Width -= 6;

            using (var df = new DeviceIndependentFont(project.PlayerData.FontName, 12, FontStyle.Bold, GraphicsUnit.Pixel, 1, null, true))
            using (var sf = new StringFormat(StringFormat.GenericDefault))
            {

                sf.Alignment = StringAlignment.Far;
                sf.LineAlignment = StringAlignment.Center;

                //draw fixed total duration first if we can accomodate:
                var d = TimeSpan.FromMilliseconds(this.video.MovieDuration);
                var p = TimeSpan.FromMilliseconds(currentTime);
                // The separator comes from the current culture, so the label follows the user's
                // time format.
                string ds = System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator; // ":";
                // Minutes and Seconds are TimeSpan components, so hours are not shown; for
                // example, 3725000 ms reads as 02:05.
                string c = currentTime > 0 ? $"{ p.Minutes:00}{ds}{p.Seconds:00}" : "00" + ds + "00";
                string s = $"{c} / {d.Minutes:00}{ds}{d.Seconds:00}";

                // If the full "current / total" label is wider than the bar width less 30 px, only
                // the current time is drawn.
                if ((r.Width - 30) < e.Graphics.MeasureString(s, df).Width)
                {
                    s = c;
                }

                r.Offset(0, 0.5f);
                var tmr = r;   //shadow, offset

                tmr.Offset(0, 0.5f);

                e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                using (var fb = new SolidBrush(Color.FromArgb(69, 69, 69)))
                {
                    e.Graphics.DrawString(s, df, fb, r, sf);
                }
            }
        }
        public RectangleF AdjustRenderRectangle(RectangleF location)
        {
            // The union extends the rectangle down to 30 px below the original bottom, so the
            // result covers both the video and its bar.
            var externalPlayBarRect = GetPlayBarRectangle(location);
            return RectangleF.Union(location, externalPlayBarRect);
        }

        private static RectangleF GetPlayBarRectangle(RectangleF drawLocation)
        {
            var r = ImagingHelper.NormalizeRectangle(drawLocation);
            // For a draw location of (10, 20, 200, 100), this gives a bar at (10, 125, 200, 25).
            return new(r.Left, r.Bottom + 5, r.Width, PlayBarHeight - 5);
        }

        private static RectangleF GetPlayButtonRectangle(RectangleF bounds)
        {
            var r = GetPlayBarRectangle(bounds);

            // The hit area is a 25 px square inset 1 px from the bar's top-left corner, close to
            // the 26 px button strip painted by PaintControlsOnRectangle.
            return new(r.Left + 1, r.Top + 1, PlayBarHeight - 5, PlayBarHeight - 5);
        }
    }
}
