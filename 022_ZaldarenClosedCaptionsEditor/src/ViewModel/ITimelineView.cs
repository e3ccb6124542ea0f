/*
 * Maps times to positions and exposes the zoom factor with its change stream.
 */
using System;
namespace Zaldaren.ClosedCaptionsEditor.ViewModel;

public interface ITimelineView
{
    IObservable<float> WhenZoomChanged { get; }

    float ZoomFactor { get; }

    double TimeToPosition(TimeSpan timeSpan);
}
