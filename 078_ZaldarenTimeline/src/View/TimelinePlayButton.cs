/*
 * A borderless tool button that, depending on its mode, either toggles a playing flag or forces it
 * off when clicked, then raises PlaybackChanged and repaints. Playing is the one piece of state:
 * PlayPause and PausePlayback write it through the logging setter, and PaintImage reads it
 * together with Mode to choose a stop, pause or start icon. When the button is enabled, the icon
 * is tinted with the color table's button color, shifted for hover or press.
 */
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms.Metro;

using Microsoft.Extensions.Logging;

using static Zaldaren.Resources.StockImages;

namespace Zaldaren.Timeline.View
{
    using GdiBitmap = System.Drawing.Bitmap;


    /// <summary>
    /// A tool button that toggles or stops playback.
    /// </summary>

    public sealed class TimelinePlayButton : MetroToolButton
    {

        #region Private Data Members

        //-----------------------------------

        bool playing = false;

        #endregion


        #region Public Properties

        //-----------------------------------
        private TimelinePlayButtonMode mode;
        /// <summary>
        /// Mode decides both what OnClick does and which icon PaintImage draws; the setter only
        /// assigns, so a change shows on the next paint.
        /// </summary>
        public TimelinePlayButtonMode Mode
        {
            get { return mode; }
            set { mode = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimelinePlayButton" /> class.
        /// </summary>
        public TimelinePlayButton()
        {
            FlatAppearance.BorderSize = 0;
            ImageAlign = System.Drawing.ContentAlignment.MiddleCenter;
        }

        public bool Playing
        {
            get
            {
                return playing;
            }
            set
            {
                // Every assignment is logged, even one that leaves the value unchanged; the setter
                // raises no event, so callers must also call NotifyPlaybackChanged.
                playing = value;
                Loggers.Timeline.LogInformation("Playing: {Playing}", playing);
            }
        }


        #endregion


        #region Protected Properties

        //-----------------------------------

        protected override System.Drawing.Color FillColor
        {
            // Fill and border both use the timeline header background, so only the icon stands out
            // from the header.
            get { return this.ColorTable.TimelineHeaderBackground; }
        }

        protected override System.Drawing.Color BorderColor
        {
            get { return this.ColorTable.TimelineHeaderBackground; }
        }
        #endregion

        public void PausePlayback()
        {
            // The flag is cleared before the check, so with no TimeManager Playing still becomes
            // false, but no event is raised and no repaint is requested.
            Playing = false;
            if (TimelineContext.TimelineService.TimeManager == null)
                return;

            NotifyPlaybackChanged(Playing);
            Invalidate();
        }
        public void PlayPause()
        {
            // A disabled button ignores the toggle whether it comes from a click or a direct call;
            // for example, false becomes true and the event carries true.
            if (!Enabled)
                return;

            Playing = !Playing;
            NotifyPlaybackChanged(Playing);
            Invalidate();
        }
        protected override void OnClick(System.EventArgs e)
        {
            // Any mode other than these two makes a click do nothing.
            switch (Mode)
            {
                case TimelinePlayButtonMode.PlayPause:
                    PlayPause();
                    break;

                case TimelinePlayButtonMode.Stop:
                    PausePlayback();
                    break;
            }
        }
        protected override System.Drawing.Drawing2D.GraphicsPath CreatePath(System.Drawing.Rectangle bounds)
        {
            var path = new System.Drawing.Drawing2D.GraphicsPath();
            // The shape uses the whole ClientRectangle rather than the bounds passed in.
            path.AddRectangle(ClientRectangle);
            return path;
        }

        protected override void PaintImage(System.Drawing.Graphics graphics, System.Drawing.Rectangle bounds)
        {
            // Stop mode always shows the stop icon whatever Playing is; otherwise the pause icon
            // shows while playing and the start icon when not.
            System.Drawing.Image image = Mode == TimelinePlayButtonMode.Stop ? StockResources.GetSharedImage(Videoplayerstop16) : Playing ? StockResources.GetSharedImage(Videoplayerpause16) : StockResources.GetSharedImage(Videoplayerstart16);

            System.Drawing.Rectangle rectangle = GetImageRectangle(graphics, bounds, image.Width, image.Height);
            if (Enabled)
            {
                var color = ColorTable.ButtonNormalColor;
                if (MouseIsOver)
                    color = ColorTable.ButtonNormalColor.Hover();
                // This check runs after the hover check, so a pressed look overrides the hover
                // look.
                if (MouseIsPressed || MouseIsDown)
                    color = ColorTable.ButtonNormalColor.Down();
                // The tinted copy is disposed at the end of this block, after it has been drawn.
                using var tintedImage = ImagingHelper.TintBitmap((GdiBitmap)image, color);
                graphics.DrawImage(tintedImage, rectangle, 0, 0, tintedImage.Width, tintedImage.Height, System.Drawing.GraphicsUnit.Pixel);
            }
            else
            {
                // A disabled button draws the untinted image.
                graphics.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, System.Drawing.GraphicsUnit.Pixel);
            }
        }
        #region Public Events

        //-----------------------------------

        // Event fired when Playback changes.
        public event PlaybackEventHandler PlaybackChanged;

        #endregion


        #region Internal Methods

        /// <summary>
        /// The value passed is sent as given and need not match Playing.
        /// </summary>
        internal void NotifyPlaybackChanged(bool play)
        {
            OnPlaybackChanged(new PlaybackEventArgs(play));
        }

        #endregion


        #region Private Methods

        private void OnPlaybackChanged(PlaybackEventArgs e)
        {
            // With no subscribers the event is skipped.
            if (PlaybackChanged != null)
            {
                PlaybackChanged(this, e);
            }
        }

        #endregion

    }
}
