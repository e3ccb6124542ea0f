/*
 * Base for dragging a caption along the timeline. The constructor records the caption's starting
 * times and neighbours and enters the dragging state. Each mouse move turns the pointer's offset
 * from the mouse-down point into a time difference for the subclass's AdjustCaption, until
 * StopDragging. Helpers clamp new times so the caption cannot overlap its neighbours or leave the
 * media range.
 */
using System;
using System.Windows;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.TimelineDragging
{
    /// <summary>
    /// Contains the functions and logic for dragging a caption in a timeline.
    /// </summary>
    internal abstract class TimelineDraggerBase
    {
        protected const int DragVelocity = 12;

        protected bool isDragging;

        /// <summary>
        /// Null means there is no mouse-down point, and MouseMove then does nothing.
        /// </summary>
        protected Point? mouseDownPosition;

        protected Caption draggingCaption;

        protected Caption previousCaption;

        protected Caption nextCaption;

        /// <summary>
        /// Starting times are kept because the offset passed to AdjustCaption is cumulative from
        /// mouse-down, not an increment.
        /// </summary>
        protected TimeSpan initialEndTime;

        protected TimeSpan initialStartTime;

        protected TimeSpan initialDuration;

        protected readonly ITimelineData timeline;

        private readonly ITimelineView timelineView;

        public abstract TimeSpan PlayheadPosition { get; }

        public abstract void DragTo(TimeSpan time);

        public Caption Caption => draggingCaption;

        protected TimelineDraggerBase(ITimelineData timeline, ITimelineView timelineView, Caption caption, Point? mousePosition)
        {
            this.timeline = timeline;
            this.timelineView = timelineView;

            StartDragging(caption, mousePosition);
        }

        protected abstract void AdjustCaption(TimeSpan diff);

        public bool MouseMove(Point mousePosition)
        {
            if (!isDragging || !mouseDownPosition.HasValue)
                return false;

            // Measured from mouse-down, not the previous move; e.g. 50 pixels right at zoom factor
            // 2 gives 50 × 12 / 2 = 300 ms.
            var timeDifference = TimeSpan.FromMilliseconds((mousePosition.X - mouseDownPosition.Value.X) * DragVelocity / timelineView.ZoomFactor);

            AdjustCaption(timeDifference);

            return true;
        }

        public void StopDragging()
        {
            isDragging = false;
        }

        protected void StartDragging(Caption caption, Point? mousePosition)
        {
            mouseDownPosition = mousePosition;
            initialEndTime = caption.EndTime;
            initialStartTime = caption.StartTime;
            initialDuration = caption.MarkerDuration;

            draggingCaption = caption;

            // Neighbours are looked up once, from the start time at drag start, and stay fixed for
            // the whole drag.
            nextCaption = timeline.GetNextCaption(draggingCaption.StartTime);
            previousCaption = timeline.GetPreviousCaption(draggingCaption.StartTime);

            isDragging = true;
        }

        protected TimeSpan ConstrainStartTimeToPreviousCaptionEndTime(TimeSpan newStartTime)
        {
            // With no previous caption the floor is zero; otherwise it is the previous caption's
            // end plus the epsilon.
            var previousCaptionEndTime = previousCaption?.EndTime.Add(ViewModel.TimelineData.AdjacentCaptionEpsilon) ?? TimeSpan.Zero;
            return Utilities.Max(previousCaptionEndTime, newStartTime);
        }

        protected TimeSpan ConstrainEndTimeToNextCaptionStartTime(TimeSpan newEndTime)
        {
            // With no next caption the ceiling is the media duration.
            var nextCaptionStartTime = nextCaption?.StartTime.Subtract(ViewModel.TimelineData.AdjacentCaptionEpsilon) ?? timeline.MediaDuration;
            return Utilities.Min(nextCaptionStartTime, newEndTime);
        }
    }
}
