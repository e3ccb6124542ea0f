using System;
using System.Reactive.Subjects;
using System.Windows.Threading;
using Zaldaren.ClosedCaptionsEditor.ViewModel;

namespace Zaldaren.ClosedCaptionsEditor.TimelineScroll;

/// <summary>
/// Scrolls the timeline while a drag leaves its visible part: on each tick the view moves one step
/// in the scroll state's direction and the playhead position at the edge it moves to is
/// published; every few ticks a pause lets the waveform and media follow. Scrolling ends when the
/// direction is none, the left button is released or the timeline's end is reached.
/// </summary>
internal sealed class TimelineScroller
{
    private const double StepPixels = 20;
    private const int TicksBetweenUIUpdates = 5;
    private static readonly TimeSpan Interval = TimeSpan.FromMilliseconds(30);

    private readonly TimelineView timelineView;
    private readonly Func<TimelinePlayback> timelinePlayback;
    private readonly Subject<double> whenPlayheadScrolled = new();
    private readonly Subject<double> whenScrollPausedForUIUpdate = new();
    private DispatcherTimer? timer;
    private IScrollState? scrollState;
    private int ticks;

    public TimelineScroller(TimelineView timelineView, Func<TimelinePlayback> timelinePlayback)
    {
        this.timelineView = timelineView;
        this.timelinePlayback = timelinePlayback;
    }

    public event EventHandler? ScrollEnded;

    public IObservable<double> WhenPlayheadScrolled => whenPlayheadScrolled;

    public IObservable<double> WhenScrollPausedForUIUpdate => whenScrollPausedForUIUpdate;

    public bool IsScrolling => timer != null;

    public void StartScrolling(IScrollState state)
    {
        scrollState = state;
        if (IsScrolling)
            return;

        timelinePlayback()?.Pause();
        ticks = 0;
        timer = new DispatcherTimer(DispatcherPriority.Input) { Interval = Interval };
        timer.Tick += OnTick;
        timer.Start();
    }

    public void StopScrolling()
    {
        if (timer == null)
            return;

        timer.Stop();
        timer.Tick -= OnTick;
        timer = null;
        scrollState = null;
        ScrollEnded?.Invoke(this, System.EventArgs.Empty);
    }

    private void OnTick(object? sender, System.EventArgs e)
    {
        var state = scrollState;
        if (state == null || !state.IsLeftButtonDown || state.ScrollDirection == ScrollDirection.None)
        {
            StopScrolling();
            return;
        }

        var left = timelineView.VisibleTimelineLeft;
        var step = state.ScrollDirection == ScrollDirection.Left ? -StepPixels : StepPixels;
        timelineView.ScrollTo(left + step);
        var moved = timelineView.VisibleTimelineLeft != left;

        var playheadPosition = state.ScrollDirection == ScrollDirection.Left
            ? timelineView.VisibleTimelineLeft
            : timelineView.VisibleTimelineRight;
        whenPlayheadScrolled.OnNext(playheadPosition);
        if (!IsScrolling)
            return;

        if (!moved)
        {
            whenScrollPausedForUIUpdate.OnNext(playheadPosition);
            StopScrolling();
            return;
        }

        if (++ticks % TicksBetweenUIUpdates == 0)
            whenScrollPausedForUIUpdate.OnNext(playheadPosition);
    }
}
