namespace Zaldaren.Ribbon;

using System;
using Zaldaren.Ribbon.Items;

/// <summary>
/// Contains information about an animation operation on an item.
/// </summary>
public class AnimationContext {

    private WidgetBase widget;
    private int duration;
    private int startTime;
    private object parameters;
    private double progress;

    internal AnimationContext(WidgetBase widget, int duration, object parameters) {
        this.widget = widget;
        this.duration = duration;
        this.parameters = parameters;

        // Environment.TickCount wraps after about 24.9 days, so elapsed time should be computed by
        // subtraction rather than by comparing absolute values.
        startTime = Environment.TickCount;
    }

    /// <summary>
    /// Gets the parameters used for the animation operation.
    /// </summary>
    public object Parameters {
        get {
            return parameters;
        }
    }

    /// <summary>
    /// Gets the duration of the animation operation in milliseconds.
    /// </summary>
    public int Duration {
        get {
            return duration;
        }
    }

    /// <summary>
    /// Gets the time in milliseconds from when the animation operation was started.
    /// </summary>
    public int StartTime {
        get {
            return startTime;
        }
    }

    /// <summary>
    /// Gets the current progress on a scale from 0.0 to 1.0.
    /// </summary>
    public double Progress {
        get {
            return progress;
        }
    }

    /// <summary>
    /// Progress is set by the animating code; no clamping to the 0.0 to 1.0 range is applied here.
    /// </summary>
    internal void SetProgress(double progress) {
        this.progress = progress;
    }
}
