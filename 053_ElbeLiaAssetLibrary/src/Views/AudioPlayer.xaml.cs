/*
 * Drives audio playback through a storyboard resource looked up by key, so play, pause, resume,
 * stop and seek all act on that storyboard's clock rather than on the media element itself. The
 * two clock-state handlers read the storyboard's paused flag and state back into IsPaused and
 * IsPlaying, so those flags follow the clock rather than the calls made on it. A slider shows the
 * position in milliseconds. IsUpdatingTime marks slider changes that come from the clock, so they
 * are not taken as user seeks, and IsScrubbing stops clock updates while the thumb is dragged.
 */
using ElbeLia.AssetLibrary.Controls;
using ElbeLia.AssetLibrary.Properties;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media.Animation;

namespace ElbeLia.AssetLibrary.Views
{
    [SuppressMessage("Minor Code Smell", "S1075:URIs should not be hardcoded", Justification = "<Pending>")]
    [ExcludeFromCodeCoverage]
    internal sealed partial class AudioPlayer : MediaPlayerUserControl
    {
        private System.Windows.Media.Animation.Storyboard storyboard;

        /// <summary>
        /// When idle, the storyboard begins from the start. Otherwise a paused active clock is
        /// resumed and a stopped one is restarted, while an active running clock is left alone; the
        /// button handler instead pauses in that case.
        /// </summary>
        protected override void Play()
        {
            if (!IsPlaying && !IsPaused)
            {
                this.Storyboard.Begin();
            }
            else
            {
                ClockState currentState = this.Storyboard.GetCurrentState();
                if (currentState == ClockState.Active)
                {
                    if (this.Storyboard.GetIsPaused())
                    {
                        this.Storyboard.Resume();
                    }
                }
                else if (currentState == ClockState.Stopped)
                {
                    this.Storyboard.Begin();
                }
            }
        }

        /// <summary>
        /// A paused storyboard has IsPlaying false, because the clock handlers require a running
        /// clock, so this call leaves a paused storyboard paused.
        /// </summary>
        protected override void Stop()
        {
            if (this.IsPlaying)
            {
                this.Storyboard.Stop();
            }
        }

        public AudioPlayer()
        {
            this.InitializeComponent();

            // The elapsed-time label starts at zero, formatted with the same resource format the
            // slider handler uses.
            this.ElapsedTime.Text = TimeSpan.Zero.ToString(Properties.Resources.ElapsedTimeFormat);
        }

        protected override void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs args)
        {
            base.ViewModelPropertyChanged(sender, args);

            // A new selection stops the clock, so the next Begin plays the new item from its
            // start.
            if (args.PropertyName == "SelectedItem")
            {
                this.Storyboard.Stop();
            }
        }
        /// <summary>
        /// Copies the media position into the slider, except during a drag, so the thumb stays
        /// where the user holds it.
        /// </summary>
        private void MediaTimelineOnCurrentTimeInvalidated(object sender, EventArgs eventArgs)
        {
            if (!this.IsScrubbing)
            {
                // The flag brackets the slider write, so Slider_OnValueChanged sees a clock update
                // and only refreshes the label instead of seeking back.
                this.IsUpdatingTime = true;
                this.Slider.Value = this.MediaElement.Position.TotalMilliseconds;
                this.IsUpdatingTime = false;
            }
        }

        protected override void OnIsPlayingChanged()
        {
            if (this.IsPlaying)
            {
                this.PlayPauseButton.Style = this.FindResource("PauseButton") as Style;
            }
            else
            {
                this.PlayPauseButton.Style = this.FindResource("PlayButton") as Style;
            }
        }

        /// <summary>
        /// Mirrors the storyboard's paused flag and is written only by the two clock-state
        /// handlers.
        /// </summary>
        private bool IsPaused { get; set; }

        private bool IsScrubbing { get; set; }

        private bool IsUpdatingTime { get; set; }

