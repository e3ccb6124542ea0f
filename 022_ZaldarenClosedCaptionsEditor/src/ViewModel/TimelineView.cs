/*
 * Maps media time to horizontal pixels on a zoomable timeline and keeps a scroll viewer in step
 * with it. At zoom 100 one pixel is 12 milliseconds. Zoom is a percentage clamped to 7–800, so the
 * pixel width of the whole media grows and shrinks with it. Every scroll goes through
 * ScrollTo(double), which clamps the left edge, stores it, moves the scroll viewer and publishes
 * the new offset. The paging and bring-into-view helpers build on that method.
 */
using System;
using System.Reactive.Subjects;
using Zaldaren.ClosedCaptionsEditor.View;

namespace Zaldaren.ClosedCaptionsEditor.ViewModel
{
    public sealed class TimelineView : NotifyPropertyChangedSource, ITimelineView
    {
        public const int InitialZoomValue = 100;
        /// <summary>
        /// This is the number of milliseconds per pixel at a zoom factor of 1.
        /// </summary>
        private const double TimeToPixelConversion = 12;
        private const int MinimumAllowedZoom = 7;
        private const int MaximumAllowedZoom = 800;
        private const int ZoomIncrement = 1;
        /// <summary>
        /// The margin is turned into pixels at the current zoom when scrolling right to bring a
        /// caption into view.
        /// </summary>
        private const int RightScrollInViewMarginMs = 20;

        private double visibleTimelineLeft;
        private int zoom;

        private readonly MediaPlayback mediaPlayback;
        private readonly HorizontalScrollViewer scrollViewer;

        public IObservable<float> WhenZoomChanged => whenZoomChanged;
        private readonly Subject<float> whenZoomChanged = new Subject<float>();

        public IObservable<double> WhenScrollChanged => whenScrollChanged;
        private readonly Subject<double> whenScrollChanged = new Subject<double>();

        public int MaximumZoom { get; } = MaximumAllowedZoom;
        public double VisibleTimelineWidth => scrollViewer.ActualWidth;

        public double VisibleTimelineLeft
        {
            get => visibleTimelineLeft;
            internal set
            {
                visibleTimelineLeft = value;
                NotifyPropertyChanged();
            }
        }

        public double VisibleTimelineRight => VisibleTimelineLeft + VisibleTimelineWidth;

        public int Zoom
        {
            get => zoom;
            set
            {
                // Example: 5 becomes 7 and 900 becomes 800.
                zoom = value < MinimumAllowedZoom ? MinimumAllowedZoom : value> MaximumAllowedZoom ? MaximumAllowedZoom : value;
                whenZoomChanged.OnNext(ZoomFactor);
                NotifyPropertyChanged();
                NotifyPropertyChanged(nameof(Width));
            }
        }

        public float ZoomFactor => Zoom / 100f;

        /// <summary>
        /// Example: 60s of media is 5000px at zoom 100 and 10000px at zoom 200.
        /// </summary>
        public double Width => mediaPlayback.Duration.TotalMilliseconds / TimeToPixelConversion * ZoomFactor;

        public TimelineView(MediaPlayback mediaPlayback, HorizontalScrollViewer scrollViewer)
        {
            this.mediaPlayback = mediaPlayback;
            this.scrollViewer = scrollViewer;
            // Going through the property means the starting zoom is clamped and published like any
            // other zoom.
            Zoom = InitialZoomValue;
            scrollViewer.SizeChanged += (sender, arg) =>
            {
                NotifyPropertyChanged("VisibleTimelineWidth");
            };
        }

        public double GetRelativePlayheadPosition(TimeSpan time)
        {
            return TimeToPosition(time) - VisibleTimelineLeft;
        }

        public TimeSpan PositionToTime(double position)
        {
            // Does the reverse of TimeToPosition: 500px at zoom 50 is 500 / 0.5 * 12, which is
            // 12000ms.
            return TimeSpan.FromMilliseconds(position / ZoomFactor * TimeToPixelConversion);
        }

        public double TimeToPosition(TimeSpan time)
        {
            return time.TotalMilliseconds / TimeToPixelConversion * ZoomFactor;
        }

        public void ScrollTo(TimeSpan time)
        {
            ScrollTo(TimeToPosition(time));
        }

