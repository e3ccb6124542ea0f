namespace Zaldaren.Video.Design.UserControls
{
#nullable enable
    using System;
    using System.Drawing;
    using System.Threading.Tasks;

    using Zaldaren.Video.Design.Interfaces;
    using Zaldaren.Video.Design.StillFrames;

    /// <summary>
    /// A video player used to edit video content.
    /// </summary>
    internal sealed class VideoEditorPlayer
        : ChromiumVideoPlayer, IVideoPlayerControl
    {
        /// <summary>
        /// Created per opened file and disposed on Close; members using the null-forgiving operator
        /// assume a file is open.
        /// </summary>
        private IStillFrameSource? stillFrameSource;

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoEditorPlayer"/> class.
        /// </summary>
        internal VideoEditorPlayer()
            : base(controlsData: null, volume: 0.5)
        {
        }

        /// <summary>
        /// Event that fires when the video is opened.
        /// </summary>
        public event EventHandler? Opened;

        /// <inheritdoc/>
        public System.Windows.Forms.Control Control => this;

        /// <inheritdoc/>
        public Image? StillFrame => this.stillFrameSource!.Current;

        /// <inheritdoc/>
        public int PositionMilliseconds
        {
            // Reports the position this class last recorded, not a fresh query of the player.
            get => this.CurrentPosition.TotalMilliseconds.RoundToInt();
            set
            {
                // Positions outside 0 up to duration are ignored; before metadata loads the
                // duration is 0, so every seek is ignored.
                if (value < 0 || value >= this.DurationMilliseconds)
                {
                    return;
                }

                // Not awaited; the setter returns before the seek finishes.
                this.SeekAsync(value);
            }
        }

        /// <summary>
        /// Gets or sets the duration of the video in milliseconds.
        /// </summary>
        private int DurationMilliseconds { get; set; }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.stillFrameSource?.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <inheritdoc/>
        Task<bool> IVideoPlayerControl.OpenFileAsync(string videoFilePath)
        {
            // The browser is set up before opening; an IOException from creating the preview makes
            // this return false, not throw.
            this.InitializeBrowser();
            try
            {
                var preview = VideoPreviewFile.Create(videoFilePath);
                return this.OpenFileAsync(preview);
            }
            catch (System.IO.IOException)
            {
                // IO Exceptions happen when FFmpeg is still generating video file
                // We'll ignore until retry generates the actual video file.
                return Task.FromResult(false);
            }
        }

        /// <inheritdoc/>
        public void Close()
        {
            this.stillFrameSource?.Dispose();
            this.stillFrameSource = null;
            // Leaves the browser in place; only the still-frame source and the state are cleared.
            this.PlaybackState = PlaybackState.None;
        }

        /// <inheritdoc/>
        public override async Task PlayAsync()
        {
            // Re-seeks to the recorded position first so playback starts where the playhead was.
            this.SeekAsync(this.PositionMilliseconds);
            await base.PlayAsync().ConfigureAwait(false);
            this.PlaybackState = PlaybackState.Playing;
        }

        /// <inheritdoc/>
        public override void SeekAsync(int milliseconds)
        {
            // The position is recorded before the player seeks so PositionMilliseconds reflects
            // the target at once.
            this.CurrentPosition = TimeSpan.FromMilliseconds(milliseconds);

            base.SeekAsync(milliseconds);

            this.stillFrameSource!.Seek(this.CurrentPosition);
        }

        /// <inheritdoc/>
        protected override async Task<bool> OpenAsync(string url, bool useAbsolutePath)
        {
            // The still-frame source is created before opening so seeks raised during opening can
            // use it.
            this.stillFrameSource = StillFrameProvider.GetStillFrameSource(url);
            // Opened fires and the state becomes Paused only after the base open completes.
            var seeked = await base.OpenAsync(url, useAbsolutePath).ConfigureAwait(true);
            this.NotifyOpened();
            this.PlaybackState = PlaybackState.Paused;
            return seeked;
        }

        /// <inheritdoc/>
        protected override void OnMetadataLoaded(double durationSeconds)
        {
            base.OnMetadataLoaded(durationSeconds);
            // For example, 12.3456 seconds becomes 12346 milliseconds.
            this.DurationMilliseconds = TimeSpan.FromSeconds(durationSeconds).TotalMilliseconds.RoundToInt();
        }

        /// <inheritdoc/>
        protected override void OnPlaying(double currentTimeSeconds)
        {
            base.OnPlaying(currentTimeSeconds);
            this.CurrentPosition = TimeSpan.FromSeconds(currentTimeSeconds);
        }

        /// <inheritdoc/>
        protected override void OnPaused(double currentTimeSeconds)
        {
            this.CurrentPosition = TimeSpan.FromSeconds(currentTimeSeconds);
            // The still frame follows the paused position so a paused player shows the right
            // frame.
            this.stillFrameSource!.Seek(this.CurrentPosition);

            base.OnPaused(currentTimeSeconds);
        }

        /// <inheritdoc/>
        protected override void OnSeeked(double currentTimeSeconds)
        {
            base.OnSeeked(currentTimeSeconds);
            // Uses the recorded position, not the reported time, and tolerates a source already
            // cleared by Close.
            this.stillFrameSource?.Seek(this.CurrentPosition);
        }

        /// <inheritdoc />
        protected override void OnEnded()
        {
            // At the end the position and still frame return to the start.
            this.CurrentPosition = TimeSpan.FromSeconds(0);
            this.stillFrameSource!.Seek(this.CurrentPosition);
            base.OnEnded();
        }

        /// <summary>
        /// Notifies that the video has been opened.
        /// </summary>
        private void NotifyOpened()
        {
            this.OnOpened(EventArgs.Empty);
        }

        /// <summary>
        /// Handles the <see cref="VideoEditorPlayer.Opened"/> event for this instance.
        /// </summary>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnOpened(EventArgs e)
        {
            this.Opened?.Invoke(this, e);
        }
    }
}