        private System.Windows.Media.Animation.Storyboard Storyboard
        {
            get
            {
                // The storyboard is looked up on first use and cached. FindResource throws when
                // the key is missing, and a resource that is not a Storyboard yields null, which
                // repeats the lookup each time.
                return this.storyboard ?? (this.storyboard = this.FindResource("Storyboard") as System.Windows.Media.Animation.Storyboard);
            }
        }

        /// <summary>
        /// Acts as a toggle: it matches Play, except that an active running clock is paused.
        /// </summary>
        private void PlayPauseButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!this.IsPlaying && !this.IsPaused)
            {
                this.Storyboard.Begin();
            }
            else
            {
                ClockState currentState = this.Storyboard.GetCurrentState();
                if (currentState == ClockState.Active)
                {
                    if (this.Storyboard.GetIsPaused())
                    {
                        this.Storyboard.Resume();
                    }
                    else
                    {
                        this.Storyboard.Pause();
                    }
                }
                else if (currentState == ClockState.Stopped)
                {
                    this.Storyboard.Begin();
                }
            }
        }

        private void MediaElement_OnMediaOpened(object sender, RoutedEventArgs e)
        {
            // The maximum is set only when the media reports a duration. For example, 3:25 gives
            // 205000 ms; otherwise the previous maximum stays.
            if (this.MediaElement.NaturalDuration.HasTimeSpan)
            {
                this.Slider.Maximum = this.MediaElement.NaturalDuration.TimeSpan.TotalMilliseconds;
            }
        }

        private void MediaClockCurrentGlobalSpeedInvalidated(object sender, EventArgs e)
        {
            this.IsPaused = this.Storyboard.GetIsPaused();
            // IsPlaying needs an active, unpaused clock, so a paused clock gives IsPaused true and
            // IsPlaying false.
            this.IsPlaying = this.Storyboard.GetCurrentState() == ClockState.Active && !this.IsPaused;
        }

        private void MediaClockOnCurrentStateInvalidated(object sender, EventArgs eventArgs)
        {
            this.IsPaused = this.Storyboard.GetIsPaused();
            this.IsPlaying = this.Storyboard.GetCurrentState() == ClockState.Active && !this.IsPaused;
        }

        private void MediaElement_OnMediaEnded(object sender, RoutedEventArgs e)
        {
            this.Stop();
        }

        private void Slider_OnDragStarted(object sender, DragStartedEventArgs e)
        {
            // The clock is paused and clock updates to the thumb are blocked until the drag ends.
            this.Storyboard.Pause();
            this.IsScrubbing = true;
        }

        private void Slider_OnDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // The thumb value is truncated to whole milliseconds, so 12345.7 becomes 12345 ms.
            // Playback stays paused after the seek until the user presses play.
            TimeSpan time = new TimeSpan(0, 0, 0, 0, (int)this.Slider.Value);
            this.Storyboard.Seek(time, TimeSeekOrigin.BeginTime);
            this.Storyboard.Pause();
            this.IsScrubbing = false;
        }

        private void Slider_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Round to the nearest 100ms. This smooths out the scrubbing and makes sure that
            // We don't go outside of the time range when we drag the thumb to the end.
            TimeSpan span =
                TimeSpan.FromMilliseconds(
                    (int)(Math.Round(e.NewValue / 100, 0) * 100));

            // Changes that come from the clock only update the label; only user changes seek.
            if (!this.IsUpdatingTime)
            {
                // When idle, the clock is started first so it can seek to the chosen time, and is
                // paused right away.
                if (!this.IsPlaying && !this.IsPaused)
                {
                    this.Storyboard.Begin();
                    this.Storyboard.Seek(span, TimeSeekOrigin.BeginTime);
                }
                else
                {
                    this.Storyboard.Seek(span, TimeSeekOrigin.BeginTime);
                }

                // Every user seek leaves the storyboard paused, even if it was playing before.
                this.Storyboard.Pause();
            }

            // For example, 12345 ms is shown as 12300 ms after rounding.
            this.ElapsedTime.Text = span.ToString(Properties.Resources.ElapsedTimeFormat);
        }
    }
}
