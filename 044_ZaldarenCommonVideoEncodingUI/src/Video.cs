/*
 * Previews a source video for encoding in a WinForms user control that stacks a video player
 * control, an overlay panel and a transparent panel. OpenVideo probes the file with an encoder and
 * the player, then chooses normal playback, still frames or none, and works out scale factors
 * between source and display coordinates. Timeline events from an ITimelineEventProvider set the
 * current position and signal a background thread, which marshals UpdateVideo onto the player's
 * thread to seek. During playback a timer follows the player's clock and raises position events,
 * while a per-frame drawing callback paints the crop shading and overlay image. Initialize must
 * run after construction to wire events and start the thread, and Exit or Dispose ends it; outward
 * positions exclude HiddenTrimMilliseconds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Video.Design.CustomControls;
using Zaldaren.Design;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;
using Microsoft.Win32;
using VidGrab;
using Zaldaren.Video.Encoding;
using Encoder=Zaldaren.Video.Encoding.Encoder;
using Timer=System.Windows.Forms.Timer;
using System.ComponentModel;
using System.Globalization;
using System.IO;

namespace Zaldaren.Common.Video.Encoding.UI
{
    /// <summary>
    /// Switches between two views: the live player when videoVisible is true, and the overlay panel
    /// showing a captured or saved frame when it is false. ShowVideo and ShowOverlay flip between
    /// them.
    /// </summary>
    public class Video : BaseUserControl, IVideoPlayer, IVideoPlayerEventProvider
    {
        #region Constants

        /// <summary>
        /// Padding on each side of the preview area; OnSizeChanged subtracts it twice per axis
        /// along with the shadow, so a 904x459 control leaves 854x409 for the video.
        /// </summary>
        private static readonly int PaddingPixels = 15;
        /// <summary>
        /// Shadow thickness passed to DrawDropShadow and also reserved on both sides of each axis
        /// in OnSizeChanged.
        /// </summary>
        private static readonly int ShadowSizePixels = 10;
        /// <summary>
        /// Used as openTimeoutMilliseconds unless the "VideoOpenTimeoutMilliseconds" setting
        /// parses; OpenVideoPlayer waits this long for the player-opened event.
        /// </summary>
        private static readonly int DefaultOpenTimeoutMilliseconds = 60000; //60 seconds
        /// <summary>
        /// Compared with the absolute difference of two width/height ratios and overridable by
        /// "VideoAspectRatioTolerance"; for example 640x480 (1.333) against 720x480 (1.5) differs
        /// by 0.167, which passes.
        /// </summary>
        private static readonly float DefaultAspectRatioTolerance = 0.2f; //the ratio between frame width to height of the source video
        //that is used to determine whether the video can be played back at the correct aspect or if still frames are used
        //instead.
        private static readonly int VideoPlaybackTimerInterval = 10;
        #endregion

        #region Constructors

        /// <summary>
        /// Builds the child controls, reads the registry playback flag, and sets up the playback
        /// timer in the disabled state.
        /// </summary>
        public Video()
        {
            InitializeComponent();

            // Writes the forceDisablePlayback field directly rather than the property, so reading
            // the flag does not write it back to the registry.
            CheckForceDisablePlaybackInRegistry();

            //video playback timer
            videoPlaybackTimer = new Timer();
            // Stays off until the first drawing callback after playback begins calls
            // StartPlaybackTimer, so ticks only compare against a running player.
            videoPlaybackTimer.Enabled = false;
            videoPlaybackTimer.Interval = VideoPlaybackTimerInterval;
            videoPlaybackTimer.Tick += videoPlaybackTimer_Tick;

            //set the Videograbber licence string
            videoGrabber.LicenseString = "VIDEOGRABBER-LICENSE-KEY-PLACEHOLDER";

            //set Videograbber border style
            videoGrabber.BorderStyle = BorderStyle.None;

            //ensure the player is not automatically started
            videoGrabber.AutoStartPlayer = false;

            // Overrides the designer value false set in InitializeComponent, as do AutoStartPlayer
            // and BorderStyle above.
            videoGrabber.FrameCaptureWithoutOverlay = true;

            // Each SendToBack moves a control to the bottom of the z-order, so after these three
            // calls the transparent panel is on top, the overlay panel is in the middle and the
            // player is at the back.
            transparentPanel.SendToBack();
            overlayPanel.SendToBack();
            videoGrabber.SendToBack();
        }

        #region GDI Drawing

        /// <summary>
        /// Paints a translucent drop shadow behind the overlay panel, inset 10 pixels on every
        /// side; a 208x200 panel at (539,87) gives the rectangle (549,97,188,180).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ImagingHelper.DrawDropShadow(e.Graphics, new Rectangle(overlayPanel.Location.X + 10,
                                                                   overlayPanel.Location.Y + 10,
                                                                   overlayPanel.Width - 20,
                                                                   overlayPanel.Height - 20), ShadowSizePixels,
                                         Color.FromArgb(50, Color.Black));
        }
        #endregion

        #endregion

        #region Private Variables
        /// <summary>
        /// Manual-reset event set by UpdateCurrentPosition and waited on by the position thread; it
        /// stays set until the thread resets it.
        /// </summary>
        private ManualResetEvent currentPositionChangedEvent = new ManualResetEvent(false);
        /// <summary>
        /// Only stored; Close and Reset restore it to 100, and OpenVideo may take it from the
        /// encoding package.
        /// </summary>
        int volume = 100;
        /// <summary>
        /// Display scale from OnSizeChanged, at most 1; it sizes the player and sets the width of
        /// the crop border lines.
        /// </summary>
        private double videoScale = 1;
        /// <summary>
        /// True when the player shows frames; false means still frames are rendered through the
        /// encoder and shown on the overlay panel.
        /// </summary>
        private bool playbackEnabled = true;
        /// <summary>
        /// Reset and then waited on in OpenVideoPlayer; set by the player-opened handler.
        /// </summary>
        private ManualResetEvent playerOpenedEvent = new ManualResetEvent(false);

        #endregion

        #region Events

        #region Current Position Change

        /// <summary>
        /// Listeners receive timeline positions, which are the internal position minus the hidden
        /// trim.
        /// </summary>
        public event VideoPlayerPositionChangeEventHandler CurrentPositionChange;

        /// <summary>
        /// Converts an internal position to a timeline one; with a hidden trim of 2000 ms, an
        /// internal 5000 ms is reported as 3000 ms.
        /// </summary>
        public void OnCurrentPositionChange(
            int positionMilliseconds)
        {
            if (CurrentPositionChange != null)
            {
                CurrentPositionChange(
                    positionMilliseconds - hiddenTrimMilliseconds);
            }
        }
        /// <summary>
        /// Runs every 10 ms on the control's thread while playing. It stops at the trim end;
        /// otherwise it reads the player's clock and may move the current position forward.
        /// </summary>
        private void videoPlaybackTimer_Tick(
            object sender,
            EventArgs e)
        {

            // Stop rewinds to the trim start and raises PlaybackStopped, so playback never runs
            // past the trim end by more than one tick plus any player lead.
            if (CurrentPositionMilliseconds >= TrimEndPositionMilliseconds)
            {
                Stop();
                return;
            }

            // The player reports time in 100-nanosecond units; 52,000,000 becomes 5200 ms.
            int playerTimePositionMilliseconds = (int)(videoGrabber.PlayerTimePosition / 10000);

            //if the VideoGrabber has moved closer to time in the future than expected, and less
            //than 5000ms (5 seconds) than assume it has jumped ahead in time and we should compensate by
            //syncing to its time position as opposed to the expected time position

            if ((playerTimePositionMilliseconds > CurrentPositionMilliseconds)
                && ((playerTimePositionMilliseconds - this.CurrentPositionMilliseconds) < 5000))
            {
                // Only forward moves under 5000 ms are followed: current 5000 and player 5200
                // updates to 5200, while player 11000 or 4800 leaves the position and raises no
                // event.
                CurrentPositionMilliseconds = playerTimePositionMilliseconds;
                // The playhead follows along so that Play does not seek back to an older playhead
                // position.
                this.playheadPositionMilliseconds = CurrentPositionMilliseconds;
                OnCurrentPositionChange(
                    CurrentPositionMilliseconds);
            }

        }
        /// <summary>
        /// Reached through BeginInvoke from the drawing callback, so the timer is enabled on the
        /// control's own thread.
        /// </summary>
        public void StartPlaybackTimer()
        {
            this.videoPlaybackTimer.Enabled = true;
        }
        #endregion

        #region Playback Started

        public event VideoPlayerPlaybackStartedEventHandler PlaybackStarted;

        public void OnPlaybackStarted()
        {
            if (PlaybackStarted != null)
            {
                PlaybackStarted();
            }
        }
        #endregion
        #region Playback Paused

        /// <summary>
        /// Raised by Pause only when the player was not already paused.
        /// </summary>
        public event VideoPlayerPlaybackPausedEventHandler PlaybackPaused;

        public void OnPlaybackPaused()
        {
            if (PlaybackPaused != null)
            {
                PlaybackPaused();
            }
        }
        #endregion
        #region Playback Stopped

        /// <summary>
        /// Raised by Stop after the position has been rewound to the trim start and the frame
        /// updated.
        /// </summary>
        public event VideoPlayerPlaybackStoppedEventHandler PlaybackStopped;

        public void OnPlaybackStopped()
        {
            if (PlaybackStopped != null)
            {
                PlaybackStopped();
            }
        }
        #endregion

        #region Cropping Rectangle Changed

        /// <summary>
        /// Raised by the CroppingEnabled setter on every set, carrying the panel's current
        /// rectangle.
        /// </summary>
        public event VideoPlayerCroppingRectangleChangeEventHandler
            CroppingRectangleChanged;

        public void OnCroppingRectangleChanged(Rectangle croppingRectangle)
        {
            if (CroppingRectangleChanged != null)
            {
                CroppingRectangleChanged(croppingRectangle);
            }
        }
        #endregion
        #region Cropping Rectangle Deleted

        /// <summary>
        /// Raised only when cropping is turned off, just before the change event.
        /// </summary>
        public event VideoPlayerCroppingRectangleDeletedEventHandler
            CroppingRectangleDeleted;

        public void OnCroppingRectangleDeleted()
        {
            if (CroppingRectangleDeleted != null)
            {
                CroppingRectangleDeleted();
            }
        }
        #endregion

        #region Image Overlay File Deleted

        public event VideoPlayerImageOverlayDeletedEventHandler
            ImageOverlayDeleted;

        public void OnImageOverlayDeleted()
        {
            if (ImageOverlayDeleted != null)
            {
                ImageOverlayDeleted();
            }
        }
        #endregion
        #region SourceVideoChanged
        /// <summary>
        /// Raised by OpenVideo with the size from SourceVideoWidth and SourceVideoHeight, so it
        /// reflects whichever dimension source usePlayerSize selects.
        /// </summary>
        public event VideoPlayerSourceVideoChanged SourceVideoChanged;

        public void OnSourceVideoChanged(Size videoSize)
        {
            if (SourceVideoChanged != null)
            {
                SourceVideoChanged(videoSize);
            }
        }
        #endregion

        #region UpdateVideo

        /// <summary>
        /// These delegates carry calls across threads through Invoke and BeginInvoke.
        /// </summary>
        public delegate void UpdateVideoHandler(
            float positionMilliseconds);

        public delegate void ShowVideoHandler(
            bool force);

        public delegate void StartPlaybackTimerHandler();

        /// <summary>
        /// Seeks to an internal position. With the player in use and currently hidden, the player
        /// takes the overlay brightness and contrast and the next drawing callback is flagged to
        /// show it; with still frames, the overlay is refreshed instead.
        /// </summary>
        public void UpdateVideo(
            float positionMilliseconds)
        {
            if (this.playbackEnabled)
            {
                if (!videoVisible)
                {
                    videoGrabber.VideoProcessing_Brightness = Brightness;
                    // Scales contrast to the player's range: 50 becomes 64 and -100 becomes -128.
                    videoGrabber.VideoProcessing_Contrast = (int) Math.Round((double)((float)Contrast / 100 * 128));
                    makeVideoVisibleWithEffects = true;
                }
               

                UpdateImageOverlay();
                // Milliseconds become 100-nanosecond units: 1500 ms gives 15,000,000.
                long playerTimePosition = 10000 * (long)positionMilliseconds;

                videoGrabber.PlayerTimePosition = playerTimePosition;
           }
            else
            {
                // Forced so the still frame for the new position is loaded even when neither
                // cropping nor an overlay is active.
                ShowOverlay(true);

            }
        }

        #endregion

        #region TimelinePositionChangeThreadProc

        /// <summary>
        /// Body of the background position thread. Each time the event is signalled it snapshots
        /// the current position and runs UpdateVideo synchronously on the player's thread through
        /// Invoke.
        /// </summary>
        public void TimelinePositionChangeThreadProc()
        {

            // WaitOne with no timeout returns true every time, so this loop ends only when the
            // thread is aborted in Exit or Dispose.
            while (currentPositionChangedEvent.WaitOne())
            {
                object[] args = new object[1];
                // Snapshot taken so the comparison below can tell whether the position moved while
                // the seek was running.
                args[0] = (int)CurrentPositionMilliseconds;

                videoGrabber.Invoke(
                    new UpdateVideoHandler(UpdateVideo),
                    args);

                //we reset first and set again if the position has changed while the video was being updated -
                //so we'll just keep updating the movie in the loop. Once reset,
                //the WaitOne() call will block and wait for the next position change
                currentPositionChangedEvent.Reset();
                if ((int)args[0] != CurrentPositionMilliseconds)
                {
                    currentPositionChangedEvent.Set();
                }
            }
        }

        /// <summary>
        /// Adds the hidden trim to a timeline position and signals only when the result differs, so
        /// repeating the same position causes no new seek; with a hidden trim of 2000, a timeline
        /// 3000 stores 5000.
        /// </summary>
        private void UpdateCurrentPosition(int positionMilliseconds)
        {
            if (this.CurrentPositionMilliseconds != positionMilliseconds + hiddenTrimMilliseconds)
            {
                this.CurrentPositionMilliseconds = positionMilliseconds + hiddenTrimMilliseconds;
                currentPositionChangedEvent.Set();
            }
        }

        #endregion

        #region timeline_PlayheadPositionChange
        /// <summary>
        /// Pauses first so the playback timer stops moving the position, then seeks. The playhead
        /// gets the same internal value, so Play does not seek again.
        /// </summary>
        private void timeline_PlayheadPositionChange(int positionMilliseconds)
        {
            Pause();
            UpdateCurrentPosition(positionMilliseconds);
            this.playheadPositionMilliseconds = positionMilliseconds + hiddenTrimMilliseconds;

        }

        #endregion

        #region timeline_TrimStartPositionChange
        /// <summary>
        /// Also moves the preview to the new trim start, so the user sees the frame where the clip
        /// will begin.
        /// </summary>
        private void timeline_TrimStartPositionChange(int positionMilliseconds)
        {
            Pause();
            UpdateCurrentPosition(positionMilliseconds);
            this.TrimStartPositionMilliseconds =  positionMilliseconds + hiddenTrimMilliseconds;
        }
        #endregion

        #region timeline_TrimEndPositionChange
        /// <summary>
        /// Shows the frame at the new trim end; the playback timer stops once the current position
        /// reaches this value.
        /// </summary>
        private void timeline_TrimEndPositionChange(int positionMilliseconds)
        {
            Pause();
            UpdateCurrentPosition(positionMilliseconds);
            this.TrimEndPositionMilliseconds = positionMilliseconds + hiddenTrimMilliseconds;
        }
        #endregion

        #region timelineEventProvider_TrimToggled
        /// <summary>
        /// Seeks to the trim start and stores both bounds shifted by the hidden trim, whatever the
        /// value of enabled.
        /// </summary>
        private void timelineEventProvider_TrimToggled(bool enabled, int trimStartPositionMilliseconds, int trimEndPositionMilliseconds)
        {
            Pause();
            UpdateCurrentPosition(trimStartPositionMilliseconds);
            this.TrimStartPositionMilliseconds = trimStartPositionMilliseconds + hiddenTrimMilliseconds;
            this.TrimEndPositionMilliseconds = trimEndPositionMilliseconds + hiddenTrimMilliseconds;
        }
        #endregion

        #region overlayPanel_ImageOverlayChanged

        /// <summary>
        /// Keeps a private clone of the panel's overlay bitmap for the drawing callback. The old
        /// clone is disposed first; if the panel has no bitmap, the field stays null.
        /// </summary>
        private void overlayPanel_ImageOverlayChanged()
        {
            if (overlayImage != null)
            {
                overlayImage.Dispose();
                overlayImage = null;
            }

            if (overlayPanel.ImageOverlayBitmap != null)
            {

                overlayImage = (Bitmap)overlayPanel.ImageOverlayBitmap.Clone();
            }

        }
        #endregion

        #endregion

        #region Public Properties
        #region Video-oriented Properties

        #region Source Video Properties
        /// <summary>
        /// Set by OpenVideo and null before a file is opened; the size and duration properties read
        /// it directly whenever the player's size is not used.
        /// </summary>
        private VideoInfo vidInfo = null;

        public VideoInfo SourceVideoInfo
        {
            get { return vidInfo; }
        }

        //will return either the actual video width, if it doesn't need to be adjusted for
        //preferred aspect ratio, or if it must be adjusted for the preferred aspect ratio,
        //it will return the player's computed width factor.
        public int SourceVideoWidth
        {
            get {
                // usePlayerSize is chosen while the file is opened; with still frames the frame
                // size always comes from vidInfo.
                if (playbackEnabled && usePlayerSize)
                {
                    return this.videoGrabber.VideoWidth_PreferredAspectRatio;
                }
                else
                {
                    return vidInfo.FrameSize.Width;
                }
            }
        }

        //will return either the actual video height, if it doesn't need to be adjusted for
        //preferred aspect ratio, or if it must be adjusted for the preferred aspect ratio,
        //it will return the player's computed height factor.
        public int SourceVideoHeight
        {
            get {
                if (playbackEnabled && usePlayerSize)
                {
                    return this.videoGrabber.VideoHeight_PreferredAspectRatio;
                }
                else
                {
                    return vidInfo.FrameSize.Height;
                }
            }
        }

        /// <summary>
        /// Still-frame mode always reports no audio, because the player is closed then.
        /// </summary>
        public bool SourceVideoHasAudio
        {
            get { return playbackEnabled && videoGrabber.IsPlayerAudioStreamAvailable == TTriState.triYes; }
        }

        #endregion
        #region Control Properties

        /// <summary>
        /// Displayed size of the player after scaling, not the source size.
        /// </summary>
        public int ControlWidth
        {
            get { return videoGrabber.Size.Width; }
        }

        public int ControlHeight
        {
            get { return videoGrabber.Size.Height; }
        }

        public Point ControlLocation
        {
            get { return videoGrabber.Location; }
        }

        #endregion
        #region Duration

        private int currentPositionMilliseconds;
        /// <summary>
        /// Internal position, including the hidden trim. The control's thread writes it and the
        /// position thread reads it; the setter uses Interlocked.Exchange.
        /// </summary>
        public int CurrentPositionMilliseconds
        {
            get { long offset = currentPositionMilliseconds;
                return (int)(Interlocked.Read(ref offset));}
            set { Interlocked.Exchange(ref currentPositionMilliseconds, value); }
        }

        private int trimStartPositionMilliseconds;
        /// <summary>
        /// Stored in internal units, which include the hidden trim; the handlers and OpenVideo add
        /// the offset before assigning.
        /// </summary>
        public int TrimStartPositionMilliseconds
        {
            get { return trimStartPositionMilliseconds; }
            set { trimStartPositionMilliseconds = (int)value; }
        }

        private int trimEndPositionMilliseconds;
        /// <summary>
        /// Internal end bound checked by the playback timer; OpenVideo starts it at the full source
        /// duration.
        /// </summary>
        public int TrimEndPositionMilliseconds
        {
            get { return trimEndPositionMilliseconds; }
            set { trimEndPositionMilliseconds = (int)value; }
        }

        /// <summary>
        /// Treated as milliseconds, as OpenVideo sets the trim end from the same value; 10000.4
        /// with a hidden trim of 2000 gives 8000.
        /// </summary>
        public int DurationMilliseconds
        {
            get
            {
                return (int)Math.Round(vidInfo.Duration) - hiddenTrimMilliseconds;
            }
        }

        #endregion
        #region Overlay Properties

        #region Generic Overlay Properties

        /// <summary>
        /// Kept on the overlay panel; the player receives it only in UpdateVideo and when it enters
        /// the paused state.
        /// </summary>
        public int Brightness
        {
            get { return overlayPanel.VideoBrightness; }
            set
            {
                overlayPanel.VideoBrightness = value;
                overlayPanel.Invalidate();
            }
        }

        public int Contrast
        {
            get { return overlayPanel.VideoContrast; }
            set
            {
                overlayPanel.VideoContrast = value;
                overlayPanel.Invalidate();
            }
        }

        public int Gamma
        {
            get { return overlayPanel.VideoGamma; }
            set
            {
                overlayPanel.VideoGamma = value;
                overlayPanel.Invalidate();

            }
        }

        /// <summary>
        /// Only stored here; nothing in this control passes it to the player.
        /// </summary>
        public int Volume
        {
            get { return volume; }
            set { volume = value; }
        }
        /// <summary>
        /// Owned by this control: replaced in overlayPanel_ImageOverlayChanged and disposed there
        /// and in Dispose.
        /// </summary>
        private Bitmap overlayImage = null;

        public bool HasOverlay
        {
            get { return overlayPanel.HasImageOverlay; }
        }

        public bool OverlayOverlapsCroppedRegion
        {
            get { return overlayPanel.ImageOverlayOverlapsCroppedRegion(); }
        }
        public Bitmap OverlayImage
        {
            get { return overlayImage; }
        }

        /// <summary>
        /// Returns 0 before the panel exists. The drawing callback uses 1 minus this value as the
        /// overlay alpha, so 0.25 draws at 0.75 opacity.
        /// </summary>
        public float OverlayTransparency
        {
            get
            {
                if (overlayPanel != null)
                    return overlayPanel.ImageOverlayTransparency;
                else
                    return 0.0f;
            }
            set
            {
                if (overlayPanel != null)
                {
                    overlayPanel.ImageOverlayTransparency = value;
                    overlayPanel.Invalidate();
                }

            }
        }

        /// <summary>
        /// In source-video coordinates; the drawing callback multiplies it by the display scale
        /// factors before painting into player frames.
        /// </summary>
        public Point OverlayLocation
        {
            get { return overlayPanel.ImageOverlayRectangle.Location; }
        }

        public Point OverlayOriginalLocation
        {
            get { return overlayPanel.ImageOverlayOriginalRectangle.Location; }
        }

        /// <summary>
        /// Also in source coordinates, and scaled the same way when drawn.
        /// </summary>
        public Size OverlaySize
        {
            get { return overlayPanel.ImageOverlayRectangle.Size; }
        }


        public Size OverlayOriginalSize
        {
            get { return overlayPanel.ImageOverlayOriginalRectangle.Size; }
        }

        public Size OverlayMinimumSize
        {
            get { return overlayPanel.ImageOverlayMinimumSize; }
        }

        public string OverlayFile
        {
            get
            {
                return overlayPanel.ImageOverlayFile;
            }
            set
            {
                overlayPanel.ImageOverlayFile = value;
            }
        }
        #endregion

        #region VideoHandle Properties

        public bool ShowOverlayHandles
        {
            set
            {
                overlayPanel.ShowImageOverlayHandles = value;
            }
        }

        #endregion

        #endregion

        #region Cropping Properties

        /// <summary>
        /// Read-only to callers; only OnSizeChanged changes it.
        /// </summary>
        public double VideoScale
        {
            get { return videoScale; }
        }

        /// <summary>
        /// Always raises CroppingRectangleChanged. When turning cropping off it raises
        /// CroppingRectangleDeleted first.
        /// </summary>
        public bool CroppingEnabled
        {
            get { return overlayPanel.CroppingEnabled; }
            set
            {

                overlayPanel.CroppingEnabled = value;

                if (!value)
                {

                    OnCroppingRectangleDeleted();

                }

                OnCroppingRectangleChanged(
                    overlayPanel.CroppingRectangle);

            }
        }

        public Rectangle CroppingRectangle
        {
            get { return overlayPanel.CroppingRectangle; }
        }

        /// <summary>
        /// True when the crop is narrower or shorter than the source; a 640x400 crop on a 640x480
        /// source returns true.
        /// </summary>
        public bool HasCroppingRectangle
        {
            get
            {

                if (CroppingRectangle.Width < this.SourceVideoWidth)
                {
                    return true;

                }
                else if (CroppingRectangle.Height < this.SourceVideoHeight)
                {
                    return true;

                }
                else
                {

                    return false;

                }

            }
        }
        #endregion

        #endregion

        #region Playback

        /// <summary>
        /// Only stored; nothing in this control reads it.
        /// </summary>
        private bool liveVideoEffects;

        public bool LiveVideoEffects
        {
            get { return liveVideoEffects; }
            set { liveVideoEffects = value;  }
        }

        /// <summary>
        /// Turning playback off creates a fresh encoder for still frames, shows the overlay and
        /// closes the player. Turning it on only sets the flag.
        /// </summary>
        public bool PlaybackEnabled
        {
            get { return playbackEnabled; }
            set { playbackEnabled = value;
                    if (!playbackEnabled)
                    {
                       vidEncoder = new Encoder();
                    ShowOverlay(true, false);
                    this.videoGrabber.ClosePlayer();
                }
            }
        }

        private bool forceDisablePlayback = false;
        /// <summary>
        /// Every set is written to the registry and read back at construction. When true, opening a
        /// file goes straight to still frames without trying the player.
        /// </summary>
        public bool ForceDisablePlayback
        {
            get { return forceDisablePlayback; }
            set
            {
                forceDisablePlayback = value;
                SetForceDisablePlaybackInRegistry();
            }
        }

        #endregion
        #endregion

        #region Playback
        #region Event Handlers

        /// <summary>
        /// Switches how the player draws frames. When playing starts with overlays on, the next
        /// drawing callback is told to return to plain rendering, with effects zeroed. When paused
        /// without overlays, brightness and contrast are applied and the drawing callback is
        /// attached.
        /// </summary>
        private void videoGrabber_OnPlayerStateChanged(
            object sender,
            TOnPlayerStateChangedEventArgs e)
        {
            if (e.newPlayerState == TPlayerState.psPlaying && drawVideoOverlays)
            {

                makeVideoVisibleWithoutEffects = true;

                videoGrabber.VideoProcessing_Brightness = 0;
                videoGrabber.VideoProcessing_Contrast = 0;

            }

            if (e.newPlayerState == TPlayerState.psPaused && !drawVideoOverlays)
            {

                videoGrabber.VideoProcessing_Brightness = Brightness;
                // Uses the same contrast scaling as UpdateVideo: 50 becomes 64.
                videoGrabber.VideoProcessing_Contrast = (int) Math.Round((double)((float)Contrast / 100 * 128));

                videoGrabber.FrameGrabber = TFrameGrabber.framegrabberDCOverlays;


                videoGrabber.ImageOverlayEnabled = true;
                // Delegates built from the same method and target compare equal, so the separate
                // instance created in the drawing callback detaches this subscription.
                OnFrameOverlayUsingDCEventHandler d = new OnFrameOverlayUsingDCEventHandler(
                    videoGrabber_OnFrameOverlayUsingDC);

                videoGrabber.OnFrameOverlayUsingDC += d;
                drawVideoOverlays = true;
            }
        }

        /// <summary>
        /// Replaces the overlay panel's frame with one built from the bitmap handle the player
        /// supplies, disposing the previous frame first.
        /// </summary>
        private void videoGrabber_OnFrameCaptureCompleted(
            object sender,
            TOnFrameCaptureCompletedEventArgs e)
        {
            if (overlayPanel.VideoBitmap != null)
            {
                overlayPanel.VideoBitmap.Dispose();
                overlayPanel.VideoBitmap = null;
            }

            overlayPanel.VideoBitmap =
                Image.FromHbitmap(new IntPtr(e.frameBitmapHandle));
        }
        /// <summary>
        /// Releases the wait in OpenVideoPlayer.
        /// </summary>
        private void videoGrabber_OnPlayerOpened(
            object sender,
            EventArgs e)
        {
            playerOpenedEvent.Set();
        }
        /// <summary>
        /// Rewinds to the trim start as Stop does, so reaching the end of the file behaves like
        /// pressing stop.
        /// </summary>
        private void videoGrabber_OnPlayerEndOfStream(
            object sender,
            EventArgs e)
        {
            Stop();
        }
        /// <summary>
        /// Per-frame drawing callback with three jobs: return to plain rendering once playback
        /// starts, draw the crop shading and overlay image while overlays are on, and show the
        /// player after a seek. Work on controls is posted with BeginInvoke.
        /// </summary>
        private void videoGrabber_OnFrameOverlayUsingDC(
            object sender,
            TOnFrameOverlayUsingDCEventArgs e)
        {
            if (makeVideoVisibleWithoutEffects)
            {
                // Restores the renderer frame grabber and detaches this callback, so frames during
                // playback are not drawn over; the flag is cleared below so this runs once.
                videoGrabber.FrameGrabber = VidGrab.TFrameGrabber.framegrabberRenderer;

                videoGrabber.ImageOverlayEnabled = false;
                OnFrameOverlayUsingDCEventHandler d = new OnFrameOverlayUsingDCEventHandler(
                    videoGrabber_OnFrameOverlayUsingDC);

                videoGrabber.OnFrameOverlayUsingDC -= d;
                drawVideoOverlays = false;

                // The timer is started only here, once frames are flowing, then the player is
                // shown without force.
                this.BeginInvoke(new StartPlaybackTimerHandler(StartPlaybackTimer));

                VidGrab.VideoGrabber g = videoGrabber;

                ShowVideoHandler d2 = ShowVideo;

                object[] args = new object[1];

                args[0] = false;

                g.BeginInvoke(
                    d2,
                    args);

                makeVideoVisibleWithoutEffects = false;

            }

            // OpenVideo sets loading while it initializes the panels and sizes, and no drawing
            // happens until it finishes.
            if (this.drawVideoOverlays && !loading)
            {

                using (Graphics graphics = Graphics.FromHdcInternal(new IntPtr(e.dc)))
                {
                    Rectangle croppedRectangle = overlayPanel.CroppingRectangle;

                    if (!croppedRectangle.IsEmpty)
                    {
                        // Shading is skipped when the crop covers the whole source in both
                        // directions.
                        if (overlayPanel.CroppingRectangle.Width < this.SourceVideoWidth ||
                            overlayPanel.CroppingRectangle.Height < this.SourceVideoHeight)
                        {
                            Rectangle croppingRectangle = overlayPanel.CroppingRectangle;
                            // Converts the crop from source to player coordinates; with a 720x480
                            // source shown 640 wide, the horizontal scale is 0.889 and X 90
                            // becomes 80.
                            croppingRectangle.X = (int)Math.Round(croppingRectangle.X * this.displayAspectRatioHorizontalScale);
                            croppingRectangle.Y = (int)Math.Round(croppingRectangle.Y * this.displayAspectRatioVerticalScale);
                            croppingRectangle.Width = (int)Math.Round(croppingRectangle.Width * this.displayAspectRatioHorizontalScale);
                            croppingRectangle.Height = (int)Math.Round(croppingRectangle.Height * this.displayAspectRatioVerticalScale);


                            using (Brush grayBrush = new SolidBrush(
                                Color.FromArgb(128, Color.Black)))
                            {
                                // Four non-overlapping bands: top and bottom span the full width,
                                // left and right fill only between them, so no area is darkened
                                // twice.
                                graphics.FillRectangle(
                                    grayBrush,
                                    Rectangle.FromLTRB(
                                        0,
                                        0,
                                        videoGrabber.VideoWidth,
                                        croppingRectangle.Top));
                                graphics.FillRectangle(
                                    grayBrush,
                                    Rectangle.FromLTRB(
                                        0,
                                        croppingRectangle.Bottom,
                                        videoGrabber.VideoWidth,
                                        videoGrabber.VideoHeight));
                                graphics.FillRectangle(
                                    grayBrush,
                                    Rectangle.FromLTRB(
                                        0,
                                        croppingRectangle.Top,
                                        croppingRectangle.Left,
                                        croppingRectangle.Bottom));
                                graphics.FillRectangle(
                                    grayBrush,
                                    Rectangle.FromLTRB(
                                        croppingRectangle.Right,
                                        croppingRectangle.Top,
                                        videoGrabber.VideoWidth,
                                        croppingRectangle.Bottom));
                            }

                            // Keeps the border about one screen pixel wide after scaling: scale
                            // 0.5 gives 2, and scale 1 gives 1.
                            float lineWidth = (float)Math.Ceiling(1 / videoScale);

                            using (Pen pen = new Pen(
                                Brushes.White,
                                lineWidth))
                            {
                                // Each edge is drawn only when it lies inside the frame; edges on
                                // the frame border are left out.
                                if (croppingRectangle.Top != 0)
                                {
                                    graphics.DrawLine(
                                        pen,
                                        croppingRectangle.Left,
                                        croppingRectangle.Top,
                                        croppingRectangle.Right,
                                        croppingRectangle.Top);
                                }

                                if (croppingRectangle.Bottom != videoGrabber.VideoHeight)
                                {
                                    graphics.DrawLine(
                                        pen,
                                        croppingRectangle.Left,
                                        croppingRectangle.Bottom,
                                        croppingRectangle.Right,
                                        croppingRectangle.Bottom);
                                }

                                if (croppingRectangle.Left != 0)
                                {
                                    graphics.DrawLine(
                                        pen,
                                        croppingRectangle.Left,
                                        croppingRectangle.Top,
                                        croppingRectangle.Left,
                                        croppingRectangle.Bottom);
                                }

                                if (croppingRectangle.Right != videoGrabber.VideoWidth)
                                {
                                    graphics.DrawLine(
                                        pen,
                                        croppingRectangle.Right,
                                        croppingRectangle.Top,
                                        croppingRectangle.Right,
                                        croppingRectangle.Bottom);
                                }
                            }
                        }
                    }

                    // The overlay is painted only when a file is set; OverlayImage is the clone
                    // kept by overlayPanel_ImageOverlayChanged.
                    if (!string.IsNullOrEmpty(OverlayFile))
                    {
                        // Brightness is taken as a percentage and scaled: 50 gives 0.5 × 0.3921569
                        // ≈ 0.196, added to each color channel.
                        float brightness = (float)Brightness / 100;
                        brightness *= .3921569f;
                        // The offset keeps mid-gray fixed while contrast stretches around it:
                        // contrast 20 gives 1.2 and offset -0.1, so 0.5 × 1.2 - 0.1 = 0.5.
                        float contrast = 1 + ((float)(Contrast) / 100);
                        float offset = 0.5f * (1.0f - contrast);
                        // In the GDI+ row-vector layout, the diagonal scales red, green and blue
                        // by contrast, the fourth row scales alpha by the opacity, and the last
                        // row adds the brightness and offset to each color channel.
                        float[][] colorMatrixElements = { 
							new float[] { contrast,  0,  0,  0,  0} ,
							new float[] { 0, contrast,  0,  0,  0} ,
							new float[] { 0,  0, contrast,  0,  0} ,
							new float[] { 0,  0,  0, 1-this.OverlayTransparency,  0} ,
							new float[] { brightness+offset, brightness+offset, brightness+offset, 0, 1} ,
						};
                        ColorMatrix colorMatrix = new ColorMatrix(colorMatrixElements);
                        ImageAttributes attributes = new ImageAttributes();
                        attributes.SetColorMatrix(colorMatrix,
                                                  ColorMatrixFlag.Default,
                                                  ColorAdjustType.Default);

                        // Position and size are mapped from source coordinates into player
                        // coordinates with the same factors used for the crop.
                        int overlayHorizontalStart =
                            (int)Math.Round(this.displayAspectRatioHorizontalScale * this.OverlayLocation.X);
                        int overlayVerticalStart =
                            (int)Math.Round(this.displayAspectRatioVerticalScale * this.OverlayLocation.Y);

                        int overlayWidth =
                            (int)Math.Round(this.displayAspectRatioHorizontalScale * this.OverlaySize.Width);
                        int overlayHeight =
                            (int)Math.Round(this.displayAspectRatioVerticalScale * this.OverlaySize.Height);



                        // The whole overlay image is stretched into the destination rectangle
                        // through the color matrix.
                        graphics.DrawImage(
                            OverlayImage,
                            new Rectangle(overlayHorizontalStart, overlayVerticalStart, overlayWidth, overlayHeight),
                            0,
                            0,
                            OverlayImage.Width,
                            OverlayImage.Height,
                            GraphicsUnit.Pixel,
                            attributes);
                        attributes.Dispose();


                    }
                    
                }
            }
            // Set by UpdateVideo when the player was hidden; the first frame drawn after that seek
            // shows the player, without force.
            if (makeVideoVisibleWithEffects)
            {

            VidGrab.VideoGrabber g = videoGrabber;

            ShowVideoHandler d2 = ShowVideo;

            object[] args = new object[1];

            args[0] = false;

            g.BeginInvoke(
                d2,
                args);

            makeVideoVisibleWithEffects = false;

            }
        }
        #endregion
        #endregion

        #region Public Properties

        #region First Frame Hidden Values

        /// <summary>
        /// Offset hidden from the timeline: internal positions equal timeline positions plus this
        /// value, and durations reported outward exclude it.
        /// </summary>
        private int hiddenTrimMilliseconds;

        public int HiddenTrimMilliseconds
        {
            get { return hiddenTrimMilliseconds; }
            set { hiddenTrimMilliseconds = value; }
        }
        #endregion

        #endregion


        #region Public Methods

        #region Properties

        /// <summary>
        /// Must be called once after construction. It wires the overlay panel, starts the position
        /// thread, subscribes to the timeline and player events, and reads the timeout and
        /// tolerance settings, falling back to the defaults when a value is missing or does not
        /// parse.
        /// </summary>
        public void Initialize(
            ITimelineEventProvider timelineEventProvider)
        {

            overlayPanel.ImageOverlayChanged += overlayPanel_ImageOverlayChanged;

           
            // Background thread, so it does not keep the process alive. It is only stopped through
            // Exit or Dispose.
            timelinePositionChangeThread =
                new Thread(TimelinePositionChangeThreadProc);
            // A background thread does not keep the process alive; it is stopped only through Exit
            // or Dispose.
            timelinePositionChangeThread.IsBackground = true;
            timelinePositionChangeThread.Start();

            timelineEventProvider.PlayheadPositionChange +=
                timeline_PlayheadPositionChange;

            timelineEventProvider.TrimStartPositionChange +=
                timeline_TrimStartPositionChange;

            timelineEventProvider.TrimEndPositionChange +=
                timeline_TrimEndPositionChange;
            timelineEventProvider.TrimToggled +=
                timelineEventProvider_TrimToggled;

            //hook up player events
            videoGrabber.OnPlayerStateChanged +=
                videoGrabber_OnPlayerStateChanged;
            

            videoGrabber.OnFrameCaptureCompleted +=
                videoGrabber_OnFrameCaptureCompleted;
            videoGrabber.OnPlayerOpened +=
                videoGrabber_OnPlayerOpened;
            videoGrabber.OnPlayerEndOfStream +=
                videoGrabber_OnPlayerEndOfStream;
            videoGrabber.OnDeviceArrivalOrRemoval +=
                videoGrabber_OnDeviceArrivalOrRemoval;
            videoGrabber.OnNoVideoDevices +=
                videoGrabber_OnNoVideoDevices;
            // The default is assigned first, so a missing or bad setting leaves a usable timeout.
            openTimeoutMilliseconds = DefaultOpenTimeoutMilliseconds;

            object openTimeoutConfig =
                AssemblySettings.GetConfig()["VideoOpenTimeoutMilliseconds"];

            if (openTimeoutConfig != null)
            {
                try
                {
                    // Invariant culture makes the parse independent of the user's locale; any
                    // parse error is swallowed and the default stays.
                    openTimeoutMilliseconds =
                        int.Parse(openTimeoutConfig.ToString(), CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }

            aspectRatioTolerance = DefaultAspectRatioTolerance;

            object aspectRatioToleranceConfig =
                AssemblySettings.GetConfig()["VideoAspectRatioTolerance"];

            if (aspectRatioToleranceConfig != null)
            {
                try
                {
                    // With invariant culture, "0.2" parses the same under locales that use a comma
                    // as the decimal separator.
                    aspectRatioTolerance =
                        float.Parse(aspectRatioToleranceConfig.ToString(), CultureInfo.InvariantCulture);
                }
                catch
                {
                }
            }

        }

        public event VideoPlayerWebcamAvailableEventHandler
            WebcamAvailable;

        public void OnWebcamAvailable()
        {
        }

        public event VideoPlayerWebcamUnavailableEventHandler
            WebcamUnavailable;

        public void OnWebcamUnavailable()
        {
        }

        /// <summary>
        /// Treats a report of no devices as the webcam becoming unavailable.
        /// </summary>
        private void videoGrabber_OnNoVideoDevices(
            object sender,
            EventArgs e)
        {
            OnWebcamUnavailable();
        }

        /// <summary>
        /// An arriving video device reports availability at once. A removed one reports
        /// unavailability only when no remaining device index is connected.
        /// </summary>
        private void videoGrabber_OnDeviceArrivalOrRemoval(
            object sender,
            TOnDeviceArrivalOrRemovalEventArgs e)
        {
            if (e.isVideoDevice && e.isDeviceArrival)
            {
                OnWebcamAvailable();
            }
            else if (e.isVideoDevice && !e.isDeviceArrival)
            {
                for (int i = 0; i < videoGrabber.VideoDevicesCount; i++)
                {
                    if (videoGrabber.IsVideoDeviceConnected(i))
                    {
                        return;
                    }
                }

                OnWebcamUnavailable();
            }
        }

        /// <summary>
        /// Reports available at the first connected device; with no devices or none connected,
        /// reports unavailable.
        /// </summary>
        public void CheckforWebcam()
        {
            for (int i = 0; i < videoGrabber.VideoDevicesCount; i++)
            {
                if (videoGrabber.IsVideoDeviceConnected(i))
                {
                    OnWebcamAvailable();
                    return;
                }
            }

            OnWebcamUnavailable();
        }

        /// <summary>
        /// Mirrors the "VideoLogging" setting into the player component's registry key; an absent
        /// or unparsable setting turns logging off.
        /// </summary>
        private void SetVideoGrabberLogging()
        {
            bool logging = false;

            object loggingConfig =
                AssemblySettings.GetConfig()["VideoLogging"];

            if (loggingConfig != null)
            {
                try
                {
                    logging = bool.Parse(loggingConfig.ToString());
                }
                catch
                {
                }
            }

            if (logging)
            {
                // The DWord flag is written as a hexadecimal digit string, and the same form is
                // used for the off value below.
                RegistrySettings.WriteRegistryValue(
                    @"Software\Datastead",
                    "Log_Enabled",
                    "00000001",
                    RegistryValueKind.DWord);

                string path =
                    Environment.GetFolderPath(
                        System.Environment.SpecialFolder.Personal);

                // If "VideoLoggingLocation" is missing, ToString on null throws and the catch
                // keeps the Personal folder; the finally block writes whichever path was reached.
                try
                {
                    path =
                        AssemblySettings.GetConfig()[
                            "VideoLoggingLocation"].ToString();

                    if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
                    {
                        path =
                            Environment.GetFolderPath(
                                System.Environment.SpecialFolder.Personal);
                    }
                }
                catch
                {
                }
                finally
                {
                    RegistrySettings.WriteRegistryValue(
                        @"Software\Datastead",
                        "Log_Path",
                        path);
                }
            }
            else
            {
                RegistrySettings.WriteRegistryValue(
                    @"Software\Datastead",
                    "Log_Enabled",
                    "00000000",
                    RegistryValueKind.DWord);
            }
        }

        /// <summary>
        /// An empty registry value leaves the flag false. bool.Parse accepts "True" or "false" in
        /// any case, and any other text is ignored.
        /// </summary>
        private void CheckForceDisablePlaybackInRegistry()
        {
            string value =
                RegistrySettings.ReadRegistryValue(
                    RegistrySettings.RegistryPath, "DisableVideoPlayback");

            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    bool forcePlaybackDisable =
                        bool.Parse(value);

                    forceDisablePlayback = forcePlaybackDisable;
                }
                catch (FormatException)
                {

                }


            }

        }

        /// <summary>
        /// Stores "True" or "False", which CheckForceDisablePlaybackInRegistry parses back at the
        /// next construction.
        /// </summary>
        private void SetForceDisablePlaybackInRegistry()
        {
            RegistrySettings.WriteRegistryValue(
                RegistrySettings.RegistryPath,
                "DisableVideoPlayback",
                ForceDisablePlayback.ToString(
                    CultureInfo.InvariantCulture),
                RegistryValueKind.String);
        }

        /// <summary>
        /// Remembers whether the player was visible; if so it shows the forced overlay in mimic
        /// mode so the crop and overlay appear as they will in the output. It then closes the
        /// player; OpenAfterPublish reopens it.
        /// </summary>
        public void CloseBeforePublish()
        {
            if (playbackEnabled)
            {
                //get the video player visible property value
                videoVisibleBeforePublish = videoVisible;

                //make sure the video overlay panel is always displayed instead of the video display
                //panel - whereas the video normally is displayed when being played, we want to see
                //what the super-imposed cropping rectangle and overlay image look like in the exact way 
                //they will be displayed in the encoded video.
                if (this.videoVisibleBeforePublish)
                {
                    this.overlayPanel.MimicVideo = true;
                    ShowOverlay(true, true);
                }
                videoGrabber.ClosePlayer();
            }
        }

        /// <summary>
        /// Reopens at the current internal position without keeping bounds, then seeks there to
        /// redraw the frame.
        /// </summary>
        public void OpenAfterPublish()
        {

            if (playbackEnabled)
            {

                OpenVideoPlayer(CurrentPositionMilliseconds, false);

                UpdateVideo(CurrentPositionMilliseconds);
            }


        }

        /// <summary>
        /// Delegates the geometry to the overlay panel, which returns the overlay's position and
        /// size for the new video and crop.
        /// </summary>
        public void TransformOverlayForNewVideo(
            string overlayFileLocation,
            Size originalVideoSize,
            Rectangle originalCroppingRectangle,
            Point originalOverlayLocation,
            Size originalOverlaySize,
            Size newVideoSize,
            Rectangle newCroppingRectangle,
            out Point newOverlayLocation,
            out Size newOverlaySize)
        {
            overlayPanel.TransformOverlayForNewVideo(overlayFileLocation,
                                                   originalVideoSize,
                                                   originalCroppingRectangle,
                                                   originalOverlayLocation,
                                                   originalOverlaySize,
                                                   newVideoSize,
                                                   newCroppingRectangle,
                                                   out newOverlayLocation,
                                                   out newOverlaySize);
        }

        #endregion

        #region Load Video

        /// <summary>
        /// Stop runs first so the timer halts and the position rewinds; setting CroppingEnabled to
        /// false also raises the deleted and changed events.
        /// </summary>
        public void Close()
        {
            Stop();

            videoGrabber.ClosePlayer();
            overlayPanel.Close();

            CurrentPositionMilliseconds = 0;
            CroppingEnabled = false;
            Volume = 100;
            Brightness = 0;
            Contrast = 0;

        }

        /// <summary>
        /// Needed because the position loop never ends on its own.
        /// </summary>
        public void Exit()
        {
            // The position thread only ends through this abort or the one in Dispose.
            timelinePositionChangeThread.Abort();
        }

        /// <summary>
        /// None means the file cannot be shown, StillFrames means frames come from the encoder, and
        /// Normal means the player handles playback.
        /// </summary>
        public enum PlaybackType
        {
            None,
            StillFrames,
            Normal
        }
        
        /// <summary>
        /// Probes a file: the encoder reads its info, then the player is opened and its preferred
        /// size compared with the frame size. It returns None on bad or missing video or any
        /// exception, StillFrames when playback is forced off or the player disagrees, and Normal
        /// otherwise, setting usePlayerSize and the display scales.
        /// </summary>
        public PlaybackType OpenAndDetermineSupportedPlaybackType(
            string fileName,
            out VideoInfo vidInfo, int hiddenTrimMilliseconds)
        {
            try
            {
                Encoder tmpEncoder = new Encoder();

                tmpEncoder.LoadInputVideo(fileName);


                vidInfo = tmpEncoder.InputVideoInfo;

                // A missing video stream or a zero dimension gives None before the player is
                // touched.
                if (!(vidInfo.HasVideo &&
                        vidInfo.FrameSize.Width > 0 &&
                        vidInfo.FrameSize.Height > 0))
                {
                    return PlaybackType.None;
                }

                // The player is not opened at all when playback is forced off.
                if (ForceDisablePlayback)
                {
                    return PlaybackType.StillFrames;
                }

                // Closes any previous file before the new name is assigned.
                videoGrabber.ClosePlayer();
                videoGrabber.PlayerFileName = fileName;
                
                // Opens at the hidden trim so the first visible frame matches timeline zero.
                if (OpenVideoPlayer(hiddenTrimMilliseconds, true))
                {

                    // A player without a preferred height cannot be compared; this also avoids
                    // dividing by zero in the ratio below.
                    if (videoGrabber.VideoHeight_PreferredAspectRatio <= 0)
                    {
                        videoGrabber.ClosePlayer();

                        return PlaybackType.StillFrames;

                    }
                    else
                    {
                        float playerPreferredAspectRatio =
                        (float) videoGrabber.VideoWidth_PreferredAspectRatio / (float) videoGrabber.VideoHeight_PreferredAspectRatio;

                        float videoFrameSizeAspectRatio =
                            (float)vidInfo.FrameSize.Width / (float)vidInfo.FrameSize.Height;

                        //if the player video height is equal to the file's video size
                        //and the player's video width is equal to the file's video
                        //width adjusted to the player's preferred aspect ratio as 
                        //computed by the player, the file is being played correctly

                        if (videoGrabber.VideoWidth_PreferredAspectRatio == vidInfo.FrameSize.Width
                            && videoGrabber.VideoHeight_PreferredAspectRatio == vidInfo.FrameSize.Height)
                        {

                            usePlayerSize = true;
                            displayAspectRatioHorizontalScale =
                                (float)videoGrabber.VideoWidth / (float)videoGrabber.VideoWidth_PreferredAspectRatio;
                            displayAspectRatioVerticalScale =
                                (float)videoGrabber.VideoHeight / (float)videoGrabber.VideoHeight_PreferredAspectRatio;
                            return PlaybackType.Normal;
                        }
                        else if (Math.Abs(playerPreferredAspectRatio - videoFrameSizeAspectRatio) < aspectRatioTolerance)
                        {
                            usePlayerSize = false;
                            displayAspectRatioHorizontalScale =
                                (float)videoGrabber.VideoWidth / (float)vidInfo.FrameSize.Width;
                            displayAspectRatioVerticalScale =
                                (float)videoGrabber.VideoHeight / (float)vidInfo.FrameSize.Height;
                            return PlaybackType.Normal;
                        }
                        else
                        {
                            //well, looks like it's not being played back correctly so playback will be
                            //done using still frames

                            videoGrabber.ClosePlayer();

                            return PlaybackType.StillFrames;
                        }
                    }
                }
                else
                {
                    return PlaybackType.StillFrames;
                }
            }
            catch (Exception)
            {
                vidInfo = null;
                videoGrabber.ClosePlayer();
                return PlaybackType.None;
            }
        }

        /// <summary>
        /// Resets the open event, opens the player at the start or at the hidden trim, and waits up
        /// to openTimeoutMilliseconds for the open event. It returns false if the open call fails
        /// or the wait times out.
        /// </summary>
        private bool OpenVideoPlayer(int hiddenTrimMilliseconds, bool keepBounds)
        {
            if (playerOpenedEvent.Reset())
            {


                if (hiddenTrimMilliseconds == 0)
                {


                    if (videoGrabber.OpenPlayer())
                    {
                        // A false result here means the player started opening but did not report
                        // it in time.
                        if (playerOpenedEvent.WaitOne(openTimeoutMilliseconds, false))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }
                    else
                    {
                        return false;
                    }


                }
                else

                {


                    // The start is converted to 100-nanosecond units: 2000 ms gives 20,000,000;
                    // keepBounds is passed on unchanged.
                    if (!videoGrabber.OpenPlayerAtTimePositions(
                         (long)hiddenTrimMilliseconds * (long)10000, (long)0, keepBounds, false))
                    {
                        return false;
                    }
                    else
                    {
                        if (playerOpenedEvent.WaitOne(openTimeoutMilliseconds, false))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }



                }


            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Opens a file and prepares the whole preview: probe, playback mode, trims, volume, sizes,
        /// panels, then the first visible frame. loading is held true throughout so the drawing
        /// callback does not paint.
        /// </summary>
        public PlaybackType OpenVideo(string videoFileName, out VideoInfo vidInfo, EncodingPackage encodingPackage, int hiddenTrimMilliseconds, bool isChange)
        {
            loading = true;

             PlaybackType playbackType =
                OpenAndDetermineSupportedPlaybackType(
                    videoFileName,
                    out vidInfo, hiddenTrimMilliseconds);
             
            this.vidInfo = vidInfo;

            if (playbackType == PlaybackType.Normal)
            {
                playbackEnabled = true;
            }
            else if (playbackType == PlaybackType.StillFrames)
            {

                playbackEnabled = false;
                // Still frames need an encoder, which SaveStillFrame would otherwise create on
                // demand.
                vidEncoder = new Encoder();

            }
            else
            {
                // A None result restores the player defaults and returns before the trims, panels
                // or hidden trim are touched.
                playbackEnabled = true;
                usePlayerSize = true;
                loading = false;
                return playbackType;
            }

            this.hiddenTrimMilliseconds = hiddenTrimMilliseconds;

            // Both bounds are internal: the start is the hidden trim and the end is the full
            // source duration.
            TrimStartPositionMilliseconds = hiddenTrimMilliseconds;
            TrimEndPositionMilliseconds = (int)vidInfo.Duration;

            // Volume is taken only when the package, its encoder and its audio method are all
            // present.
            if (encodingPackage != null)
            {
                if (encodingPackage.Encoder != null)
                {
                    if (encodingPackage.Encoder.AudioEncodingMethod != null)
                    {
                        Volume = encodingPackage.Encoder.AudioEncodingMethod.VolumeLevel;
                    }
                }
            }
            // vidInfo is already stored, so the size properties and OnSizeChanged can read it.
            OnSourceVideoChanged(new Size(
                                     SourceVideoWidth,
                                     SourceVideoHeight));

            // Recomputes videoScale and lays out the player and panels for the new source size
            // before the panels are initialized.
            OnSizeChanged(new EventArgs());

            overlayPanel.Initialize(this, encodingPackage, isChange);

            transparentPanel.Initialize(this, overlayPanel);

            if (encodingPackage != null)
            {

                // Applied after panel initialization; each setter invalidates the panel.
                Brightness = encodingPackage.Brightness;
                Contrast = encodingPackage.Contrast;
            }

            // The player is shown after refreshing its overlays; in still-frame mode the frame is
            // loaded into the overlay panel.
            if (playbackEnabled)
            {
                 videoGrabber.RefreshPlayerOverlays();
                
                ShowVideo(false);

            }
            else
            {

                ShowOverlay(true);

            }
            // Cleared before the repaint so overlay drawing resumes for the next frames.
            loading = false;

            Invalidate();

            return playbackType;
        }

        /// <summary>
        /// Returns the effects and crop to defaults. Disabling cropping raises the deleted and
        /// changed events before the panel builds a new starting crop rectangle.
        /// </summary>
        public void Reset()
        {
            Brightness = 0;
            Contrast = 0;
            Volume = 100;
            CroppingEnabled = false;

            overlayPanel.CreateInitialCropRectangle();
            OverlayFile = "";
            videoGrabber.RefreshPlayerOverlays();
        }

        private void UpdateImageOverlay()
        {
        }

        /// <summary>
        /// The overlay panel renders the file at the given scale and returns its path.
        /// </summary>
        public string GenerateOverlayFile(float scale)
        {
            return overlayPanel.GenerateOverlayFile(scale);
        }

        #endregion

        #region Still Frames

        /// <summary>
        /// Builds a per-position cache name in the workspace temp folder: "clip.avi" at internal
        /// position 5000 becomes "clip_5000.jpg".
        /// </summary>
        private string GetStillFramePath()
        {

            string path = Workspace.TempDirectory;


            return
                Path.Combine(
                    path,
                    Path.GetFileNameWithoutExtension(vidInfo.FileName)
                    + "_" + CurrentPositionMilliseconds + ".jpg");
        }

        /// <summary>
        /// The frame at the current position as a bitmap file: the live frame while playing, else the
        /// still frame taken from the source video.
        /// </summary>
        public bool SaveFrame(string fileName)
        {
            // Tries the player's capture first; if it fails or playback is off, it falls back to
            // the cached still frame, which overwrites any existing file at fileName.
            if (playbackEnabled && videoGrabber.CaptureFrameSyncTo(VidGrab.TFrameCaptureDest.fc_BmpFile, fileName))
                return true;
            if (!SaveStillFrame())
                return false;
            File.Copy(GetStillFramePath(), fileName, true);
            return true;
        }

        /// <summary>
        /// Reuses an existing file for the current position. Otherwise the encoder, created on
        /// first use, extracts the frame; any exception returns false.
        /// </summary>
        private bool SaveStillFrame()
        {
            string stillFrame = GetStillFramePath();
            if (!File.Exists(stillFrame))
            {
                try
                {
                    if (vidEncoder == null)
                    {
                        vidEncoder = new Encoder();
                    }
                    return
                        vidEncoder.SaveInputFrame(vidInfo.FileName, stillFrame, CurrentPositionMilliseconds, false);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            else {
                return true;
            }
        }
        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// With force, the switch happens again even when the player is already showing.
        /// </summary>
        public void ShowVideo(
            bool force)
        {
            if (!videoVisible || force)
            {
                UpdateImageOverlay();

                //since the video player is the object that will always be placed last on top of the stack, it's not
                //going to be on top of the overlay panel control - so we just make it visible  
                overlayPanel.Visible = false;

                videoGrabber.Visible = true;
                videoVisible = true;
            }

        }

        public void ShowOverlay()
        {
            ShowOverlay(false, false);
        }
  

        public void ShowOverlay(bool force)
        {
            ShowOverlay(force, false);
        }

        /// <summary>
        /// Shows the overlay when the player is visible and cropping or an overlay is active, or
        /// when forced; otherwise it only repaints. A player capture is tried first, and the
        /// still-frame file is read only if that fails.
        /// </summary>
        public void ShowOverlay(bool force, bool mimicVideo)
        {
            overlayPanel.MimicVideo = mimicVideo;
            
            if ((videoVisible && (CroppingEnabled || HasOverlay)) || (force))
            {
                
                bool captureSuccess = false;
                
                if (playbackEnabled)
                {
                    captureSuccess =
                        videoGrabber.CaptureFrameSyncTo(
                            VidGrab.TFrameCaptureDest.fc_TBitmap,
                            "");
                }

                // Short-circuit: SaveStillFrame runs only when the capture failed or was never
                // tried.
                if (!captureSuccess && SaveStillFrame())
                {
                    if (overlayPanel.VideoBitmap != null)
                    {
                        overlayPanel.VideoBitmap.Dispose();
                        overlayPanel.VideoBitmap = null;
                    }


                    overlayPanel.VideoBitmap =
                        new Bitmap(GetStillFramePath());
                }

                overlayPanel.Invalidate();

                //since the image overlay panel is not the last object to be rendered and always going
                //to be at the bottom of the stack, then we need to make it visible
                //then bring it to the top of the stack

                overlayPanel.Visible = true;
                overlayPanel.BringToFront();
                // Focus moves to the panel only when the view is switching away from the player.
                if (this.videoVisible)
                {
                    overlayPanel.Focus();
                }
                videoGrabber.Visible = false;
                videoVisible = false;
            }
            overlayPanel.Invalidate();
        }

        /// <summary>
        /// Disables the player's image overlay, seeks back to the playhead if the position has
        /// drifted, and starts the player; the timer starts later from the drawing callback.
        /// </summary>
        public void Play()
        {
            videoGrabber.ImageOverlayEnabled = false;

            if (CurrentPositionMilliseconds != playheadPositionMilliseconds)
            {
                CurrentPositionMilliseconds = playheadPositionMilliseconds;
                UpdateVideo(CurrentPositionMilliseconds);
            }

            videoGrabber.RunPlayer();
        }

        /// <summary>
        /// Does nothing if already paused, so the timeline handlers can call it freely without
        /// repeating PlaybackPaused.
        /// </summary>
        public void Pause()
        {
            if (videoGrabber.PlayerState != TPlayerState.psPaused)
            {
                this.videoGrabber.PausePlayer();
                this.videoPlaybackTimer.Enabled = false;
                OnPlaybackPaused();
            }
        }

        /// <summary>
        /// Runs even when already stopped. It rewinds the position and playhead to the trim start,
        /// shows that frame and raises PlaybackStopped.
        /// </summary>
        public void Stop()
        {

            this.videoPlaybackTimer.Enabled = false;
            this.videoGrabber.PausePlayer();
            CurrentPositionMilliseconds = TrimStartPositionMilliseconds;
            playheadPositionMilliseconds = TrimStartPositionMilliseconds;
            UpdateVideo(TrimStartPositionMilliseconds);
            OnPlaybackStopped();
        }

        #region PlaybackEventHandlers

        #region Size_Changed
        /// <summary>
        /// Fits the source into the space left after padding and shadow, never scaling up. A
        /// 904x459 control with a 640x480 source gives factors 1.334 and 0.852, so the scale is
        /// 0.852 and the player becomes 545x409.
        /// </summary>
        protected override void OnSizeChanged(
            EventArgs e)
        {
            base.OnSizeChanged(e);

            Size previousPanelSize =
                new Size(
                    Size.Width - (2 * PaddingPixels) - (2 * ShadowSizePixels),
                    Size.Height - (2 * PaddingPixels) - (2 * ShadowSizePixels));


            float wFactor =
                (float)previousPanelSize.Width / (float)SourceVideoWidth;

            float hFactor =
                (float)previousPanelSize.Height / (float)SourceVideoHeight;

            videoScale =
                Math.Min(wFactor, hFactor);

            videoScale =
                Math.Min(videoScale, 1);

            ReSize();
        }
        #endregion

        #region Re-Size

        /// <summary>
        /// resizes and centers the video grabber relative to the newly computed scale value. 
        /// </summary>
        private void CenterAndScaleVideo()
        {
            // Before a file is opened there are no source dimensions, so nothing is moved.
            if (vidInfo != null)
            {
                // Centering: a 545x409 player in a 904x459 control is placed at (180,25).
                Point newCenter = new Point(Size.Width / 2, Size.Height / 2);

                videoGrabber.Size = new Size(
                                (int)Math.Round(SourceVideoWidth * videoScale),
                                (int)Math.Round(SourceVideoHeight * videoScale));

                videoGrabber.Location = new Point(
                    newCenter.X - (videoGrabber.Size.Width / 2), newCenter.Y - (videoGrabber.Size.Height / 2));



                // Only a live player has overlays to refresh.
                if (playbackEnabled)
                {
                    videoGrabber.RefreshPlayerOverlays();
                }
            }
        }

        /// <summary>
        /// The player is placed first, so ControlWidth, ControlHeight and ControlLocation already
        /// hold the new values when each panel is resized with this control.
        /// </summary>
        private void ReSize()
        {

            CenterAndScaleVideo();

            //first, resize both panels to the new video size, then make sure they are centered.
            overlayPanel.ReSize(this);

            transparentPanel.ReSize(this);
        }

        #endregion

        #endregion

        #endregion

        #region Dispose

        /// <summary>
        /// Stops the timer, ends the position thread, closes both events and disposes the overlay
        /// clone before the designer components.
        /// </summary>
        protected override void Dispose(
            bool disposing)
        {
            if (disposing)
            {
                videoPlaybackTimer.Dispose();
                if (timelinePositionChangeThread != null)
                {
                    // Join waits for the aborted thread to finish before the event it waits on is
                    // closed.
                    timelinePositionChangeThread.Abort();
                    timelinePositionChangeThread.Join();
                }
                currentPositionChangedEvent.Close();
                playerOpenedEvent.Close();
                if (overlayImage != null)
                {
                    overlayImage.Dispose();
                    overlayImage = null;
                }
            }
            if (disposing && components != null)
            {
                // Designer components are released here.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Designer Generated Code

        /// <summary>
        /// Holds designer-created components, released in Dispose.
        /// </summary>
        private IContainer components;

        #region Component Designer Code

        /// <summary>
        /// Designer setup of the three child controls. The constructor then overrides several
        /// player settings and the z-order; the controls are added here in player, overlay,
        /// transparent order.
        /// </summary>
        private void InitializeComponent()
        {


            transparentPanel = new TransparentPanel();
            overlayPanel = new OverlayPanel();
            videoGrabber = new VideoGrabber();

            SuspendLayout();

            transparentPanel.Anchor = AnchorStyles.None;
            transparentPanel.Location = new Point(308, 87);
            transparentPanel.Name = "transparentPanel";
            transparentPanel.Size = new Size(200, 200);
            transparentPanel.TabIndex = 1;

            overlayPanel.Anchor = AnchorStyles.None;
            overlayPanel.BackColor = Color.Transparent;
            overlayPanel.ForeColor = SystemColors.ControlText;
            overlayPanel.Location = new Point(539, 87);
            overlayPanel.Name = "overlayPanel";
            overlayPanel.Size = new Size(208, 200);
            overlayPanel.TabIndex = 2;
            overlayPanel.VideoBitmap = null;
            overlayPanel.VideoBrightness = 0;
            overlayPanel.VideoContrast = 0;
            overlayPanel.VideoGamma = 40;
            overlayPanel.VideoPositionMilliseconds = 0;


            // 
            // videoGrabber
            //




            videoGrabber.AdjustPixelAspectRatio = true;
            videoGrabber.AnalogVideoStandard = TAnalogVideoStandard.vscAny;
            videoGrabber.ApplicationPriority = TApplicationPriority.appPriorityNormal;
            videoGrabber.ASFAudioBitRate = -1;
            videoGrabber.ASFAudioChannels = -1;
            videoGrabber.ASFDeinterlaceMode = TASFDeinterlaceMode.asfdmOff;
            videoGrabber.ASFFixedFrameRate = false;
            videoGrabber.ASFMediaServerPublishingPoint = "";
            videoGrabber.ASFMediaServerRemovePublishingPointAfterDisconnect = false;
            videoGrabber.ASFMediaServerTemplatePublishingPoint = "";
            videoGrabber.ASFNetworkMaxUsers = 5;
            videoGrabber.ASFNetworkPort = 0;
            videoGrabber.ASFProfile = -1;
            videoGrabber.ASFProfileFromCustomFile = "";
            videoGrabber.ASFProfileVersion = TASFProfileVersion.asfpv8;
            videoGrabber.ASFVideoBitRate = -1;
            videoGrabber.ASFVideoHeight = -1;
            videoGrabber.ASFVideoMaxKeyFrameSpacing = -1;
            videoGrabber.ASFVideoQuality = -1;
            videoGrabber.ASFVideoWidth = -1;
            videoGrabber.AssociateAudioAndVideoDevices = false;
            videoGrabber.AudioBalance = 0;
            videoGrabber.AudioCompressor = 0;
            videoGrabber.AudioDevice = -1;
            videoGrabber.AudioDeviceRendering = false;
            videoGrabber.AudioFormat = TAudioFormat.afLargeCompat;
            videoGrabber.AudioInput = 0;
            videoGrabber.AudioInputBalance = 0;
            videoGrabber.AudioInputLevel = 50000;
            videoGrabber.AudioInputMono = false;
            videoGrabber.AudioPeakEvent = false;
            videoGrabber.AudioRecording = false;
            videoGrabber.AudioRenderer = -1;
            videoGrabber.AudioSource = TAudioSource.asNone;
            videoGrabber.AudioSyncAdjustment = 0;
            videoGrabber.AudioSyncAdjustmentEnabled = false;
            videoGrabber.AudioVolume = 65535;
            videoGrabber.AutoConnectRelatedPins = true;
            videoGrabber.AutoFileName = TAutoFileName.afnPrefixPlusDateTime;
            videoGrabber.AutoFileNameMinDigits = 6;
            videoGrabber.AutoFilePrefix = "vg";
            videoGrabber.AutoRefreshPreview = false;
            videoGrabber.AutoStartPlayer = true;
            videoGrabber.AVIDurationUpdated = true;
            videoGrabber.AVIFormatOpenDML = true;
            videoGrabber.AVIFormatOpenDMLCompatibilityIndex = true;
            videoGrabber.BackColor = Color.LightGray;
            videoGrabber.BackgroundColor = 0;
            videoGrabber.BorderStyle = BorderStyle.Fixed3D;
            videoGrabber.BufferCount = -1;
            videoGrabber.BurstCount = 3;
            videoGrabber.BurstInterval = 0;
            videoGrabber.BurstMode = false;
            videoGrabber.BurstType = TFrameCaptureDest.fcdVCGraber;
            videoGrabber.BusyCursor = TCursors.crcHourGlass;
            videoGrabber.CameraControlSettings = true;
            videoGrabber.CaptureFileExt = "";
            videoGrabber.ColorKey = 1048592; // 0x100010
            videoGrabber.ColorKeyEnabled = false;
            videoGrabber.CompressionMode = TCompressionMode.vcmOneStepExternal;
            videoGrabber.CompressionType = TCompressionType.cxtVideo;
            videoGrabber.Cropping_Enabled = false;
            videoGrabber.Cropping_Height = 120;
            videoGrabber.Cropping_Outbounds = false;
            videoGrabber.Cropping_Width = 160;
            videoGrabber.Cropping_X = 0;
            videoGrabber.Cropping_Y = 0;
            videoGrabber.Cropping_Zoom = 1;
            videoGrabber.Display_Active = true;
            videoGrabber.Display_AspectRatio = TAspectRatio.ar16by9;
            videoGrabber.Display_AutoSize = false;
            videoGrabber.Display_Embedded = true;
            videoGrabber.Display_FullScreen = false;
            videoGrabber.Display_Height = 240;
            videoGrabber.Display_Left = 10;
            videoGrabber.Display_Monitor = 0;
            videoGrabber.Display_MouseMovesWindow = true;
            videoGrabber.Display_PanScanRatio = 50;
            videoGrabber.Display_StayOnTop = false;
            videoGrabber.Display_Top = 10;
            videoGrabber.Display_VideoPortEnabled = true;
            videoGrabber.Display_Visible = true;
            videoGrabber.Display_Width = 320;
            videoGrabber.DroppedFramesPollingInterval = -1;
            videoGrabber.DualDisplay_Active = false;
            videoGrabber.DualDisplay_AspectRatio = TAspectRatio.ar16by9;
            videoGrabber.DualDisplay_AutoSize = false;
            videoGrabber.DualDisplay_Embedded = false;
            videoGrabber.DualDisplay_FullScreen = false;
            videoGrabber.DualDisplay_Height = 240;
            videoGrabber.DualDisplay_Left = 400;
            videoGrabber.DualDisplay_Monitor = 0;
            videoGrabber.DualDisplay_MouseMovesWindow = true;
            videoGrabber.DualDisplay_PanScanRatio = 50;
            videoGrabber.DualDisplay_StayOnTop = false;
            videoGrabber.DualDisplay_Top = 20;
            videoGrabber.DualDisplay_VideoPortEnabled = false;
            videoGrabber.DualDisplay_Visible = true;
            videoGrabber.DualDisplay_Width = 320;
            videoGrabber.DVDateTimeEnabled = true;
            videoGrabber.DVDiscontinuityMinimumInterval = 3;
            videoGrabber.DVEncoder_VideoFormat = TDVVideoFormat.dvfDVVideo;
            videoGrabber.DVEncoder_VideoResolution = TDVSize.dv720x480;
            videoGrabber.DVEncoder_VideoStandard = TDVVideoStandard.dvsAuto;
            videoGrabber.DVRecordingInNativeFormatSeparatesStreams = false;
            videoGrabber.DVReduceFrameRate = false;
            videoGrabber.DVRgb219 = false;
            videoGrabber.DVTimeCodeEnabled = true;
            videoGrabber.EventNotificationSynchrone = true;
            videoGrabber.FixFlickerOrBlackCapture = false;
            videoGrabber.FrameCaptureHeight = -1;
            videoGrabber.FrameCaptureWidth = -1;
            videoGrabber.FrameCaptureWithoutOverlay = false;
            videoGrabber.FrameCaptureZoomSize = 100;
            videoGrabber.FrameGrabber = TFrameGrabber.framegrabberDCOverlays;
            videoGrabber.FrameGrabberRGBFormat = TFrameGrabberRGBFormat.rgbAuto;
            videoGrabber.FrameRate = 0;
            videoGrabber.HoldRecording = false;
            videoGrabber.ImageOverlay_AlphaBlend = false;
            videoGrabber.ImageOverlay_AlphaBlendValue = 180;
            videoGrabber.ImageOverlay_ChromaKey = false;
            videoGrabber.ImageOverlay_ChromaKeyLeewayPercent = 25;
            videoGrabber.ImageOverlay_ChromaKeyRGBColor = 0;
            videoGrabber.ImageOverlay_Height = -1;
            videoGrabber.ImageOverlay_LeftLocation = 10;
            videoGrabber.ImageOverlay_StretchToVideoSize = false;
            videoGrabber.ImageOverlay_TopLocation = 10;
            videoGrabber.ImageOverlay_Transparent = false;
            videoGrabber.ImageOverlay_TransparentColorValue = 0;
            videoGrabber.ImageOverlay_UseTransparentColor = false;
            videoGrabber.ImageOverlay_Width = -1;
            videoGrabber.ImageOverlayEnabled = false;
            videoGrabber.ImageOverlaySelector = 0;
            videoGrabber.IPCameraURL = "";
            videoGrabber.JPEGPerformance = TJPEGPerformance.jpgGoodCompression;
            videoGrabber.JPEGProgressiveDisplay = false;
            videoGrabber.JPEGQuality = 100;
            videoGrabber.LicenseString = "N/A";
            videoGrabber.Location = new Point(78, 87);
            videoGrabber.LogoDisplayed = false;
            videoGrabber.LogoLayout = TLogoLayout.loTop;
            videoGrabber.MixAudioSamples_CurrentSourceLevel = 100;
            videoGrabber.MixAudioSamples_ExternalSourceLevel = 100;
            videoGrabber.Mixer_MosaicColumns = 1;
            videoGrabber.Mixer_MosaicLines = 1;
            videoGrabber.MotionDetector_CompareBlue = true;
            videoGrabber.MotionDetector_CompareGreen = true;
            videoGrabber.MotionDetector_CompareRed = true;
            videoGrabber.MotionDetector_Enabled = false;
            videoGrabber.MotionDetector_GreyScale = false;
            videoGrabber.MotionDetector_Grid =
                @"5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 5555555555 ";
            videoGrabber.MotionDetector_MaxDetectionsPerSecond = 0;
            videoGrabber.MotionDetector_ReduceCPULoad = 1;
            videoGrabber.MotionDetector_ReduceVideoNoise = false;
            videoGrabber.MotionDetector_Triggered = false;
            videoGrabber.MpegStreamType = TMpegStreamType.mpgDefault;
            videoGrabber.MultiplexedInputEmulation = true;
            videoGrabber.MultiplexedRole = TMultiplexedRole.mulBroadcaster;
            videoGrabber.MultiplexedStabilizationDelay = 4;
            videoGrabber.MultiplexedSwitchDelay = 0;
            videoGrabber.MuteAudioRendering = false;
            videoGrabber.Name = "videoGrabber";
            videoGrabber.NetworkStreaming = TNetworkStreaming.nsHTTP;
            videoGrabber.NetworkStreamingType = TNetworkStreamingType.netAutoDetectHTTPorMMS;
            videoGrabber.NormalCursor = TCursors.crcDefault;
            videoGrabber.NotificationMethod = TNotificationMethod.nmThreaded9x;
            videoGrabber.NotificationPriority = TThreadPriority.priNormal;
            videoGrabber.NotificationSleepTime = -1;
            videoGrabber.OverlayAfterTransform = true;
            videoGrabber.ParentWindow = 2362480;
            videoGrabber.PlayerAudioRendering = true;
            videoGrabber.PlayerDuration = 1;
            videoGrabber.PlayerDVSize = TDVSize.dv720x480;
            videoGrabber.PlayerFastSeekSpeedRatio = 4;
            videoGrabber.PlayerFileName = "";
            videoGrabber.PlayerForcedCodec = "";
            videoGrabber.PlayerFramePosition = 0;
            videoGrabber.PlayerRefreshPausedDisplay = false;
            videoGrabber.PlayerRefreshPausedDisplayFrameRate = 0;
            videoGrabber.PlayerSpeedRatio = 1;
            videoGrabber.PlayerTimePosition = 0;
            videoGrabber.PlaylistIndex = 0;
            videoGrabber.PreallocCapFileCopiedAfterRecording = true;
            videoGrabber.PreallocCapFileEnabled = false;
            videoGrabber.PreallocCapFileName = "";
            videoGrabber.PreallocCapFileSizeInMB = 100;
            videoGrabber.PreviewZoomSize = 100;
            videoGrabber.RawAudioSampleCapture = false;
            videoGrabber.RawCaptureAsyncEvent = true;
            videoGrabber.RawSampleCaptureLocation = TRawSampleCaptureLocation.sclUndecompressed;
            videoGrabber.RawVideoSampleCapture = false;
            videoGrabber.RecordingBacktimedFramesCount = 0;
            videoGrabber.RecordingCanPause = false;
            videoGrabber.RecordingFileName = "";
            videoGrabber.RecordingInNativeFormat = true;
            videoGrabber.RecordingMethod = TRecordingMethod.rmSingleElementaryVideo;
            videoGrabber.RecordingOnMotion_Enabled = false;
            videoGrabber.RecordingOnMotion_MotionThreshold = 0;
            videoGrabber.RecordingOnMotion_NoMotionPauseDelayMs = 5000;
            videoGrabber.RecordingPauseCreatesNewFile = false;
            videoGrabber.RecordingSize = TRecordingSize.sec720x576;
            videoGrabber.RecordingTimer = TRecordingTimer.rtDisabled;
            videoGrabber.RecordingTimerInterval = 0;
            videoGrabber.Reencoding_IncludeAudioStream = true;
            videoGrabber.Reencoding_IncludeVideoStream = true;
            videoGrabber.Reencoding_Method = TRecordingMethod.rmSingleElementaryVideo;
            videoGrabber.Reencoding_NewVideoClip = "";
            videoGrabber.Reencoding_SourceVideoClip = "";
            videoGrabber.Reencoding_StartFrame = -1;
            videoGrabber.Reencoding_StartTime = -1;
            videoGrabber.Reencoding_StopFrame = -1;
            videoGrabber.Reencoding_StopTime = -1;
            videoGrabber.Reencoding_UseAudioCompressor = false;
            videoGrabber.Reencoding_UseFrameGrabber = true;
            videoGrabber.Reencoding_UseVideoCompressor = false;
            videoGrabber.Reencoding_WMVOutput = true;
            videoGrabber.ScreenRecordingMonitor = 0;
            videoGrabber.ScreenRecordingThroughClipboard = false;
            videoGrabber.ScreenRecordingWithCursor = true;
            videoGrabber.SendToDV_DeviceIndex = -1;
            videoGrabber.Size = new Size(197, 200);
            videoGrabber.SpeakerBalance = 0;
            videoGrabber.SpeakerControl = false;
            videoGrabber.SpeakerVolume = 65535;
            videoGrabber.StoragePath =
                @"C:\DEPOT\depot\3rd Party\Datastead\TVideoGrabber\7.5\Component";
            videoGrabber.StoreDeviceSettingsInRegistry = true;
            videoGrabber.SyncCommands = true;
            videoGrabber.Synchronized = false;
            videoGrabber.SyncPreview = TSyncPreview.syncPreviewDisabled;
            videoGrabber.TabIndex = 3;
            videoGrabber.TextOverlay_Align = TTextOverlayAlign.toaLeft;
            videoGrabber.TextOverlay_BkColor = 16777215;
            videoGrabber.TextOverlay_Enabled = false;
            videoGrabber.TextOverlay_Font = -250993601;
            videoGrabber.TextOverlay_FontColor = 16776960;
            videoGrabber.TextOverlay_Left = 0;
            videoGrabber.TextOverlay_Right = 320;
            videoGrabber.TextOverlay_Selector = 0;
            videoGrabber.TextOverlay_Shadow = true;
            videoGrabber.TextOverlay_ShadowColor = 0;
            videoGrabber.TextOverlay_ShadowDirection = TCardinalDirection.cdLowerRight;
            videoGrabber.TextOverlay_String =
                "Example of static text (TextOverlay_Selector=0). Set TextOverlay_Selector=1 to see a demo with variables.";
            videoGrabber.TextOverlay_Top = 0;
            videoGrabber.TextOverlay_Transparent = true;
            videoGrabber.TranslateMouseCoordinates = true;
            videoGrabber.TunerFrequency = -1;
            videoGrabber.TunerMode = TTunerMode.tmioAntenna;
            videoGrabber.TVChannel = 0;
            videoGrabber.TVCountryCode = 0;
            videoGrabber.TVTunerInputType = TTunerInputType.tunCable;
            videoGrabber.TVUseFrequencyOverrides = false;
            videoGrabber.UseClock = true;
            videoGrabber.VCRHorizontalLocking = false;
            videoGrabber.Version = "v7.5 build 7.5.212.17 - April 8, 2008 (75.212) - Copyright ©2002-2008 Datastead";
            videoGrabber.VideoCompression_DataRate = -1;
            videoGrabber.VideoCompression_KeyFrameRate = 15;
            videoGrabber.VideoCompression_PFramesPerKeyFrame = 0;
            videoGrabber.VideoCompression_Quality = 1;
            videoGrabber.VideoCompression_WindowSize = -1;
            videoGrabber.VideoCompressor = 0;
            videoGrabber.VideoControlSettings = true;
            videoGrabber.VideoCursor = TCursors.crcDefault;
            videoGrabber.VideoDevice = -1;
            videoGrabber.VideoFromImages_BitmapsSortedBy = TFileSort.sfAsc;
            videoGrabber.VideoFromImages_RepeatIndefinitely = false;
            videoGrabber.VideoFromImages_SourceDirectory =
                @"C:\DEPOT\depot\3rd Party\Datastead\TVideoGrabber\7.5\Component";
            videoGrabber.VideoFromImages_TemporaryFile = "SetOfBitmaps01.dat";
            videoGrabber.VideoInput = 0;
            videoGrabber.VideoProcessing_Brightness = 0;
            videoGrabber.VideoProcessing_Contrast = 0;
            videoGrabber.VideoProcessing_Deinterlacing = TVideoDeinterlacing.deinterInterController;
            videoGrabber.VideoProcessing_FlipHorizontal = false;
            videoGrabber.VideoProcessing_FlipVertical = false;
            videoGrabber.VideoProcessing_GrayScale = false;
            videoGrabber.VideoProcessing_Hue = 0;
            videoGrabber.VideoProcessing_InvertColors = false;
            videoGrabber.VideoProcessing_Pixellization = 1;
            videoGrabber.VideoProcessing_Rotation = TVideoRotation.rotationNone;
            videoGrabber.VideoProcessing_RotationCustomAngle = 45.5;
            videoGrabber.VideoProcessing_Saturation = 0;
            videoGrabber.VideoQualitySettings = true;
            videoGrabber.VideoRenderer = TVideoRenderer.vr_vmr9;
            videoGrabber.VideoRendererExternal = TVideoRendererExternal.video_VMR9_Mixing_Windowed;
            videoGrabber.VideoSize = 0;
            videoGrabber.VideoSource = TVideoSource.vsWDMExternalCrossbar;
            videoGrabber.VideoSource_FileOrURL = "";
            videoGrabber.VideoSource_FileOrURL_StartTime = -1;
            videoGrabber.VideoSource_FileOrURL_StopTime = -1;
            videoGrabber.VideoSubtype = 0;
            videoGrabber.VideoVisibleWhenStopped = false;
            videoGrabber.VuMeter = TVuMeter.vuMeterSignalStrength;
            videoGrabber.ZoomCoeff = 1000;
            videoGrabber.ZoomXCenter = 0;
            videoGrabber.ZoomYCenter = 0;
            

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(videoGrabber);
            Controls.Add(overlayPanel);
            
            Controls.Add(transparentPanel);
            Name = "Video";
            Size = new Size(904, 459);

            ResumeLayout(false);
        }

        #endregion

        #endregion
        /// <summary>
        /// Ticks every VideoPlaybackTimerInterval milliseconds on the control's thread, but only
        /// while enabled.
        /// </summary>
        private System.Windows.Forms.Timer videoPlaybackTimer;
        #region Timelines
        /// <summary>
        /// Chooses whether source dimensions come from the player's preferred size or the file's
        /// frame size; OpenAndDetermineSupportedPlaybackType sets it.
        /// </summary>
        private bool usePlayerSize = true;
        /// <summary>
        /// Factors mapping source coordinates to the player's displayed video, used for the crop
        /// and overlay drawing; both stay 1 until a file opens in normal mode.
        /// </summary>
        private float displayAspectRatioHorizontalScale = 1f;
        private float displayAspectRatioVerticalScale = 1f;
        #endregion
        /// <summary>
        /// True while OpenVideo is preparing a file; the drawing callback skips painting then.
        /// </summary>
        private bool loading;
        /// <summary>
        /// Created and started in Initialize; aborted in Exit and Dispose.
        /// </summary>
        private Thread timelinePositionChangeThread;
        /// <summary>
        /// True while the drawing callback is attached and painting crop and overlay into frames.
        /// </summary>
        private bool drawVideoOverlays;
        /// <summary>
        /// Created on demand for still frames, and recreated whenever playback is turned off.
        /// </summary>
        private Encoder vidEncoder;

        #region Overlay Variables

        /// <summary>
        /// Handshake flags read by the drawing callback: the first is set when playback starts, the
        /// second by UpdateVideo when the player was hidden; each is cleared once handled.
        /// </summary>
        private bool makeVideoVisibleWithoutEffects;
        private bool makeVideoVisibleWithEffects;

        #endregion
        #region Video Browse Variables
        /// <summary>
        /// True when the player, not the overlay panel, is the visible view.
        /// </summary>
        private bool videoVisible;

        #endregion

        #region Video Display Variables

        /// <summary>
        /// Internal position chosen on the timeline; Play seeks here if the current position
        /// differs.
        /// </summary>
        private int playheadPositionMilliseconds;

        #endregion

        #region Publish Variables
        /// <summary>
        /// Set in CloseBeforePublish from videoVisible before the overlay replaces the player.
        /// </summary>
        private bool videoVisibleBeforePublish;
        #endregion

        #region Timeout Variables

        /// <summary>
        /// Wait limit for the player-opened event, from config or the default.
        /// </summary>
        private int openTimeoutMilliseconds;

        #endregion

        #region Aspect Ratio Setting Variables
        /// <summary>
        /// Maximum ratio difference that still allows normal playback.
        /// </summary>
        private float aspectRatioTolerance;

        #endregion

        #region Member Declarations
        /// <summary>
        /// Top of the z-order after construction.
        /// </summary>
        private TransparentPanel transparentPanel;
        /// <summary>
        /// Shows still or captured frames with crop and overlay editing; it sits between the
        /// transparent panel and the player.
        /// </summary>
        private OverlayPanel overlayPanel;
        /// <summary>
        /// Player control, kept at the back and shown by hiding the overlay panel.
        /// </summary>
        private VideoGrabber videoGrabber;
      
        #endregion
    }
}
