/*
 * Event source with two start/stop pairs for slide layers: selection change, ids 1 and 2, and
 * selection request, ids 3 and 4. Only the request start carries a payload, the requested layer
 * names flattened into a single string.
 */
namespace Zaldaren.Diagnostics;

using System.Diagnostics.Tracing;

[EventSource(Name = "Zaldaren-360-SlideLayers")]
sealed class SlideLayersEventSource : EventSource, ISlideLayersEventSource
{
    #region SelectionChange

    const int SlideLayersSelectionChangeStartId = 1;
    [Event(SlideLayersSelectionChangeStartId, Level = EventLevel.Informational)]
    public void SelectionChangeStart()
    {
        WriteEvent(SlideLayersSelectionChangeStartId);
    }

    const int SlideLayersSelectionChangeStopId = 2;
    [Event(SlideLayersSelectionChangeStopId, Level = EventLevel.Informational)]
    public void SelectionChangeStop()
    {
        WriteEvent(SlideLayersSelectionChangeStopId);
    }

    #endregion

    #region SelectionRequest

    const int SlideLayersRequestStartId = 3;
    /// <summary>
    /// Marked NonEvent so EventSource does not register this array overload as an event. The names
    /// are joined with ", ", so {"A", "B"} becomes "A, B", and a null array makes string.Join
    /// throw.
    /// </summary>
    [NonEvent]
    public void SelectionRequestStart(string[] slideLayerNames) => SelectionRequestStart(string.Join(", ", slideLayerNames));

    [Event(SlideLayersRequestStartId, Level = EventLevel.Informational)]
    void SelectionRequestStart(string combineSlideLayerNames)
    {
        WriteEvent(SlideLayersRequestStartId, combineSlideLayerNames);
    }

    const int SlideLayersRequestStopId = 4;
    [Event(SlideLayersRequestStopId, Level = EventLevel.Informational)]
    public void SelectionRequestStop()
    {
        // The stop event carries no payload.
        WriteEvent(SlideLayersRequestStopId);
    }

    #endregion
}
