/*
 * Stacks a live video player, an overlay panel and a transparent panel into one editor view,
 * switching between moving video during playback and a still-frame overlay, drawn with brightness,
 * contrast, gamma, cropping and image overlay, while paused. OpenVideoAsync must run before most
 * members, because the size, scale and trim values read SourceVideoInfo, which only that method
 * sets. Initialize subscribes to a timeline, whose playhead and trim edits pause the player and
 * seek it, adding HiddenTrimMilliseconds to trim edges. During playback a 10 ms timer reports the
 * position and stops at the trim end, and player state changes are marshalled onto the UI thread
 * and handled by DoUI.
 */
#nullable enable
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Ribbon;
using Zaldaren.Video.Design.CustomControls;
using Zaldaren.Video.Design.Interfaces;
using Zaldaren.Video.Encoder;
using Zaldaren.Video.Encoding;
using Zaldaren.Windows.Forms;
using DoubleExtensions = Zaldaren.DoubleExtensions;

namespace Zaldaren.Video.Design.UserControls
{
    internal sealed class CompositeVideoPlayer :
        BaseUserControl,
        IVideoPlayer,
        IVideoPlayerEventProvider
    {
        /// <summary>
        /// Polling period of the playback timer; CreatePlaybackTimer rounds it to a whole number of
        /// milliseconds for the WinForms timer.
        /// </summary>
        private static readonly TimeSpan VideoPlaybackTimerInterval = TimeSpan.FromMilliseconds(10);
        private const int PaddingPixels = 15;
        /// <summary>
        /// 15 - 15 / 3 = 15 - 5 = 10 pixels, used both as the shadow offset and as the shadow size
        /// in OnPaintBackground.
        /// </summary>
        private const int ShadowSizePixels = PaddingPixels - (PaddingPixels / 3);
        /// <summary>
        /// Subtracted from both control dimensions in VideoScale, and also reused as the alpha (50
        /// of 255) of the drop shadow colour.
        /// </summary>
        private const int MarginSizePixels = 50;

        /// <summary>
        /// Null means the registry has not been read yet; the ForceDisablePlayback getter fills it
        /// on first access.
        /// </summary>
        private bool? forceDisablePlayback;
        private readonly Timer videoPlaybackTimer;
        /// <summary>
        /// The form and the exact delegates are kept so OnHandleDestroyed can unsubscribe the same
        /// handlers it added.
        /// </summary>
        private Form? resizeForm;
        private EventHandler? resizeBeginHandler;
        private EventHandler? resizeEndHandler;

        // Event provider implementation
        public event VideoPlayerPositionChangeEventHandler CurrentPositionChange = delegate { };
        /// <summary>
        /// Each event starts with an empty delegate, so the raise methods below always find at
        /// least one target.
        /// </summary>
        public event VideoPlayerPlaybackStartedEventHandler PlaybackStarted = delegate { };
        public event VideoPlayerPlaybackPausedEventHandler PlaybackPaused = delegate { };
        public event VideoPlayerPlaybackStoppedEventHandler PlaybackStopped = delegate { };
        public event VideoPlayerCroppingRectangleChangeEventHandler CroppingRectangleChanged = delegate { };
        public event VideoPlayerCroppingRectangleDeletedEventHandler CroppingRectangleDeleted = delegate { };
        public event VideoPlayerImageOverlayDeletedEventHandler ImageOverlayDeleted = delegate { };
        public event VideoPlayerSourceVideoChanged SourceVideoChanged = delegate { };

        public CompositeVideoPlayer()
        {
            Volume = 100;

            InitializeComponent();

            // Created after InitializeComponent; the tick handler reads the player and trim values
            // only when it fires.
            videoPlaybackTimer = CreatePlaybackTimer();

            // Needs the child controls built by InitializeComponent.
            SetZOrder();

            // Once the player has opened a file, the still-frame overlay is shown rather than the
            // live player.
            void VideoEditorPlayer_Opened(object s, EventArgs e)
            {
                ShowOverlay(false);
            }

            VideoEditorPlayer.Opened += VideoEditorPlayer_Opened;

            // The player may raise this off the UI thread; Invoke marshals DoUI synchronously
            // because it touches controls and the timer.
            VideoEditorPlayer.PlaybackStateChanged += (sender, args) =>
            {
                if (InvokeRequired)
                {
                    Invoke(new Action(DoUI));
                }
                else
                {
                    DoUI();
                }
            };
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // fixes the borked resizing
            var form = FindForm();

            // Hiding the whole control while the form is dragged stops the video from being shown
            // during the resize; ResizeEnd shows it again.
            void ResizeBegin(object sender, EventArgs args)
            {
                // Hide the control when resizing begins to disable video preview
                Hide();
            }

            void ResizeEnd(object sender, EventArgs args)
            {
                Show();
            }

            // If the handle is recreated, this runs again and subscribes again, so the previous
            // pair must already have been removed in OnHandleDestroyed.
            resizeForm = form;
            resizeBeginHandler = ResizeBegin;
            resizeEndHandler = ResizeEnd;
            form.ResizeBegin += resizeBeginHandler;
            form.ResizeEnd += resizeEndHandler;
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (resizeForm != null)
            {
                resizeForm.ResizeBegin -= resizeBeginHandler;
                resizeForm.ResizeEnd -= resizeEndHandler;
                resizeForm = null;
            }

            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Each call adds another set of handlers, so calling it twice with the same provider makes
        /// every timeline event run twice.
        /// </summary>
        public void Initialize(ITimelineEventProvider timelineEventProvider)
        {
            timelineEventProvider.PlayheadPositionChange += timelineEventProvider_PlayheadPositionChange;
            timelineEventProvider.TrimToggled += timelineEventProvider_TrimToggled;
            timelineEventProvider.TrimStartPositionChange += timelineEventProvider_TrimStartPositionChange;
            timelineEventProvider.TrimEndPositionChange += timelineEventProvider_TrimEndPositionChange;
        }

        // Event provider implementation
        public Control Control => this;

        /// <summary>
        /// Fits the video into the control minus a 50 px margin and never scales up. Example:
        /// control 1330x770 gives 1280x720; a 1920x1080 video scales by min(0.667, 0.667) = 0.667,
        /// while a 640x360 video gives 2.0 and is capped at 1.
        /// </summary>
        public double VideoScale
        {
            get
            {
                var controlSize = new Size(Size.Width - MarginSizePixels, Size.Height - MarginSizePixels);
                var widthScale = (float)controlSize.Width / SourceVideoSize.Width;
                var heightScale = (float)controlSize.Height / SourceVideoSize.Height;

                return Math.Min(Math.Min(widthScale, heightScale), 1);
            }
        }

        public Rectangle ControlBounds => VideoEditorPlayer.Control.Bounds;

        public bool EditMode => true;

        public IVideoInfo SourceVideoInfo { get; private set; }

        public Size SourceVideoSize => SourceVideoInfo.FrameSize;

        public string SourceVideoFileName => SourceVideoInfo.FileName;

        /// <summary>
        /// Duration is rounded here, e.g. 1234.6 becomes 1235.
        /// </summary>
        public int DurationMilliseconds => (int)Math.Round(SourceVideoInfo.Duration);

        public int CurrentPositionMilliseconds
        {
            get => VideoEditorPlayer.PositionMilliseconds;
            // Seeking also refreshes the overlay's still frame, so the paused view shows the new
            // position.
            private set
            {
                VideoEditorPlayer.PositionMilliseconds = value;
                UpdateOverlayImage();
            }
        }

        /// <summary>
        /// The filter values live on the overlay panel, which applies them when it paints;
        /// Invalidate queues that repaint. The gamma and contrast setters below work the same way.
        /// </summary>
        public int Brightness
        {
            get => overlayPanel.VideoBrightness;
            set
            {
                overlayPanel.VideoBrightness = value;
                overlayPanel.Invalidate();
            }
        }

        public int Contrast
        {
            get => overlayPanel.VideoContrast;
            set
            {
                overlayPanel.VideoContrast = value;
                overlayPanel.Invalidate();
            }
        }

        public int Gamma
        {
            get => overlayPanel.VideoGamma;
            set
            {
                overlayPanel.VideoGamma = value;
                overlayPanel.Invalidate();
            }
        }

        public int Volume { get; set; }

        public bool HasOverlay => overlayPanel.HasImageOverlay;

        public bool OverlayOverlapsCroppedRegion => overlayPanel.ImageOverlayOverlapsCroppedRegion();

        public string OverlayFile
        {
            get => overlayPanel.ImageOverlayFile;
            set => overlayPanel.ImageOverlayFile = value;
        }

        /// <summary>
        /// Returns 0 and ignores writes while overlayPanel is null.
        /// </summary>
        public float OverlayTransparency
        {
            get => overlayPanel?.ImageOverlayTransparency ?? 0;
            set
            {
                if (overlayPanel != null)
                {
                    overlayPanel.ImageOverlayTransparency = value;
                    overlayPanel.Invalidate();
                }
            }
        }

        public Point OverlayOriginalLocation => overlayPanel.ImageOverlayOriginalRectangle.Location;

        public Point OverlayLocation => overlayPanel.ImageOverlayRectangle.Location;

        public Size OverlayOriginalSize => overlayPanel.ImageOverlayOriginalRectangle.Size;

        public Size OverlaySize => overlayPanel.ImageOverlayRectangle.Size;

        public Size OverlayMinimumSize => overlayPanel.ImageOverlayMinimumSize;

        public bool ShowOverlayHandles
        {
            set => overlayPanel.ShowImageOverlayHandles = value;
        }

        /// <summary>
        /// Turning cropping off raises CroppingRectangleDeleted first; in either direction
        /// CroppingRectangleChanged then reports the panel's current rectangle.
        /// </summary>
        public bool CroppingEnabled
        {
            get => overlayPanel.CroppingEnabled;
            set
            {
                overlayPanel.CroppingEnabled = value;

                if (!value)
                {
                    OnCroppingRectangleDeleted();
                }

                // Notify subscribers that the cropping is changed.
                OnCroppingRectangleChanged(overlayPanel.CroppingRectangle);
            }
        }

        public Rectangle CroppingRectangle => overlayPanel.CroppingRectangle;

        public bool TrimEnabled { get; private set; }

        public int HiddenTrimMilliseconds { get; private set; }

        public int TrimStartPositionMilliseconds { get; private set; }

        public int TrimEndPositionMilliseconds { get; private set; }

        /// <summary>
        /// Read lazily from the registry once and cached; setting it updates the cache and writes
        /// the value back.
        /// </summary>
        public bool ForceDisablePlayback
        {
            get
            {
                if (forceDisablePlayback == null)
                {
                    forceDisablePlayback = CheckForceDisablePlaybackInRegistry();
                    return forceDisablePlayback.Value;
                }

                return forceDisablePlayback.Value;
            }
            set
            {
                forceDisablePlayback = value;
                SetForceDisablePlaybackInRegistry();
            }
        }

        private bool playbackEnabled = true;

        /// <summary>
        /// Disabling switches the view to the still-frame overlay; enabling does not switch it back
        /// to live video.
        /// </summary>
        public bool PlaybackEnabled
        {
            get => playbackEnabled;
            set
            {
                playbackEnabled = value;

                if (!playbackEnabled)
                {
                    ShowOverlay(false);
                }
            }
        }

        private IVideoPlayerControl VideoEditorPlayer => videoEditorPlayer;

        /// <summary>
        /// A file with no video stream or a zero frame dimension cannot be played or encoded here.
        /// </summary>
        private bool CanEncode =>
            SourceVideoInfo.HasVideo &&
            SourceVideoInfo.FrameSize.Width > 0 &&
            SourceVideoInfo.FrameSize.Height > 0;

        /// <summary>
        /// Applies filters from the package, loads file info, and re-lays out the controls. It then
        /// opens the file in the player and sets up overlays and trim. The result is None when the
        /// file has no usable video or the player fails to open it, StillFrames when playback is
        /// disabled by setting, otherwise Normal.
        /// </summary>
        public async Task<Tuple<PlaybackType, IVideoInfo>> OpenVideoAsync(string videoFileName, IEncodingPackage? encodingPackage, int hiddenTrimMilliseconds, bool isChange)
        {
            if (encodingPackage != null)
            {
                // Apply the filters from the encoding package.
                Brightness = encodingPackage.Brightness;
                Contrast = encodingPackage.Contrast;
            }

            // The info is loaded synchronously through an encoder before the player opens the
            // file.
            var sourceVideoInfo = SourceVideoInfo = GetVideoInfo(videoFileName);

            // Raised before the CanEncode check, so subscribers get the frame size even when the
            // method returns None.
            OnSourceVideoChanged(new Size(SourceVideoSize.Width, SourceVideoSize.Height));

            // happens when cropping preview is running and new video clip is selected
            // We need to force the layout to resize the controls correctly because the playback is forced off below due to
            // registry setting WebpageRecorderConfiguration.DisableVideoPlayback
            OnSizeChanged(new EventArgs());

            if (!CanEncode)
            {
                return Tuple.Create(PlaybackType.None, sourceVideoInfo);
            }

            // ConfigureAwait(true) resumes on the UI thread, which the following panel
            // initialisation requires.
            var result = await VideoEditorPlayer.OpenFileAsync(videoFileName).ConfigureAwait(true);

            if (result)
            {
                // Initialize overlays.
                overlayPanel.Initialize(this, encodingPackage, isChange);

                transparentPanel.Initialize(this, overlayPanel);

                // The trim range is reset to run from the hidden trim offset up to the truncated
                // duration, e.g. hidden 2000 and duration 9999.7 give 2000 to 9999.
                HiddenTrimMilliseconds = hiddenTrimMilliseconds;
                TrimStartPositionMilliseconds = hiddenTrimMilliseconds;
                TrimEndPositionMilliseconds = (int)SourceVideoInfo.Duration;

                if (ForceDisablePlayback)
                {
                    return Tuple.Create(PlaybackType.StillFrames, sourceVideoInfo);
                }

                return Tuple.Create(PlaybackType.Normal, sourceVideoInfo);
            }

            return Tuple.Create(PlaybackType.None, sourceVideoInfo);
        }

        /// <summary>
        /// The play task is not awaited; the timer and PlaybackStarted start at once, and the live
        /// player is brought up over the overlay.
        /// </summary>
        public void Play()
        {
            VideoEditorPlayer.PlayAsync(); //don't care about the result, its already throwing exceptions if something went wrong
            videoPlaybackTimer.Start();
            OnPlaybackStarted();
            ShowVideo(false);
        }

        /// <summary>
        /// Only asks the player to pause; stopping the timer, raising PlaybackPaused and showing
        /// the overlay happen in DoUI once the player reports Paused.
        /// </summary>
        public void Pause()
        {
            VideoEditorPlayer.PauseAsync();
        }

        /// <summary>
        /// The player is paused rather than closed, and the position is rewound to the trim start,
        /// which through the setter also refreshes the still frame.
        /// </summary>
        public void Stop()
        {
            VideoEditorPlayer.PauseAsync(); //don't care about the result, its already throwing exceptions if something went wrong
            videoPlaybackTimer.Stop();
            CurrentPositionMilliseconds = TrimStartPositionMilliseconds;
            OnPlaybackStopped();
            ShowVideo(false);
        }

        /// <summary>
        /// Returns filters, volume, cropping and image overlay to their defaults; turning cropping
        /// off also raises the crop events.
        /// </summary>
        public void Reset()
        {
            Brightness = 0;
            Contrast = 0;
            Volume = 100;
            CroppingEnabled = false;
            // Rebuilt after cropping is turned off so the next enable starts from a fresh
            // rectangle.
            overlayPanel.CreateInitialCropRectangle();
            OverlayFile = string.Empty;
        }

        public void Close()
        {
            // Close and Exit do the same thing.
            VideoEditorPlayer.Close(); //close the editor player so that the media doesn't lock the file
        }

        public void Exit()
        {
            VideoEditorPlayer.Close(); //close the editor player so that the media doesn't lock the file
        }

        /// <summary>
        /// Grabs a fresh still frame first, then puts the overlay on top and hides the live player.
        /// </summary>
        public void ShowOverlay(bool force)
        {
            UpdateOverlayImage();

            overlayPanel.MimicVideo = true;
            overlayPanel.Show();
            VideoEditorPlayer.Control.Hide();
            overlayPanel.BringToFront();
        }

        public void ShowVideo(bool force)
        {
            VideoEditorPlayer.Control.Show();
            overlayPanel.Hide();
        }

        public void OnCroppingRectangleChanged(Rectangle croppingRectangle)
        {
            CroppingRectangleChanged?.Invoke(croppingRectangle);
        }

        public void OnImageOverlayDeleted()
        {
            ImageOverlayDeleted?.Invoke();
        }

        /// <summary>
        /// The shadow is drawn behind the overlay panel, offset by 10 px and 20 px smaller in each
        /// dimension, in black at alpha 50.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);
            e.Graphics.DrawDropShadow(
                new Rectangle(
                    overlayPanel.Location.X + ShadowSizePixels,
                    overlayPanel.Location.Y + ShadowSizePixels,
                    overlayPanel.Width - 20,
                    overlayPanel.Height - 20),
                ShadowSizePixels,
                Color.FromArgb(MarginSizePixels, Color.Black));
        }
        /// <summary>
        /// Sizes the player to the scaled video and centres it. Example: control 1330x770 with a
        /// 1920x1080 video gives scale 0.667, size 1280x720 and location (665 - 640, 385 - 360) =
        /// (25, 25).
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // Skipped until a video is opened, since VideoScale reads SourceVideoInfo.
            if (SourceVideoInfo != null)
            {
                var controlCenter = new Point(Width / 2, Height / 2);

                VideoEditorPlayer.Control.Size = new Size(
                    (int)Math.Round(SourceVideoSize.Width * VideoScale),
                    (int)Math.Round(SourceVideoSize.Height * VideoScale));

                VideoEditorPlayer.Control.Location =
                    new Point(
                        controlCenter.X - VideoEditorPlayer.Control.Size.Width / 2,
                        controlCenter.Y - VideoEditorPlayer.Control.Size.Height / 2);

                overlayPanel.ReSize(this);
                transparentPanel.ReSize(this);
            }
        }

