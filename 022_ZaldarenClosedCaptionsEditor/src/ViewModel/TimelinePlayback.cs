/*
 * Connects the media player to the timeline by turning player time updates, seeks and user
 * commands into playhead movement, playhead caption changes and scrolling. NewTimeValue is the
 * central path. Player TimeChanged events reach it only while this timeline belongs to the
 * displayed package, and updates whose sequence id no longer matches the player are dropped. When
 * playback leaves a caption that was being edited, it pauses at that caption's end and keeps the
 * caption selected; pressing play there rewinds to the caption's start. seekLock holds seeks and
 * sequence checks together. Each captions-loaded event moves the playhead to the first caption and
 * puts it into edit mode.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using System;
using System.Linq;
using System.Reactive.Subjects;
using Zaldaren.ClosedCaptionsEditor.EventArgs;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel
{
    public sealed class TimelinePlayback
    {
        private readonly TimelineData timeline;
        private readonly TimelineView timelineView;
        private readonly MediaPlayback mediaPlayback;
        private Caption lastPlayheadCaption;
        /// <summary>
        /// Holds the player's sequence id from a pause at a caption end, so updates still carrying
        /// that id are ignored.
        /// </summary>
        private int? pausedAtEndOfCaptionSequenceId;

        public event EventHandler<System.EventArgs> IsPlayingChanged;

        public bool IsPlaying => mediaPlayback?.IsPlaying == true;

        public TimelinePlayback(
            TimelineData timeline, 
            TimelineView timelineView,
            MediaPlayback mediaPlayback,
            IObservable<TimelineData> captionsLoaded)
        {
            this.timeline = timeline;
            this.timelineView = timelineView;
            this.mediaPlayback = mediaPlayback;
            this.mediaPlayback.TimeChanged += (sender, args) =>
            {
                if (MainWindow.Editor.DisplayPackage.TimelineData == timeline)
                {
                    NewTimeValue(args.Time, args.SequenceId);
                }
            };
            this.mediaPlayback.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "IsPlaying")
                {
                    NotifyIsPlayingChanged();
                }
            };
            // Every loaded-captions event selects the first caption of the data that was loaded.
            captionsLoaded.Subscribe(timelineData => CaptionsLoaded(timelineData.Captions.FirstOrDefault()));
        }

        public IObservable<TimeSpan> WhenPlayheadPositionChanged => whenPlayheadPositionChanged;
        private readonly Subject<TimeSpan> whenPlayheadPositionChanged = new Subject<TimeSpan>();

        private readonly object seekLock = new object();

        public void Seek(TimeSpan seekTime)
        {
            // Holds the player seek and the position update together with respect to
            // NewTimeValue's sequence check. The nested lock in NewTimeValue is re-entrant for the
            // same thread, and passing no sequence means the update is never filtered.
            lock (seekLock)
            {
                mediaPlayback.Seek(seekTime);
                NewTimeValue(seekTime);
            }
        }

        public void Seek(double position)
        {
            // The position is a pixel offset inside the visible area. Adding the scroll offset
            // gives an absolute pixel, clamped at 0. Example: with a left of 1200px plus 300px at
            // zoom 100, 1500px becomes 18s. Times past the media duration are ignored.
            double timePosition = Math.Max(timelineView.VisibleTimelineLeft + position, 0);
            TimeSpan newPosition = timelineView.PositionToTime(timePosition);

            if (newPosition > mediaPlayback.Duration)
            {
                return;
            }
            Seek(newPosition);
        }

        public void SeekToPercentage(double percentage)
        {
            // The percentage is used as a fraction of the media length: 0.25 of 60s seeks to 15s.
            TimeSpan newPosition = TimeSpan.FromMilliseconds(percentage * timeline.MediaDuration.TotalMilliseconds);
            Seek(newPosition);
            timelineView.PageOnce(newPosition);
        }

        public void SelectPreviousCaption()
        {
            var previousCaption = timeline.GetPreviousCaption();
            SelectCaption(previousCaption);
        }

        public void SelectNextCaption()
        {
            var nextCaption = timeline.GetNextCaption();
            SelectCaption(nextCaption);
        }

        public void Stop()
        {
            mediaPlayback.Stop();
            timelineView.ScrollTo(0);
            NewTimeValue(TimeSpan.Zero);
        }

        /// <summary>
        /// Starts true, is cleared by StopEditingPlayheadCaption, and is read again from the
        /// playhead caption when it stays the same. It decides whether playback pauses at a
        /// caption's end.
        /// </summary>
        private bool lastEditingValue = true;
        public void StopEditingPlayheadCaption()
        {
            var playheadCaption = timeline?.PlayheadCaption;
            if (playheadCaption == null)
            {
                return;
            }

            playheadCaption.IsEditing = false;
            lastEditingValue = false;
            MainWindow.FocusManager.Reset();
        }

        public bool IsEditingPlayheadCaption()
        {
            var playheadCaption = timeline?.PlayheadCaption;
            return playheadCaption?.IsEditing == true;
        }

        /// <summary>
        /// When play is pressed while paused exactly at the end of the caption being edited, it
        /// first seeks back to that caption's start, so playback replays the caption instead of
        /// running into the next one.
        /// </summary>
        public void PlayPause()
        {
            // Allow the user to continue playback if they're pausing at the end of a caption
            if (!IsPlaying && lastPlayheadCaption != null && mediaPlayback.Value == lastPlayheadCaption.EndTime && lastPlayheadCaption.IsEditing)
	        {
                lock (seekLock)
                {
                    mediaPlayback.Seek(lastPlayheadCaption.StartTime);
                }
	        }

	        mediaPlayback.PlayPause();
            NotifyIsPlayingChanged();
        }

        public void NewTimeValue(TimeSpan time, int? playerSequence = null)
        {
            lock (seekLock)
            {
                // Player updates carry a sequence id, and one that no longer matches the player is
                // dropped. Direct calls pass null and always go through.
                if (playerSequence != null && playerSequence != mediaPlayback.SequenceId)
                {
                    return;
                }

                if (pausedAtEndOfCaptionSequenceId.HasValue)
                {
                    // While a pause at a caption end is pending, updates with that id are dropped.
                    // The first update without that id clears the pending state.
                    if (playerSequence == pausedAtEndOfCaptionSequenceId.Value)
                    {
                        return;
                    }

                    // start 'tracking' again after the player's sequences are caught up to two source caption time updates
                    pausedAtEndOfCaptionSequenceId = null;
                }
            }

            // The position is published before the caption logic, so observers see every accepted
            // time.
            whenPlayheadPositionChanged.OnNext(time);

            var playheadCaption = timeline.GetCaptionAtTime(time);

            // In preview playback, pause when the caption ends to give the user a chance to
            // read their text before the next caption is piped.
            if (IsPlaying && lastPlayheadCaption != null && lastPlayheadCaption != playheadCaption && lastEditingValue)
            {
                // Pauses, moves the player back to the end of the caption it just left, and
                // records the new sequence id so the updates that follow don't select the next
                // caption.
                PlayPause();
                mediaPlayback.Seek(lastPlayheadCaption.EndTime);

                // set this to change the caption back for the purposes of editing
                playheadCaption = lastPlayheadCaption;
                pausedAtEndOfCaptionSequenceId = mediaPlayback.SequenceId;
            }
            else
            {
                // For player updates during playback, the timeline pages one screen when the
                // playhead leaves the view.
                timeline.UpdatePlayheadCaption(timeline.GetCaptionAtTime(time));
                lock (seekLock)
                {
                    if (IsPlaying && playerSequence != null && timelineView.IsPlayheadOutOfView(time))
                    {
                        timelineView.PageOnce(time);
                    }
                }
            }

            if (playheadCaption != null)
            {
                // The editing state is refreshed only while the caption stays the same, so moving
                // to another caption keeps the previous caption's value.
                if (playheadCaption == lastPlayheadCaption)
                {
                    lastEditingValue = playheadCaption.IsEditing;
                }
            }

            // In the normal path this repeats the earlier call and does nothing, because the
            // caption is the same reference. After a pause it puts back the caption that was left.
            timeline.UpdatePlayheadCaption(playheadCaption);

            lastPlayheadCaption = playheadCaption;
        }

        public void Pause()
        {
            if (IsPlaying)
            {
                PlayPause();
            }
        }

        internal void SeekToEdge(Direction direction)
        {
            timeline.GetAdjacentBorders(out var before, out var after);

            if (before.HasValue && direction == Direction.Left)
            {
                Seek(before.Value);
            }
            else if (after.HasValue && direction == Direction.Right)
            {
                Seek(after.Value);
            }
        }

        private void SelectCaption(Caption caption)
        {
            if (caption == null)
            {
                return;
            }

            // Read before Seek, because Seek runs NewTimeValue and can replace
            // lastPlayheadCaption.
            var wasEditing = lastPlayheadCaption?.IsEditing == true;

            timelineView.ScrollInToView(caption.StartTime, caption.EndTime);
            Seek(caption.StartTime);

            if (lastPlayheadCaption == null)
            {
                PauseAndSeek(caption.StartTime);
                return;
            }

            // The selected caption takes on the previous caption's editing state. When editing,
            // playback continues; otherwise it pauses at the start.
            caption.IsEditing = wasEditing;

            if (wasEditing)
            {
                Play();
            }
            else
            {
                PauseAndSeek(caption.StartTime);
            }
        }

        private void PauseAndSeek(TimeSpan time)
        {
            Pause();
            Seek(time);
        }

        private void Play()
        {
            if (!IsPlaying)
            {
                PlayPause();
            }
        }

        private void CaptionsLoaded(Caption firstCaption)
        {
            if (firstCaption == null)
            {
                return;
            }

            // Clearing the playhead caption first means the seek that follows raises change events
            // even if the first caption was already selected.
            timeline.UpdatePlayheadCaption(null);
            Seek(firstCaption.StartTime);
            firstCaption.IsEditing = true;
        }

        private void NotifyIsPlayingChanged()
        {
            OnIsPlayingChanged(System.EventArgs.Empty);
        }

        private void OnIsPlayingChanged(System.EventArgs eventArgs)
        {
            IsPlayingChanged?.Invoke(this, eventArgs);
        }
    }
}
