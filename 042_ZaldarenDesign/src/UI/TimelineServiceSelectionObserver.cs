/*
 * Keeps the slide and slide layer selections in step with the timeline: the constructor subscribes
 * to the timeline service's TimeManagerChanged event, and each change passes the new time
 * manager's controller on.
 */
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Timeline.Events;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design.UI;

public sealed class TimelineServiceSelectionObserver
{
    private readonly ISlideSelectionService slideSelectionService;
    private readonly ISlideLayerSelection slideLayerSelection;

    public TimelineServiceSelectionObserver(ITimelineService timelineService, ISlideSelectionService slideSelectionService, ISlideLayerSelection slideLayerSelection)
    {
        this.slideSelectionService = slideSelectionService;
        this.slideLayerSelection = slideLayerSelection;
        timelineService.TimeManagerChanged += this.TimeManagerChanged;
    }

    private void TimeManagerChanged(object sender, TimeManagerChangedEventArgs e)
    {
        if (e.TimeManager == null || e.TimeManager.TimeManagerController == null)
        {
            return;
        }

        // A controller that is a slide selects that slide first; its selected time managers then
        // go to the layer selection whether or not it is a slide.
        if (e.TimeManager.TimeManagerController is ISlide slide)
        {
            this.slideSelectionService.Select(slide);
        }

        this.slideLayerSelection.Select(e.TimeManager.TimeManagerController.SelectedTimeManagers);
    }
}
