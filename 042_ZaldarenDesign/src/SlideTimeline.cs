using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;

namespace Zaldaren.Design;

/// <summary>
/// The slide view's timeline: the timeline control over the open project's timeline service (read
/// on each use, so it follows the project that is open).
/// </summary>
public class SlideTimeline : Zaldaren.Timeline.View.Timeline
{
    public SlideTimeline(SlideView slideView)
        : base(new ProjectTimelineServiceProvider(), typeof(Zaldaren.Timeline.View.TimelineTable), typeof(TimelineContextMenu))
    {
    }

    private sealed class ProjectTimelineServiceProvider : ITimelineServiceProvider
    {
        public ITimelineService TimelineService => ProjectFile.TimelineService;
    }
}
