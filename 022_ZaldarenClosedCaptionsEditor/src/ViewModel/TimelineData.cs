/*
 * Holds the captions on the timeline and answers time-based questions about them. It finds which
 * caption covers a time, finds the next or previous caption, works out where a new caption fits
 * and how long it may be, and finds the caption edges around the playhead. Several lookups stop
 * early because they rely on the list being in start-time order and free of overlaps. The playhead
 * caption is kept in lastPlayheadCaption, and its changes go out through
 * WhenPlayheadCaptionChanged and property notifications. Adding or removing a caption sets a
 * changed flag, and each added caption's dirty event re-raises CaptionsChanged, so the editor can
 * tell whether there are unsaved edits. Loading clears the list, validates the incoming cues
 * against the media duration and adds the valid ones in order.
 */
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.UndoRedo;
using Zaldaren.Collections.Generic;
using Zaldaren.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Subjects;
using static Zaldaren.ClosedCaptionsEditor.MainWindow;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel
{
    public sealed class TimelineData : NotifyPropertyChangedSource, ITimelineData
    {
        /// <summary>
        /// This is the longest length a new caption gets; CanAddCaption shortens it to fit the free
        /// gap before the next caption.
        /// </summary>
        public const int DefaultCaptionDurationMs = 4000;
        /// <summary>
        /// Keeps captions that touch from sharing a timestamp. GetCaptionAtTime checks both bounds
        /// inclusively, so a shared end and start time would match two captions.
        /// </summary>
        public static readonly TimeSpan AdjacentCaptionEpsilon = TimeSpan.FromMilliseconds(1);
        private readonly Subject<Caption> whenPlayheadCaptionChanged = new Subject<Caption>();
        public TimeSpan MinimumCaptionDuration { get; } = TimeSpan.FromMilliseconds(500);

        private ObservableCollection<Caption> captions;
        private Caption lastPlayheadCaption;
        /// <summary>
        /// Set by any add or remove and cleared only after an initial load. CaptionsChanged ORs it
        /// with each caption's IsDirty flag.
        /// </summary>
        private bool collectionChanged;

        private readonly IMediaPlayback playback;
        private readonly ICaptionStateManager captionStateManager;
        private readonly IClosedCaptionsValidator closedCaptionsValidator;
        private readonly ILegacyAnalytics analytics;

        public ObservableCollection<Caption> Captions
        {
            get => captions;
            set
            {
                captions = value;
                NotifyPropertyChanged();
            }
        }

        public IObservable<Caption> WhenPlayheadCaptionChanged => whenPlayheadCaptionChanged;

        /// <summary>
        /// Recomputed from the current playback position on every read, so it can differ from
        /// lastPlayheadCaption until UpdatePlayheadCaption is called.
        /// </summary>
        public Caption PlayheadCaption => GetCaptionAtTime(playback.Value);
        public bool CaptionsChanged => collectionChanged || captions.Any(caption => caption.IsDirty);
        public TimeSpan MediaDuration => playback.Duration;

        IEnumerable<ICaptionCue> ITimelineData.Captions => captions;

        private readonly object captionOverlapLock = new();

        public TimelineData(
            IMediaPlayback playback,
            ICaptionStateManager captionStateManager,
            IClosedCaptionsValidator closedCaptionsValidator,
            ILegacyAnalytics analytics)
        {
            this.playback = playback;
            this.captionStateManager = captionStateManager;
            this.closedCaptionsValidator = closedCaptionsValidator;
            this.analytics = analytics;
            Captions = new ObservableCollection<Caption>();
            Captions.CollectionChanged += OnCaptionCollectionChanged;
        }

        public void UpdatePlayheadCaption() => UpdatePlayheadCaption(PlayheadCaption);

        /// <summary>
        /// Sets the caption that is "selected" by the playhead.
        /// </summary>
        public void UpdatePlayheadCaption(Caption caption)
        {
            // Compares by reference, so repeating the same caption, or null twice, raises no
            // events.
            if (caption == lastPlayheadCaption)
            {
                return;
            }

            var previousPlayheadCaption = lastPlayheadCaption;
            lastPlayheadCaption = caption;
            NotifyPropertyChanged("PlayheadCaption");
            whenPlayheadCaptionChanged.OnNext(caption);
            // The old caption refreshes its state and leaves edit mode, and the new one refreshes
            // its own state, so both update their highlight.
            previousPlayheadCaption?.StateChanged();
            if (previousPlayheadCaption != null)
            {
                previousPlayheadCaption.IsEditing = false;
            }

            caption?.StateChanged();
        }

        public void NotifyPlayheadCaptionMoved()
        {
            NotifyPropertyChanged("PlayheadCaption");
        }

        /// <summary>
        /// Scans the captions in order. Both bounds are inclusive, and the scan stops at the first
        /// caption that starts after the time, because no later caption can contain it. Example:
        /// with captions at 0–2s and 3–5s, a time of 2.5s misses the first caption and stops at the
        /// second, so the result is null.
        /// </summary>
        public Caption GetCaptionAtTime(TimeSpan time)
        {
            foreach (var caption in Captions)
            {
                if (time >= caption.StartTime && time <= caption.EndTime)
                {
                    return caption;
                }
                if (caption.StartTime > time)
                {
                    return null;
                }
            }
            return null;
        }

        public void DeletePlayheadCaption()
        {
            if (PlayheadCaption == null)
            {
                return;
            }

            RemoveCaption(PlayheadCaption);
        }

        public void ClearCaptions()
        {
            using (new SingleUndoRedoOperation(false)) // Don't keep undo/redo when wiping - we're loading a new file
            {
                // Loops over a copy because RemoveCaption changes the collection during the loop.
                foreach (var caption in Captions.ToList())
                {
                    RemoveCaption(caption);
                }
            }
        }

        public void RemoveCaption(Caption caption)
        {
            Captions.Remove(caption);
        }

        public Caption GetNextCaption(TimeSpan playheadPosition)
        {
            // Uses a strict comparison, so a caption that starts exactly at the position does not
            // count as next.
            return Captions.FirstOrDefault(caption => playheadPosition < caption.StartTime);
        }

        public Caption GetPreviousCaption(TimeSpan playheadPosition)
        {
            // Keeps the last caption seen and returns it at the first caption whose end is at or
            // after the position. Example: with captions at 0–2s and 3–5s, a position of 4s
            // returns the 0–2s caption. A position of 6s finishes the loop and returns the 3–5s
            // caption.
            Caption previousCaption = null;
            var captionIndex = 0;
            foreach (var caption in Captions)
            {
                if (previousCaption != null && caption.StartTime <= previousCaption.EndTime)
                {
                    // Don't allow caption timestamps to collide.
                    // This is a data repair operation to handle improperly
                    // ordered caption timestamps.
                    // Note: The in-memory model is assumed to not allow this.  i.e. A caption should not be allowed to overlap another caption.
                    lock (captionOverlapLock)
                    {
                        // When a start equals the previous end, or falls before it, the collision
                        // is reported without awaiting the report and the start is moved one
                        // millisecond later. Only one of the two branches applies, because the
                        // equal case no longer matches the second test after the shift.
                        if (caption.StartTime == previousCaption.EndTime)
                        {
                            // if we're here, we have an error in our logic , i.e. simultaneous execution
                            // Bug fix: Closed Captions Editor crashes when loading caption file
                            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(CreateCollisionReport("Timestamp collision - two captions occupy the same time", caption, previousCaption, captionIndex)).Forget();
                            caption.StartTime = caption.StartTime.Add(AdjacentCaptionEpsilon);
                        }
                        if (caption.StartTime < previousCaption.EndTime)
                        {
                            // if we're here, we have an error in our logic , i.e. simultaneous execution
                            // Bug fix: Closed Captions Editor crashes when loading caption file
                            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(CreateCollisionReport("Timestamp collision - two captions overlap", caption, previousCaption, captionIndex)).Forget();
                            caption.StartTime = caption.StartTime.Add(AdjacentCaptionEpsilon);
                        }
                    }
                }

                if (playheadPosition <= caption.EndTime)
                {
                    return previousCaption;
                }

                previousCaption = caption;
                captionIndex++;
            }
            return previousCaption;
        }

        /// <summary>
        /// OverlapMilliseconds is the previous end minus the current start: a previous end of
        /// 5.000s and a current start of 4.800s give 200, and an exact collision gives 0.
        /// CaptionIndex is the position of the current caption in the list.
        /// </summary>
        private Exception CreateCollisionReport(string message, Caption caption, Caption previousCaption, int captionIndex) => new(message)
        {
            Data =
                {
                    { "StartTime", caption.StartTime },
                    { "EndTime", caption.EndTime },
                    { "PreviousStartTime", previousCaption.StartTime },
                    { "PreviousEndTime", previousCaption.EndTime },
                    { "OverlapMilliseconds", (previousCaption.EndTime - caption.StartTime).TotalMilliseconds },
                    { "CaptionIndex", captionIndex },
                    { "CaptionCount", Captions.Count }
                }
        };

        public Caption GetNextCaption(Caption caption)
        {
            return Captions.NextOrDefault(caption);
        }

        public Caption GetNextCaption()
        {
            return GetNextCaption(playback.Value);
        }

        public Caption GetPreviousCaption()
        {
            return GetPreviousCaption(playback.Value);
        }

        public void LoadCaptions(CaptionCollection captionsToLoad, LoadCaptionsState loadingState)
        {
            // Counts the incoming captions before validation, so captions that validation rejects
            // are included in the count.
            analytics.Track("closed-captions-editor-load", new Dictionary<string, object>
            {
                { "caption-authoring-tool", captionsToLoad.FileSource.AuthoringTool },
                { "caption-authoring-tool-version", captionsToLoad.FileSource.AuthoringToolVersion },
                { "caption-count", captionsToLoad.OrderedCaptions.Count() }
            });

            // Only want to start a single undo-redo operation if we're loading captions during runtime.
            // If we're loading captions before the player is loaded, we don't want anything in the undo-redo stack.
            using (new SingleUndoRedoOperation(loadingState == LoadCaptionsState.InitialLoad)) 
            {
                // ClearCaptions opens its own SingleUndoRedoOperation, nested inside the one
                // above.
                ClearCaptions();
                var validationResult = closedCaptionsValidator.ValidateClosedCaptions(captionsToLoad.OrderedCaptions, captionsToLoad.FileSource, playback.Duration);

                // MinValue cannot equal any start time, so the first caption is never shifted.
                TimeSpan lastCaptionEndTime = TimeSpan.MinValue;

                foreach (var validCaption in validationResult.ValidCaptions)
                {
                    var newCaptionCue = CaptionCue.Clone(validCaption.CaptionCue);
                    // Example: a caption at 1.000–3.000s followed by one at 3.000–5.000s gives a
                    // second cue of 3.001–5.000s. Only the cloned cue is changed.
                    if (lastCaptionEndTime == newCaptionCue.StartTime)
                    {
                        newCaptionCue.StartTime += AdjacentCaptionEpsilon;
                    }

                    // Uses the list of formatted texts when it exists and is not empty; otherwise
                    // it uses the single formatted text.
                    Captions.Add(validCaption.FormattedTexts?.Any() == true
                        ? new Caption(newCaptionCue, validCaption.FormattedTexts, captionStateManager, FocusManager, Editor)
                        : new Caption(newCaptionCue, validCaption.FormattedText, captionStateManager, FocusManager, Editor));

                    lastCaptionEndTime = validCaption.CaptionCue.EndTime;

                }
                // After an initial load the new list does not count as a change. Loads that happen
                // later leave the flag set.
                if (loadingState == LoadCaptionsState.InitialLoad)
                {
                    collectionChanged = false;
                }
            }
        }


        public void AddCaption(int index, Caption caption)
        {
            Captions.Insert(index, caption);
        }


        public void AddCaption(Caption caption)
        {
            // The caption is added only if it fits inside one gap, meaning the next caption after
            // its start and after its end must be the same object, or both null. Example: with
            // captions at 0–2s and 5–7s, a new 3–4s caption finds 5–7s both times and goes in at
            // index 1. A new 3–6s caption finds 5–7s and then null, so it is not added.
            var captionAtStart = GetNextCaption(caption.StartTime);
            var captionAtEnd = GetNextCaption(caption.EndTime);
            if (!ReferenceEquals(captionAtStart, captionAtEnd))
            {
                return;
            }
            // Null means nothing starts after the new caption, so it is appended.
            var insertionIndex = (captionAtStart == null ? Captions.Count : Captions.IndexOf(captionAtStart));
            AddCaption(insertionIndex, caption);
        }


        public bool CanAddCaption()
        {
            return CanAddCaption(out _, out int _, playback.Value);
        }

        public Caption AddCaption(TimeSpan? duration = null, TimeSpan? startTime = null)
        {
            // If no start time is given, the caption starts at the playhead.
            var start = startTime ?? playback.Value;
            if (!CanAddCaption(out var captionDuration, out var lastCaptionIndex, start))
            {
                return null;
            }

            if (duration != null)
            {
                // A requested duration can only shorten the length CanAddCaption allows, never
                // lengthen it.
                captionDuration = Utilities.Min(duration.Value, captionDuration);
            }

            // The caption starts one millisecond after the start point and ends at start plus
            // duration. Example: a start of 10s with 4000ms allowed gives 10.001–14.000s.
            var newCaption = new Caption(new CaptionCue(start.Add(AdjacentCaptionEpsilon), start.Add(captionDuration), string.Empty), new ClosedCaptionFormattedText(string.Empty), captionStateManager, FocusManager, Editor);

            Captions.Insert(lastCaptionIndex, newCaption);
            newCaption.IsEditing = true;
            return newCaption;
        }

        public bool CanAddCaption(out TimeSpan captionDuration, out int lastCaptionIndex, TimeSpan captionStart)
        {
            // Works out where a caption starting at captionStart would be inserted and how long it
            // may be. It succeeds only if that length is at least MinimumCaptionDuration.
            lastCaptionIndex = -1;
            captionDuration = TimeSpan.Zero;
            Caption lastCaptionPlayed = null;
            TimeSpan? availableTime = null;
            if (!Captions.Any() || captionStart > Captions.Last().EndTime)
            {
                // With no captions, or a start after the last caption ends, the room left is the
                // rest of the media and the index is the end of the list.
                availableTime = MediaDuration - captionStart;
                lastCaptionIndex = Captions.Count;
            }
            else
            {
                // Skips captions that start before captionStart and stops at the first one that
                // does not. If every caption starts earlier, the start lies inside the last
                // caption, availableTime stays null and the method returns false.
                for (var captionIndex = 0; captionIndex < Captions.Count; captionIndex++)
                {
                    var caption = Captions[captionIndex];
                    lastCaptionIndex = captionIndex;
                    if (caption.StartTime < captionStart)
                    {
                        lastCaptionPlayed = caption;
                        continue;
                    }
                    // Returns false when the caption just before the start point still runs past
                    // it. An end exactly at the start point is allowed.
                    if (lastCaptionPlayed != null && lastCaptionPlayed.EndTime > captionStart)
                    {
                        return false;
                    }

                    // Example: a gap that starts at 2.5s with the next caption at 3s leaves 499ms,
                    // which is under 500ms, so the method returns false.
                    availableTime = caption.StartTime - captionStart - AdjacentCaptionEpsilon;

                    break;
                }
            }

            if (!availableTime.HasValue)
            {
                return false;
            }
            // Example: 2.5s of room gives a 2500ms caption, and 10s of room is capped at 4000ms.
            captionDuration = TimeSpan.FromMilliseconds(Math.Min(DefaultCaptionDurationMs, availableTime.Value.TotalMilliseconds));
            return captionDuration >= MinimumCaptionDuration;
        }

        public void GetAdjacentBorders(out TimeSpan? before, out TimeSpan? after)
        {
            after = null;
            before = null;
            TimeSpan? previousEndTime = null;
            // Finds the nearest caption edges on each side of the playhead, for seeking to an
            // edge. At a start, it gives the previous end and this caption's end. At an end, it
            // gives this caption's start and the next caption's start. In a gap, it gives the
            // previous end and the next start. Inside a caption, it gives that caption's start and
            // end. Example: with captions at 0–2s and 5–7s, a playhead at 3s gives 2s and 5s.
            var currentPosition = playback.Value;

            foreach (var caption in Captions)
            {
                var start = caption.StartTime;
                var end = caption.EndTime;

                if (start == currentPosition)
                {
                    before = previousEndTime;
                    after = end;
                    return;
                }

                if (end == currentPosition)
                {
                    before = start;
                    after = Captions.NextOrDefault(caption)?.StartTime;
                    return;
                }

                if (start > currentPosition)
                {
                    before = previousEndTime;
                    after = start;
                    return;
                }

                if (end > currentPosition)
                {
                    before = start;
                    after = end;
                    return;
                }
                previousEndTime = end;
            }
            // Reaching here means the playhead is past every caption, so only the last end is
            // known and after stays null. With no captions, both stay null.
            before = Captions.LastOrDefault()?.EndTime;
        }

        #region Private functions

        /// <summary>
        /// Whenever we add/remove from the caption list, flag the caption state as having changed.
        /// </summary>
        private void OnCaptionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each added caption also gets a handler on its dirty event, so bindings read
            // CaptionsChanged again when a single caption is edited.
            collectionChanged = true;
            if (e.NewItems != null)
            {
                foreach (var newCaption in e.NewItems.Cast<Caption>())
                {
                    newCaption.IsDirtyChanged += (_, _) => NotifyPropertyChanged("CaptionsChanged");
                }
            }

            NotifyPropertyChanged("CaptionsChanged");
        }
        #endregion
    }
}
