/*
 * Turns arrow-key input on a time layer into edits of its layer context. Left and right move the
 * layer along the time axis or, when size is set, shrink or grow its duration; up and down move
 * the selection to the neighbouring layer in selection order. The step length comes from the
 * timeline service's Interval, multiplied by IntervalsPerUnit when fine is true. Moves are limited
 * by the layers beside this one on the same row and by the total duration. Nothing moves or
 * resizes while Time is locked, and each move runs between KeyboardStartMove and KeyboardEndMove.
 */
using System;
using Zaldaren.Collections.Generic;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.View;
using Zaldaren.Timeline.View.Layers;
using System.Collections.Generic;

namespace Zaldaren.Timeline.Model;

public class TimelineKeyboardOperations : ITimelineKeyboardOperation
{
    private readonly TimeLayer layer;

    public TimelineKeyboardOperations(TimeLayer layer)
    {
        this.layer = layer;
    }

    protected TimeLayer Layer => layer;

    /// <summary>
    /// Neighbours come from the row list sorted by left edge, so the next layer is the one to the
    /// right and the previous layer is the one to the left.
    /// </summary>
    private TimeLayer? NextLayer
    {
        get
        {
            var list = FindLayersOnRow();
            return list.NextOrDefault(Layer);
        }
    }

    private TimeLayer? PreviousLayer
    {
        get
        {
            var list = FindLayersOnRow();
            return list.PreviousOrDefault(Layer);
        }
    }

    private ITimelineService TimelineService => Layer.TimelineService!;

    public TimelineLayers? Layers => Layer.Layers as TimelineLayers;

    public TimelineTable? Timeline => Layer.StageContext as TimelineTable;

    public ITime Time => Layer.Time!;

    public ITimeLayerContext TimeLayerContext => Layer.TimeLayerContext!;

    /// <summary>
    /// The earliest start allowed: the previous layer's right edge, rounded to a whole pixel and
    /// converted to time, or 0 when there is no previous layer.
    /// </summary>
    protected virtual int MinTime
    {
        get
        {
            if (PreviousLayer != null)
            {
                return TimelineContext.TimelineService!.PixelToTime((int)Math.Round(PreviousLayer.Right));
            }

            return 0;
        }
    }

    /// <summary>
    /// The latest end allowed: the next layer's left edge as a time, or the timeline's total
    /// duration when there is no next layer.
    /// </summary>
    protected virtual int MaxTime
    {
        get
        {
            if (NextLayer != null)
            {
                return TimelineContext.TimelineService!.PixelToTime((int)Math.Round(NextLayer.Left));
            }

            return TimelineService.TimeManager.TotalDuration;
        }
    }

    public void Left(bool fine, bool size)
    {
        var interval = TimelineService.Interval;

        // When fine is true the step is Interval times IntervalsPerUnit; otherwise it is a single
        // Interval.
        var distance = fine ? TimelineService.Interval * TimelineService.IntervalsPerUnit : TimelineService.Interval;

        if (!Time.Locked)
        {
            if (size)
            {
                // A layer with SnapUntilEnd keeps its duration, and only a redraw happens.
                if (!TimeLayerContext.SnapUntilEnd)
                {
                    // The duration never drops below one interval; for example, a duration of 300
                    // with an interval of 250 and a step of 250 becomes 250.
                    var newDuration = Math.Max(interval, TimeLayerContext.Duration - distance);
                    TimeLayerContext.SetDuration(newDuration, true);
                }

                Invalidate();
            }
            else
            {
                MoveLeft(distance);
            }
        }
    }

    public void Right(bool fine, bool size)
    {
        var distance = fine ? TimelineService.Interval * TimelineService.IntervalsPerUnit : TimelineService.Interval;

        if (!Time.Locked)
        {
            if (size)
            {
                if (!TimeLayerContext.SnapUntilEnd)
                {
                    var newEndTime = TimeLayerContext.EndTime + distance;
                    // The step is cut so the end lands exactly on MaxTime; for example, an end of
                    // 9500, a step of 1000 and a MaxTime of 10000 grow the layer by only 500.
                    if (newEndTime > MaxTime)
                    {
                        // Fix distance so that time moves to the end
                        var extra = newEndTime - MaxTime;
                        distance -= extra;
                    }

                    TimeLayerContext.SetDuration(TimeLayerContext.Duration + distance, true);
                    // The timeline's total duration is stretched if the layer now ends after it.
                    TimelineService.TimeManager.TotalDuration = Math.Max(TimelineService.TimeManager.TotalDuration,
                        TimeLayerContext.EndTime);

                    Invalidate();
                }
            }
            else
            {
                MoveRight(distance);
            }
        }
    }

