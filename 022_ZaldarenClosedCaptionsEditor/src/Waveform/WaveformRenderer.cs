/*
 * Draws the audio track's waveform into an Image through a WaveformDrawer, using a WorkingFile
 * opened on the track when one exists. Render draws the waveform for the requested window. If
 * there is no file, or drawing throws a COMException, it draws a flat line across the middle
 * instead. In both cases it then points the Image at the drawer's bitmap. RefreshViewData prepares
 * the file's view data once, for the first width it receives. It shares a lock with Dispose, so it
 * cannot run on a disposed file.
 */
using Zaldaren.Audio.Design;
using Microsoft.Extensions.Logging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using Pen = System.Drawing.Pen;
using System;

namespace Zaldaren.ClosedCaptionsEditor.Waveform
{
    internal sealed class WaveformRenderer
    {
        private readonly Image image;
        private readonly ILogger logger;
        private readonly WaveformDrawer drawer;
        private readonly WorkingFile? workingFile;
        /// <summary>
        /// Set by the first RefreshViewData that reaches the file. Once it is non-null, later calls
        /// return early, even with a different width.
        /// </summary>
        private double? lastWidth;
        private bool disposed;
        private readonly object disposeLock = new();

        public WaveformRenderer(
            Image image,
            ILogger logger,
            Tools.AudioTrack audioTrack)
        {
            this.image = image;
            this.logger = logger;
            this.drawer = new WaveformDrawer(image);

            if (audioTrack.Exists)
            {
                var filename = audioTrack.Path;

                this.workingFile = new WorkingFile();
                // Open takes the path by ref, so a local copy of the track path is passed.
                this.workingFile.Open(ref filename);
            }
        }

        /// <summary>
        /// Takes disposeLock so it cannot run while RefreshViewData is using the file.
        /// </summary>
        public void Dispose()
        {
            lock (this.disposeLock)
            {
                this.workingFile?.Dispose();
                this.disposed = true;
            }
        }

        public void Render(double start, double visibleAreaWidth, float zoom, int height)
        {
            if (this.workingFile != null)
            {
                try
                {
                    this.DrawWaveForm(start, visibleAreaWidth, zoom, height);
                }
                catch (COMException e)
                {
                    this.logger.LogError(e,
                    "Failed to draw audio waveform; falling back to flat line. Start: {Start}, visible area width: {VisibleAreaWidth}, zoom: {Zoom}, height: {Height}",
                        start, visibleAreaWidth, zoom, height);
                    this.DrawFlatLine(visibleAreaWidth, height);
                }
            }
            else
            {
                this.DrawFlatLine(visibleAreaWidth, height);
            }

            // Assigned after drawing in every branch, because Clear replaces the bitmap and the
            // Image would otherwise keep showing the old one.
            this.image.Source = this.drawer.ImageSource;
        }

        private void DrawWaveForm(double start, double visibleAreaWidth, float zoom, int height)
        {
            this.logger.LogInformation("WaveformRenderer.DrawWaveForm({Start}, {VisibleAreaWidth}, {Zoom}, {Height})", start, visibleAreaWidth, zoom, height);
            using (var savedpen = new Pen(Styles.WaveformColor, .6f))
            {
                using (var topinpen = new Pen(Styles.WaveformColor))
                using (var botinpen = new Pen(Styles.WaveformColor))
                {
                    // Start and width are truncated to int, and zoom is raised to at least 1, so a
                    // zoom of 0.5 is drawn as 1. The remaining arguments are passed to the library
                    // unchanged.
                    this.workingFile!.Draw(this.drawer,
                        (int) start,
                        new System.Drawing.Rectangle(0, 0, (int) visibleAreaWidth, height),
                        savedpen,
                        topinpen,
                        botinpen,
                        (int) visibleAreaWidth,
                        0,
                        int.MaxValue,
                        Math.Max(1, zoom),
                        new System.Drawing.Rectangle(0, 0, 0, 0));

                    this.logger.LogInformation("WaveformRenderer.DrawWaveForm({Start}, {VisibleAreaWidth}, {Zoom}, {Height}) returned", start, visibleAreaWidth, zoom, height);
                }
            }
        }

        private void DrawFlatLine(double visibleAreaWidth, int height)
        {
            this.logger.LogInformation("WaveformRenderer.DrawFlatLine({VisibleAreaWidth}, {Height})", visibleAreaWidth, height);
            // Clears first so no earlier waveform stays under the line. The line runs along height
            // / 2 with integer division, for example row 40 when the height is 81.
            this.drawer.Clear();

            using (var pen = new Pen(Styles.WaveformColor))
            {
                this.drawer.DrawLine(pen, 0, height / 2, (int) visibleAreaWidth, height / 2);
                this.logger.LogInformation("WaveformRenderer.DrawFlatLine({VisibleAreaWidth}, {Height}) returned", visibleAreaWidth, height);
            }
        }

        public void RefreshViewData(double waveformWidth)
        {
            lock (this.disposeLock)
            {
                // Returns early once view data has been built, when no audio file is open, or
                // after disposal. Otherwise the width is rounded to whole pixels before it is
                // passed on.
                if (this.lastWidth != null || this.workingFile == null || this.disposed)
                {
                    return;
                }

                this.workingFile.RefreshViewData((int)Math.Round(waveformWidth), 100);
                this.lastWidth = waveformWidth;
            }
        }
    }
}
