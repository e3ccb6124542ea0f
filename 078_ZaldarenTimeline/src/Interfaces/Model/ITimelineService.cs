using System.Drawing;
using Zaldaren.Collections;
using Zaldaren.Drawing;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Model;
using Zaldaren.Timeline.View;

namespace Zaldaren.Timeline.Interfaces.Model
{
    /// <summary>
    /// Lets a component reach the current service without holding it directly.
    /// </summary>
    public interface ITimelineServiceProvider
    {
        /// <summary>
        /// Gets the current <see cref="ITimelineService"/> referenced by the provider.
        /// </summary>
        ITimelineService TimelineService { get; }
    }
}

namespace Zaldaren.Timeline.Model
{
    public interface ITimelineService : INotifyTimelinePropertyChanged
    {
        /// <summary>
        /// Changing is raised before the switch and Changed after, so listeners can detach and then
        /// reattach.
        /// </summary>
        event TimeManagerChangedHandler TimeManagerChanging;

        event TimeManagerChangedHandler TimeManagerChanged;

        int CurrentTime { get; set; }

        Zaldaren.Timeline.Interfaces.Model.ITimeManager TimeManager { get; }

        /// <summary>
        /// HeaderHeight, RulerHeight and PanelWidth are in pixels; times elsewhere are in
        /// milliseconds.
        /// </summary>
        int HeaderHeight { get; }

        int PanelWidth { get; set; }

        int RulerHeight { get; }

        int CellWidth { get; set; }

        /// <summary>
        /// False while updates are suspended, so event raisers should check it first.
        /// </summary>
        bool CanRaiseEvents { get; }

        /// <summary>
        /// Allows the timeline to be forced to an 30 second, minute or hour interval and then remain that way
        /// </summary>
        TimelineIntervalType IntervalType { get; set; }

        /// <summary>
        /// Return the interval in MS which is then calculated from the zoom level and the defined interval in Settings.Instance.CurrentProperties.TimelineInterval.
        /// This method adjust this interval if the width of the rectangle paint is odd otherwise, time lost.
        /// Example: If the view size is 400 and TimeManager is 16500 and interval 30000, there is time lost because of the round so it is corrected
        /// to have the same size of the view
        /// </summary>
        int Interval { get; }

        /// <summary>
        /// The last time that is painted; may be later than the total duration.
        /// </summary>
        int PaintedEndTime { get; set; }

        int CachedMinTime { get; set; }

        int LayerRectMinTime { get; set; }

        /// <summary>
        /// When true, z-order changes are not allowed.
        /// </summary>
        bool LockZOrder { get; set; }

        bool PreviewEnabled { get; set; }

        /// <summary>
        /// Mouse input is ignored while set, for example during playback.
        /// </summary>
        bool IgnoreMouse { get; set; }

        int DefaultCellHeight { get; }

        int MarginScrollPadding { get; }

        int IntervalsPerUnit { get; }

        int MinPanelWidth { get; }

        /// <summary>
        /// The blank selector values are read-only here; they follow BlankSelectorLocation.
        /// </summary>
        int BlankSelectorEndTime { get; }

        int BlankSelectorStartTime { get; }

        bool BlankSelectorVisible { get; set; }

        /// <summary>
        /// Set while a layer drag is in progress, so other input can hold off.
        /// </summary>
        bool TimeLayerDragging { get; set; }

        Zaldaren.Timeline.Interfaces.Model.ITimeManagerController TimeManagerController { get; set; }

        Rectangle BlankSelectorLocation { get; set; }

        bool InScrubbing { get; set; }

        bool OnlyShowObjectsAtPlayhead { get; set; }

        /// <summary>
        /// Gets whether we are computing total durations, sorting etc...
        /// </summary>
        bool Debugging { get; set; }

        /// <summary>
        /// Changed through Zoom, ZoomIn, ZoomOut and ZoomToFit.
        /// </summary>
        int ZoomLevel { get; }

        /// <summary>
        /// TimeToPixel and PixelToTime convert using the current zoom and interval; integer
        /// rounding can lose time.
        /// </summary>
        int TimeToPixel(int time);

        /// <summary>
        /// The width is in pixels; the zoom is chosen so the whole duration fits in it.
        /// </summary>
        void ZoomToFit(int width);

        void ZoomIn();

        void ZoomOut();

        int PixelToTime(int pixel);

        /// <summary>
        /// Returns false for sizes that cannot be painted, so callers skip painting.
        /// </summary>
        bool ValidateRectangleWidthHeight(Size clientSize);

        bool ValidateRectangleWidthHeight(Rectangle r);

        int PaintedEndTimePixels(Point timeLayerScrollOffset);

        /// <summary>
        /// Points of the cue marker shape at the given paint time, sized to fit its label.
        /// </summary>
        Point[] GetTimelineCuePointPoints(int paintTime, Size textsize);

        Rectangle GetTimelineCuePointTextRectangle(int paintTime, Size textsize);

        void Zoom(int zoomValue);

        void StartPlayback();

        void StopPlayback();

        /// <summary>
        /// Pass notify false to move the playhead without raising change events.
        /// </summary>
        void SetCurrentTime(int value, bool notify = true);

        /// <summary>
        /// Must follow SuspendUpdate; the flag controls the refresh that follows resuming.
        /// </summary>
        void ResumeUpdate(bool b);

        void SuspendUpdate();
    }
}
