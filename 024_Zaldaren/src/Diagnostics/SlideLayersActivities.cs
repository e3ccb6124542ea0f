/*
 * Builds activities for slide layer selection changes and requests. Each method writes its start
 * event immediately and hands the matching stop method to Create.
 */
namespace Zaldaren.Diagnostics;

sealed class SlideLayersActivities : Activities<ISlideLayersEventSource>, ISlideLayersActivities
{
    // constructors
    public SlideLayersActivities(ISlideLayersEventSource eventSource) : base(eventSource)
    {
    }

    // methods
    public IActivity SelectionChange()
    {
        EventSource.SelectionChangeStart();
        return Create(ActivityType.SlideLayersSelectionChange, EventSource.SelectionChangeStop);
    }

    public IActivity SelectionRequest(string[] slideLayerNames)
    {
        // The names array goes to the source's NonEvent overload, which joins it into one string
        // before writing.
        EventSource.SelectionRequestStart(slideLayerNames);
        return Create(ActivityType.SlideLayersSelectionRequest, EventSource.SelectionRequestStop);
    }
}