        public void ScrollTo(double position)
        {
            // Clamps to the range 0 to Width - VisibleTimelineWidth, and to 0 when the content is
            // narrower than the view. Example: with a width of 5000px and a view of 800px, a
            // request for 4500px becomes 4200px.
            position = Math.Max(Math.Min(position, Width - VisibleTimelineWidth), 0);
            VisibleTimelineLeft = position;
            scrollViewer.ScrollTo(position);
            whenScrollChanged.OnNext(position);
        }

        public void Center(TimeSpan time)
        {
            VisibleTimelineLeft = 0;
            // Example: 30s at zoom 100 is 2500px, and with an 800px view the left edge becomes
            // 2100px, clamped at the ends of the content.
            ScrollTo(TimeToPosition(time) - (VisibleTimelineWidth / 2));
        }

        public bool IsPlayheadOutOfView(TimeSpan time)
        {
            // The left edge counts as visible and the right edge does not, the same test PageOnce
            // uses.
            double pos = TimeToPosition(time);
            if (pos >= VisibleTimelineRight)
            {
                return true;
            }
            if (pos < VisibleTimelineLeft)
            {
                return true;
            }
            return false;
        }

        public void PageOnce(TimeSpan time)
        {
            // Moves at most one screen, so a time far away can still be off screen afterwards.
            double pos = TimeToPosition(time);
            if (pos >= VisibleTimelineRight)
            {
                PageRight();
            }
            else if (pos < VisibleTimelineLeft)
            {
                PageLeft();
            }
        }

        public void ScrollInToView(TimeSpan startTime, TimeSpan endTime)
        {
            // Scrolls only as far as needed. A start left of the view aligns the view to the
            // start. A caption too wide for the view also aligns to its start. Otherwise the view
            // moves right just far enough to show the end plus a small margin.
            var position = TimeToPosition(startTime);

            // Scroll left if the new caption is before the viewing window
            if (position < VisibleTimelineLeft)
            {
                ScrollTo(startTime);
                return;
            }

            var endPosition = TimeToPosition(endTime);

            // If the end of the caption is past the right window, scroll by that amount
            if (endPosition > VisibleTimelineRight)
            {
                // Unless the caption is wider than the window, which will be handled by when scrollPosition > VisibleTimelineRight
                if (TimeToPosition(endTime - startTime) > VisibleTimelineWidth)
                {
                    ScrollTo(startTime);
                    return;
                }

                // Example: with a left of 1000px and a view of 800px, a caption ending at 1900px
                // moves the left to about 1101.7px, because 20ms at zoom 100 is about 1.7px.
                ScrollTo(VisibleTimelineLeft + (endPosition - VisibleTimelineRight) + TimeToPosition(TimeSpan.FromMilliseconds(RightScrollInViewMarginMs)));
            }
        }

        public void PageTo(TimeSpan time)
        {
            double pos = TimeToPosition(time);

            // Pages one screen at a time until the time is on screen, or until clamping stops the
            // scroll from moving, for example when the time lies beyond the content width.
            while (pos >= VisibleTimelineRight || pos < VisibleTimelineLeft)
            {
                double previousLeft = VisibleTimelineLeft;
                if (pos >= VisibleTimelineRight)
                {
                    PageRight();
                }
                else if (pos < VisibleTimelineLeft)
                {
                    PageLeft();
                }
                if (VisibleTimelineLeft == previousLeft)
                {
                    break;
                }
            }
        }

        public void ZoomIn(int? increment = null)
        {
            // Zooming goes through the clamping setter, so repeated calls stop at the limits.
            Zoom += (increment ?? ZoomIncrement);
        }

        public void ZoomOut(int? increment = null)
        {
            Zoom -= (increment ?? ZoomIncrement);
        }

        public bool IsCaptionVisible(Caption caption)
        {
            var captionStartPosition = TimeToPosition(caption.StartTime);
            var captionEndPosition = TimeToPosition(caption.EndTime);
            // True only when the whole caption fits inside the view.
            return captionStartPosition >= VisibleTimelineLeft && captionEndPosition <= VisibleTimelineRight;
        }

        private void PageLeft()
        {
            // Moves back one view width and is clamped at 0.
            ScrollTo(VisibleTimelineLeft - VisibleTimelineWidth);
        }

        private void PageRight()
        {
            // The old right edge becomes the new left edge.
            ScrollTo(VisibleTimelineRight);
        }
    }
}