        /// <summary>
        /// On each tick, reaching or passing the trim end calls Stop, which rewinds to the trim
        /// start; otherwise the current position is reported.
        /// </summary>
        private Timer CreatePlaybackTimer()
        {
            var timer = new Timer()
            {
                Interval = VideoPlaybackTimerInterval.TotalMilliseconds.RoundToInt()
            };

            timer.Tick += (s, e) =>
            {
                if (CurrentPositionMilliseconds >= TrimEndPositionMilliseconds)
                {
                    Stop();
                    return;
                }

                OnCurrentPositionChange(CurrentPositionMilliseconds);
            };

            return timer;
        }

        /// <summary>
        /// Each SendToBack moves a control below all others, so the last one sent ends lowest: the
        /// player at the bottom, the overlay above it, the transparent panel on top.
        /// </summary>
        private void SetZOrder()
        {
            // First send everything to back
            transparentPanel.SendToBack();
            overlayPanel.SendToBack();
            VideoEditorPlayer.Control.SendToBack();
        }

        /// <summary>
        /// The panel's previous bitmap is disposed before being replaced; Refresh repaints at once
        /// rather than waiting for the next paint message.
        /// </summary>
        private void UpdateOverlayImage()
        {
            // get and dispose of the old image
            var image = VideoEditorPlayer.StillFrame;

            overlayPanel.VideoBitmap?.Dispose();
            overlayPanel.VideoBitmap = null;
            overlayPanel.VideoBitmap = image;
            overlayPanel.Refresh();
        }

