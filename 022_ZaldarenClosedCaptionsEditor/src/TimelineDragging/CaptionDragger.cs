/*
 * Coordinates caption drags on the timeline by holding at most one active dragger: one that moves
 * the whole caption, one for its left edge or one for its right edge. Mouse moves and direct time
 * targets are routed to that dragger. Starting a drag publishes the caption on WhenDragInitiated,
 * stores the new dragger and raises a change of IsDragging. StopDragging publishes the caption on
 * WhenDragCompleted and clears the dragger. Nudge and Extend run the same start, DragTo and stop
 * sequence to apply a fixed time difference.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Reactive.Subjects;
using Zaldaren.ClosedCaptions;
using Zaldaren.ClosedCaptionsEditor.ViewModel;
using Zaldaren.ThreeSixty.Model;
using EventArgs = System.EventArgs;
using System;

namespace Zaldaren.ClosedCaptionsEditor.TimelineDragging;

public sealed class CaptionDragger : INotifyPropertyChanged
{
    private TimelineDraggerBase? dragger;
    private readonly Subject<Caption> whenDragCompleted = new();
    private readonly Subject<Caption> whenDragInitiated = new();
    private readonly ITimelineData timeline;
    private readonly ITimelineView timelineView;
    private readonly ICaptionStateManager captionStateManager;

    public event PropertyChangedEventHandler? PropertyChanged;
    public event EventHandler<EventArgs<TimeSpan>>? CaptionAdjusted;

    public IObservable<Caption> WhenDragCompleted => whenDragCompleted;
    public IObservable<Caption> WhenDragInitiated => whenDragInitiated;
    public bool IsDragging => dragger is not null;
    public TimeSpan? PlayheadPosition => dragger?.PlayheadPosition;

    public CaptionDragger(ITimelineData timeline, ITimelineView timelineView,
                          ICaptionStateManager captionStateManager)
    {
        this.timeline = timeline;
        this.captionStateManager = captionStateManager;
        this.timelineView = timelineView;
    }

    public void StopDragging()
    {
        if (!IsDragging)
            return;

        dragger!.StopDragging();
        // Completion is published before the dragger is cleared, so its caption is still
        // reachable; the IsDragging change is raised afterwards, so listeners see false.
        whenDragCompleted.OnNext(dragger.Caption);
        dragger = null;
        OnPropertyChanged(nameof(IsDragging));
    }

    public void MouseMove(System.Windows.Point mousePosition)
    {
        if (!IsDragging)
            return;

        // The playhead notification is raised only when the dragger's MouseMove returns true, but
        // the caption's IsEditing flag is cleared on every move.
        if (dragger!.MouseMove(mousePosition))
        {
            NotifyCaptionAdjusted(dragger.PlayheadPosition);
        }
        if (dragger.Caption != null)
        {
            dragger.Caption.IsEditing = false;
        }
    }

    /// <summary>
    /// Reports whether anything moved by comparing a clone taken before the move with the caption
    /// afterwards; if the constraints leave start and end unchanged it returns false. A dragger
    /// must already exist, which Nudge and Extend ensure by starting one first.
    /// </summary>
    public bool DragTo(TimeSpan time)
    {
        var previousCaption = CaptionCue.Clone(dragger!.Caption);
        dragger.DragTo(time);

        var currentCaption = dragger.Caption;
        return currentCaption.StartTime != previousCaption.StartTime ||
               currentCaption.EndTime != previousCaption.EndTime;
    }

    /// <summary>
    /// Returns false without starting when the state manager reports the caption as Editing; the
    /// edge drags below make no such check.
    /// </summary>
    public bool StartDraggingCaption(Caption caption, System.Windows.Point mousePosition)
    {
        if (IsEditing(caption))
            return false;

        whenDragInitiated.OnNext(caption);
        dragger = new CaptionPositionDragger(timeline, timelineView, caption, mousePosition);
        OnPropertyChanged(nameof(IsDragging));
        return true;
    }

    public void StartDraggingLeftEdge(Caption caption, System.Windows.Point mousePosition)
    {
        whenDragInitiated.OnNext(caption);
        dragger = new LeftEdgeDragger(timeline, timelineView, caption, mousePosition);
        OnPropertyChanged(nameof(IsDragging));
    }

    public void StartDraggingRightEdge(Caption caption, System.Windows.Point mousePosition)
    {
        whenDragInitiated.OnNext(caption);
        dragger = new RightEdgeDragger(timeline, timelineView, caption, mousePosition);
        OnPropertyChanged(nameof(IsDragging));
    }

    /// <summary>
    /// The point passed is irrelevant because DragTo sets the target time directly. Nothing changes
    /// and no event is raised when the caption is being edited.
    /// </summary>
    public void Nudge(Caption caption, TimeSpan difference)
    {
        if (!StartDraggingCaption(caption, new System.Windows.Point(0, 0)))
            return;

        DragTo(caption.StartTime + difference);
        StopDragging();

        NotifyCaptionAdjusted(caption.StartTime);
    }

    /// <summary>
    /// Moves the right edge by difference, so RightEdgeDragger's next-caption and minimum-duration
    /// limits apply.
    /// </summary>
    public void Extend(Caption caption, TimeSpan difference)
    {
        StartDraggingRightEdge(caption, new System.Windows.Point(0, 0));
        DragTo(caption.EndTime + difference);
        StopDragging();

        NotifyCaptionAdjusted(caption.StartTime);
    }

    private bool IsEditing(Caption caption)
    {
        return captionStateManager.GetState(caption) == CaptionState.Editing;
    }

    private void NotifyCaptionAdjusted(TimeSpan playheadTime)
    {
        OnCaptionAdjusted(System.EventArgs.Create(playheadTime));
    }

    private void OnCaptionAdjusted(EventArgs<TimeSpan> eventArgs)
    {
        CaptionAdjusted?.Invoke(this, eventArgs);
    }

    private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
    {
        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
