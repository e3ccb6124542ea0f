/*
 * Wraps a TimeLineControl together with its horizontal scroll bar and zoom slider, and republishes
 * timeline changes as the events of ITimelineEventProvider. Initialize hands the scroll bar, the
 * slider, the player and this control itself to the inner TimeLineControl. OpenVideo, Reset and
 * Close then drive it through a video's life. A closed flag, set by Close and cleared by
 * OpenVideo, stops the TrimEnabled setter from raising trim events while the timeline shuts down.
 */
namespace Zaldaren.Video.Design.UserControls
{
    using System.ComponentModel;
    using System.Windows.Forms;

    using Zaldaren.Diagnostics;
    using Zaldaren.Windows.Forms.Metro;
    using Zaldaren.Video.Design.Interfaces;
    using Microsoft.Extensions.Logging;

    /// <summary>
    /// Combines all timeline into one control for reusability.
    /// </summary>
    [ToolboxItem(false)]
    public sealed partial class Timeline : Zaldaren.Windows.Forms.BaseUserControl, ITimelineEventProvider
    {
        /// <summary>
        /// True from Close until the next OpenVideo; while it is set, changing TrimEnabled raises
        /// no events and does not repaint.
        /// </summary>
        private bool closed;
        /// <summary>
        /// Backing delegates for the custom event accessors; each On... method invokes its delegate
        /// only when at least one handler is attached.
        /// </summary>
        private TimelinePlayheadPositionChangeEventHandler playheadPositionChangeHandler;
        private TimelineTrimStartPositionChangeEventHandler trimStartPositionChangeHandler;
        private TimelineTrimEndPositionChangeEventHandler trimEndPositionChangeHandler;
        private TimelineTrimToggledEventHandler trimToggledHandler;
        private TimelineTrimDisabledEventHandler trimDisabledHandler;
        private TimelineZoomChangedEventHandler zoomChangedHandler;

        public event TimelinePlayheadPositionChangeEventHandler PlayheadPositionChange
        {
            add => this.playheadPositionChangeHandler += value;
            remove => this.playheadPositionChangeHandler -= value;
        }

        public void OnPlayheadPositionChange(int positionMilliseconds)
        {
            this.playheadPositionChangeHandler?.Invoke(positionMilliseconds);
        }

        public event TimelineTrimStartPositionChangeEventHandler TrimStartPositionChange
        {
            add => this.trimStartPositionChangeHandler += value;
            remove => this.trimStartPositionChangeHandler -= value;
        }

        public void OnTrimStartPositionChange(int positionMilliseconds)
        {
            this.trimStartPositionChangeHandler?.Invoke(positionMilliseconds);
        }

        public event TimelineTrimEndPositionChangeEventHandler TrimEndPositionChange
        {
            add => this.trimEndPositionChangeHandler += value;
            remove => this.trimEndPositionChangeHandler -= value;
        }

        public void OnTrimEndPositionChange(int positionMilliseconds)
        {
            this.trimEndPositionChangeHandler?.Invoke(positionMilliseconds);
        }

        public event TimelineTrimToggledEventHandler TrimToggled
        {
            add => this.trimToggledHandler += value;
            remove => this.trimToggledHandler -= value;
        }

        public void OnTrimToggled(bool enabled, int trimStartPositionMilliseconds, int trimEndPositionMilliseconds)
        {
            this.trimToggledHandler?.Invoke(enabled, trimStartPositionMilliseconds, trimEndPositionMilliseconds);
        }

        public event TimelineTrimDisabledEventHandler TrimDisabled
        {
            add => this.trimDisabledHandler += value;
            remove => this.trimDisabledHandler -= value;
        }

        public void OnTrimDisabled() => this.trimDisabledHandler?.Invoke();

        public event TimelineZoomChangedEventHandler ZoomChanged
        {
            add => this.zoomChangedHandler += value;
            remove => this.zoomChangedHandler -= value;
        }

        public void OnZoomChanged(ZoomChangedEventArgs args)
            => this.zoomChangedHandler?.Invoke(args);

        public bool TrimEnabled
        {
            get
            {
                return this.timeLineControl.TrimEnabled;
            }

            set
            {
                this.timeLineControl.TrimEnabled = value;

                if (!closed)
                {
                    if (!value)
                    {
                        // Turning trim off raises TrimDisabled first and then TrimToggled with
                        // false; turning it on raises only TrimToggled.
                        OnTrimDisabled();
                    }

                    // Sets Trim to value
                    OnTrimToggled(
                        value, this.timeLineControl.RulerTrimStartLocationMilliseconds,
                        this.timeLineControl.RulerTrimEndLocationMilliseconds);

                    this.timeLineControl.Invalidate();
                }
            }
        }

        public int PlayheadPosition
        {
            get
            {
                return this.timeLineControl.RulerPlayheadMilliseconds;
            }

            // Unlike the CurrentPositionMilliseconds setter, this setter does not repaint the
            // control.
            set
            {
                this.timeLineControl.RulerPlayheadMilliseconds = value;
            }
        }

        public Timeline()
        {
            InitializeComponent();
        }

        public void Initialize(IVideoPlayer videoPlayer)
        {
            // Hands over the footer scroll bar and zoom slider created in InitializeComponent, the
            // player, and this control, which implements ITimelineEventProvider.
            this.timeLineControl.Initialize(this.hScrollBar, this.timeLineZoomControl, videoPlayer, this);
        }

        public void OpenVideo(IVideoPlayer video, IEncodingPackage encodingPackage, bool isChange)
        {
            // Clears the closed flag first so that the TrimEnabled assignment below raises its
            // events.
            this.closed = false;

            this.timeLineControl.OpenVideo(video, encodingPackage, isChange);
            // Trim is switched on from the package only on a first open; when isChange is true, or
            // the package has no trim, the current trim state is left as it is.
            if (encodingPackage != null && encodingPackage.TrimEnabled && !isChange)
            {
                this.TrimEnabled = true;
            }
        }

        public void Reset()
        {
            // Runs before the inner reset and, unless the timeline is closed, raises TrimDisabled
            // and then TrimToggled with false.
            TrimEnabled = false;
            this.timeLineControl.Reset();
        }

        public void Close()
        {
            // Set before TrimEnabled is cleared, so closing raises no trim events.
            this.closed = true;
            Loggers.Video.LogInformation("TimeLine::Close Enter");

            this.TrimEnabled = false;

            this.timeLineControl.Close();
            // Returns the zoom slider to its minimum of 0, the value set in the designer.
            this.timeLineZoomControl.Value = 0;
            Loggers.Video.LogInformation("TimeLine::Close Exit");
        }

        public int CurrentPositionMilliseconds
        {
            // Write-only position that also repaints, so the playhead moves on screen at once.
            set
            {
                this.timeLineControl.RulerPlayheadMilliseconds = value;
                this.timeLineControl.Invalidate();
            }
        }

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Forwards the scroll event to the inner control's public handler.
            this.timeLineControl.hScrollBar_Scroll(sender, e);
        }
    }
}