    public virtual void Up(bool fine, bool size)
    {
        // If this layer is not in the list, IndexOf gives -1, so Up selects nothing while Down
        // selects the first layer.
        var list = Timeline!.Layers.GetLayersInSelectionOrder();
        var curIndex = list.IndexOf(Layer);
        var upIndex = curIndex - 1;

        if (upIndex >= 0)
        {
            list[upIndex].Select(true, TimeSelectionReason.MoveUp);
        }

        Invalidate();
    }

    public virtual void Down(bool fine, bool size)
    {
        var list = Timeline!.Layers.GetLayersInSelectionOrder();
        var curIndex = list.IndexOf(Layer);
        var downIndex = curIndex + 1;

        if (downIndex < list.Count)
        {
            list[downIndex].Select(true, TimeSelectionReason.MoveDown);
        }

        Invalidate();
    }

    private List<TimeLayer> FindLayersOnRow()
    {
        var layers = Layer.Layers;
        if (Layer.Layers != null)
        {
            // A row is the visible layers with a positive width that share this layer's Top,
            // including this layer itself, sorted by left edge.
            var list = layers!.FindAll(item => item.Top == layer.Top && item.Width > 0 && item.Visible)
                .ConvertAll(item => item as TimeLayer);

            list.Sort((item1, item2) => item1.Location.Left.CompareTo(item2.Location.Left));

            return list;
        }

        return [];
    }

    protected void ClearTimeLayerSelections(ulong reason)
    {
        // Deselects every layer, giving Clear combined with the caller's flags as the reason.
        foreach (TimeLayer layer in Layers!)
        {
            layer.Deselect(TimeSelectionReason.Clear | reason);
        }
    }

    /// <summary>Invalidate.</summary>
    private void Invalidate()
    {
        if (Layer.StageContext != null)
        {
            Layer.StageContext.Invalidate();
        }
    }

    /// <summary>
    /// Move the time this occurs in left.
    /// </summary>
    private void MoveLeft(int distance)
    {
        // When the layer's time has children, Left collapses them instead of moving the layer.
        if (Time.HasChildren)
        {
            Time.ChildrenCollapsed = true;
            Invalidate();
            return;
        }

        // Only a layer that starts after 0 is moved, and its new start is clamped to MinTime.
        if (TimeLayerContext.StartTime > 0)
        {
            // The start and end calls wrap the edit in try/finally, so KeyboardEndMove runs even
            // if setting the time throws.
            Layer.KeyboardStartMove();
            try
            {
                // Compute new start time
                var start = Math.Max(MinTime, TimeLayerContext.StartTime - distance);

                // Modify start time
                TimeLayerContext.SetStartTime(start, true);

                // A layer shown until the end keeps its end on the total duration by shrinking its
                // duration to match the new start.
                if (Layer.ShowUntilEnd)
                {
                    TimeLayerContext.SetDuration(TimelineService.TimeManager.TotalDuration -
                                                 TimeLayerContext.StartTime, true);
                }
            }
            finally
            {
                Layer.KeyboardEndMove();
            }
        }
    }

    /// <summary>
    /// Move the time this occurs in right.
    /// </summary>
    private void MoveRight(int distance)
    {
        if (Time.HasChildren)
        {
            Time.ChildrenCollapsed = false;
            Invalidate();
            return;
        }

        // Auto adjust AlwaysShow to ShowUntilEnd
        if (distance > 0 && Layer.AlwaysShow)
        {
            Layer.AlwaysShow = false;
            Layer.ShowUntilEnd = true;
        }

        Layer.KeyboardStartMove();
        try
        {
            // Determine the duration if in show until end mode.
            if (TimeLayerContext.ShowUntilEnd)
            {
                var duration = Math.Max(TimeLayerContext.Duration - distance, TimelineService.Interval);
                TimeLayerContext.SetDuration(duration, true);
            }

            // The start is clamped so the end does not go past MaxTime; for example, a MaxTime of
            // 10000, a duration of 2000, a start of 7500 and a step of 1000 give a start of 8000.
            var start = Math.Min(MaxTime - TimeLayerContext.Duration, TimeLayerContext.StartTime + distance);

            TimeLayerContext.SetStartTime(start, true);
        }
        finally
        {
            Layer.KeyboardEndMove();
        }
    }
}