        private void DoUI()
        {
            // None and Playing need no UI change; any other unlisted state throws.
            switch (VideoEditorPlayer.PlaybackState)
            {
                case PlaybackState.None:
                case PlaybackState.Playing:
                    return;
                case PlaybackState.Paused:
                    videoPlaybackTimer.Stop();
                    OnPlaybackPaused();
                    ShowOverlay(false);
                    return;
                case PlaybackState.Stopped:
                    // A player-side stop rewinds to the trim start like Stop does, and stops
                    // the playback timer.
                    videoPlaybackTimer.Stop();
                    CurrentPositionMilliseconds = TrimStartPositionMilliseconds;
                    OnPlaybackStopped();
                    ShowVideo(false);
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void OnCurrentPositionChange(int positionMilliseconds)
        {
            CurrentPositionChange?.Invoke(positionMilliseconds);
        }

        private void OnPlaybackStarted()
        {
            PlaybackStarted?.Invoke();
        }

        private void OnPlaybackPaused()
        {
            PlaybackPaused?.Invoke();
        }

        private void OnPlaybackStopped()
        {
            PlaybackStopped?.Invoke();
        }

        private void OnCroppingRectangleDeleted()
        {
            CroppingRectangleDeleted?.Invoke();
        }

        private void OnSourceVideoChanged(Size videoSize)
        {
            SourceVideoChanged?.Invoke(videoSize);
        }

        private bool CheckForceDisablePlaybackInRegistry()
        {
            // An empty or unparsable value counts as false; bool.Parse accepts "true" or "false"
            // in any letter case.
            var setting = RegistrySettings.DisableVideoPlayback;

            if (!string.IsNullOrEmpty(setting))
            {
                try
                {
                    return bool.Parse(setting);
                }
                catch (FormatException)
                {
                }
            }

            return false;
        }

        private void SetForceDisablePlaybackInRegistry()
        {
            // Written as "True" or "False", which CheckForceDisablePlaybackInRegistry reads back.
            RegistrySettings.DisableVideoPlayback = ForceDisablePlayback.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A position equal to the current one is ignored, so no pause or seek happens then.
        /// </summary>
        private void timelineEventProvider_PlayheadPositionChange(int positionMilliseconds)
        {
            if (CurrentPositionMilliseconds != positionMilliseconds)
            {
                Pause();
                CurrentPositionMilliseconds = positionMilliseconds;
            }
        }

        /// <summary>
        /// Trim edges from the timeline get HiddenTrimMilliseconds added before storing, while the
        /// seek uses the raw start. Example: hidden 2000 and timeline start 500 seek to 500 but
        /// store TrimStart 2500.
        /// </summary>
        private void timelineEventProvider_TrimToggled(bool enabled, int trimStartPositionMilliseconds, int trimEndPositionMilliseconds)
        {
            Pause();
            TrimEnabled = enabled;
            CurrentPositionMilliseconds = trimStartPositionMilliseconds;
            TrimStartPositionMilliseconds = trimStartPositionMilliseconds + HiddenTrimMilliseconds;
            TrimEndPositionMilliseconds = trimEndPositionMilliseconds + HiddenTrimMilliseconds;
        }

        /// <summary>
        /// Same offset rule as TrimToggled, applied to the start edge only.
        /// </summary>
        private void timelineEventProvider_TrimStartPositionChange(int positionMilliseconds)
        {
            Pause();
            CurrentPositionMilliseconds = positionMilliseconds;
            TrimStartPositionMilliseconds = positionMilliseconds + HiddenTrimMilliseconds;
        }

        /// <summary>
        /// Same offset rule as TrimToggled, applied to the end edge only; the timer stops playback
        /// at this value.
        /// </summary>
        private void timelineEventProvider_TrimEndPositionChange(int positionMilliseconds)
        {
            Pause();
            CurrentPositionMilliseconds = positionMilliseconds;
            TrimEndPositionMilliseconds = positionMilliseconds + HiddenTrimMilliseconds;
        }

        /// <summary>
        /// A throwaway encoder is used only to read the input file's properties.
        /// </summary>
        private static IVideoInfo GetVideoInfo(string videoFileName)
        {
            var encoder = new Encoding.Encoder();
            encoder.LoadInputVideo(videoFileName);
            return encoder.InputVideoInfo;
        }

        /// <summary>
        /// Disposes designer components and the playback timer when called from Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            if (disposing)
            {
                videoPlaybackTimer.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;
        /// <summary>
        /// Designer-created children, layered by SetZOrder and all sized to the player's default
        /// 1280x720.
        /// </summary>
        private VideoEditorPlayer videoEditorPlayer;
        private TransparentPanel transparentPanel;
        private OverlayPanel overlayPanel;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.videoEditorPlayer = new VideoEditorPlayer();
            this.transparentPanel = new TransparentPanel();
            this.overlayPanel = new OverlayPanel();
            SuspendLayout();
            //
            // videoEditorPlayer
            //
            this.videoEditorPlayer.Location = new System.Drawing.Point(0, 0);
            this.videoEditorPlayer.Name = "videoEditorPlayer";
            this.videoEditorPlayer.Size = new System.Drawing.Size(1280, 720);
            this.videoEditorPlayer.TabIndex = 0;
            //
            // transparentPanel
            //
            this.transparentPanel.Anchor = AnchorStyles.None;
            this.transparentPanel.Location = new System.Drawing.Point(0, 0);
            this.transparentPanel.Name = "transparentPanel";
            this.transparentPanel.Size = new System.Drawing.Size(1280, 720);
            this.transparentPanel.TabIndex = 2;
            //
            // overlayPanel
            //
            this.overlayPanel.Anchor = AnchorStyles.None;
            this.overlayPanel.BackColor = System.Drawing.Color.Transparent;
            this.overlayPanel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.overlayPanel.Location = new System.Drawing.Point(0, 0);
            this.overlayPanel.Name = "overlayPanel";
            this.overlayPanel.Size = new System.Drawing.Size(1280, 720);
            this.overlayPanel.TabIndex = 3;
            //
            // CompositeVideoPlayer
            //
            base.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            base.AutoScaleMode = AutoScaleMode.None;
            base.Controls.Add(this.videoEditorPlayer);
            base.Controls.Add(this.transparentPanel);
            base.Controls.Add(this.overlayPanel);
            base.Name = "CompositeVideoPlayer";
            base.Size = new System.Drawing.Size(1280, 720);
            ResumeLayout(false);

        }
        #endregion
    }
}
