/*
 * Fulfils the controls-painter contract as a no-op for videos shown without controls. It reports
 * no external bar size, sends the browser mode None, never reports a hit on the button or bar, and
 * paints nothing.
 */
using Zaldaren.Drawing.Imaging;
using Zaldaren.Video.Design.UserControls;
using System.Drawing;

#nullable enable

namespace Zaldaren.Design.Shapes.Controls.VideoRendering
{
    /// <summary>
    /// Used with <see cref="VideoControls.None"/>; renders no transport bar.
    /// </summary>
    internal sealed class HideControlsVideoControlsPainter : IVideoControlsPainter
    {
        public int ExternalPlayBarHeight => 0;

        public int ExternalPlayBarWidth => 0;

        public VideoControlsData GetBrowserControlData(Stage stage)
        {
            return new VideoControlsData
            {
                ControlMode = VideoControls.None,
            };
        }

        public bool IsOnPlayButton(int x, int y, RectangleF drawLocation) => false;

        public bool IsOnPlayBar(int x, int y, RectangleF drawLocation) => false;

        public void PaintControls(PaintLayerEventArgs e) { }

        /// <summary>
        /// The location is returned unchanged, so no extra space is added around the video for
        /// controls.
        /// </summary>
        public RectangleF AdjustRenderRectangle(RectangleF location) => location;
    }
}
